/*
 * Friend model contract that the context binds to FriendModel as one shared singleton; the friend
 * list is readable but not settable through it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using strange.extensions.dispatcher.eventdispatcher.api;

public interface IFriendModel
{
	IEventDispatcher dispatcher { get; set; }
	Dictionary<string, ArrayList> friendList { get; }
	void GetFriendList();
	void judgePhoneFriend(PhoneConfigVO vo);
	void SaveSkin(FriendInfoVO friend, SkinInfoVO skin, Texture2D face);
}
