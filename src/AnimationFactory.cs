using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Renders an expression animation's cover and frames with an avatar of its own. Frame i is drawn at
/// i * totalTime / (step + 1) with every timeline expression whose time has come put on its part;
/// the cover is frame 0.
/// </summary>
public class AnimationFactory : MonoBehaviour
{
	public string totalTime;
	public Camera cam;
	const int SIZE = 240;

	private Avatar avatar;
	private AnimationInfoVO animationInfoVO;
	private Dictionary<string, GameObject> expressions = new Dictionary<string, GameObject>();

	void Awake()
	{
		avatar = NGUITools.AddChild(gameObject, Resources.Load<GameObject>("Avatar/Avatar")).GetComponent<Avatar>();
	}

	public void SetAvatarSkinInfo(SkinInfoVO vo)
	{
		avatar.parseSkinInfoVO(vo, false);
	}

	public void ShowAvatarName(string nickname)
	{
		avatar.SetNickname(nickname);
	}

	public void setAnimationInfoVO(AnimationInfoVO vo)
	{
		animationInfoVO = vo;
		totalTime = vo.totalTime;
	}

	public void drawCoverImage(Action<Texture2D> back)
	{
		back(drawFrame("cover", 0));
	}

	public void drawAnimation()
	{
		ArrayList texArray = new ArrayList();
		int count = int.Parse(animationInfoVO.step) + 1;
		for (int i = 0; i < count; i++)
		{
			texArray.Add(drawFrame("frame " + i, float.Parse(totalTime) * i / count));
		}
		Common.animation.drawAnimationSucc(texArray);
	}

	/// <summary>
	/// Time 0 starts the timeline again from the avatar's own face.
	/// </summary>
	private Texture2D drawFrame(string what, float time)
	{
		if (time == 0)
		{
			foreach (GameObject go in expressions.Values)
			{
				Destroy(go);
			}
			expressions.Clear();
			foreach (AnimationTimeLineVO tl in animationInfoVO.timeLine)
			{
				tl.isApply = false;
			}
		}
		foreach (AnimationTimeLineVO tl in animationInfoVO.timeLine)
		{
			ExpressionConfigVO e = tl.expressionConfigVO;
			if (!tl.isApply && tl.time <= time)
			{
				tl.isApply = true;
				if (expressions.ContainsKey(e.part))
				{
					Destroy(expressions[e.part]);
				}
				expressions[e.part] = NGUITools.AddChild(avatar.transform.Find(e.part).gameObject, Resources.Load<GameObject>(e.bundle + "/" + e.url + "/" + e.name));
			}
		}
		string log = "AnimationFactory " + animationInfoVO.id + " " + what + " at " + time + ":";
		foreach (KeyValuePair<string, GameObject> item in expressions)
		{
			log += " " + item.Key + "=" + item.Value.name;
		}
		Debug.Log(log);

		return Avatar.Render(cam, SIZE, SIZE);
	}
}
