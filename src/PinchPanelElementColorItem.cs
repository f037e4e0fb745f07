using UnityEngine;

/// <summary>
/// Grid cell in the pinch panel showing one colour.
/// </summary>
public class PinchPanelElementColorItem : MonoBehaviour
{
	public SkinColorConfigVO vo;

	public void setVO(SkinColorConfigVO _vo)
	{
		vo = _vo;
	}
}
