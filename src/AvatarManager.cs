using UnityEngine;

/// <summary>
/// Shows the app's avatar and changes its parts.
/// </summary>
public class AvatarManager : MonoBehaviour
{
	public Avatar mainAvatar;
	public Avatar avatar;
	public SkinInfoVO mainSkinInfoVO;
	public PinchPanelView pinchView;

	public void showAvatar(SkinInfoVO vo) { }
	public void hideShowAvatar() { }
	public void ResetMainAvatarPosition(float time) { }
	public void SetMainAvatarPositionByPinch(string name) { }
	public void RotateMainAvatar(float angle) { }
	public void SnapHead(IAvatarManagerDelegate back) { }
	public void UpdateAvatarSex(string sex) { }
	public void ChangeAvatarModelBySkinConfigVO(SkinConfigVO vo) { }
	public void ChangeAvatarColorBySkinColorConfigVO(SkinColorConfigVO vo) { }
	public void ChangeAvatarOrnamentBySkinOrnamentConfigVO(SkinOrnamentConfigVO vo) { }
	public void DrawAvatarByFaceDetectorView(FaceDetectorView view) { }
}
