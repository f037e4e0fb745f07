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
		Texture2D tex = avatar.Render(widget.width, widget.height);
		Debug.Log("PhotoManager -> photo " + vo.id + " drawn with skin " + avatar.curSkinInfoVO.id);
		Destroy(avatar.gameObject);
		panel.GetComponent<SaveSharePhoto>().drawSucc(tex);
	}
}
