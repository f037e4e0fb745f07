/*
 * On SUBMIT, stamps the plugin's current device id onto the view's uservo and asks the model to
 * register it. On USER_REG_SUCC, writes the model's current user to userInfo.txt in the same
 * id,nickname,password,qq,phone,deviceid line that LoginPanelMediator writes. It then dispatches
 * SHOW_VERSION_PANEL and hides the login and registration panels.
 */
using UnityEngine;
using strange.extensions.mediation.api;
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using System.IO;
public class PhoneRegPanelMediator : EventMediator
{
    [Inject]
    public PhoneRegPanelView view { get; set; }

    [Inject]
    public IUserModel userModel { get; set; }

    public void UpdateListener (bool toAdd)
	{
        view.dispatcher.UpdateListener(toAdd, PhoneRegPanelView.SUBMIT, OnPhoneReg);
        userModel.dispatcher.UpdateListener(toAdd, "USER_REG_SUCC", OnUserRegSucc);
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


    private void OnPhoneReg()
    {
        // The device id is read at submit time, after the view has asked the plugin for it.
        view.uservo.deviceid = Common.plugin.currentDeviceId;
        userModel.RegUserInfo(view.uservo);
    }

    private void OnUserRegSucc(IEvent evt)
    {
        StreamWriter sw;
        string path = string.Empty;

        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            path = Application.dataPath + "/userInfo.txt";
        }
        else
        {
            path = Application.persistentDataPath + "//userInfo.txt";
        }

        FileInfo fi = new FileInfo(path);
        // Replaces any saved user, so the next phone login uses these credentials.
        sw = fi.CreateText();
        UserInfoVO uvo = this.userModel.curUserInfo;
        sw.WriteLine(uvo.id + "," + uvo.nickname + "," + uvo.password + "," + uvo.qq + "," + uvo.phone + "," + uvo.deviceid);
        sw.Close();
        sw.Dispose();
        this.dispatcher.Dispatch("SHOW_VERSION_PANEL");
        Common.ui.hide("UI/Login/LoginPanel");
        Common.ui.hide("UI/Login/PhoneRegPanel");
    }
}
