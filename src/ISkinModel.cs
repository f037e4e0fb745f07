/*
 * Skin model contract, bound as a singleton. The reply to GetSkinInfoById arrives as
 * GET_SKIN_INFO_SUCC on its dispatcher, carrying the SkinInfoVO.
 */
using System.Collections.Generic;
using UnityEngine;
using strange.extensions.dispatcher.eventdispatcher.api;

public interface ISkinModel
{
	IEventDispatcher dispatcher { get; set; }
	SkinInfoVO curSkinInfoVO { get; set; }
	List<SkinListVO> skinList { get; set; }
	List<SkinInfoVO> skinInfoList { get; set; }
	void GetSkinInfoById(string id);
	void GetSkinList();
	void SaveSkin(SkinInfoVO vo, Texture2D face);
	void GetMatchSkin(byte[] img);
}
