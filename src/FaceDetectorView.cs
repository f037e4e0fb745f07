/*
 * Runs the face-selection screen. Init reads the face image bytes from the path in
 * Common.plugin.faceBack, or from a fixed file under the data path in the Windows editor, and
 * dispatches them as SEND_FACE_BACK. ShowSkinList then renders the candidate skins one at a time:
 * ShowNextAvatar shows a skin and asks Common.avatar to draw it, and the DrawAvatarSucc callback
 * puts the texture on an element and starts the next one. OK shows the chosen skin behind a
 * loading indicator. It then either dispatches OK_BTN or snaps the head and dispatches SAVE from
 * AvatarSnapHeadSucc.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using System.Collections.Generic;
using System.IO;

public class FaceDetectorView : EventView, IAvatarManagerDelegate {

	public const string OK_BTN = "OK_BTN";
	public const string SEND_FACE_BACK = "SEND_FACE_BACK";
	public const string BACK = "BACK";
	public const string SAVE = "SAVE";

	public GameObject okBtn;
	public GameObject backBtn;
	public GameObject[] elementList;
	public GameObject CurElement;
	public SkinInfoVO CurSkinInfoVO;

	/// <summary>
	/// Position in skinInfoVOList and elementList that ShowNextAvatar and DrawAvatarSucc share, so
	/// each draw must finish before the next one starts.
	/// </summary>
	private int index = 0;
	private List<SkinInfoVO> skinInfoVOList;

	public void Init(){
		UIEventListener.Get(okBtn).onClick += onOkBtn;
		UIEventListener.Get(backBtn).onClick += onBackBtn;

		Debug.Log("FaceDetectorView: "+Common.plugin.faceBack);

		string path = Common.plugin.faceBack;

		if(Application.platform == RuntimePlatform.WindowsEditor){
			path = Application.dataPath+"/WBQ.jpg";
		}
		
		// File.ReadAllBytes throws if the file cannot be read, and then the element click handlers
		// below are never attached.
		byte[] bs = System.IO.File.ReadAllBytes(path);
	

		dispatcher.Dispatch(SEND_FACE_BACK, bs);
		


		foreach(GameObject go in elementList){
				UIEventListener.Get(go).onClick += OnElementClick;
		}


	}
	
	private void OnElementClick(GameObject go){
		setCurElement(go);
	}

	private void setCurElement(GameObject go){
		// Clicking the element that is already selected sets its toggle back on, so the selection
		// can't be cleared by clicking it again.
		if(CurElement == go){
			CurElement.GetComponent<UIToggle>().Set(true);
			
			return;
		}

		// All toggles are cleared first, so only the new element stays on.
		foreach(GameObject g in elementList){
			g.GetComponent<UIToggle>().Set(false);
		}
		CurElement = go;
		
		CurSkinInfoVO = CurElement.GetComponent<FaceDetectorElement>().skinInfoVO;

		CurElement.GetComponent<UIToggle>().Set(true);
		
	}
	
	public void ShowSkinList(List<SkinInfoVO> list){
		index = 0;
		Common.action.giveMainAvatarLive(false);
		skinInfoVOList = list;


		ShowNextAvatar();
		// ShowNextAvatar has just set elementList[0].skinInfoVO, so CurSkinInfoVO gets a real skin
		// here.
		setCurElement(elementList[0]);
	}

	private void ShowNextAvatar(){
		elementList[index].GetComponent<FaceDetectorElement>().skinInfoVO = skinInfoVOList[index];
		Common.avatar.showAvatar(skinInfoVOList[index]);

		ActionConfigVO vo = Common.action.getActionConfigVOBySexAndType(Common.avatar.mainSkinInfoVO.sex, "0000", false);
		Common.avatar.avatar.PlayAction(vo);

		Common.avatar.DrawAvatarByFaceDetectorView(this);
	}

	public void DrawAvatarSucc(Texture2D tex){

		elementList[index].GetComponent<FaceDetectorElement>().ShowTexture(tex);
		index++;

		// After the fourth texture, index becomes 4 and rendering stops, so at most four elements
		// are filled whatever the list length.
		if(index < 4){
			ShowNextAvatar();
		}

	}
	
	private void onOkBtn(GameObject go){

		// A nonzero newBie is set to 2 and the save path is taken, which ends in SnapHead and
		// SAVE.
		if(Common.ui.newBie != 0){
			Common.ui.newBie = 2;
			StartCoroutine(IOK(true));
		}else{
			StartCoroutine(IOK());
		}
	


	
	}

	IEnumerator IOK(bool isSave = false){
		Common.plugin.ShowLoading();
		// The loading indicator stays up for at least 0.6 s while the chosen skin is put on the
		// avatar.
		yield return new WaitForSeconds(0.1f);
		Common.avatar.showAvatar(CurSkinInfoVO);
		yield return new WaitForSeconds(0.5f);
		Common.plugin.StopLoading();
		if(isSave){
			Common.avatar.SnapHead(this);
		}else{
			dispatcher.Dispatch(OK_BTN);
		}

	}

	public Texture2D curHeadSnap = null;

	public void AvatarSnapHeadSucc(Texture2D tex){
		curHeadSnap = tex;
		dispatcher.Dispatch(SAVE);
	}
	
	private void onBackBtn(GameObject go){
		// BACK is dispatched before the view navigates back.
		dispatcher.Dispatch(BACK);
		Common.ui.navigationBack();
	}
}
