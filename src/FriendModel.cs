using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using strange.extensions.dispatcher.eventdispatcher.api;

/// <summary>
/// The user's friends: the list by group, judging a contact, saving a friend's avatar.
/// </summary>
public class FriendModel : IFriendModel
{
	[Inject]
	public IEventDispatcher dispatcher { get; set; }

	public Dictionary<string, ArrayList> friendList { get; private set; }

	public void GetFriendList() { }
	public void judgePhoneFriend(PhoneConfigVO vo) { }
	public void SaveSkin(FriendInfoVO friend, SkinInfoVO skin, Texture2D face) { }
}
