using UnityEngine;

/// <summary>
/// One avatar built from a skin.
/// </summary>
public class Avatar : MonoBehaviour
{
	public SkinInfoVO curSkinInfoVO;

	public void parseSkinInfoVO(SkinInfoVO vo, bool isMain) { }
	public void PlayAction(ActionConfigVO vo) { }
	public void SetNickname(string nickname) { }
}
