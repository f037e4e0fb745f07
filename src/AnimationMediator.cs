/*
 * Mediates the animation list. BACK shows the avatar again with the current skin. ELEMENT
 * re-dispatches SHOW_ANIMATION_SHARE_PANEL with the view's curAnimationInfoVO, which the view sets
 * just before dispatching. Listeners are attached before view.Init and detached on removal.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;

public class AnimationMediator : EventMediator 
{
	[Inject]
	public AnimationView view {set;get;}
	
	[Inject]
	public ISkinModel skinModel {set;get;}
	
	public void UpdateListener(bool toAdd)
	{ 
		view.dispatcher.UpdateListener(toAdd, AnimationView.BACK, OnBack);
		view.dispatcher.UpdateListener(toAdd, AnimationView.ELEMENT, OnElement);
	}
	
	private void OnElement(IEvent evt)
	{
		this.dispatcher.Dispatch("SHOW_ANIMATION_SHARE_PANEL", view.curAnimationInfoVO);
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
