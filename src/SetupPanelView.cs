/*
 * Settings panel view that holds the Inspector-wired buttons and labels. It forwards some clicks
 * as string events on its dispatcher for SetupPanelMediator and sends others straight to Common.ui
 * or Common.plugin. initPanel lets the mediator reset visibility. The view passes itself to the
 * plugin for the clear-cache dialog and QQ binding, and its public getAlertSucc and onQQBind turn
 * those calls into CLEAR and QQ_BIND events.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;

public class SetupPanelView : EventView, IAlertView
{

	public GameObject backBtn;
	public GameObject modifyNameBtn;
	public GameObject aboutusBtn;
	public GameObject pointBtn;
	public GameObject clearUpBtn;
	public GameObject logoutBtn;

	public GameObject QQBtn;
	public GameObject QQCandelBtn;
	public GameObject QQTxtLogin;

	public GameObject weiboBtn;
	public GameObject wbCandelBtn;
	public GameObject wbTxtLogin;

	public GameObject phoneBtn;
	public GameObject phoneCandelBtn;
	public GameObject phoneTxtLogin;

	public UILabel name;
	public UILabel version;

	/// <summary>
	/// These event names must match the ones SetupPanelMediator listens for.
	/// </summary>
	public const string INIT = "INIT";
	public const string LOGOUT = "LOGOUT";
	
	public const string CLEAR = "CLEAR";

	public const string BACK = "BACK";
	
	public const string QQ_BIND = "QQ_BIND";
		

	[Inject]
	public IEventDispatcher dispatcher { get; set; }

	/// <summary>
	/// Called from the mediator's OnRegister after its listeners exist. Handlers are added with +=,
	/// so each extra call attaches them again.
	/// </summary>
	internal void init()
	{
		UIEventListener.Get(backBtn).onClick += onBackBtnClick;
		UIEventListener.Get(modifyNameBtn).onClick += onModifyNameBtnClick;
		UIEventListener.Get(aboutusBtn).onClick += onAboutusBtnClick;
		UIEventListener.Get(pointBtn).onClick += onPointBtnClick;
		UIEventListener.Get(clearUpBtn).onClick += onClearUpBtnClick;
		UIEventListener.Get(logoutBtn).onClick += onLogoutBtnClick;
		
		UIEventListener.Get(QQBtn).onClick += onQQloginBtnClick;
		UIEventListener.Get(weiboBtn).onClick += onWeiboBtnClick;
		UIEventListener.Get(phoneBtn).onClick += onPhoneBtnClick;
				
		dispatcher.Dispatch(INIT);
				
		// These run after INIT has been handled, so they override whatever onInit set for QQBtn;
		// the weibo and point buttons always start hidden.
		QQBtn.SetActive(false);
		weiboBtn.SetActive(false);
		pointBtn.SetActive(false);
		

	}


	/// <summary>
	/// Sets the name and version text and hides every bind, cancel and logged-in control, so onInit
	/// can then enable only the ones that apply.
	/// </summary>
	public void initPanel(string userName)
	{
		name.text = userName;

		version.text = "版本号1.0";
		
		QQBtn.SetActive(false);
		QQCandelBtn.SetActive(false);
		QQTxtLogin.SetActive(false);
		
		weiboBtn.SetActive(false);
		wbCandelBtn.SetActive(false);
		wbTxtLogin.SetActive(false);

		phoneBtn.SetActive(false);
		phoneCandelBtn.SetActive(false);
		phoneTxtLogin.SetActive(false);
	}

	/// <summary>
	/// BACK is dispatched before navigating back so the mediator can restore the avatar while this
	/// panel is still registered.
	/// </summary>
	void onBackBtnClick(GameObject go)
	{
		dispatcher.Dispatch(BACK);
		Common.ui.navigationBack ();
	}
	
	void onModifyNameBtnClick (GameObject go)
	{
				
		Common.ui.navigationPush("UI/Setup/SetModifyNamePanel");

		Debug.Log ("onModifyNameBtnClick");
	}

	/// <summary>
	/// Passes this view to the plugin as the target of the binding.
	/// </summary>
	void onQQloginBtnClick(GameObject go){
		Common.plugin.BindingQQ (this);

	}

	public void onQQBind()
	{
		dispatcher.Dispatch(QQ_BIND);

	}




	void onWeiboBtnClick(GameObject go){

		Debug.Log ("onWeiboBtnClick");
		Common.plugin.ShowAlertMsg("等待更新中", "我知道了", 0f);

	}

	void onPhoneBtnClick(GameObject go){

		Debug.Log ("onPhoneBtnClick");

	}

	void onAboutusBtnClick(GameObject go){

		Debug.Log ("onAboutusBtnClick");

		Common.ui.navigationPush("UI/Setup/SetAboutUsPanel");

	}

	void onPointBtnClick(GameObject go){

		Debug.Log ("onPointBtnClick");

	}

	/// <summary>
	/// Opens a confirm dialog with this view as target; CLEAR is dispatched only from getAlertSucc,
	/// never from the click itself.
	/// </summary>
	void onClearUpBtnClick(GameObject go){
		Common.plugin.ShowAlertButton (this,"确定清除缓存吗？", "确定", "取消");
	}

	public void getAlertSucc(){
		
		dispatcher.Dispatch(CLEAR);
	}

	void onLogoutBtnClick(GameObject go){

		dispatcher.Dispatch(LOGOUT);
	}

}
