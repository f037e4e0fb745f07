/*
 * Holds one avatar as strings: its id, its sex, a value for each body part, the colours and the
 * ornaments. Every field starts as "", so a new VO carries no choices until parse fills it from a
 * server reply. Its field names match both the JSON keys read here and the form fields that
 * FriendModel.SaveSkin sends.
 */
using LitJson;

/// <summary>
/// One avatar: its sex, the model of each part, the colours and the ornaments ("" for none).
/// </summary>
public class SkinInfoVO
{
	public string id = string.Empty;
	public string sex = string.Empty;
	/// <summary>
	/// Both the _nan and _nv pairs are kept whatever sex says, so switching sex keeps the other
	/// set.
	/// </summary>
	public string toufa_nan = string.Empty;
	public string toufa_nv = string.Empty;
	public string tou = string.Empty;
	public string meimao = string.Empty;
	public string shenti_nan = string.Empty;
	public string shenti_nv = string.Empty;
	public string yanjing = string.Empty;
	public string zui = string.Empty;
	public string toufa_color = string.Empty;
	public string shenti_color = string.Empty;
	public string yanjing_color = string.Empty;
	public string huzi = string.Empty;
	public string glass = string.Empty;
	public string toushi = string.Empty;
	public string maozi = string.Empty;
	public string bizi = string.Empty;

	public void parse(JsonData data)
	{
		// Every key is read unconditionally, so the reply must hold all eighteen. ToString turns a
		// JSON number into text, so 3 is stored as "3".
		id = data["id"].ToString();
		sex = data["sex"].ToString();
		toufa_nan = data["toufa_nan"].ToString();
		toufa_nv = data["toufa_nv"].ToString();
		tou = data["tou"].ToString();
		meimao = data["meimao"].ToString();
		shenti_nan = data["shenti_nan"].ToString();
		shenti_nv = data["shenti_nv"].ToString();
		yanjing = data["yanjing"].ToString();
		zui = data["zui"].ToString();
		toufa_color = data["toufa_color"].ToString();
		shenti_color = data["shenti_color"].ToString();
		yanjing_color = data["yanjing_color"].ToString();
		huzi = data["huzi"].ToString();
		glass = data["glass"].ToString();
		toushi = data["toushi"].ToString();
		maozi = data["maozi"].ToString();
		bizi = data["bizi"].ToString();
	}
}
