using UnityEngine;
using System;
using System.Collections;
using System.Reflection;

/// <summary>
/// Shows the app's avatar and changes its parts.
/// </summary>
public class AvatarManager : MonoBehaviour
{
	public Avatar mainAvatar;
	public Avatar avatar;
	public SkinInfoVO mainSkinInfoVO;
	public PinchPanelView pinchView;
	const int HEAD_SIZE = 256;

	void Awake()
	{
		mainAvatar = avatar = NGUITools.AddChild(gameObject, Resources.Load<GameObject>("Avatar/Avatar")).GetComponent<Avatar>();
	}

	/// <summary>
	/// Null shows the default skin: a girl with every part and colour "1" and no ornaments. An open
	/// pinch panel follows a change of sex.
	/// </summary>
	public void showAvatar(SkinInfoVO vo)
	{
		if (vo == null)
		{
			vo = new SkinInfoVO();
			foreach (FieldInfo f in typeof(SkinInfoVO).GetFields())
			{
				f.SetValue(vo, "1");
			}
			vo.id = vo.huzi = vo.glass = vo.toushi = vo.maozi = string.Empty;
			vo.sex = "nv";
		}
		string sex = mainSkinInfoVO == null ? null : mainSkinInfoVO.sex;
		// The AR panel points avatar at its own avatar; showing always means the main one.
		avatar = mainAvatar;
		avatar.gameObject.SetActive(true);
		avatar.parseSkinInfoVO(vo, true);
		mainSkinInfoVO = avatar.curSkinInfoVO;
		if (pinchView != null && sex != mainSkinInfoVO.sex)
		{
			pinchView.changeSexTabByAvatarManager();
		}
	}

	public void hideShowAvatar()
	{
		avatar.gameObject.SetActive(false);
	}

	public void ResetMainAvatarPosition(float time)
	{
		mainAvatar.transform.localEulerAngles = Vector3.zero;
		MoveMainAvatar(Vector3.zero, time);
	}

	void MoveMainAvatar(Vector3 to, float time)
	{
		TweenPosition tween = mainAvatar.GetComponent<TweenPosition>();
		tween.to = to;
		tween.duration = time;
		tween.PlayForward();
	}

	/// <summary>
	/// Brings the part the pinch panel edits into view: the head ("tou") or the whole body.
	/// </summary>
	public void SetMainAvatarPositionByPinch(string name)
	{
		MoveMainAvatar(name == "tou" ? new Vector3(0, -1, 2) : new Vector3(0, 0, 1), 0.4f);
	}

	public void RotateMainAvatar(float angle)
	{
		mainAvatar.transform.Rotate(0, angle, 0);
		Debug.Log("Avatar -> rotate to " + mainAvatar.transform.localEulerAngles.y);
	}

	public void SnapHead(IAvatarManagerDelegate back)
	{
		StartCoroutine(ISnap(back.AvatarSnapHeadSucc));
	}

	public void DrawAvatarByFaceDetectorView(FaceDetectorView view)
	{
		StartCoroutine(ISnap(view.DrawAvatarSucc));
	}

	/// <summary>
	/// Renders the avatar's head camera into a texture once the frame with the avatar is drawn.
	/// </summary>
	IEnumerator ISnap(Action<Texture2D> back)
	{
		yield return new WaitForEndOfFrame();
		back(mainAvatar.Render(HEAD_SIZE, HEAD_SIZE));
	}

	public void UpdateAvatarSex(string sex)
	{
		avatar.Set("sex", sex);
	}

	/// <summary>
	/// A new eye model takes the skin's eye colour again as the avatar rebuilds, which is what
	/// ResetAvatarYanjingColorNow asks for.
	/// </summary>
	public void ChangeAvatarModelBySkinConfigVO(SkinConfigVO vo)
	{
		avatar.Set(vo.type, vo.model);
		Common.ResetAvatarYanjingColorNow = false;
	}

	public void ChangeAvatarColorBySkinColorConfigVO(SkinColorConfigVO vo)
	{
		avatar.Set(vo.type, vo.id);
	}

	public void ChangeAvatarOrnamentBySkinOrnamentConfigVO(SkinOrnamentConfigVO vo)
	{
		avatar.Set(vo.type, vo.id);
	}
}
