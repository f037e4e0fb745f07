/*
 * Init starts VersionManager.CheckVersion with this view, and the manager calls back the Show
 * methods to change the stage label and showProgress to move the bar. After the bundle step,
 * showFinishUpdateBundle reloads the config and dispatches FINISH_CHECK_VERSION one second later.
 */
using UnityEngine;
using System.Collections;
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;

public class VersionView : EventView {

	public const string FINISH_CHECK_VERSION = "FINISH_CHECK_VERSION";
	
	const string CONNECTING = "正在给服务器使眼色";
	
	const string DOWNLOADING_BUNDLE = "正在搬运生活品";
	const string DOWNLOADING_BUNDLE_LOW = "肺活量不足，只能搬运小物件";
	
	const string DOWNLOADING_CONFIG = "正在向服务器出示名片";
	
	const string DECOMPRESSING = "正在拆开包装盒";
	
	const string FINISH_UPDATE_BUNDLE = "给服务器回眸一笑";

	public GameObject label;

	public GameObject progressBar;

	/// <summary>
	/// Stage text kept so showProgress can append the percentage to it.
	/// </summary>
	string curText = "";

	public void Init(){
		Common.version.CheckVersion(this);
		setLabel (CONNECTING);
	}


	/// <summary>
	/// On low devices the bundle stage text is swapped for its low variant.
	/// </summary>
	public void setLabel(string str)
	{
		if(str == DOWNLOADING_BUNDLE)
		{
			if(Common.isLowDevice)
			{
				str = DOWNLOADING_BUNDLE_LOW;
			}
		}
	

		curText = str;
		label.GetComponent<UILabel> ().text = str;
	}

	/// <summary>
	/// Progress is a fraction from 0 to 1, and zero hides the bar. The label shows the stage text
	/// with the value times 100, e.g. 0.5 shows 50%.
	/// </summary>
	public void showProgress(float progress)
	{
		if(progress == 0)
		{
			progressBar.SetActive(false);
		}
		else
		{
			progressBar.SetActive(true);
		}
		label.GetComponent<UILabel> ().text =  curText + ".." + (progress*100).ToString() + "%";
		progressBar.GetComponent<UIProgressBar> ().value = progress;
	}	

	public void ShowDecompress()
	{
		showProgress (0);
		setLabel (DECOMPRESSING);
	}	

	public void showFinishUpdateBundle()
	{
		setLabel (FINISH_UPDATE_BUNDLE);
		// Config is reinitialized so it reads the config files written during this check.
		Common.config.InitConfig ();
		StartCoroutine (IFinishCheckVersion ());			
	}

	IEnumerator IFinishCheckVersion()
	{
		yield return new WaitForSeconds (1);
		dispatcher.Dispatch (FINISH_CHECK_VERSION);

	}


	public void ShowDownloadConfig()
	{
		setLabel (DOWNLOADING_CONFIG);
	}

	public void ShowDownloadBundle()
	{
		setLabel (DOWNLOADING_BUNDLE);
	}

}
