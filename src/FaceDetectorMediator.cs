/*
 * Mediates the face detector view with the skin model. SEND_FACE_BACK passes the event's bytes to
 * GetMatchSkin. A match success shows the model's skin list, and a match error navigates back.
 * SAVE saves the view's current skin and head snap. SKIN_MODIFY_SUCC then clears the UI, sets
 * newBieHasFace to 2 and pushes the main panel. OK_BTN navigates back, and BACK shows the avatar
 * again.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;

public class FaceDetectorMediator : EventMediator 
{
	[Inject]
	public FaceDetectorView view {set;get;}
	
	[Inject]
	public ISkinModel skinModel {get;set;}
	
	public void UpdateListener(bool toAdd)
	{
		view.dispatcher.UpdateListener(toAdd, "SEND_FACE_BACK", OnSendFaceBack);
		view.dispatcher.UpdateListener(toAdd, "OK_BTN", OnOkBtn);
		view.dispatcher.UpdateListener(toAdd, "SAVE", OnSave);
		view.dispatcher.UpdateListener(toAdd, "BACK", OnBack);
		
		skinModel.dispatcher.UpdateListener(toAdd, "SKIN_MODIFY_SUCC", OnSkinModifySucc);
		skinModel.dispatcher.UpdateListener(toAdd, "SKIN_MATCH_SIMILAR_SUCC", OnSkinMatchSimilarSucc);
		skinModel.dispatcher.UpdateListener(toAdd, "SKIN_MATCH_SIMILAR_ERROR", OnSkinMatchSimilarError);
	}
	
	private void OnSave(IEvent evt)
	{
		skinModel.SaveSkin(view.CurSkinInfoVO, view.curHeadSnap);
	}
	
	private void OnBack(IEvent evt)
	{
		Common.avatar.showAvatar(skinModel.curSkinInfoVO);
	}
	
	private void OnSkinModifySucc()
	{
		// This event comes from the skin model rather than the view, so it is ignored while this
		// view's object is inactive.
		if (!view.gameObject.activeSelf)
		{
			return;
		}
		Common.ui.clearAll();
		Common.ui.newBieHasFace = 2;
		Common.ui.navigationPush("UI/Main/MainPanel");
	}
	
	private void OnOkBtn(IEvent evt)
	{
		Common.ui.navigationBack();
	}
	
	private void OnSkinMatchSimilarSucc(IEvent evt)
	{
		view.ShowSkinList(skinModel.skinInfoList);
	}
	
	private void OnSkinMatchSimilarError(IEvent evt)
	{
		Common.ui.navigationBack();
	}
	
	private void OnSendFaceBack(IEvent evt)
	{
		// The cast uses "as", so data that is not a byte array reaches GetMatchSkin as null.
		skinModel.GetMatchSkin(evt.data as byte[]);
	}
	
	public override void OnRegister()
	{
		UpdateListener(true);
		
		view.Init();
		
		
	}
	
	public override void OnRemove()
	{
		UpdateListener(false);
	}
}
