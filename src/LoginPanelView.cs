/*
 * Login screen with three buttons. btn1 tries QQ login, btn2 shows a plugin alert with this view
 * as the IAlertView, and btn3 dispatches PHONE_LOGIN for the mediator. For QQ it reads the first
 * line of qqToken.txt into uservo. It dispatches QQ_LOGIN with true only while the saved
 * expirationDate is still in the future; otherwise it asks the plugin for fresh OAuth.
 */
using UnityEngine;
using System;
using System.IO;
using strange.extensions.mediation.api;
using strange.extensions.mediation.impl;
using strange.extensions.context.api;
using strange.extensions.command.api;
using strange.extensions.command.impl;
using strange.extensions.signal.impl;


public class LoginPanelView : EventView,IAlertView
{
	public const string BTN1_CLICK = "BTN1_CLICK";
    public const string PHONE_LOGIN = "PHONE_LOGIN";
    public const string QQ_LOGIN = "QQ_LOGIN";
    public const string TEST = "TEST";

    public GameObject btn1;
    public GameObject btn2;
    public GameObject btn3;
    public UserInfoVO uservo;

    public void Init()
    {
        UIEventListener.Get(btn1).onClick += onBtn1Click;
        UIEventListener.Get(btn2).onClick += onBtn2Click;
        UIEventListener.Get(btn3).onClick += onBtn3Click;
    }

    private void onBtn1Click(GameObject go)
    {
        StreamReader sr = null;
        string path = string.Empty;

        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            path = Application.dataPath + "/qqToken.txt";

        }
        else
        {
            path = Application.persistentDataPath + "//qqToken.txt";
        }
        
        if (ShotManager.IsWriteComplete(path))
        {
            sr = File.OpenText(path);
            string line;
            uservo = new UserInfoVO();
            if ((line = sr.ReadLine()) != null)
            {
                string[] configStrs = line.Split(',');
                uservo.parseByQQConfig(configStrs);
            }
            sr.Close();
            sr.Dispose();

            // With an empty saved token and expiry, OAuth is requested instead of parsing a date.
            if ((uservo.token == string.Empty) && (uservo.token == string.Empty) && (uservo.expirationDate == string.Empty))
            {
                Common.plugin.GetQQOAuth(this);
            }
            else
            {
                // Convert.ToDateTime parses the stored text using the current culture.
                DateTime endTime = System.Convert.ToDateTime(uservo.expirationDate);

                DateTime nowTime = DateTime.Now;
                // A result below 0 means the expiry is earlier than now.
                if (DateTime.Compare(endTime, nowTime) < 0)
                {
                    Common.plugin.GetQQOAuth(this);
                }
                else
                {
                    onQQLogin(true);
                }
            }
        }
        else {
            Common.plugin.GetQQOAuth(this);
        }
    }

    private void onBtn2Click(GameObject go)
    {
        Common.plugin.ShowAlertButton(this,"message","确定","取消");

    }

    private void onBtn3Click(GameObject go)
    {
        dispatcher.Dispatch(PHONE_LOGIN);
    }

    /// <summary>
    /// Public so outside code can dispatch QQ_LOGIN; the bool reaches the mediator as evt.data.
    /// </summary>
    public void onQQLogin(bool useSavedToken) { 
        Debug.Log(QQ_LOGIN);
        dispatcher.Dispatch(QQ_LOGIN,useSavedToken);
    }
    public void getAlertSucc()
    {
        Debug.Log("LoginPanelView");
    }
}
