using UnityEngine;

/// <summary>
/// Grid cell in the pinch panel showing one colour, named as the avatar shows it ("type_id").
/// </summary>
public class PinchPanelElementColorItem : MonoBehaviour
{
	public SkinColorConfigVO vo;

	public void setVO(SkinColorConfigVO _vo)
	{
		vo = _vo;
		name = vo.type + "_" + vo.id;
	}
}
