/*
 * Registration form. A submit stores an 11-digit phone and a non-empty password, confirmed by
 * pwd2, into uservo, then asks the plugin for the device id, passing this view. SUBMIT is
 * dispatched only from verifyPhoneSucc, after phoneReg has started verification of uservo.phone.
 * Nothing reaches the mediator until that sequence completes.
 */
using UnityEngine;
using strange.extensions.mediation.api;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;

public class PhoneRegPanelView : EventView
{
    public const string INIT = "INIT";
    public const string SUBMIT = "SUBMIT";

    public UIInput phone;
    public UIInput pwd;
    public UIInput pwd2;
    public GameObject sub_btn;
    public GameObject back_btn;
    public GameObject login_btn;

    public UserInfoVO uservo;

    internal void init()
    {        
        UIEventListener.Get(sub_btn).onClick += onSubBtnClick;
        UIEventListener.Get(back_btn).onClick += onBackBtnClick;
        UIEventListener.Get(login_btn).onClick += onLoginBtnClick;
        // Created once here and filled field by field on each submit.
        uservo = new UserInfoVO();
    }

    private void onBackBtnClick(GameObject go)
    {
        Common.ui.navigationBack();
    }

    private void onLoginBtnClick(GameObject go)
    {
        Common.ui.navigationPush("UI/Login/PhoneLoginPanel");
    }

    private void onSubBtnClick(GameObject go)
    {   
    
        if (phone.value != string.Empty && System.Text.RegularExpressions.Regex.IsMatch(phone.value, "^\\d{11}$"))
        {
            uservo.phone = phone.value;
        }
        else {
            Common.plugin.ShowAlertMsg("您的手机号输入有误", "我知道了");
            phone.isSelected = true;
            return;     
        }


        // Both password fields must be non-empty and match exactly.
        if (pwd.value != string.Empty && pwd.value == pwd2.value) {
            uservo.password = pwd.value;
        }
        else {
            Common.plugin.ShowAlertMsg("您的输入的密码有误", "我知道了");
            pwd.isSelected = true;
            return;        
        }
        // The flow continues only when phoneReg and then verifyPhoneSucc are called on this view.
        Common.plugin.GetCurrentDeviceID(this);
    }

    public void phoneReg() {
            Common.plugin.VerifyPhoneByReg(uservo.phone, this);
    }
    
    public void verifyPhoneSucc() { 
        dispatcher.Dispatch(SUBMIT);
    }

    
}
