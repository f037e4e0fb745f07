/*
 * Pushes the AR panel and starts AR, then hides the shown avatar, calls StopTom and sets the main
 * avatar not live.
 */
using UnityEngine;
using strange.extensions.command.impl;

public class ShowARPanelCommand : EventCommand
{
	[Inject]
	public IUserModel userModel {set;get;}
	
	
	public override void Execute ()
	{
		Common.ui.navigationPush("UI/AR/ARPanel");
		Common.ar.ShowAR();
		
		Common.avatar.hideShowAvatar();
		Common.plugin.StopTom();
		
		Common.action.giveMainAvatarLive(false);
	}
}
