/*
 * Registers the share view and calls its Init; UpdateListener binds nothing, so adding and
 * removing have no effect.
 */
using UnityEngine;
using strange.extensions.mediation.impl;

public class AnimationShareMediator : EventMediator
{
	[Inject]
	public AnimationShareView view {set;get;}
	
	public void UpdateListener(bool toAdd)
	{	
	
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
