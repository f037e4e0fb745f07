using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;

public class MainPanelMediator : EventMediator
{
	[Inject]
	public MainPanelView view { get; set; }

	[Inject]
	public IUserModel userModel { get; set; }

	[Inject]
	public ISkinModel skinModel { get; set; }

	public void UpdateListener(bool toAdd)
	{
		view.dispatcher.UpdateListener(toAdd, MainPanelView.SHOW, OnShow);
		view.dispatcher.UpdateListener(toAdd, MainPanelView.CLICK, OnClick);
	}

	void OnClick(IEvent evt)
	{
		dispatcher.Dispatch(evt.data);
	}

	/// <summary>
	/// Shows the user's avatar whole, at its place, and brings it and Tom to life; a user with no skin yet starts the
	/// newcomer's path in the pinch panel instead; with a skin that path is over.
	/// </summary>
	void OnShow()
	{
		Common.avatar.showAvatar(skinModel.curSkinInfoVO);
		Common.avatar.mainAvatar.SetNickname(userModel.curUserInfo.nickname);
		if (skinModel.curSkinInfoVO == null)
		{
			Common.ui.newBie = 1;
			dispatcher.Dispatch("SHOW_PINCH_PANEL");
			return;
		}
		Common.ui.newBie = 0;
		Common.avatar.ResetMainAvatarPosition(0.4f);
		Common.plugin.tomEnable = true;
		Common.plugin.StartTom();
		Common.action.giveMainAvatarLive(true);
		Common.action.touch_enable = true;
	}

	public override void OnRegister()
	{
		UpdateListener(true);
		view.Init();
		OnShow();
	}

	public override void OnRemove()
	{
		UpdateListener(false);
	}
}
