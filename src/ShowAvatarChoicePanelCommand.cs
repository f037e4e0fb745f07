/*
 * Pushes the avatar choice panel and sets its delegate from the event data; data of any other type
 * leaves it null.
 */
using UnityEngine;
using strange.extensions.command.impl;

public class ShowAvatarChoicePanelCommand : EventCommand 
{
	public override void Execute ()
	{
		GameObject go = Common.ui.navigationPush("UI/AvatarChoice/AvatarChoicePanel");
		
		AvatarChoiceView view = go.GetComponent<AvatarChoiceView>();
		view.choiceDelegate = evt.data as IAvatarChoiceDelegate;
		
	}
}
