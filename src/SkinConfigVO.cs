/// <summary>
/// One part model of the skin config: its type (the skin field), model id and atlas image "atlas_sprite".
/// </summary>
public class SkinConfigVO
{
	public string id = string.Empty;
	public string type = string.Empty;
	public string model = string.Empty;
	public string img = string.Empty;

	public void parse(string[] str)
	{
		id = str[0];
		type = str[1];
		model = str[2];
		img = str[3];
	}
}
