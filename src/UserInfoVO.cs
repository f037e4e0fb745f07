/*
 * Holds one user's account fields as strings, filled from a JSON reply or from a positional string
 * array.
 */
using UnityEngine;
using LitJson;

public class UserInfoVO
{
	public string id = string.Empty;
	public string nickname = string.Empty;
	public string password = string.Empty;
	public string qq = string.Empty;
	public string phone = string.Empty;
	public string deviceid = string.Empty;
	public string regtime = string.Empty;
	public string lastlogin = string.Empty;
	public string token = string.Empty;
	public string openId = string.Empty;
	public string expirationDate = string.Empty;

	public UserInfoVO Clone()
	{
		// A shallow copy.
		return (UserInfoVO)MemberwiseClone();
	}

	/// <summary>
	/// Sets only eight fields; token, openId and expirationDate keep their previous values.
	/// </summary>
	public void parse(JsonData data)
	{
		id = data["id"].ToString();
		nickname = data["nickname"].ToString();
		password = data["password"].ToString();
		qq = data["qq"].ToString();
		phone  = data["phone"].ToString();
		deviceid = data["deviceid"].ToString();
		regtime = data["regtime"].ToString();
		lastlogin = data["lastlogin"].ToString();
	}

	/// <summary>
	/// Needs at least six entries, in the order the fields are assigned below.
	/// </summary>
	public void parseByConfig(string [] str)
	{
		id = str[0];
		nickname = str[1];
		password = str[2];
		qq = str[3];
		phone = str[4];
		deviceid = str[5];
	}

	/// <summary>
	/// Needs at least four entries; deviceid sits at index 3 here, not index 5.
	/// </summary>
	public void parseByQQConfig(string [] str)
	{
		token = str[0];
		openId = str[1];
		expirationDate = str[2];
		deviceid = str[3];
	}
}
