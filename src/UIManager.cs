/*
 * Manages UI panels as a navigation stack. Panels are loaded from Resources by path, cached under
 * that path and shown or hidden with horizontal slide tweens. navigationPush and navigationBack
 * keep navigationList in step with what is on screen by sliding the current panel out and the next
 * one in. Hidden panels stay cached unless destroyed, so showing one again reuses the same object.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class UIManager : MonoBehaviour {

	/// <summary>
	/// Static, so every UIManager shares one stack and one panel cache.
	/// </summary>
	private static List<string> navigationList = new List<string> ();

	private static Dictionary<string,GameObject> panelDic = new Dictionary<string, GameObject>();


	public int newBie;
    public int newBieHasFace;

    public GameObject uiLayer;
	public Camera camera;
	public GameObject RT;

	// LoadLevel 默认panle名字

	public const string LOGIN_PANEL = "UI/Login/LoginPanel";

	public const string LOGIN_PHONE_PANEL = "UI/Login/PhoneLoginPanel";

	public const string REG_PHONE_PANEL = "UI/Login/PhoneRegPanel";

	public const string MAIN_PANEL = "UI/Main/MainPanel";

	public const string PINCH_PANEL = "UI/Pinch/PinchPanel";

	public const string FACE_DETECTOR_PANEL = "UI/FaceDetector/FaceDetectorPanel";

	public const string MOE_PHOTO_PANEL = "UI/MoePhoto/MoePhotoPanel";

	public const string FRIEND_PANEL = "UI/Friend/FriendListPanel";

	public const string FRIEND_ADD_PANEL = "UI/Friend/FriendAddPanel";

	public const string SAVE_SHARE_PANEL = "UI/SaveShare/SaveSharePanel";

	public const string SET_MAIN_PANEL = "UI/Setup/SetMainPanel";

	public const string SET_ABOUTUS_PANEL = "UI/Setup/SetAboutUsPanel";

	public const string SET_MODIFY_NAME_PANEL = "UI/Setup/SetModifyNamePanel";
	
	//增加模型编辑系统
	public const string PHOTO_EDIT_PANEL = "UI/PhotoEdit/PhotoEditPanel";

	//增加表情动画系统
	public const string ANIMATION_PANEL = "UI/Animation/AnimationPanel";

	public const string ANIMATION_SHARE_PANEL = "UI/AnimationShare/AnimationSharePanel";

	//增加 AR模式
	public const string AR_PANEL = "UI/AR/ARPanel";

	//增加 Avatar筛选系统
	public const string AVATAR_CHOICE_PANEL = "UI/AvatarChoice/AvatarChoicePanel";

	//增加 提示面板
	public const string VERSION_PANEL = "UI/Version/VersionPanel";

	//皮肤库
	public const string SKIN_LIBRARY_PANEL = "UI/SkinLibrary/SkinLibraryPanel";


	/// <summary>
	/// Slide directions for show and hide; hide tells only CENTER_TO_LEFT apart from any other
	/// non-empty value.
	/// </summary>
	public const string LEFT_TO_CENTER = "LEFT_TO_CENTER";

	public const string CENTER_TO_LEFT = "CENTER_TO_LEFT";

	public const string RIGHT_TO_CENTER = "RIGHT_TO_CENTER";

	public const string CENTER_TO_RIGHT = "CENTER_TO_RIGHT";

	public GameObject navigationPush(string name)
	{
		GameObject go;

		// The first panel appears with no slide and no blur.
		if (navigationList.Count == 0)
		{
			go = show(name);
		}
		else
		{
			if(Application.platform != RuntimePlatform.Android){
				// The camera is blurred for 0.4 s during the transition, except on Android.
				StartCoroutine (IMaskUI ());
			}
			go = show(name, RIGHT_TO_CENTER);
			// The old top panel is deactivated but kept, so navigationBack can slide it back in.
			hide(navigationList[navigationList.Count - 1], false, CENTER_TO_LEFT);
		}
		navigationList.Add(name);

		return go;
	}


	IEnumerator IMaskUI(){
		camera.GetComponent<BlurEffect> ().enabled=true;
		yield return new WaitForSeconds(0.4f);
		camera.GetComponent<BlurEffect> ().enabled=false;
	}


	public void navigationBack()
	{
		// Needs at least two entries: the top panel is destroyed after its slide, and the entry
		// beneath it is shown again.
		hide(navigationList[navigationList.Count - 1], true, CENTER_TO_RIGHT);
		navigationList.RemoveAt(navigationList.Count - 1);
		show(navigationList[navigationList.Count - 1], LEFT_TO_CENTER);
	}

	public void clearAll(){

		// Destroys every cached panel, then empties both the stack and the cache, so the next push
		// starts fresh.
		foreach (KeyValuePair<string,GameObject> keyValue in panelDic){

			Destroy(panelDic[keyValue.Key]);
		}

		navigationList.Clear ();
		panelDic.Clear ();
	}
	
    public GameObject show(string name, string animate = "")
    {
		GameObject go ;

		if (panelDic.ContainsKey (name)) {

			go = panelDic[name];
			// Disabling pending tweens keeps an unfinished hide from firing its onFinished and
			// then deactivating or destroying this panel after it is shown again.
			foreach (TweenPosition pending in go.GetComponents<TweenPosition>()) pending.enabled = false;
			NGUITools.SetActive(go, true);

		} else {

			// On first use the prefab at path name is instantiated under uiLayer and cached.
			GameObject prefab = Resources.Load (name) as GameObject;
			go = NGUITools.AddChild (uiLayer, prefab);
			panelDic.Add(name,go);
		}

		if (animate != string.Empty) 
        {
            TweenPosition twPosition = go.AddComponent<TweenPosition>();
			twPosition.duration = 0.2f;
			twPosition.duration = 0;
            // Slides the panel to x = 0, the centre.
            twPosition.to.x = 0;
			twPosition.PlayForward();
		}

		return go;
    }

    public void hide(string name, bool destory = false, string animate = "")
    {
		// Names never shown are ignored.
		if (!panelDic.ContainsKey (name)) {
			return;
		}
		if (animate != string.Empty) {

			TweenPosition twPosition = panelDic [name].AddComponent<TweenPosition> ();
			twPosition.duration = 0.2f;

			if (animate == CENTER_TO_LEFT) {
				// CENTER_TO_LEFT moves the panel to x = -640; any other non-empty value moves it
				// to +640.
				twPosition.to.x = -640;
			} else {
				twPosition.to.x = 640;
			}
			twPosition.PlayForward ();

			// Captured now, so the callback acts on this object even if the cache entry changes
			// before the tween ends.
			GameObject panel = panelDic [name];
			EventDelegate.Set (twPosition.onFinished, delegate {
				if (destory) {
					Destroy (panel);
					// Removes the entry only while it still points at this panel, so a newer panel
					// cached under the same name survives.
					if (panelDic.ContainsKey (name) && panelDic [name] == panel) {
						panelDic.Remove (name);
					}
				} else {
					NGUITools.SetActive (panel, false);
				}
			});

		} else {

			if (destory) {
				Destroy (panelDic [name]);
				panelDic.Remove (name);
			} else {
				NGUITools.SetActive (panelDic [name], false);
			}
		}
    }
}
