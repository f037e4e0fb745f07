/*
 * Connects the avatar choice view to friend data. view.Init dispatches INIT, which asks the friend
 * model for the list. GET_FRIEND_LIST_SUCC then passes the friend list, current user and current
 * skin to the view. ADD_FRIEND pushes the friend-add panel. Listeners must be attached before
 * Init, because Init dispatches INIT at once.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;

public class AvatarChoiceMediator : EventMediator
{
	[Inject]
	public AvatarChoiceView view {set;get;}
	
	[Inject]
	public IFriendModel friendModel {set;get;}
	
	[Inject]
	public IUserModel userModel {set;get;}
	
	[Inject]
	public ISkinModel skinModel {get;set;}
	
	public void UpdateListener(bool toAdd)
	{
		view.dispatcher.UpdateListener(toAdd, AvatarChoiceView.ADD_FRIEND, OnAddFriend);
		view.dispatcher.UpdateListener(toAdd, AvatarChoiceView.INIT, OnInit);
		
		friendModel.dispatcher.UpdateListener(toAdd, "GET_FRIEND_LIST_SUCC", OnGetFriendListSucc);
	}
	
	private void OnGetFriendListSucc(IEvent evt)
	{
		view.ShowSelfAndFriend(friendModel.friendList, userModel.curUserInfo, skinModel.curSkinInfoVO);
	}
	
	private void OnInit(IEvent evt)
	{
		friendModel.GetFriendList();
	}

	private void OnAddFriend(IEvent evt)
	{
		Common.ui.navigationPush("UI/Friend/FriendAddPanel");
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
