using UnityEngine;

/// <summary>
/// Grid cell in the pinch panel showing one colour (img tinted with the config's hex "rrggbb"),
/// named as the avatar shows it ("type_id").
/// </summary>
public class PinchPanelElementColorItem : MonoBehaviour
{
	public GameObject img;
	public SkinColorConfigVO vo;

	public void setVO(SkinColorConfigVO _vo)
	{
		vo = _vo;
		name = vo.type + "_" + vo.id;
		int rgb = System.Convert.ToInt32(vo.color, 16);
		img.GetComponent<UISprite>().color = new Color((rgb >> 16) / 255f, (rgb >> 8 & 255) / 255f, (rgb & 255) / 255f);
	}
}
