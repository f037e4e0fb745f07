/*
 * Holds the user's friends and talks to the friend routes of the server. Each public method posts
 * with the current user's id through Common.call. Its reply handler passes the text through Result
 * and, on success, builds VOs and dispatches a success event on this model's dispatcher. A server
 * msg other than 1 becomes a DATA_ERROR event instead, and a network failure dispatches nothing,
 * because CallManager does not call back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using strange.extensions.dispatcher.eventdispatcher.api;
using LitJson;

/// <summary>
/// The user's friends: the list by group, judging a contact, saving a friend's avatar.
/// </summary>
public class FriendModel : IFriendModel
{
	[Inject]
	public IEventDispatcher dispatcher { get; set; }

	[Inject]
	public IUserModel userModel { get; set; }

	/// <summary>
	/// Null until the first successful reply, and replaced whole by each later one.
	/// </summary>
	public Dictionary<string, ArrayList> friendList { get; private set; }

	public void GetFriendList()
	{
		Debug.Log("FriendModel -> GetFriendList");

		Dictionary<string, string> dic = new Dictionary<string, string>();
		dic.Add("userid", userModel.userId);

		Common.call.Post("friend/getFriendList", dic, OnGetFriendListSucc);
	}

	private void OnGetFriendListSucc(string result)
	{
		JsonData data = Result(result);
		if(data == null)
		{
			return;
		}
		// Groups by name: star, phone, qq, weibo.
		friendList = new Dictionary<string, ArrayList>();
		// Every key of the result becomes a group, and each array element under it becomes a
		// FriendInfoVO, in the order received.
		foreach(string key in data.Keys)
		{
			ArrayList list = new ArrayList();
			for(int i = 0;i < data[key].Count;i++)
			{
				FriendInfoVO vo = new FriendInfoVO();
				vo.parse(data[key][i]);
				list.Add(vo);
			}
			friendList.Add(key, list);
		}

		dispatcher.Dispatch("GET_FRIEND_LIST_SUCC");
	}

	public void judgePhoneFriend(PhoneConfigVO vo)
	{
		Debug.Log("FriendModel -> judgePhoneFriend " + vo.phone);

		Dictionary<string, string> dic = new Dictionary<string, string>();
		dic.Add("userid", userModel.userId);
		dic.Add("phone", vo.phone);
		dic.Add("name", vo.name);

		Common.call.Post("friend/judgePhoneFriend", dic, OnJudgePhoneFriendSucc);
	}

	private void OnJudgePhoneFriendSucc(string result)
	{
		JsonData data = Result(result);
		if(data == null)
		{
			return;
		}
		FriendInfoVO vo = new FriendInfoVO();
		vo.parse(data);

		// The event carries the parsed friend as its data.
		dispatcher.Dispatch("FRIEND_JUDGE_PHONE_SUCC", vo);
	}

	public void SaveSkin(FriendInfoVO friend, SkinInfoVO skin, Texture2D face)
	{
		Debug.Log("FriendModel -> SaveSkin " + friend.phone);

		Dictionary<string, string> dic = new Dictionary<string, string>();
		// The skin goes as form fields named as in SkinInfoVO; its id is not sent.
		dic.Add("userid", userModel.userId);
		dic.Add("phone", friend.phone);
		dic.Add("name", friend.name);
		dic.Add("sex", skin.sex);
		dic.Add("toufa_nan", skin.toufa_nan);
		dic.Add("toufa_nv", skin.toufa_nv);
		dic.Add("tou", skin.tou);
		dic.Add("meimao", skin.meimao);
		dic.Add("shenti_nan", skin.shenti_nan);
		dic.Add("shenti_nv", skin.shenti_nv);
		dic.Add("yanjing", skin.yanjing);
		dic.Add("zui", skin.zui);
		dic.Add("toufa_color", skin.toufa_color);
		dic.Add("shenti_color", skin.shenti_color);
		dic.Add("yanjing_color", skin.yanjing_color);
		dic.Add("huzi", skin.huzi);
		dic.Add("glass", skin.glass);
		dic.Add("toushi", skin.toushi);
		dic.Add("maozi", skin.maozi);
		dic.Add("bizi", skin.bizi);

		Dictionary<string, byte[]> byteDic = new Dictionary<string, byte[]>();
		// The face travels as a PNG file part, named face.png by CallManager.
		byteDic.Add("face", face.EncodeToPNG());

		Common.call.UploadBytesAndString("friend/saveFriendSkin", dic, byteDic, OnSaveSkinSucc);
	}

	private void OnSaveSkinSucc(string result)
	{
		if(Result(result) == null)
		{
			return;
		}

		dispatcher.Dispatch("FRIEND_ADD_SUCC");
	}

	/// <summary>
	/// The reply's "result", or null after dispatching DATA_ERROR when msg is not 1.
	/// </summary>
	private JsonData Result(string result)
	{
		Debug.Log("FriendModel -> result: " + result);

		JsonData data = JsonMapper.ToObject(result);
		// The reply must hold an integer msg, and 1 means success. Any other value is turned into
		// a message by ErrorMsg.GetSkinError and dispatched with DATA_ERROR.
		int msg = (int)data["msg"];
		if(msg != 1)
		{
			dispatcher.Dispatch("DATA_ERROR", ErrorMsg.GetSkinError(msg));
			return null;
		}
		return data["result"];
	}
}
