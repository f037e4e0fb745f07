/*
 * Mediates the settings panel by subscribing to the view's string events and to the user model's
 * success events. It answers them by setting button visibility, writing or deleting the local
 * token and user files, and driving Common managers. OnRegister attaches the listeners before
 * calling view.init, because init dispatches INIT and onInit would otherwise miss it. OnRemove
 * detaches the same set.
 */
using UnityEngine;
using System.IO;
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;

public class SetupPanelMediator : EventMediator {

	[Inject]
	public SetupPanelView view { get; set; }

	[Inject]
	public IUserModel userModel { get; set; }

	[Inject]
	public ISkinModel skinModel { get; set; }

	/// <summary>
	/// True attaches and false detaches, so a single list keeps subscribing and unsubscribing in
	/// step.
	/// </summary>
	public void UpdateListener(bool toAdd) {
		view.dispatcher.UpdateListener(toAdd, SetupPanelView.INIT, onInit);
		view.dispatcher.UpdateListener(toAdd, SetupPanelView.LOGOUT, onLogout);
		view.dispatcher.UpdateListener(toAdd, SetupPanelView.CLEAR,onClear);
		view.dispatcher.UpdateListener(toAdd, SetupPanelView.BACK, onBack);
		view.dispatcher.UpdateListener(toAdd, SetupPanelView.QQ_BIND, onQQBind);
		userModel.dispatcher.UpdateListener(toAdd,"USER_NICKNAME_MODIFY_SUCC",OnModifyNameSucc);
		userModel.dispatcher.UpdateListener(toAdd,"USER_QQ_BIND_SUCC",onQQBindSucc);
	}
	
	/// <summary>
	/// Leaving the panel restores the avatar with the current skin and the stored nickname.
	/// </summary>
	void onBack(IEvent evt)
	{
		Common.avatar.showAvatar(skinModel.curSkinInfoVO);
		Common.avatar.mainAvatar.SetNickname(userModel.curUserInfo.nickname);
	}
	
	/// <summary>
	/// If the plugin already holds a token string, it is saved, parsed into a UserInfoVO, bound
	/// through userModel, and the file is rewritten from the parsed fields. Otherwise binding is
	/// handed to the plugin with the view.
	/// </summary>
	void onQQBind()
	{
		StreamWriter sw;
		string path = string.Empty;

		// Outside the OS X editor the file sits in persistent data, and in the editor it sits
		// under the project's data folder. onLogout makes the same choice.
		if (Application.platform != RuntimePlatform.OSXEditor)
		{			
			path = Application.persistentDataPath + "//qqToken.txt";
		}
		else 
		{
			path = Application.dataPath + "/qqToken.txt";
		}
		FileInfo fi = new FileInfo(path);

		// CreateText creates or truncates the file at once, so qqToken.txt is empty whenever the
		// plugin has no token.
		sw = fi.CreateText();

		string result = Common.plugin.tencentOAuth;
		
		if (result != string.Empty)
		{
			sw.WriteLine(result);
			sw.Close();
			sw.Dispose();	
		}


       if (result != string.Empty)
		{
			// The token string is split on commas, and the raw fields go to parseByQQConfig in the
			// order the plugin produced them.
			string[] results = result.Split(","[0]);
			
			UserInfoVO infoVO = new UserInfoVO();
			infoVO.parseByQQConfig(results);

			userModel.BindQQ (infoVO);
		
			// The file is recreated and holds token, openId, expirationDate and deviceid,
			// comma-separated, in this order.
			sw = fi.CreateText();
			sw.WriteLine(infoVO.token + "," + infoVO.openId + "," + infoVO.expirationDate + "," + infoVO.deviceid);
			sw.Close();
			sw.Dispose();	
		}
		else
		{
			sw.Close();
			sw.Dispose();
						Common.plugin.BindingQQ(view);

		}
	}

	/// <summary>
	/// On the model's bind success, shows an alert and swaps the bind button for the cancel button.
	/// </summary>
	void onQQBindSucc()
	{
		Common.plugin.ShowAlertMsg("QQ绑定成功!", "我知道了", 0f);
		
		view.QQBtn.SetActive(false);
		view.QQCandelBtn.SetActive(true);
		

	}

	/// <summary>
	/// The nickname fills the panel. Then, for QQ and for phone, a stored token or phone shows the
	/// logged-in text when that is the login method, or the cancel button otherwise. With neither
	/// stored, the bind button is shown.
	/// </summary>
	void onInit() {
		Debug.Log("loginBy"+userModel.loginBy);

		UserInfoVO infoVO = userModel.curUserInfo;
		
		// initPanel hides every bind control, but it only runs when a nickname is present; with an
		// empty nickname the toggles below add to the existing visibility.
		if(infoVO != null && infoVO.nickname != string.Empty)
		{
			view.initPanel(infoVO.nickname);
		}

		// With no user loaded, none of the button choices below apply.
		if(infoVO == null)
		{
			return;
		}

		if(infoVO.token != string.Empty)
		{
			// loginBy is compared with the literal strings QQ and Phone; any other value takes the
			// cancel-button branch.
			if(userModel.loginBy == "QQ")
			{
				view.QQTxtLogin.SetActive(true);
			
			}
			else
			{
				view.QQCandelBtn.SetActive(true);

			}


		}
		else
		{
			view.QQBtn.SetActive(true);
		}
		
		if(infoVO.phone != string.Empty)
		{
			if(userModel.loginBy == "Phone")
			{
				view.phoneTxtLogin.SetActive(true);
			}
			else
			{
				view.phoneCandelBtn.SetActive(true);
			}
		}
		else
		{
			view.phoneBtn.SetActive(true);
		}


	}

	/// <summary>
	/// Skipped when no user is loaded.
	/// </summary>
	private void OnModifyNameSucc()
	{
	
		if(userModel.curUserInfo != null)
		{
			view.name.text = userModel.curUserInfo.nickname;
		}
	}

	/// <summary>
	/// Clears the user and loginBy and deletes userInfo.txt and qqToken.txt when present. It then
	/// resets the UI to the login panel, hides the avatar, stops tom and disables touch.
	/// </summary>
	void onLogout() {

		if(userModel.curUserInfo != null)
		{
			userModel.curUserInfo = null;
		}

		userModel.loginBy = string.Empty;

		string path = string.Empty;
		
		if (Application.platform != RuntimePlatform.OSXEditor)
		{			
			path = Application.persistentDataPath + "//userInfo.txt";
		}
		else {
			path = Application.dataPath + "/userInfo.txt";
		}
		if (File.Exists(path)) {
			File.Delete(path);
		}

		if (Application.platform != RuntimePlatform.OSXEditor)
		{			
			path = Application.persistentDataPath + "//qqToken.txt";
		}
		else {
			path = Application.dataPath + "/qqToken.txt";
		}
		if (File.Exists(path)) {
			File.Delete(path);
		}

		Common.ui.clearAll();
		Common.ui.navigationPush("UI/Login/LoginPanel");
		Common.avatar.hideShowAvatar();
		Common.plugin.StopTom();
		Common.action.touch_enable = false;
		
	}

	/// <summary>
	/// This runs on a confirmed cache clear: the UI is wiped, VersionManager.clear deletes the
	/// downloaded version data, and the login panel opens.
	/// </summary>
	public void onClear(){
		Common.ui.clearAll();
		Common.version.clear();
		Common.ui.navigationPush("UI/Login/LoginPanel");
	}

	public override void OnRegister() {
		UpdateListener(true);
		view.init();
	}
	
	public override void OnRemove() {
		UpdateListener(false);
	}
}
