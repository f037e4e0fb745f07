/*
 * Opens the skin library panel after the same avatar shutdown as the settings command: hide, stop
 * tom, set not live.
 */
using UnityEngine;
using strange.extensions.command.impl;

public class ShowSkinLibraryPanelCommand : EventCommand {

	public override void Execute() {
		Common.ui.navigationPush("UI/SkinLibrary/SkinLibraryPanel");

		Common.avatar.hideShowAvatar ();
		Common.plugin.StopTom ();
		Common.action.giveMainAvatarLive(false);
	}
}
