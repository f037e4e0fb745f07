/*
 * Bridges the game to native code. Each request checks Application.platform, then calls a
 * statically linked native function on iOS or a method on the current Android activity; other
 * platforms do nothing unless an editor shortcut is written in. Replies come back through the Succ
 * and Tom* methods, which take one string. Each stores that string in a public field and notifies
 * the view saved by the matching request, so a request must save its view before its reply
 * arrives. GifFilePath links saving a GIF to sharing it, and phoneRegView serves both device-ID
 * and phone-verification replies.
 */
using System.Runtime.InteropServices;
using UnityEngine;
using System.Collections;

public class PluginManager : MonoBehaviour {

	/// <summary>
	/// "__Internal" binds to functions linked into the app binary, so these externs work only in an
	/// iOS player build.
	/// </summary>
	[DllImport("__Internal", EntryPoint="_FaceDetector")]
	static extern void _FaceDetector();

	[DllImport("__Internal", EntryPoint = "_SavePhotoByPathWithRect")]
	static extern void _SavePhotoByPathWithRect(string pathChar,string rectChar);

	[DllImport("__Internal", EntryPoint="_SendMediaContent")]
	static extern void _SendMediaContent(string filepath,int scene,string title,string desc);
	
	[DllImport("__Internal", EntryPoint="_SendWBImageContent")]
	static extern void _SendWBImageContent(string filepath,string text);

	[DllImport("__Internal",EntryPoint="_SaveGifByPathAndHashAndCountAndDelay")]
	static extern void _SaveGifByPathAndHashAndCountAndDelay(string pathChar,string hashChar,int count,float delay);

	[DllImport("__Internal", EntryPoint="_SendEmoticonContent")]
	static extern void _SendEmoticonContent(string filepath,string thumbFilePath,int scene,string title,string desc);


	[DllImport("__Internal", EntryPoint = "_GetQQOAuth")]
	static extern void _GetQQOAuth();
	
	[DllImport("__Internal", EntryPoint = "_SendQQMessageWithImage")]
	static extern void _SendQQMessageWithImage(string filepath,int scene,string url,string title,string desc);
	
	[DllImport("__Internal", EntryPoint = "_SendEmoticonQQMessage")]
	static extern void _SendEmoticonQQMessage(string filepath,int scene,string title,string desc);


	[DllImport("__Internal", EntryPoint="_GetContacts")]
	static extern void _GetContacts();


	[DllImport("__Internal", EntryPoint="_GetCurrentDeviceID")]
	static extern void _GetCurrentDeviceID();


	[DllImport("__Internal", EntryPoint="_ShowAlertButton")]
	static extern void _ShowAlertButton(string title,string message,string confirm,string cancel);

    [DllImport("__Internal", EntryPoint = "_ShowAlertMsg")]
    static extern void _ShowAlertMsg(string title, string message,string confirm,string time);


    [DllImport("__Internal", EntryPoint = "_ShowLoading")]
    static extern void _ShowLoading(int type);
    
    [DllImport("__Internal", EntryPoint = "_StopLoading")]
    static extern void _StopLoading();


	[DllImport("__Internal", EntryPoint = "_StartTom")]
	static extern void _StartTom();

	[DllImport("__Internal", EntryPoint = "_StopTom")]
	static extern void _StopTom();

	[DllImport("__Internal", EntryPoint = "_PlayTomEnd")]
	static extern void _PlayTomEnd();


	[DllImport("__Internal", EntryPoint = "_StartRecorder")]
	static extern void _StartRecorder();

	[DllImport("__Internal", EntryPoint = "_AvailableMemory")]
	static extern long _AvailableMemory();



	[DllImport("__Internal", EntryPoint = "_UsedMemory")]
	static extern long _UsedMemory();

	[DllImport("__Internal", EntryPoint = "_VerifyPhone")]
	static extern long _VerifyPhone(string phone);

	/// <summary>
	/// Cached by InitAndroidClass; jo is the current Android activity, and it receives every
	/// Android call below.
	/// </summary>
	AndroidJavaClass jc;
	AndroidJavaObject jo;

	/// <summary>
	/// Lazy and idempotent: the activity is fetched on the first Android call and reused
	/// afterwards, so every Android branch calls this before touching jo.
	/// </summary>
	public void InitAndroidClass(){

		Debug.Log ("-----------InitAndroidClass-----------------");

		if (jc == null) {
			jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			jo=jc.GetStatic<AndroidJavaObject>("currentActivity");
  		}
	}


	//人脸检测

	public void FaceDetector()
	{

		
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			_FaceDetector();
		}
		
		if (Application.platform == RuntimePlatform.Android) {
			Debug.Log("-------- Android  _FaceDetector---------");
			InitAndroidClass();
			// Several Android methods receive the activity itself as their first argument, as
			// here.
			jo.Call("_FaceDetector",new object[] { jo });
		}
	}

	public string faceBack;


	//人脸回调成功
	public void FaceDetectorSucc(string back)
	{
		Debug.Log ("FaceDetectorSucc -> back: " + back);
		// Stored before the push, so the value is already set when the face detector panel opens.
		faceBack = back;
		Common.ui.navigationPush (UIManager.FACE_DETECTOR_PANEL);
	}


	//保存图片到指定地址 rect 为图片读写位置
	public void SavePhotoByPathWithRect(string path,Rect rect)
	{

		// Flattens the rect as x&y&width&height; Rect(10, 20, 300, 400) becomes "10&20&300&400".
		string rectStr = rect.x.ToString()+"&"+rect.y.ToString()+"&"+rect.width.ToString()+"&"+rect.height.ToString();

		
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			_SavePhotoByPathWithRect(path,rectStr);
		}
		
		if (Application.platform == RuntimePlatform.Android) {
			InitAndroidClass();
			jo.Call("_SavePhotoByPathWithRect",new object[] { jo,path,rectStr});
		}		
	}
	
	//分享到微信朋友圈
	public void ShareToPYQ(string path)
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer) {	
			// Scene 1 here and scene 0 in ShareToWX are the only difference between the two
			// shares; title and description go out empty.
			_SendMediaContent(path,1,string.Empty,string.Empty);				
		}

		if (Application.platform == RuntimePlatform.Android) {
			InitAndroidClass();
			// The Android call takes only the path and the scene.
			jo.Call("_SendMediaContent",new object[] {path,1});
		}
	}
	
	//分享到微信好友
	public void ShareToWX(string path)
	{		
		if (Application.platform == RuntimePlatform.IPhonePlayer) {			
			_SendMediaContent(path,0,string.Empty,string.Empty);
		}

		if (Application.platform == RuntimePlatform.Android) {
			InitAndroidClass();
			jo.Call("_SendMediaContent",new object[] {path,0});
		}
	}

	//分享到微博
	public void ShareToWB(string path){
		// iOS only; other platforms do nothing.
		if (Application.platform == RuntimePlatform.IPhonePlayer) {		
			_SendWBImageContent(path,string.Empty);
		}
	}

	//保存动态表情图片
	public void SaveGifByPathAndHashAndCountAndDelay(string path,string hash,int count,float delay){
		
		Debug.Log ("----SaveGifByPathAndHashAndCountAndDelay----path:" + path);


		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			// The reply arrives in SaveGifSucc, which records the file path that
			// ShareAnimationToWX needs.
			_SaveGifByPathAndHashAndCountAndDelay(path,hash,count,delay);
		}
		
		if (Application.platform == RuntimePlatform.Android) {
			InitAndroidClass();
			jo.Call("_SaveGifByPathAndHashAndCountAndDelay",new object[] {path,hash,count,delay});
		}		
	}

	/// <summary>
	/// Optional view notified when a GIF save finishes; while it is null, the path is still
	/// recorded.
	/// </summary>
	public AnimationShareView animationShareView;

	//保存动态表情图片回调
	public void SaveGifSucc(string filePath){
		GifFilePath = filePath;
		
		if (animationShareView != null) {
			// The view receives the same path that was just stored in GifFilePath.
			animationShareView.HideApiMask(filePath);
		}
	}



	/// <summary>
	/// Path of the last saved GIF. ShareAnimationToWX sends this field rather than taking a path,
	/// so SaveGifSucc must have run before a share.
	/// </summary>
	public string GifFilePath;
	
	//分享GIF到微信好友 
	public void ShareAnimationToWX(string thumbFilePath){
		
		if (Application.platform == RuntimePlatform.IPhonePlayer) {			
			_SendEmoticonContent(GifFilePath,thumbFilePath,0,string.Empty,string.Empty);
		}
		
		if (Application.platform == RuntimePlatform.Android) {
			InitAndroidClass();
			jo.Call("_SendEmoticonContent",new object[] {GifFilePath,thumbFilePath,0});
		}
	}

	LoginPanelView loginView;

	//获取 QQ token
	public void GetQQOAuth(LoginPanelView view){

		// isCancel stays true while an auth request is pending, so repeated taps return here until
		// GetTencentOAuthSucc clears it.
		if (isCancel) {
			return;
		}

		isCancel = true;

		loginView = view;
		// Clearing setupView routes the reply to loginView in GetTencentOAuthSucc.
		setupView = null;
		_GetQQOAuth ();
	}

	SetupPanelView setupView;

	public void BindingQQ(SetupPanelView view){

		if (isCancel) {
			return;
		}

		isCancel = true;

		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			// Setting setupView makes the reply call onQQBind instead of the login path.
			setupView = view;
			_GetQQOAuth ();
		}
	}

	//获取 QQ token 成功
	public string tencentOAuth;

	// 是否取消,防止连点
	private bool isCancel;

	/// <summary>
	/// Keeps the token in tencentOAuth, clears the pending flag, then notifies whichever view
	/// started the request.
	/// </summary>
	public void GetTencentOAuthSucc(string returnMsg){

		Debug.Log ("returnMsg received");
		tencentOAuth = returnMsg;
		isCancel = false;

		if (setupView != null) {
			setupView.onQQBind();
		} else {
			loginView.onQQLogin(false);
		}
	}


	//QQ邀请好友如果发送文字 content必须填写
	public void InviteToQQ(string path){
		if (Application.platform == RuntimePlatform.IPhonePlayer) {	
			// Scene 0 here and scene 1 in InviteToQZone; the remaining arguments are fixed text.
			_SendQQMessageWithImage(path,0,"http://share.example","title","desc");				
		}
		
		if (Application.platform == RuntimePlatform.Android) {
			InitAndroidClass();

			jo.Call("_SendQQMessageWithImage",new object[] {path,0,"http://share.example","title","desc"});
		}
	}
	
	//QQ空间邀请好友如果发送文字 content可选填
	public void InviteToQZone(string path){
		if (Application.platform == RuntimePlatform.IPhonePlayer) {	
			_SendQQMessageWithImage(path,1,"http://share.example","title","desc");				
		}
		
		if (Application.platform == RuntimePlatform.Android) {
			InitAndroidClass();

			jo.Call("_SendQQMessageWithImage",new object[] {path,1,"http://share.example","title","desc"});
		}
	}
	
	//QQ邀请好 分享动态图
	public void ShareEmoticonToQQ(string path){
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			_SendEmoticonQQMessage(path,0,string.Empty,string.Empty);
		}
		
		if (Application.platform == RuntimePlatform.Android) {
			InitAndroidClass();
			// Android receives only the path.
			jo.Call("_SendEmoticonQQMessage",new object[] {path});
		}
	}
	

	//获取手机通讯录
	FriendAddPanelView friendView;
	
	public string contactList;

	public void GetContacts(FriendAddPanelView view){
		// Stored before the request so GetContactsSucc can notify it.
		friendView=view;

		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			_GetContacts();				
		}
		
		if (Application.platform == RuntimePlatform.Android) {
			InitAndroidClass();
			jo.Call("_GetContacts");
		}
	}

	public void GetContactsSucc(string contactList){

		Debug.Log ("contactList:" + contactList);

		// The parameter shadows the field, hence this.contactList.
		this.contactList = contactList;

		// friendView is used without a null check, so this reply relies on GetContacts having run
		// first.
		friendView.getContacts ();
	}


	//获取当前设备唯一标识
	PhoneRegPanelView phoneRegView;

	public string currentDeviceId;
	
	/// <summary>
	/// Shares phoneRegView with VerifyPhoneByReg, so the latest caller of either one is notified by
	/// the next reply.
	/// </summary>
	public void GetCurrentDeviceID(PhoneRegPanelView view){
		phoneRegView = view;
		
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			_GetCurrentDeviceID();				
		}
		
		if (Application.platform == RuntimePlatform.OSXEditor) {
			// In the macOS editor the reply is simulated at once with a fixed ID, so phoneReg runs
			// inside this call.
			GetCurrentDeviceIDSucc("pc-1234567890");				
		}
		
		if (Application.platform == RuntimePlatform.Android) {
			InitAndroidClass();
			jo.Call("_GetCurrentDeviceID");
		}
	}
	
	public void GetCurrentDeviceIDSucc(string currentDeviceId){
		
		Debug.Log ("currentDeviceId:" + currentDeviceId);
		
		this.currentDeviceId = currentDeviceId;
		
		// A null view is allowed; in that case the ID is only stored.
		if (phoneRegView != null) {
			phoneRegView.phoneReg ();
		}
	}


	//得到 Android 内存大小
	public string GetAndroidRAM(){

		// No platform check: the value comes straight from the activity's _GetRAMSize, so this
		// method relies on the Android bridge.
		InitAndroidClass ();
		
		string ram = jo.Call<string> ("_GetRAMSize");

		return ram;
	}

	//展示提示框
	public IAlertView alertView;

	public void ShowAlertButton(IAlertView alertView,string message,string confirm,string cancel)
	{	
		Debug.Log ("----------unity---ShowAlertButton--------------");
		// Kept so GetAlertButtonSucc can call back the view that opened the alert.
		this.alertView = alertView;
		
		if (Application.platform == RuntimePlatform.OSXEditor) {
			// In the macOS editor the confirm reply is simulated immediately.
			GetAlertButtonSucc("succ");
		}
		
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			_ShowAlertButton(string.Empty,message,confirm,cancel);
		}
		
		if (Application.platform == RuntimePlatform.Android) {
			InitAndroidClass();
			jo.Call("_ShowAlertButton",new object[] {jo,string.Empty,message,confirm,cancel});
		}
	}
	
	
	//提示窗口 点击确定回调
	public void GetAlertButtonSucc(string str)
	{
		Debug.Log ("---GetAlertButtonSucc----"+str);
		
		// The string is only logged; any reply counts as a confirm.
		if (alertView != null) {
			alertView.getAlertSucc ();
		}
	}

	/// <summary>
	/// time is sent to iOS as text, so 2.5f becomes "2.5". Android gets only the title and message,
	/// so confirm and time have no effect there.
	/// </summary>
	public void ShowAlertMsg(string message,string confirm = "我知道了",float time=0)
	{	
		Debug.Log ("----------unity---ShowAlertMsg--------------");
		
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			_ShowAlertMsg(string.Empty,message,confirm,time.ToString());
		}
		
		if (Application.platform == RuntimePlatform.Android) {
			InitAndroidClass();
			jo.Call("_ShowAlertMsg",new object[] {jo,string.Empty,message});
		}
	}

    public void ShowLoading()
    {
        // The loading type is fixed at 1, and only iOS receives it.
        int type = 1;

        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            _ShowLoading(type);
        }

        if (Application.platform == RuntimePlatform.Android)
        {
            InitAndroidClass();
            jo.Call("_ShowLoading", new object[] { jo });
        }
    }

    public void StopLoading()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            _StopLoading();
        }

        if (Application.platform == RuntimePlatform.Android)
        {
            InitAndroidClass();
            jo.Call("_StopLoading", new object[] { jo });
        }
    }

	//TOM
	public bool tomEnable;
	public MainPanelView mainPanel;





	public void StartTom()
    {
        // Reads the flag on the shared Common.plugin instance; when it is false, nothing starts.
        if (!Common.plugin.tomEnable)
        {
            return;
        }

        Debug.Log ("----------unity---START TOM--------------");

		if(Application.platform == RuntimePlatform.IPhonePlayer)
        {
			_StartTom();
		}

        if (Application.platform == RuntimePlatform.Android)
        {
            InitAndroidClass();
            jo.Call("_StartTom", new object[] { jo });
        }
    }

    public void StopTom()
    {
        // Not gated by tomEnable, so a stop always reaches the native side.
        Debug.Log ("-----------unity--STOP TOM--------------");
		
		if(Application.platform == RuntimePlatform.IPhonePlayer)
        {
			_StopTom();
		}
        

        if (Application.platform == RuntimePlatform.Android)
        {
            InitAndroidClass();
            jo.Call("_StopTom", new object[] { jo });
        }
    }

	/// <summary>
	/// The string argument is ignored; only the avatar's listening animation is driven.
	/// </summary>
	public void TomStartListen(string str){
        
        Debug.Log ("--unity-----TomStartListen------");
        
		Common.action.PlayMainAvatarStartListen ();
	}
	
	public void TomStopListen(string str){

        Debug.Log ("--unity------TomStopListen-----");

		Common.action.PlayMainAvatarStopListen ();
    }

	/// <summary>
	/// str is the path of an audio file. Recording on the main panel and the avatar's speaking both
	/// start before the clip loads, and Update ends both once playback finishes.
	/// </summary>
	public void TomStartPlay(string str){
		Common.plugin.mainPanel.startRecord ();

        Debug.Log ("-unity----TomStartPlay-----" + str);
		Common.action.MainAvatarStartSpeak ();



		StartCoroutine (IPlayTom (str));
	}

	/// <summary>
	/// Created on the first playback and reused after that; tomPlaying tells Update to watch it.
	/// </summary>
	private AudioSource tomSource;
	private bool tomPlaying;

	IEnumerator IPlayTom(string str){

		WWW www = new WWW ("file://" + str);
		
		yield return www;
		if (www.error != null) {
            Debug.Log ("IPlayTom->error: " + www.error);
			www.Dispose ();
		} else {
			Debug.Log ("IPlayTom->succ: "+www.audioClip);
			// Half a second passes between loading and playing.
			yield return new WaitForSeconds (0.5f);
			
			tomSource = gameObject.GetComponent<AudioSource> ();
			
			if (tomSource == null) {
				tomSource = gameObject.AddComponent <AudioSource>();
				// With linear rolloff the clip plays at full volume within 500 units and falls to
				// silence at 501.
				tomSource.minDistance = 500;
				tomSource.maxDistance = 501;
				tomSource.volume = 1;
				tomSource.rolloffMode = AudioRolloffMode.Linear;
				tomSource.transform.position = transform.position;
			}
			
			tomSource.clip = www.GetAudioClip (false);
			tomSource.Play ();
			
			www.Dispose ();
			
			// Set only after Play, so Update never sees a source that has not started yet.
			tomPlaying = true;
		}
	}




	IEnumerator IStopRecord(){
		// Delays stopRecord by half a second, so the recording runs a little past the end of the
		// clip.
		yield return new WaitForSeconds (0.5f);

		Common.plugin.mainPanel.stopRecord ();
	}

	void Update(){
		if (tomPlaying) {
			// Runs once per clip, because tomPlaying is cleared in the same frame and later frames
			// skip this block.
			if (!tomSource.isPlaying) {
				StartCoroutine(IStopRecord());
				tomPlaying = false;
				
				Common.action.MainAvatarStopSpeak();

				if(Application.platform == RuntimePlatform.IPhonePlayer)
				{
					// Tells the native side that playback ended.
					_PlayTomEnd();
				}

				if (Application.platform == RuntimePlatform.Android)
				{
					Debug.Log("----unity -- _PlayTomEnd----");
					InitAndroidClass();
					jo.Call("_PlayTomEnd", new object[] { jo });
				}

			}
		}
	}

	public void TomStopPlay(string str){

	}


	public void StartScreenRecorder(){
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			_StartRecorder();
		}	
	}

	/// <summary>
	/// Returns the native value on iOS and a fixed 1024 everywhere else.
	/// </summary>
	public double GetAvailableMemory(){
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			return _AvailableMemory();
		}

		return 1024;
	}

	//验证手机号
	public bool isNeedVerify;

	/// <summary>
	/// Marks a pending registration verification; VerifyPhoneSucc acts only while this is set.
	/// </summary>
	private bool verifyIsReg;

	public void VerifyPhoneByReg(string phone,PhoneRegPanelView view){
		verifyIsReg = true;
		phoneRegView = view;

		// With verification off, the success path runs immediately, inside this call.
		if (!isNeedVerify) {
			VerifyPhoneSucc(string.Empty);
		}else{
			
			if(Application.platform == RuntimePlatform.IPhonePlayer)
			{
				_VerifyPhone(phone);
			}

			if (Application.platform == RuntimePlatform.OSXEditor) {
				VerifyPhoneSucc(string.Empty);
			}

			if (Application.platform == RuntimePlatform.Android)
			{
				InitAndroidClass();
				jo.Call("_VerifyPhoneByReg", new object[] { jo ,phone});
			}
		}
	}

	public void VerifyPhoneSucc(string value){


		if (verifyIsReg) {
			// Cleared before notifying, so a repeated reply is ignored.
			verifyIsReg = false;
			phoneRegView.verifyPhoneSucc ();
		}

	}


	//获取版本号

	public string GetAndroidVersion()
	{
		// Like GetAndroidRAM, there is no platform check; the string comes from the activity's
		// _GetVersion.
		InitAndroidClass ();

		string version = jo.Call<string> ("_GetVersion");
		return version;
	}

}
