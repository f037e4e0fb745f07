/*
 * Holds a notification payload type and one notification name constant.
 */
using UnityEngine;

//通知
public class Notify
{
	public object data;//通知的回调函数参数
}

/// <summary>
/// The constant's value repeats its own name.
/// </summary>
public class NotifyConfig
{
	//////////////NOTIFY/////////////

	public const string NOTIFY_AVATAR_BG_CLICK = "NOTIFY_AVATAR_BG_CLICK";
	
	//////////////NOTIFY/////////////
}
