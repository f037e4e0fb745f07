/*
 * Connects FriendAddPanelView to the user and friend models. On register it attaches its listeners
 * and then calls view.init, which dispatches INIT. If the user has a phone, INIT loads contacts. A
 * contact's ADDPHONE goes to friendModel.judgePhoneFriend, and its FRIEND_JUDGE_PHONE_SUCC result
 * opens either the pinch panel or the friend list.
 */
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;

public class FriendAddPanelMediator:EventMediator
{
	[Inject]
	public FriendAddPanelView view{ get; set;}

	[Inject]
	public IUserModel userModel{ get; set;}

	[Inject]
	public IFriendModel friendModel{ get; set;}


	public void UpdateListener(bool toAdd)
	{
		view.dispatcher.UpdateListener(toAdd, FriendAddPanelView.INIT,onInit);
		view.dispatcher.UpdateListener(toAdd, FriendAddPanelView.ADDPHONE,addPhone);
		view.dispatcher.UpdateListener(toAdd, FriendAddPanelView.ADDQQ,addQQ);
		
		friendModel.dispatcher.UpdateListener(toAdd,"FRIEND_JUDGE_PHONE_SUCC",judgePhoneSucc);
	}

	private void onInit(){
		if(userModel.curUserInfo != null &&userModel.curUserInfo.phone != string.Empty){
			// Marks contacts as loaded, so later phone-tab clicks reload contacts directly.
			view.phoneClicked = true;
			Common.plugin.GetContacts(view);
		}
	}

	private void addPhone(IEvent evt)
	{
		PhoneConfigVO vo = evt.data as PhoneConfigVO;

		friendModel.judgePhoneFriend(vo);
	}

	private void addQQ(IEvent evt)
	{
		// With a QQ account it starts a QQ invite; otherwise it sends the user to the setup panel.
		if(userModel.curUserInfo != null &&userModel.curUserInfo.qq != string.Empty){
			Common.plugin.InviteToQQ(string.Empty);
			return ;
		}else{
			Common.ui.navigationPush("UI/Setup/SetMainPanel");
		}

	}

	private void judgePhoneSucc(IEvent evt){
		FriendInfoVO vo = new FriendInfoVO();
		// Any payload that is not a FriendInfoVO falls back to the newly constructed VO instead of
		// null.
		if(evt.data is FriendInfoVO){
			vo = evt.data as FriendInfoVO;
		}
		// Status "0" opens the pinch panel with the friend; any other status opens the friend
		// list.
		if(vo.status == "0"){
			dispatcher.Dispatch("SHOW_PINCH_PANEL", vo);
		}else{
			Common.ui.navigationPush("UI/Friend/FriendListPanel");
		}
	}
		

	public override void OnRegister()
	{
		// Listeners are attached before view.init so the INIT it dispatches is caught.
		UpdateListener(true);

		view.init();
	}

	public override void OnRemove()
	{
		UpdateListener(false);
	}

}
