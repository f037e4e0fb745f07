/*
 * One entry in the avatar choice list. init fills it from a friend, and initSelf fills it from the
 * user and sets isSelf. Both request a head texture by skin id, which ShowHeadSnap applies.
 */
using UnityEngine;

public class AvatarChoiceElement : MonoBehaviour
{
	public GameObject texture;
	public GameObject label;
	
	public FriendInfoVO vo;
	
	public bool isSelf = false;
	
	public void init(FriendInfoVO _vo)
	{
		vo = _vo;
		
		label.GetComponent<UILabel>().text = vo.name;
		
		Common.head.getHeadBySkinID(vo.skinid, ShowHeadSnap);
	}
	
	public void initSelf(UserInfoVO user, SkinInfoVO skin)
	{
		isSelf = true;
		
		label.GetComponent<UILabel>().text = user.nickname;
		
		Common.head.getHeadBySkinID(skin.id, ShowHeadSnap);
	}
	
	public void ShowHeadSnap(Texture tex)
	{
		texture.GetComponent<UITexture>().mainTexture = tex;
	}
}
