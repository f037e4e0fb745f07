/// <summary>
/// One action of the action config: the clip an avatar of a sex plays for an action type.
/// </summary>
public class ActionConfigVO
{
	public string id = string.Empty;
	public string sex = string.Empty;
	public string type = string.Empty;
	public string clip = string.Empty;

	public void parse(string[] str)
	{
		id = str[0];
		sex = str[1];
		type = str[2];
		clip = str[3];
	}
}
