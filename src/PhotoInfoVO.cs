/// <summary>
/// One moe photo of the photo config; skin is the avatar it is drawn with.
/// </summary>
public class PhotoInfoVO
{
	public string id = string.Empty;
	public string desc = string.Empty;
	public SkinInfoVO skin;

	public void parse(string[] str)
	{
		id = str[0];
		desc = str[1];
	}
}
