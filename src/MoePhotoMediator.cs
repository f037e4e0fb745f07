/*
 * Connects MoePhotoView to the models. On register it adds listeners for the view's avatar, self,
 * friend, save and back events and for the skin model's GET_SKIN_INFO_SUCC, and on removal it
 * takes the same pairs off again. Choosing self shows the user's card and current skin at once.
 * Choosing a friend requests that friend's skin, and the view receives it when the model's reply
 * event arrives.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;

/// <summary>
/// Gives the view the chosen avatar's skin and opens the choice and save panels it asks for.
/// </summary>
public class MoePhotoMediator : EventMediator
{
	[Inject]
	public MoePhotoView view { get; set; }

	[Inject]
	public IUserModel userModel { get; set; }

	[Inject]
	public ISkinModel skinModel { get; set; }

	public void UpdateListener(bool toAdd)
	{
		view.dispatcher.UpdateListener(toAdd, MoePhotoView.AVATAR, OnAvatar);
		view.dispatcher.UpdateListener(toAdd, MoePhotoView.SELF, OnSelf);
		view.dispatcher.UpdateListener(toAdd, MoePhotoView.FRIEND, OnFriend);
		view.dispatcher.UpdateListener(toAdd, MoePhotoView.SAVE, OnSave);
		view.dispatcher.UpdateListener(toAdd, MoePhotoView.BACK, OnBack);
		// This listener sits on the shared singleton model's dispatcher, so it must be removed in
		// OnRemove; otherwise it would keep firing for a view that is gone. While registered it
		// takes every GET_SKIN_INFO_SUCC, whoever made the request.
		skinModel.dispatcher.UpdateListener(toAdd, "GET_SKIN_INFO_SUCC", OnGetSkinInfoSucc);
	}

	void OnAvatar()
	{
		// The view itself is the event's data, so the choice panel can report back to it.
		dispatcher.Dispatch("SHOW_AVATAR_CHOICE_PANEL", view);
	}

	void OnSelf(IEvent evt)
	{
		view.card.show(evt.data as Texture, userModel.curUserInfo.nickname);
		view.skin = skinModel.curSkinInfoVO;
	}

	void OnFriend(IEvent evt)
	{
		skinModel.GetSkinInfoById((evt.data as FriendInfoVO).skinid);
	}

	void OnGetSkinInfoSucc(IEvent evt)
	{
		view.skin = evt.data as SkinInfoVO;
	}

	void OnSave(IEvent evt)
	{
		dispatcher.Dispatch("SHOW_SAVE_SHARE_PANEL", evt.data);
	}

	void OnBack()
	{
		// Going back shows the avatar in the user's current skin again, undoing any friend skin
		// the view showed.
		Common.avatar.showAvatar(skinModel.curSkinInfoVO);
	}

	public override void OnRegister()
	{
		// Listeners are added before view.Init, so events that Init dispatches are already caught.
		UpdateListener(true);
		view.Init();
	}

	public override void OnRemove()
	{
		UpdateListener(false);
	}
}
