/*
 * Connects LoginPanelView to the user model for phone and QQ login. UpdateListener adds or removes
 * every listener at once, which keeps OnRegister and OnRemove symmetric. Phone login reads the
 * first line of userInfo.txt and either logs in with the saved phone and password or opens the
 * registration panel. QQ login uses a saved token, the plugin's tencentOAuth string, or a fresh
 * plugin OAuth request. Either success event writes the current user back to userInfo.txt,
 * dispatches SHOW_VERSION_PANEL and hides the login and registration panels.
 */
using UnityEngine;
using strange.extensions.mediation.api;
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using System.IO;
public class LoginPanelMediator : EventMediator
{
    [Inject] public LoginPanelView view { get; set; }
	[Inject] public IUserModel userModel { get; set; }	
    [Inject] public ISkinModel skinModel { get; set; }

	public void UpdateListener (bool toAdd)
	{
        view.dispatcher.UpdateListener(toAdd, LoginPanelView.PHONE_LOGIN, OnPhoneLogin);        
        view.dispatcher.UpdateListener(toAdd, LoginPanelView.QQ_LOGIN, OnQQLogin);


        view.dispatcher.UpdateListener(toAdd, LoginPanelView.TEST, OnTest);

             userModel.dispatcher.UpdateListener(toAdd, "USER_PHONE_LOGIN_SUCC", OnUserPhoneLoginSucc);
             // QQ success goes to the same handler, so it also rewrites userInfo.txt.
             userModel.dispatcher.UpdateListener(toAdd, "USER_QQ_LOGIN_SUCC", OnUserPhoneLoginSucc);
	}


    public override void OnRegister()
    {
		UpdateListener (true);		
        this.view.Init();
    }

    private void OnTest()
    {
        byte[] b = new byte[5];
        skinModel.GetMatchSkin(b);
    }
	

    public override void OnRemove()
    {
        UpdateListener(false);
    }


    private void OnPhoneLogin()
    {      
        StreamReader sr = null;
        string path = string.Empty;

        // In the editor the file sits under dataPath; on devices it sits under persistentDataPath.
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            path = Application.dataPath + "/userInfo.txt";
        }
        else
        {
            path = Application.persistentDataPath + "//userInfo.txt";
        }
        // If ShotManager.IsWriteComplete reports the file is not ready, control falls through to
        // the registration panel.
        if (ShotManager.IsWriteComplete(path))
        {
            sr = File.OpenText(path);
            string line;
            UserInfoVO vo = new UserInfoVO();
            // Only the first line is read; an empty file leaves vo with its defaults.
            if ((line = sr.ReadLine()) != null)
            {
                string[] configStrs = line.Split(',');
                vo.parseByConfig(configStrs);
            }

            sr.Close();
            sr.Dispose();

            // With no saved phone and no saved password, registration is opened instead of a login
            // attempt.
            if (vo.phone == string.Empty && vo.password == string.Empty)
            {
                Common.ui.navigationPush("UI/Login/PhoneRegPanel");
                return;
            }
            userModel.PhoneLogin(vo.phone, vo.password);
            return;
        }
        Common.ui.navigationPush("UI/Login/PhoneRegPanel");
    }


    private void OnQQLogin(IEvent evt)
    {
        Debug.Log("On mediator QQLogin");
        // true means the view has already loaded an unexpired token into view.uservo.
        if ((bool)evt.data)
        {
            userModel.QQLogin(view.uservo);
            return;
        }
        StreamWriter sw;
        string qqpath = string.Empty;

        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            qqpath = Application.dataPath + "/qqToken.txt";
        }
        else
        {
            qqpath = Application.persistentDataPath + "//qqToken.txt";
        }
        FileInfo fi = new FileInfo(qqpath);
        string str = Common.plugin.tencentOAuth;
        // A non-empty OAuth string is parsed and cached to qqToken.txt as
        // token,openId,expirationDate,deviceid, replacing any earlier content, and is then used to
        // log in.
        if (str != string.Empty)
        {
            sw = fi.CreateText();
            string[] qqAut = str.Split(',');
            UserInfoVO vo = new UserInfoVO();
            vo.parseByQQConfig(qqAut);
            sw.WriteLine(vo.token + "," + vo.openId + "," + vo.expirationDate + "," + vo.deviceid);
            sw.Close();
            sw.Dispose();
            userModel.QQLogin(vo);
            return;
        }
        else
        {
            // With no OAuth string yet, the plugin is asked for one, passing the view.
            Common.plugin.GetQQOAuth(view);
        }
    }


    private void OnUserPhoneLoginSucc(IEvent evt)
    {
        Debug.Log("OnUserPhoneLoginSucc");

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
        // CreateText truncates any existing file.
        sw = fi.CreateText();
        UserInfoVO uvo = this.userModel.curUserInfo;
        // Writes one comma-separated line in the order id,nickname,password,qq,phone,deviceid;
        // this is the line OnPhoneLogin reads next time.
        sw.WriteLine(uvo.id + "," + uvo.nickname + "," + uvo.password + "," + uvo.qq + "," + uvo.phone + "," + uvo.deviceid);
        sw.Close();
        sw.Dispose();
        this.dispatcher.Dispatch("SHOW_VERSION_PANEL");
        Common.ui.hide("UI/Login/LoginPanel");
        Common.ui.hide("UI/Login/PhoneRegPanel");
    }
}
