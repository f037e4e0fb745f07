/*
 * Connects SkinLibraryView to the skin model. The view's GET_SKIN_LIST asks the model to load, the
 * model's GET_SKIN_LIST_SUCC hands the list back to the view, and BACK re-shows the avatar with
 * the current skin. Listeners are attached before view.Init, since Init dispatches GET_SKIN_LIST.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;

public class SkinLibraryMediator : EventMediator {
	[Inject]
	public SkinLibraryView view { get; set; }

	[Inject]
	public ISkinModel skinModel { get; set; }

	public void UpdateListener(bool toAdd) {
		view.dispatcher.UpdateListener(toAdd, SkinLibraryView.GET_SKIN_LIST, OnGetSkinList);
		view.dispatcher.UpdateListener(toAdd, SkinLibraryView.BACK, onBack);
		skinModel.dispatcher.UpdateListener(toAdd, "GET_SKIN_LIST_SUCC", OnGetSkinListSucc);
	}

	void onBack(IEvent evt) {
		Common.avatar.showAvatar(skinModel.curSkinInfoVO);
	}

	void OnGetSkinListSucc(IEvent evt) {
		view.ShowSkinList(skinModel.skinList);
	}

	void OnGetSkinList(IEvent evt) {
		skinModel.GetSkinList();
	}

	public override void OnRegister() {
		UpdateListener(true);
		view.Init();
	}
	
	public override void OnRemove() {
		UpdateListener(false);
	}
}
