/*
 * Drives the AR panel's buttons, recording state and action tabs. Init wires clicks, registers
 * itself as Common.ar.view, hides the recording and tip overlays, and fills the tab table from
 * config. Recording toggles on isRecording, and a coroutine updates an mm:ss label once per second
 * while it runs. A screenshot captures a rect scaled from the UI root's active height. Back stops
 * any recording, hides AR, dispatches BACK for the mediator, then navigates back.
 */
using UnityEngine;
using System.Collections;
using strange.extensions.mediation.impl;
using System.IO;
using System.Collections.Generic;

public class ARView : EventView 
{
	public const string BACK = "BACK";
	
	public GameObject BackBtn;
	
	public GameObject SwitchBtn;
	public GameObject ShotBtn;
	public GameObject maskView;
	
	public GameObject recordBtn;
	public GameObject recordImg;
	public GameObject recordTimeLabel; 
	
	public GameObject selfMask;
	public GameObject selfTips;
	public GameObject selfTipsCloseBtn;
	
	public GameObject nameTipsCb;
	
	public GameObject tabTable;
	
	
	
	
	bool isRecording;
	int recordTime;
	
	Rect shotRect;
	
	

	public void Init()
	{
		UIEventListener.Get(BackBtn).onClick += OnBackBtn;
		UIEventListener.Get(SwitchBtn).onClick += OnSwitchBtn;
		UIEventListener.Get(ShotBtn).onClick += OnShotBtn;
		
		UIEventListener.Get(recordBtn).onClick += OnRecordBtn;
		
		UIEventListener.Get(selfTipsCloseBtn).onClick += OnSelfTipsCloseBtn;
		
		UIEventListener.Get(nameTipsCb).onClick += OnNameTipsCb;
		
		nameTipsCb.transform.Find("No").gameObject.SetActive(false);
		
		Common.ar.view = this;
		
		NGUITools.SetActive(recordImg, false);
		
		NGUITools.SetActive(selfTips, false);
		NGUITools.SetActive(selfMask, false);
		
		initTable();
	}
	
	private void initTable()
	{
		GameObject prefab = Resources.Load<GameObject>("UI/AR/ARActionElement");
		Dictionary<string,ActionArConfigVO> dic = Common.config.actionARConfig;
	
		// This first child gets no config, so it keeps its image, and its vo stays null when
		// clicked.
		GameObject go = NGUITools.AddChild(tabTable, prefab);
		
		UIEventListener.Get(go).onClick += OnTabElementClick;
	
		
		foreach (KeyValuePair<string, ActionArConfigVO> item in dic)
		{
			go = NGUITools.AddChild(tabTable, prefab);
			go.GetComponent<ARActionElement>().setVO(item.Value);
			UIEventListener.Get(go).onClick += OnTabElementClick;
		}
		
		// Lays out the children only after every entry has been added.
		tabTable.GetComponent<UITable>().Reposition();
	}
	
	private void OnNameTipsCb(GameObject go)
	{	
		// The "No" child is shown only while the toggle is off, and the same value is passed to
		// ShowNameTips.
		if (nameTipsCb.GetComponent<UIToggle>().value)
		{
			nameTipsCb.transform.Find("No").gameObject.SetActive(false);
		}
		else 
		{
			nameTipsCb.transform.Find("No").gameObject.SetActive(true);
		}
		
		Common.ar.ShowNameTips(nameTipsCb.GetComponent<UIToggle>().value);
	}
	
	private void OnTabElementClick(GameObject go)
	{
		Common.action.PlayARAction(go.GetComponent<ARActionElement>().vo);
	}

	private void OnSelfTipsCloseBtn(GameObject go)
	{
		NGUITools.SetActive(selfTips, false);
		NGUITools.SetActive(selfMask, false);
		// The mask view returns only when AR has no current target.
		if (Common.ar._curTarget == null)
		{
			NGUITools.SetActive(maskView, true);
		}
	}
	
	/// <summary>
	/// Checks the Android API level (parsed as int, throws on non-numeric) and warns below 18; at
	/// 18 and up it starts recording, or stops the recording running.
	/// </summary>
	private void OnRecordBtn(GameObject go)
	{
		string versionText = 	Common.plugin.GetAndroidVersion() ;
		Debug.Log("androidVersion:" + versionText);
		int androidVersion = int.Parse(versionText);
		if (androidVersion < 18)
		{
			Common.plugin.ShowAlertMsg("对不起！系统版本过低，暂无法使用", "我知道了", 0);
			return;
		}
		if (isRecording) stopRecord(); else startRecord();
	}
	
	private void startRecord()
	{		
		// Resetting here makes the label restart at 00:01 after the first second.
		recordTime = 0;
		ShotBtn.GetComponent<UIButton>().isEnabled = false;
		recordBtn.GetComponent<TweenAlpha>().PlayForward();
		Common.ar.startRecord();
		
		isRecording = true;
		
		NGUITools.SetActive(recordImg, true);
		
		// The coroutine restarts itself each second while isRecording holds, so only one chain is
		// started per recording.
		StartCoroutine(IShowRecordTime());
	}
	
	private void stopRecord()
	{
		ShotBtn.GetComponent<UIButton>().isEnabled = true;
		recordBtn.GetComponent<TweenAlpha>().enabled = false;
		recordBtn.GetComponent<TweenAlpha>().ResetToBeginning();
		Common.ar.endRecord();
		
		isRecording = false;
		NGUITools.SetActive(recordImg, false);
	}
	
	private IEnumerator IShowRecordTime()
	{
		yield return new WaitForSeconds(1);
		recordTime ++;
		
		// Example: recordTime 75 gives min 1 and sec 15, shown as "01:15"; minutes past 99 show
		// three digits.
		int min = recordTime/60;
		int sec = recordTime%60;
		
		string minStr = min.ToString();
		string secStr = sec.ToString();
		
		if (min < 10)
		{
			minStr = "0"+minStr;
		}
		if (sec<10)
		{
			secStr = "0"+secStr;
		}
		
		recordTimeLabel.GetComponent<UILabel>().text = minStr+":"+secStr;
		// Checked after the wait, so one last tick can still write the label after stopRecord, and
		// then the chain ends.
		if (isRecording)
		{
			StartCoroutine(IShowRecordTime());
		}
	}
	
	
	
	private void OnShotBtn(GameObject go)
	{	
		// Screenshots are ignored during recording, matching the shot button being disabled in
		// startRecord.
		if (isRecording)
		{
			return;
		}
		UIRoot uir = FindObjectOfType<UIRoot>();
		// Screen pixels per UI unit; for example, screen height 1920 with activeHeight 1280 gives
		// 1.5.
		float scale = (float)Screen.height/(float)uir.activeHeight;
		
		
		// With scale 1.5 on a 1080x1920 screen, the rect starts at y 171 and is 1920 - 171 - 354 =
		// 1395 high.
		shotRect = new Rect(0, 114*scale, Screen.width, Screen.height-114*scale-236*scale);
		Common.shot.CaptureScreenShotWithRectAndSave(shotRect);
	}
	
	public void showSelfMask()
	{
		string path = string.Empty;
		if(Application.platform == RuntimePlatform.OSXEditor)
		{
			path = Application.dataPath + "/arself";
		}
		else
		{
			path = Application.persistentDataPath + "/arself";
		}
		// The empty file marks that the tips have been shown, so later calls skip them.
		if (!File.Exists(path))
		{
			NGUITools.SetActive(selfTips, true);
			NGUITools.SetActive(selfMask, true);
			NGUITools.SetActive(maskView, false);
			File.Create(path).Close();
		}
	}
	
	private void OnSwitchBtn(GameObject go)
	{
		Common.ar.SwitchCamera(this);
	}
	
	private void OnBackBtn(GameObject go)
	{	
		// Recording is stopped first so endRecord runs before AR is hidden.
		if (isRecording)
		{
			stopRecord();
		}
		Common.ar.HideAR();
		// ARMediator handles BACK by showing the avatar again.
		this.dispatcher.Dispatch(BACK);
		Common.ui.navigationBack();
	}
	
	public void hideMask()
	{
		NGUITools.SetActive(maskView, false);
	}
	
	public void showMask()
	{
		NGUITools.SetActive(maskView, true);
	}
}
