/// <summary>
/// One contact from the phone's address book, "name:phone".
/// </summary>
public class PhoneConfigVO
{
	public string name = string.Empty;
	public string phone = string.Empty;

	public void Parse(string[] str)
	{
		name = str[0];
		phone = str[1];
	}
}
