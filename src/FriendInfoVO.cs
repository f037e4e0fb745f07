using LitJson;

/// <summary>
/// A friend: status "0" has no avatar yet, "1" has one (skinid).
/// </summary>
public class FriendInfoVO
{
	public string id = string.Empty;
	public string name = string.Empty;
	public string phone = string.Empty;
	public string skinid = string.Empty;
	public string status = string.Empty;

	public void parse(JsonData data)
	{
		id = data["id"].ToString();
		name = data["name"].ToString();
		phone = data["phone"].ToString();
		skinid = data["skinid"].ToString();
		status = data["status"].ToString();
	}
}
