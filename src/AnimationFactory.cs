using UnityEngine;
using System;

/// <summary>
/// Renders an expression animation's cover and frames with an avatar.
/// </summary>
public class AnimationFactory : MonoBehaviour
{
	public string totalTime;

	public void SetAvatarSkinInfo(SkinInfoVO vo) { }
	public void ShowAvatarName(string nickname) { }
	public void setAnimationInfoVO(AnimationInfoVO vo) { }
	public void drawCoverImage(Action<Texture2D> back) { }
	public void drawAnimation() { }
}
