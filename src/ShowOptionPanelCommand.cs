/*
 * Opens the settings panel and shuts the main avatar down: it is hidden, tom is stopped and its
 * live state is turned off.
 */
using UnityEngine;
using strange.extensions.command.impl;

public class ShowOptionPanelCommand : EventCommand 
{


	public override void Execute() 
	{
		Common.ui.navigationPush("UI/Setup/SetMainPanel");

		Common.avatar.hideShowAvatar ();
		Common.plugin.StopTom ();
		Common.action.giveMainAvatarLive(false);

	}

}
