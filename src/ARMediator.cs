/*
 * Ties the AR view's BACK event to showing the avatar again with the current skin. Listeners are
 * attached before the view's Init and detached on removal.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;

public class ARMediator : EventMediator
{
	[Inject]
	public ARView view {set;get;}
	
	[Inject]
	public ISkinModel skinModel {set;get;}
	
	public void UpdateListener(bool toAdd)
	{ 
		view.dispatcher.UpdateListener(toAdd, ARView.BACK, OnBack);
	}

	private void OnBack(IEvent evt)
	{
		Common.avatar.showAvatar(skinModel.curSkinInfoVO);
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
