/*
 * Wraps the skin server calls: each public method builds form fields and posts them through
 * Common.call, and a matching private callback parses the JSON reply. Any "msg" other than 1
 * dispatches DATA_ERROR with ErrorMsg.GetSkinError and stops; otherwise the callback stores the
 * result and dispatches a success event. Saving happens in two phases: SaveSkin encodes the face
 * and picks add or update, and the pending VO waits in _newSkinInfoVO until the server confirms
 * it. Listeners read skinList, skinInfoList and curSkinInfoVO after the events, except
 * GET_SKIN_INFO_SUCC, which carries its VO as payload.
 */
using System.Collections.Generic;
using UnityEngine;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.command.api;
using strange.extensions.command.impl;
using LitJson;

public class SkinModel : ISkinModel
{
	/// <summary>
	/// Replaced only after the server confirms an add or a save.
	/// </summary>
	private SkinInfoVO _curSkinInfoVO;
	/// <summary>
	/// Holds the VO sent by the latest add or save until its reply arrives; whichever reply arrives
	/// promotes whatever VO is held here at that moment.
	/// </summary>
	private SkinInfoVO _newSkinInfoVO;
	private List<SkinListVO> _skinList;
	private List<SkinInfoVO> _skinInfoList;
	/// <summary>
	/// PNG bytes of the last face passed to SaveSkin, reused by whichever save path runs.
	/// </summary>
	private byte[] _curSkinFace;

	[Inject]
	public IEventDispatcher dispatcher{ get; set; }

	[Inject]
	public IUserModel userModel{ get; set; }

	public SkinInfoVO curSkinInfoVO
	{
		get{ return _curSkinInfoVO;}
		set{ _curSkinInfoVO = value;}
	}

	public List<SkinListVO> skinList{
		get{ return _skinList;}
		set{ _skinList= value;}
	}

	public List<SkinInfoVO> skinInfoList{
		get{ return _skinInfoList;}
		set{ _skinInfoList = value;}
	}

	/// <summary>
	/// The result is not stored on the model; the parsed VO travels only as the event payload.
	/// </summary>
	public void GetSkinInfoById(string id)
	{
		Debug.Log("SkinModel -> getSkinInfoById");

		Dictionary<string, string> dic = new Dictionary<string, string>();
		dic.Add("id", id.ToString());

		Common.call.Post("skin/getSkinInfoById", dic, OnGetSkinInfoByIdSucc);
	}

	private void OnGetSkinInfoByIdSucc(string result)
	{
		Debug.Log("SkinModel -> OnGetSkinInfoByIdSucc");
		JsonData data = JsonMapper.ToObject(result);
		int msg = (int)data["msg"];
		if(msg != 1)
		{
			dispatcher.Dispatch("DATA_ERROR", ErrorMsg.GetSkinError(msg));
			return;
		}
		SkinInfoVO vo = new SkinInfoVO();
		vo.parse(data["result"]);
		dispatcher.Dispatch("GET_SKIN_INFO_SUCC", vo);
		Debug.Log("OnGetSkinInfoByIdSucc:result" + result);
	}

	public void GetSkinList()
	{
		Debug.Log("SkinModel -> GetSkinList");

		Dictionary<string, string> dic = new Dictionary<string, string>();
		dic.Add("userid", userModel.userId);

		Common.call.Post("skin/getSkinListByUserId", dic, OnGetSkinListSucc);
	}

	private void OnGetSkinListSucc(string result)
	{
		Debug.Log("SkinModel -> OnGetSkinListSucc");
		
		JsonData data = JsonMapper.ToObject(result);
		int msg = (int)data["msg"];
		if(msg != 1)
		{
			dispatcher.Dispatch("DATA_ERROR", ErrorMsg.GetSkinError(msg));
			return;
		}
		// The list is cleared and refilled rather than replaced, so anyone holding the skinList
		// reference sees the new contents.
		if(_skinList == null)
		{
			_skinList = new List<SkinListVO>();
		}
		_skinList.Clear();
		// For example, a result array of 3 entries yields 3 SkinListVOs in server order, with
		// nothing left from the previous call.
		int num = data["result"].Count;
		for(int i = 0;i < num;i++)
		{
			SkinListVO vo = new SkinListVO();
			vo.parse(data["result"][i]);
			_skinList.Add(vo);
		}

		dispatcher.Dispatch("GET_SKIN_LIST_SUCC");

		Debug.Log("OnGetSkinListSucc:result" + result);
	}

	/// <summary>
	/// Encoding happens first so both paths share _curSkinFace; an empty id means a new skin, which
	/// is added, and any other id updates the existing one.
	/// </summary>
	public void SaveSkin(SkinInfoVO vo, Texture2D face)
	{
		_curSkinFace = face.EncodeToPNG();
		if(vo.id != string.Empty)
		{
			SaveSkinInfo(vo);
		}
		else
		{
			AddSkinInfo(vo);
		}
	}

	private void OnTestSucc(string result)
	{
		Debug.Log("result:" + result);
	}

	private void AddSkinInfo(SkinInfoVO vo)
	{
		Debug.Log("SkinModel -> AddSkinInfo");
		
		Dictionary<string, string> dic = new Dictionary<string, string>();		
		dic.Add("userid", userModel.userId);	
		dic.Add("sex", vo.sex);
		dic.Add("toufa_nan", vo.toufa_nan);
		dic.Add("toufa_nv", vo.toufa_nv);
		dic.Add("tou", vo.tou);
		dic.Add("meimao", vo.meimao);
		dic.Add("shenti_nan", vo.shenti_nan);
		dic.Add("shenti_nv", vo.shenti_nv);
		dic.Add("yanjing", vo.yanjing);
		dic.Add("zui", vo.zui);
		dic.Add("toufa_color", vo.toufa_color);
		dic.Add("shenti_color", vo.shenti_color);
		dic.Add("yanjing_color", vo.yanjing_color);
		dic.Add("huzi", vo.huzi);
		dic.Add("glass", vo.glass);
		dic.Add("toushi", vo.toushi);
		dic.Add("maozi", vo.maozi);
		dic.Add("bizi", vo.bizi);

		// Kept so the callback can stamp it with the id the server assigns.
		_newSkinInfoVO = vo;
		
		Common.call.Post("skin/addSkinInfo", dic, OnAddSkinInfoSucc);
	}
	
	private void OnAddSkinInfoSucc(string result)
	{
		Debug.Log("SkinModel -> OnAddSkinInfoSucc");	
		
		JsonData data = JsonMapper.ToObject(result);
		int msg = (int)data["msg"];
		if(msg != 1)
		{
			dispatcher.Dispatch("DATA_ERROR", ErrorMsg.GetSkinError(msg));
			return;
		}
		// The id is written into the very VO the caller passed to SaveSkin, so the caller's object
		// gets it too.
		_newSkinInfoVO.id = data["result"].ToString();
		_curSkinInfoVO = _newSkinInfoVO;

		dispatcher.Dispatch("SKIN_MODIFY_SUCC");
		
		Debug.Log("OnAddSkinInfoSucc:result" + result);

		// The face upload needs the new id, so it starts only after the add succeeds; a failed add
		// never uploads the face.
		Dictionary<string, string> dic1 = new Dictionary<string, string>();
		Dictionary<string, byte[]> dic2 = new Dictionary<string, byte[]>();
		
		dic1.Add("id", data["result"].ToString());
		dic2.Add("face", _curSkinFace);
		
		Common.call.UploadBytesAndString("skin/saveSkinFace", dic1, dic2, OnSaveFaceImageSucc);
	}

	private void SaveSkinInfo(SkinInfoVO vo)
	{
		Debug.Log("SkinModel -> AddSkinInfo");

		Dictionary<string, string> dic1 = new Dictionary<string, string>();		
		dic1.Add("id", vo.id);		
		dic1.Add("sex", vo.sex);
		dic1.Add("toufa_nan", vo.toufa_nan);
		dic1.Add("toufa_nv", vo.toufa_nv);
		dic1.Add("tou", vo.tou);
		dic1.Add("meimao", vo.meimao);
		dic1.Add("shenti_nan", vo.shenti_nan);
		dic1.Add("shenti_nv", vo.shenti_nv);
		dic1.Add("yanjing", vo.yanjing);
		dic1.Add("zui", vo.zui);
		dic1.Add("toufa_color", vo.toufa_color);
		dic1.Add("shenti_color", vo.shenti_color);
		dic1.Add("yanjing_color", vo.yanjing_color);
		dic1.Add("huzi", vo.huzi);
		dic1.Add("glass", vo.glass);
		dic1.Add("toushi", vo.toushi);
		dic1.Add("maozi", vo.maozi);
		dic1.Add("bizi", vo.bizi);

		_newSkinInfoVO = vo;
		
		// The id is already known here, so the face upload below starts without waiting for this
		// reply, and the two replies may arrive in either order.
		Common.call.Post("skin/saveSkinInfo", dic1, OnSaveSkinInfoSucc);

		Dictionary<string, string> dic2 = new Dictionary<string, string>();
		Dictionary<string, byte[]> byteDic = new Dictionary<string, byte[]>();
		
		dic2.Add("id", vo.id);
		byteDic.Add("face", _curSkinFace);
		
		Common.call.UploadBytesAndString("skin/saveSkinFace", dic2, byteDic, OnSaveFaceImageSucc);
	}

	private void OnSaveSkinInfoSucc(string result)
	{
		Debug.Log("SkinModel -> OnModifySkinInfoByIdSucc");
		
		JsonData data = JsonMapper.ToObject(result);
		int msg = (int)data["msg"];
		if(msg != 1)
		{
			dispatcher.Dispatch("DATA_ERROR", ErrorMsg.GetSkinError(msg));
			return;
		}

		_curSkinInfoVO = _newSkinInfoVO;

		dispatcher.Dispatch("SKIN_MODIFY_SUCC");

		Debug.Log("OnModifySkinInfoByIdSucc:result" + result);
	}

	/// <summary>
	/// Shared by both save paths; because SKIN_SAVE_FACE_SUCC is separate from SKIN_MODIFY_SUCC, a
	/// listener may receive one without the other.
	/// </summary>
	private void OnSaveFaceImageSucc(string result)
	{
		Debug.Log("SkinModel -> OnSaveFaceImageSucc");
		Debug.Log(result);
		
		JsonData data = JsonMapper.ToObject(result);
		int msg = (int)data["msg"];
		if(msg != 1)
		{
			dispatcher.Dispatch("DATA_ERROR", ErrorMsg.GetSkinError(msg));
			return;
		}

		dispatcher.Dispatch("SKIN_SAVE_FACE_SUCC");
		
		Debug.Log("OnSaveFaceImageSucc:result" + result);
	}

	/// <summary>
	/// Matches from this upload end up in skinInfoList, not in the event payload.
	/// </summary>
	public void GetMatchSkin(byte[] img)
	{
		Debug.Log("SkinModel -> GetMatchSkin");
		
		Dictionary<string, byte[]> dic = new Dictionary<string, byte[]>();
		dic.Add("face", img);
		
		Common.call.UploadBytes("upload/getMatchSkin", dic, OnGetMatchSkinSucc);
	}

	private void OnGetMatchSkinSucc(string result)
	{
		Debug.Log("SkinModel -> OnGetMatchSkinSucc -> result: " + result);

		JsonData data = JsonMapper.ToObject(result);
		int msg = (int)data["msg"];
		if(msg != 1)
		{
			dispatcher.Dispatch("DATA_ERROR", ErrorMsg.GetSkinError(msg));
			// On failure, the generic error is dispatched first and then the match-specific one.
			dispatcher.Dispatch("SKIN_MATCH_SIMILAR_ERROR");
			return;
		}

		Debug.Log("OnGetMatchSkinSucc:result" + result);

		// With no matches, an existing list is emptied rather than set to null, and
		// SKIN_MATCH_SIMILAR_SUCC still fires; a list that was never created stays null.
		if(data["skinlists"].Count > 0)
		{
			if(_skinInfoList == null)
			{
				_skinInfoList = new List<SkinInfoVO>();
			}
			_skinInfoList.Clear();
			int num = data["skinlists"].Count;
			for(int i = 0;i < num;i++)
			{
				SkinInfoVO vo = new SkinInfoVO();
				vo.parse(data["skinlists"][i]);
				_skinInfoList.Add(vo);
			}
		}
		else if(_skinInfoList != null)
		{
			_skinInfoList.Clear();
		}
		dispatcher.Dispatch("SKIN_MATCH_SIMILAR_SUCC");

		Debug.Log("OnGetMatchSkinSucc:result" + result);
	}




}
