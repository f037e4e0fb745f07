/*
 * Shows either a photo card texture or a drawn photo, saves it through the plugin, and shares the
 * saved file path to the chosen service. Init picks the branch from the runtime type of data,
 * which ShowSaveSharePanelCommand assigns. The card branch sets sharePath at once. The photo
 * branch sets it only when the delayed screenshot calls BackTexAndPath.
 */
using UnityEngine;
using System.Collections;
using strange.extensions.mediation.impl;

public class SaveShareView : EventView
{
	public GameObject card;
	public GameObject backBtn;
	public GameObject homeBtn;
	public GameObject wxBtn;
	public GameObject pyqBtn;
	public GameObject qqBtn;
	public GameObject weiboBtn;
	public GameObject photo;
	private MoePhotoCardView moePhotoCard;
	/// <summary>
	/// Init handles only PhotoInfoVO and MoePhotoCardTextureVO; any other value leaves both the
	/// card and the photo hidden.
	/// </summary>
	public object data;
	public string shareType;
	private string sharePath;

	public void Init()
	{
		NGUITools.SetActive(this.card, false);
		NGUITools.SetActive(this.photo, false);
		moePhotoCard = this.card.GetComponent<MoePhotoCardView>();
		UIEventListener.Get(this.backBtn).onClick += OnBackBtn;
		UIEventListener.Get(this.pyqBtn).onClick += OnPYQBtn;
		UIEventListener.Get(this.wxBtn).onClick += OnWXBtn;
		UIEventListener.Get(this.weiboBtn).onClick += OnWeiBoBtn;
		UIEventListener.Get(this.qqBtn).onClick += OnQQBtn;
		if (this.data is PhotoInfoVO)
		{
			this.showPhoto(this.data as PhotoInfoVO);
		}

		if (this.data is MoePhotoCardTextureVO)
		{
			this.showCard(this.data as MoePhotoCardTextureVO);
		}

		weiboBtn.SetActive(false);
	}

	private void OnWeiBoBtn(GameObject go)
	{
		Common.plugin.ShareToWB(sharePath);
	}

	private void OnQQBtn(GameObject go)
	{
		Common.plugin.ShareEmoticonToQQ(sharePath);
	}

	private void OnWXBtn(GameObject go)
	{
		Common.plugin.ShareToWX(sharePath);
	}

	private void OnPYQBtn(GameObject go)
	{
		Common.plugin.ShareToPYQ(sharePath);
	}

	private void OnBackBtn(GameObject go)
	{
		Common.ui.navigationBack();
	}

	public void showCard(MoePhotoCardTextureVO vo)
	{
		NGUITools.SetActive(this.card, true);
		Texture card_tex = vo.tex;
		float scaleX = 1;
		float scaleY = 1;
		this.card.GetComponent<UITexture>().mainTexture = card_tex;
		// The longer side keeps scale 1 and the shorter side is scaled by the ratio. An 800x400
		// texture gives a localScale of (1, 0.5, 1).
		if (card_tex.width > card_tex.height)
		{
			scaleY = (float)card_tex.height / (float)card_tex.width;
		}
		else
		{
			scaleX = (float)card_tex.width / (float)card_tex.height;
		}

		this.card.transform.localScale = new Vector3(scaleX, scaleY, 1);
		this.sharePath = vo.path;
		Common.plugin.SavePhotoByPathWithRect(this.sharePath, new Rect(0, 0, vo.tex.width, vo.tex.height));
	}

	public void showPhoto(PhotoInfoVO vo)
	{
		NGUITools.SetActive(this.photo, true);
		this.photo.GetComponent<SaveSharePhoto>().setPhotoInfoVO(vo);
		StartCoroutine(savePhoto());
	}

	private IEnumerator savePhoto()
	{
		// The 0.6 second wait comes before the photo's screen position and size are read for the
		// screenshot.
		yield return new WaitForSeconds(0.6f);
		Vector3 vec3 = UICamera.currentCamera.WorldToScreenPoint(this.photo.transform.position);
		UIRoot root = (UIRoot)(Object.FindObjectOfType(typeof(UIRoot)));
		float scale = (float)Screen.height / (float)root.activeHeight;
		Vector2 size = this.photo.GetComponent<UIWidget>().localSize;
		float width = size.x * scale;
		float height = size.y * scale;
		// The widget's on-screen box, centred on its projected position, is shrunk by one pixel on
		// each edge. A 200x100 widget at scale 0.5 centred at (300, 400) gives x 251, y 376, width
		// 98 and height 48.
		Rect shotRect = new Rect(Mathf.Ceil(vec3.x - width / 2) + 1, Mathf.Ceil(vec3.y - height / 2) + 1, Mathf.Floor(width - 2), Mathf.Floor(height - 2));
		Common.shot.ScreenShotWriteAndBack(shotRect, BackTexAndPath);
	}

	private void BackTexAndPath(Texture2D tex2D, string path)
	{
		// From here on the share buttons use the screenshot's file path.
		this.sharePath = path;
		Common.plugin.SavePhotoByPathWithRect(path, new Rect(0, 0, tex2D.width, tex2D.height));
	}

	private void OnGUI()
	{
	}
}
