using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Plays the avatars' actions: the clips of the action config by sex and type. A main avatar with
/// life stands idle and winks now and then.
/// </summary>
public class ActionManager : MonoBehaviour
{
	public bool touch_enable;
	bool live;
	float nextWink;

	void Start()
	{
		UIEventListener.Get(Common.avatar.mainAvatar.gameObject).onClick += OnMainAvatarClick;
	}

	void OnMainAvatarClick(GameObject go)
	{
		if (touch_enable)
		{
			PlayMainAvatar("touch", true);
		}
	}

	void Update()
	{
		if (live && Time.time >= nextWink)
		{
			nextWink = Time.time + 6;
			MainAvatarStartWink();
		}
	}

	public void giveMainAvatarLive(bool live)
	{
		this.live = live;
		nextWink = Time.time + 6;
		if (live)
		{
			PlayMainAvatarDaiji();
		}
	}

	public void PlayMainAvatarDaiji() { PlayMainAvatar("daiji", false); }
	public void MainAvatarStartWink() { PlayMainAvatar("wink", false); }
	public void PlayMainAvatarStartListen() { PlayMainAvatar("listen", false); }
	public void PlayMainAvatarStopListen() { PlayMainAvatarDaiji(); }
	public void MainAvatarStartSpeak() { PlayMainAvatar("speak", false); }
	public void MainAvatarStopSpeak() { PlayMainAvatarDaiji(); }
	/// <summary>
	/// The tab without a VO brings the AR avatar back to its idle action; with no avatar on the
	/// marker nothing plays.
	/// </summary>
	public void PlayARAction(ActionArConfigVO vo)
	{
		Avatar avatar = Common.avatar.avatar;
		if (avatar == null)
		{
			return;
		}
		ActionConfigVO action = getActionConfigVOBySexAndType(avatar.curSkinInfoVO.sex, "daiji", false);
		if (vo != null)
		{
			action = new ActionConfigVO();
			action.clip = vo.clip;
		}
		avatar.PlayAction(action);
	}

	/// <summary>
	/// Plays on the avatar shown (the main one, or in AR the one on the marker) with its own skin's
	/// sex. Nothing plays with no avatar shown or while the action config is not loaded yet.
	/// </summary>
	void PlayMainAvatar(string type, bool isRandom)
	{
		Avatar avatar = Common.avatar.avatar;
		if (avatar == null)
		{
			return;
		}
		ActionConfigVO vo = getActionConfigVOBySexAndType(avatar.curSkinInfoVO.sex, type, isRandom);
		if (vo != null)
		{
			avatar.PlayAction(vo);
		}
	}

	/// <summary>
	/// The first action of the sex and type, or a random one of them; null when there is none.
	/// </summary>
	public ActionConfigVO getActionConfigVOBySexAndType(string sex, string type, bool isRandom)
	{
		List<ActionConfigVO> list = new List<ActionConfigVO>();
		foreach (ActionConfigVO vo in Common.config.actionConfig.Values)
		{
			if (vo.sex == sex && vo.type == type)
			{
				list.Add(vo);
			}
		}
		if (list.Count == 0)
		{
			return null;
		}
		return list[isRandom ? new System.Random().Next(list.Count) : 0];
	}
}
