/*
 * Pushes the friend list panel onto the navigation stack, then hides the avatar, calls StopTom and
 * passes false to giveMainAvatarLive.
 */
using strange.extensions.command.impl;
using UnityEngine;

public class ShowFriendPanelCommand : EventCommand
{	
	[Inject]
	public IFriendModel friendModel { get; set; }
	
	override public void Execute()
	{
		Common.ui.navigationPush ("UI/Friend/FriendListPanel");
        Common.avatar.hideShowAvatar();
        Common.plugin.StopTom();
        Common.action.giveMainAvatarLive(false);
	}




}
