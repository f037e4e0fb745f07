/*
 * Pushes the animation panel and initializes the animation factory before configuring it with the
 * main avatar's skin and the user's nickname. Then it hides the shown avatar, calls StopTom and
 * sets the main avatar not live.
 */
using UnityEngine;
using strange.extensions.command.impl;

public class ShowAnimationPanelCommand : EventCommand
{
	[Inject]
	public IUserModel userModel {set;get;}
	
	public override void Execute ()
	{
		Common.ui.navigationPush("UI/Animation/AnimationPanel");
		
		Common.animation.InitAnimationFactory();
		Common.animation.animation.SetAvatarSkinInfo(Common.avatar.mainSkinInfoVO);
		Common.animation.animation.ShowAvatarName(userModel.curUserInfo.nickname);
		Common.avatar.hideShowAvatar();
		Common.plugin.StopTom();
		Common.action.giveMainAvatarLive(false);
	}
}
