/// <summary>
/// One ornament of the skin config; a "none" item has an empty name and id.
/// </summary>
public class SkinOrnamentConfigVO
{
	public string id = string.Empty;
	public string type = string.Empty;
	public string name = string.Empty;
	public string img = string.Empty;

	public void parse(string[] str)
	{
		id = str[0];
		type = str[1];
		name = str[2];
		img = str[3];
	}
}
