/*
 * Connects the nickname view to the user model. The view's SUBMIT event sends the label's text to
 * ModifyNickName, and the model's success event pops the screen.
 */
using UnityEngine;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;

public class ModifyNameMediator : EventMediator
{
	[Inject]
	public ModifyNameView view { get; set; }

	[Inject]
	public IUserModel userModel { get; set; }

	public void UpdateListener(bool toAdd)
	{
		// Both registrations use the same toAdd flag, so OnRemove detaches the same handlers that
		// OnRegister attached.
		this.view.dispatcher.UpdateListener(toAdd, ModifyNameView.SUBMIT, this.onSub);
		this.userModel.dispatcher.UpdateListener(toAdd, "USER_NICKNAME_MODIFY_SUCC", this.OnModifyNameSucc);
	}

	private void onSub()
	{
		this.userModel.ModifyNickName(this.view.txtNickName.text);
	}

	private void OnModifyNameSucc()
	{
		Common.ui.navigationBack();
	}

	public override void OnRegister()
	{
		this.UpdateListener(true);
		this.view.init();
	}

	public override void OnRemove()
	{
		this.UpdateListener(false);
	}
}
