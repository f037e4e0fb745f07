using UnityEngine;
using strange.extensions.command.impl;

/// <summary>
/// Opens the moe photo panel for the friend in the event.
/// </summary>
public class ShowMoePhotoPanelCommand : EventCommand
{
	public override void Execute()
	{
		GameObject go = Common.ui.navigationPush(UIManager.MOE_PHOTO_PANEL);
		go.GetComponent<MoePhotoView>().friend = evt.data as FriendInfoVO;
		Common.avatar.hideShowAvatar();
		Common.plugin.StopTom();
		Common.action.giveMainAvatarLive(false);
	}
}
