using UnityEngine;
using strange.extensions.mediation.impl;

/// <summary>
/// The moe photo panel: the chosen avatar's card and the photo list; photos are drawn with skin,
/// the chosen avatar's, first the friend's the panel was opened for.
/// </summary>
public class MoePhotoView : EventView, IAvatarChoiceDelegate
{
	public const string AVATAR = "AVATAR";
	public const string SELF = "SELF";
	public const string FRIEND = "FRIEND";
	public const string SAVE = "SAVE";
	public const string BACK = "BACK";

	public GameObject backBtn;
	public GameObject avatarBtn;
	public GameObject cardBtn;
	public GameObject table;
	public MoePhotoCardView card;
	public FriendInfoVO friend;
	public SkinInfoVO skin;

	public void Init()
	{
		UIEventListener.Get(backBtn).onClick += OnBackBtn;
		UIEventListener.Get(avatarBtn).onClick += go => dispatcher.Dispatch(AVATAR);
		UIEventListener.Get(cardBtn).onClick += OnCardBtn;
		GameObject prefab = Resources.Load("UI/MoePhoto/MoePhotoElement") as GameObject;
		foreach (PhotoInfoVO vo in Common.config.photoConfig.Values)
		{
			GameObject item = NGUITools.AddChild(table, prefab);
			item.name = vo.id;
			item.GetComponent<UILabel>().text = vo.desc;
			UIEventListener.Get(item).onClick += go => OnPhoto(vo);
		}
		table.GetComponent<UITable>().Reposition();
		Common.head.getHeadBySkinID(friend.skinid, tex => ChoiceAvatarFriend(friend, tex));
	}

	public void ChoiceAvatarSelf(Texture tex)
	{
		dispatcher.Dispatch(SELF, tex);
	}

	/// <summary>
	/// The friend's skin is asked for; until it arrives the old one is forgotten.
	/// </summary>
	public void ChoiceAvatarFriend(FriendInfoVO vo, Texture tex)
	{
		skin = null;
		card.show(tex, vo.name);
		dispatcher.Dispatch(FRIEND, vo);
	}

	/// <summary>
	/// A row tapped before the chosen avatar's skin has arrived does nothing.
	/// </summary>
	void OnPhoto(PhotoInfoVO vo)
	{
		if (skin == null)
		{
			return;
		}
		vo.skin = skin;
		dispatcher.Dispatch(SAVE, vo);
	}

	void OnCardBtn(GameObject go)
	{
		Vector3 pos = UICamera.currentCamera.WorldToScreenPoint(card.transform.position);
		float scale = (float)Screen.height / ((UIRoot)Object.FindObjectOfType(typeof(UIRoot))).activeHeight;
		Vector2 size = card.GetComponent<UIWidget>().localSize;
		Common.shot.ScreenShotWriteAndBack(new Rect(pos.x - size.x * scale / 2, pos.y - size.y * scale / 2, size.x * scale, size.y * scale), OnCardShot);
	}

	void OnCardShot(Texture2D tex, string path)
	{
		MoePhotoCardTextureVO vo = new MoePhotoCardTextureVO();
		vo.tex = tex;
		vo.path = path;
		dispatcher.Dispatch(SAVE, vo);
	}

	void OnBackBtn(GameObject go)
	{
		dispatcher.Dispatch(BACK);
		Common.ui.navigationBack();
	}
}
