/// <summary>
/// One expression of an animation's timeline: the part it changes and the asset it puts there.
/// </summary>
public class ExpressionConfigVO
{
	public string name = string.Empty;
	public string bundle = string.Empty;
	public string url = string.Empty;
	public string type = string.Empty;
	public string part = string.Empty;
	public string direction = string.Empty;
}
