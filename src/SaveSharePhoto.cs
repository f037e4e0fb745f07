/*
 * Shows one shared photo. The photo manager draws it for this GameObject and drawSucc later sets
 * the returned texture, while the label receives the description.
 */
using UnityEngine;

public class SaveSharePhoto : MonoBehaviour
{
	public GameObject texture;
	public GameObject tf;

	public void setPhotoInfoVO(PhotoInfoVO vo)
	{
		Common.photo.drawPhotoBySharePhotoPanel(vo, this.gameObject);
		this.tf.GetComponent<UILabel>().text = vo.desc;
	}

	public void drawSucc(Texture2D tex)
	{
		this.texture.GetComponent<UITexture>().mainTexture = tex;
	}
}
