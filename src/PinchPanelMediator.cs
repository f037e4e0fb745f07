/*
 * Connects the pinch view to the skin and friend models. The view's SAVE goes to the skin model
 * for the player's own avatar, or to the friend model when a friend is set. GET_FRIEND_SKIN asks
 * the skin model for that friend's skin, and each model's success event updates the avatar or
 * leaves the screen.
 */
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;

public class PinchPanelMediator : EventMediator
{
	[Inject]
	public PinchPanelView view { get; set; }

	[Inject]
	public ISkinModel skinModel { get; set; }

	[Inject]
	public IFriendModel friendModel { get; set; }

	public void UpdateListener(bool toAdd)
	{
		this.view.dispatcher.UpdateListener(toAdd, "SAVE", this.onSave);
		this.view.dispatcher.UpdateListener(toAdd, "GET_FRIEND_SKIN", this.OnGetFriendSkin);
		this.skinModel.dispatcher.UpdateListener(toAdd, "SKIN_MODIFY_SUCC", this.OnSkinModifySucc);
		this.skinModel.dispatcher.UpdateListener(toAdd, "GET_SKIN_INFO_SUCC", this.OnGetFriendSkinSucc);
		this.friendModel.dispatcher.UpdateListener(toAdd, "FRIEND_ADD_SUCC", this.OnSaveFriendSkinSucc);
	}

	private void OnGetFriendSkinSucc(IEvent evt)
	{
		SkinInfoVO vo = evt.data as SkinInfoVO;
		Common.avatar.showAvatar(vo);
		// Passing false keeps setCurSexTab from calling UpdateAvatarSex, because the avatar has
		// just been shown with the loaded skin.
		if (vo.sex == "nan")
		{
			this.view.setCurSexTab(this.view.tab_nan, false);
		}
		else
		{
			this.view.setCurSexTab(this.view.tab_nv, false);
		}

		this.view.setCurTab(this.view.tabList[0]);
	}

	private void OnGetFriendSkin(IEvent evt)
	{
		this.skinModel.GetSkinInfoById(this.view._curFriend.skinid);
	}

	private void OnSkinModifySucc()
	{
		// Skipped while the panel's GameObject is inactive, so navigation is popped and touch is
		// re-enabled only while the panel is showing.
		if (!this.view.gameObject.activeSelf)
		{
			return;
		}

		Common.ui.navigationBack();
		Common.action.touch_enable = true;
	}

	private void OnSaveFriendSkinSucc()
	{
		Common.ui.navigationBack();
		Common.avatar.hideShowAvatar();
	}

	private void onSave()
	{
		// _curFriend is null when the player edits their own avatar; ShowPinchPanelCommand sets it
		// only when its event carried a FriendInfoVO.
		if (this.view._curFriend == null)
		{
			this.skinModel.SaveSkin(Common.avatar.avatar.curSkinInfoVO, this.view.curHeadSnap);
		}
		else
		{
			this.friendModel.SaveSkin(this.view._curFriend, Common.avatar.avatar.curSkinInfoVO, this.view.curHeadSnap);
		}
	}

	public override void OnRegister()
	{
		this.UpdateListener(true);
		this.view.Init();
	}

	public override void OnRemove()
	{
		this.UpdateListener(false);
	}
}
