/// <summary>
/// One colour of the skin config: its type (toufa_color, shenti_color, yanjing_color), id and colour.
/// </summary>
public class SkinColorConfigVO
{
	public string id = string.Empty;
	public string type = string.Empty;
	public string color = string.Empty;

	public void parse(string[] str)
	{
		id = str[0];
		type = str[1];
		color = str[2];
	}
}
