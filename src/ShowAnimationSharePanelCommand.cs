/*
 * Shows the share panel sliding in from the right and hands the event's animation info to its
 * view, which starts drawing frames.
 */
using UnityEngine;
using strange.extensions.command.impl;

public class ShowAnimationSharePanelCommand : EventCommand 
{
	public override void Execute ()
	{
		GameObject obj = Common.ui.show("UI/AnimationShare/AnimationSharePanel",
			"RIGHT_TO_CENTER");
		obj.GetComponent<AnimationShareView>().SetAnimationInfoVO(evt.data as AnimationInfoVO);
	}
}
