/*
 * Pushes the pinch panel, clears any previous friend, and sets the event's FriendInfoVO when
 * present. It then disables action touch and calls the plugin's StopTom.
 */
using UnityEngine;
using strange.extensions.command.impl;

public class ShowPinchPanelCommand : EventCommand
{
	[Inject]
	public ISkinModel skinModel { get; set; }

	public override void Execute()
	{
		GameObject go = Common.ui.navigationPush("UI/Pinch/PinchPanel");
		PinchPanelView view = go.GetComponent<PinchPanelView>();
		view._curFriend = null;
		if (evt.data is FriendInfoVO)
		{
			view.showFriend(evt.data as FriendInfoVO);
		}

		Common.action.touch_enable = false;
		Common.plugin.StopTom();
	}
}
