/// <summary>
/// One moe photo of the photo config.
/// </summary>
public class PhotoInfoVO
{
	public string id = string.Empty;
	public string desc = string.Empty;
}
