/*
 * Connects FriendListPanelView to the friend and skin models. View events are forwarded to other
 * panels or turned into model requests. GET_FRIEND_LIST_SUCC feeds the list into the view.
 * ZHAOHUAN requests the friend's skin, and its GET_SKIN_INFO_SUCC opens the AR panel with that
 * skin and the friend's name.
 */
using UnityEngine;
using UnityEngine.UI;
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;

public class FriendListPanelMediator : EventMediator 
{

	[Inject]
	public FriendListPanelView view{ get; set;}
	
	[Inject]
	public IFriendModel friendModel {get;set;}
	
	[Inject]
	public ISkinModel skinModel {get;set;}


	public void UpdateListener(bool toAdd)
	{
		view.dispatcher.UpdateListener(toAdd, "INIT",onInit);
		view.dispatcher.UpdateListener(toAdd, "BACK",onBack);
		view.dispatcher.UpdateListener(toAdd, "ZHAOHUAN",onZhaoHuan);
		view.dispatcher.UpdateListener(toAdd,"HUDONG",onHuDong);
		view.dispatcher.UpdateListener(toAdd,"NIEREN",OnNieRen);

		friendModel.dispatcher.UpdateListener(toAdd,"GET_FRIEND_LIST_SUCC", OnGetFriendListSucc);
		friendModel.dispatcher.UpdateListener(toAdd,"FRIEND_ADD_SUCC",OnAddFriendSucc);
		skinModel.dispatcher.UpdateListener(toAdd,"GET_SKIN_INFO_SUCC",OnGetSkinInfoSucc);
	}
	
	private void OnNieRen(IEvent evt){
		dispatcher.Dispatch("SHOW_PINCH_PANEL",evt.data);
	}
	
	private void onHuDong(IEvent evt){
		dispatcher.Dispatch("SHOW_MOE_PHOTO_PANEL",evt.data);
	}
	
	private void onZhaoHuan(IEvent evt)
	{
		FriendInfoVO fvo = evt.data as FriendInfoVO;
		// The skin arrives later through OnGetSkinInfoSucc.
		skinModel.GetSkinInfoById(fvo.skinid);
	}
	
	private void OnGetSkinInfoSucc(IEvent evt)
	{
		// GET_SKIN_INFO_SUCC is handled only while the view is active and has set startZhaoHuan.
		// The flag is cleared at the end, so later skin events are ignored.
		if(!view.startZhaoHuan){
			return ;
		}
		
		if(!view.gameObject.activeSelf){
			return ;
		}

		Common.ar.CurSkinInfoVO = evt.data as SkinInfoVO;
		dispatcher.Dispatch("SHOW_AR_PANEL");
		Common.ar.SetNickname(view.CurFriendInfoVO.name);
	
		view.startZhaoHuan = false;
	}
	
	private void onBack(IEvent evt){
		// Puts the current user's skin back on the avatar when leaving.
		Common.avatar.showAvatar(skinModel.curSkinInfoVO);
	}
	
	private void OnAddFriendSucc()
	{
		updateFriendList();
	}
	
	private void onInit(IEvent evt)
	{
		updateFriendList();
	}
	
	private void OnGetFriendListSucc(IEvent evt)
	{
		// The search list is always updated, but rows are built only while the view is active.
		view.searchFriendlist = friendModel.friendList;
		if(view.gameObject.activeSelf){
			view.initFriend(friendModel.friendList);
		}
	}
	
	
	private void updateFriendList(){
		friendModel.GetFriendList();
	}
	
	public override void OnRegister()
	{
		UpdateListener(true);
		// Listeners are attached before view.init so its INIT is caught.
		view.init();
	}
	
	public override void OnRemove()
	{
		UpdateListener(false);
	}
}
