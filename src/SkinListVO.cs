using LitJson;

/// <summary>
/// One entry of the user's saved avatars.
/// </summary>
public class SkinListVO
{
	public string id = string.Empty;
	public string name = string.Empty;

	public void parse(JsonData data)
	{
		id = data["id"].ToString();
		name = data["name"].ToString();
	}
}
