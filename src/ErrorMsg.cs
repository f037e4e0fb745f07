/// <summary>
/// The text for each error code the server answers with in "msg".
/// </summary>
public class ErrorMsg
{
	public static string GetUserError(int code)
	{
		switch (code)
		{
			case 2: return "该手机号已注册";
			case 3: return "用户不存在";
			case 4: return "密码错误";
			case 7: return "信息不完整";
			default: return GetError(code);
		}
	}

	public static string GetSkinError(int code)
	{
		switch (code)
		{
			case 3: return "用户不存在";
			case 5: return "形象不存在";
			case 6: return "照片无法识别";
			default: return GetError(code);
		}
	}

	static string GetError(int code)
	{
		return "网络错误(" + code + ")";
	}
}
