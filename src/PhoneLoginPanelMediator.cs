/*
 * Passes the view's SUBMIT on to userModel.PhoneLogin with the phone and password inputs, and
 * hides PhoneLoginPanel when the model reports USER_PHONE_LOGIN_SUCC. LoginPanelMediator listens
 * for the same model event, so both handlers run when both mediators are registered.
 */
using UnityEngine;
using strange.extensions.mediation.api;
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
public class PhoneLoginPanelMediator : EventMediator
{
    [Inject]
    public PhoneLoginPanelView view { get; set; }

    [Inject]
    public IUserModel userModel { get; set; }


    public void UpdateListener (bool toAdd)
	{
        view.dispatcher.UpdateListener(toAdd, PhoneLoginPanelView.SUBMIT, OnPhoneLogin);
        userModel.dispatcher.UpdateListener(toAdd, "USER_PHONE_LOGIN_SUCC", OnUserLoginSucc);
	}

  
    public override void OnRegister()
    {
		UpdateListener (true);		
        this.view.init();
    }

 
    public override void OnRemove()
    {
        UpdateListener (false);
    }


    private void OnPhoneLogin()
    {
        userModel.PhoneLogin(view.phone.value, view.pwd.value);
    }

    private void OnUserLoginSucc(IEvent evt)
    {
        Common.ui.hide("UI/Login/PhoneLoginPanel");
    }
}
