/// <summary>
/// One AR action tab: its title and the clip the AR avatar plays.
/// </summary>
public class ActionArConfigVO
{
	public string id = string.Empty;
	public string title = string.Empty;
	public string clip = string.Empty;

	public void parse(string[] str)
	{
		id = str[0];
		title = str[1];
		clip = str[2];
	}
}
