/*
 * Plays one animation as a looping frame sequence and offers share buttons. SetAnimationInfoVO
 * shows loading and asks Common.animation to draw frames for this object. drawAnimationSucc
 * receives the frames, derives a step time, saves them and starts playback. When saving reports a
 * path and hash, the view registers with Common.plugin and requests a GIF. HideApiMask hides the
 * mask only when the GIF's file name matches that hash.
 */
using UnityEngine;
using System.Collections;
using strange.extensions.mediation.impl;
using System;

public class AnimationShareView : EventView 
{
	public GameObject BackBtn;
	public GameObject WXBtn;
	public GameObject PYQBtn;
	public GameObject QQBtn;
	public GameObject WeiboBtn;
	public GameObject label;
	public GameObject texture;
	public GameObject apiMask;
	
	private AnimationInfoVO animationInfoVO;
	
	
	private ArrayList texArray;
	private bool canPlayAnimation = false;
	
	private float stepTime;
	private int texIndex = 0;
	

	
	private string curPath;
	private string curHash;
	
	public void Init()
	{
		UIEventListener.Get(BackBtn).onClick += OnBackBtn;
		UIEventListener.Get(WXBtn).onClick += OnWXBtn;
	    UIEventListener.Get(QQBtn).onClick += OnQQBtn;
		WeiboBtn.SetActive(false);
	}
	
	private void OnWeiboBtn(GameObject go)
	{
		Common.plugin.ShareToWB(Common.plugin.GifFilePath);
	}
	
	private void OnQQBtn(GameObject go)
	{
		Common.plugin.ShareEmoticonToQQ(Common.plugin.GifFilePath);
	}

	private void OnWXBtn(GameObject go)
	{	
		// Shares the first saved frame, so it relies on SavePhotoArraySucc having set curPath and
		// curHash.
		Common.plugin.ShareAnimationToWX(curPath+curHash+"0.png");
	}

	private void OnBackBtn(GameObject go)
	{
		Common.plugin.animationShareView = null;
		Common.ui.hide("UI/AnimationShare/AnimationSharePanel", 
			true,
			"CENTER_TO_RIGHT");
	}
	
	public void SetAnimationInfoVO(AnimationInfoVO vo)
	{	
		Common.plugin.ShowLoading();
		animationInfoVO = vo;
		Common.animation.drawAnimationTexture(vo, gameObject);
		label.GetComponent<UILabel>().text = vo.desc;
	}
	
	public void drawAnimationSucc(ArrayList _texArray)
	{
		Common.plugin.StopLoading();
		texArray = _texArray;
		
		// Example: totalTime "3" and step "5" give 3 / 6 = 0.5 seconds per step.
		stepTime = float.Parse(Common.animation.animation.totalTime)/(int.Parse(animationInfoVO.step)+1);
		
		Common.shot.SavePhotoArray(_texArray, SavePhotoArraySucc);
		
		canPlayAnimation = true;
		
		StartCoroutine(PlayNextAnimation());
	}
	
	public void SavePhotoArraySucc(string path, string hash)
	{
		curPath = path;
		curHash = hash;
		
		Common.plugin.animationShareView = this;
		
		Common.plugin.SaveGifByPathAndHashAndCountAndDelay(curPath, hash, texArray.Count, stepTime);
	}
	
	private IEnumerator PlayNextAnimation()
	{
		Texture2D tex = texArray[texIndex] as Texture2D;
		texture.GetComponent<UITexture>().mainTexture = tex;
		texIndex++;
		if (texIndex == texArray.Count)
		{
			texIndex = 0;
		}
		// Each frame stays up for twice the step time, 1 second in that example, and the coroutine
		// then restarts itself to loop.
		yield return new WaitForSeconds(stepTime*2);
		StartCoroutine(PlayNextAnimation());
	}
	
	void Update()
	{
	}
	
	public void HideApiMask(string path)
	{
		// Example: "dir/abc.gif" yields hash "abc".
		string[] pathParts = path.Split('/');
		string fileName = pathParts[pathParts.Length-1];
		string hashStr = fileName.Replace(".gif", string.Empty);
		Debug.Log("HideApiMask--> hash: "+hashStr);
		if (hashStr == curHash)
		{
			NGUITools.SetActive(apiMask, false);
		}
	}
	
}
