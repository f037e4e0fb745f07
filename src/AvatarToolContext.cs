/*
 * Sets up the StrangeIoC context that the app runs in. The three models are bound as singletons,
 * so every mediator and command injected with IUserModel, ISkinModel or IFriendModel shares one
 * instance and its data. Each string event is bound to the command that runs when that event is
 * dispatched, and START is bound to AppInitCommand. Each view type is paired with the mediator
 * that is created for it when the view registers.
 */
using UnityEngine;
using strange.extensions.context.api;
using strange.extensions.context.impl;

/// <summary>
/// Binds the app's events to their commands, each view to its mediator and the models as singletons.
/// </summary>
public class AvatarToolContext : MVCSContext
{
	/// <summary>
	/// The true argument is StrangeIoC's autoStartup, so the context launches itself on
	/// construction and then fires ContextEvent.START.
	/// </summary>
	public AvatarToolContext(MonoBehaviour view) : base(view, true)
	{
	}

	protected override void mapBindings()
	{
		// ToSingleton gives one shared instance. For example, a skin stored in ISkinModel by one
		// mediator is what MoePhotoMediator reads back as curSkinInfoVO.
		injectionBinder.Bind<IUserModel>().To<UserModel>().ToSingleton();
		injectionBinder.Bind<ISkinModel>().To<SkinModel>().ToSingleton();
		injectionBinder.Bind<IFriendModel>().To<FriendModel>().ToSingleton();

		// START fires once, at launch. Each string event below runs a new instance of its command
		// every time it is dispatched.
		commandBinder.Bind(ContextEvent.START).To<AppInitCommand>();
		commandBinder.Bind("SHOW_LOGIN_PANEL").To<ShowLoginPanelCommand>();
		commandBinder.Bind("POPUP_LOGIN_PANEL").To<PopupLoginPanelCommand>();
		commandBinder.Bind("SHOW_VERSION_PANEL").To<ShowVersionPanelCommand>();
		commandBinder.Bind("SHOW_MAIN_PANEL").To<ShowMainPanelCommand>();
		commandBinder.Bind("SHOW_PINCH_PANEL").To<ShowPinchPanelCommand>();
		commandBinder.Bind("SHOW_FRIEND_PANEL").To<ShowFriendPanelCommand>();
		commandBinder.Bind("SHOW_OPTION_PANEL").To<ShowOptionPanelCommand>();
		commandBinder.Bind("SHOW_SKIN_LIBRARY_PANEL").To<ShowSkinLibraryPanelCommand>();
		commandBinder.Bind("SHOW_ANIMATION_PANEL").To<ShowAnimationPanelCommand>();
		commandBinder.Bind("SHOW_ANIMATION_SHARE_PANEL").To<ShowAnimationSharePanelCommand>();
		commandBinder.Bind("SHOW_AR_PANEL").To<ShowARPanelCommand>();
		commandBinder.Bind("SHOW_AVATAR_CHOICE_PANEL").To<ShowAvatarChoicePanelCommand>();
		commandBinder.Bind("SHOW_SAVE_SHARE_PANEL").To<ShowSaveSharePanelCommand>();
		commandBinder.Bind("SHOW_MOE_PHOTO_PANEL").To<ShowMoePhotoPanelCommand>();

		// When a view of the left type registers, an instance of the mediator on the right is
		// created and injected with that view.
		mediationBinder.Bind<LoginPanelView>().To<LoginPanelMediator>();
		mediationBinder.Bind<PhoneRegPanelView>().To<PhoneRegPanelMediator>();
		mediationBinder.Bind<PhoneLoginPanelView>().To<PhoneLoginPanelMediator>();
		mediationBinder.Bind<VersionView>().To<VersionMediator>();
		mediationBinder.Bind<MainPanelView>().To<MainPanelMediator>();
		mediationBinder.Bind<PinchPanelView>().To<PinchPanelMediator>();
		mediationBinder.Bind<FaceDetectorView>().To<FaceDetectorMediator>();
		mediationBinder.Bind<FriendListPanelView>().To<FriendListPanelMediator>();
		mediationBinder.Bind<FriendAddPanelView>().To<FriendAddPanelMediator>();
		mediationBinder.Bind<SetupPanelView>().To<SetupPanelMediator>();
		mediationBinder.Bind<ModifyNameView>().To<ModifyNameMediator>();
		mediationBinder.Bind<SkinLibraryView>().To<SkinLibraryMediator>();
		mediationBinder.Bind<AnimationView>().To<AnimationMediator>();
		mediationBinder.Bind<AnimationShareView>().To<AnimationShareMediator>();
		mediationBinder.Bind<ARView>().To<ARMediator>();
		mediationBinder.Bind<AvatarChoiceView>().To<AvatarChoiceMediator>();
		mediationBinder.Bind<SaveShareView>().To<SaveShareMediator>();
		mediationBinder.Bind<MoePhotoView>().To<MoePhotoMediator>();
	}
}
