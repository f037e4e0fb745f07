using UnityEngine;
using System.Collections;

/// <summary>
/// Draws a moe photo with its avatar, rendered through the avatar's camera at the photo's size, and
/// hands the texture to the panel's SaveSharePhoto.
/// </summary>
public class PhotoManager : MonoBehaviour
{
	public void drawPhotoBySharePhotoPanel(PhotoInfoVO vo, GameObject panel)
	{
		StartCoroutine(IDraw(vo, panel));
	}

	IEnumerator IDraw(PhotoInfoVO vo, GameObject panel)
	{
		Avatar avatar = ((GameObject)Instantiate(Resources.Load("Avatar/Avatar"))).GetComponent<Avatar>();
		avatar.parseSkinInfoVO(vo.skin, false);
		yield return new WaitForEndOfFrame();
		UIWidget widget = panel.GetComponent<UIWidget>();
		RenderTexture rt = new RenderTexture(widget.width, widget.height, 24);
		avatar.headCamera.targetTexture = rt;
		avatar.headCamera.Render();
		RenderTexture.active = rt;
		Texture2D tex = new Texture2D(widget.width, widget.height);
		tex.ReadPixels(new Rect(0, 0, widget.width, widget.height), 0, 0);
		tex.Apply();
		RenderTexture.active = null;
		avatar.headCamera.targetTexture = null;
		Debug.Log("PhotoManager -> photo " + vo.id + " drawn with skin " + avatar.curSkinInfoVO.id);
		Destroy(avatar.gameObject);
		panel.GetComponent<SaveSharePhoto>().drawSucc(tex);
	}
}
