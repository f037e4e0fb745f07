using LitJson;

/// <summary>
/// A friend: status "1" is a user with an avatar of their own (skinid); "0" a contact whose avatar
/// the user makes (skinid once it is saved).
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
