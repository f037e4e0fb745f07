/*
 * Lists the user and their friends as choosable avatars and reports the pick through
 * choiceDelegate. Init wires the buttons, resets the entry list and dispatches INIT, which leads
 * the mediator to call ShowSelfAndFriend. That method rebuilds every entry with the user's own
 * first, and a click passes the entry's shown head texture to the delegate before navigating back.
 */
using UnityEngine;
using System.Collections;
using strange.extensions.mediation.impl;
using System.Collections.Generic;

public class AvatarChoiceView : EventView 
{
	public const string ADD_FRIEND = "ADD_FRIEND";
	public const string INIT = "INIT";
	
	public GameObject backBtn;
	public GameObject addFriendBtn;
	
	public GameObject scrollView;
	public GameObject table;
	ArrayList elementItemGOList;
	
	/// <summary>
	/// ShowAvatarChoicePanelCommand sets this after pushing the panel; while it is null, picks are
	/// not reported.
	/// </summary>
	public IAvatarChoiceDelegate choiceDelegate;
	public FriendInfoVO curFriend;
	
	public void Init()
	{
		UIEventListener.Get(backBtn).onClick += OnBackBtn;
		UIEventListener.Get(addFriendBtn).onClick += OnAddFriendBtn;
		
		elementItemGOList = new ArrayList();
		this.dispatcher.Dispatch(INIT);
	}
	
	private void OnBackBtn(GameObject go)
	{
		Common.ui.navigationBack();
	}
	
	private void OnAddFriendBtn(GameObject go)
	{
		this.dispatcher.Dispatch(ADD_FRIEND);
	}
	
	public void ShowSelfAndFriend(Dictionary<string, ArrayList> friendDic, 
		UserInfoVO user,
		SkinInfoVO skin)
	{
		// Earlier entries are destroyed, so repeated list events rebuild the table instead of
		// appending to it.
		foreach (GameObject item in elementItemGOList)
		{
			NGUITools.Destroy(item);
		}
		
		elementItemGOList.Clear();
		
		GameObject prefab = Resources.Load("UI/AvatarChoice/AvatarChoiceElement") as GameObject;
		
		GameObject selfItem = NGUITools.AddChild(table, prefab);
		UIEventListener.Get(selfItem).onClick += OnItemClick;
		
		ArrayList arr;
		AvatarChoiceElement itemElement;
		
		itemElement = selfItem.GetComponent<AvatarChoiceElement>();
		itemElement.initSelf(user, skin);
		
		elementItemGOList.Add(selfItem);
		
		
		// Groups are added in the order star, phone, qq, weibo, and missing keys are skipped. A
		// friend listed in two groups gets two entries.
		if (friendDic.ContainsKey("star"))
		{
			arr = friendDic["star"];
			foreach (FriendInfoVO item in arr)
			{
				selfItem = NGUITools.AddChild(table, prefab);
				UIEventListener.Get(selfItem).onClick += OnItemClick;
				itemElement = selfItem.GetComponent<AvatarChoiceElement>();
				itemElement.init(item);
				
				elementItemGOList.Add(selfItem);
			}
		}
		
		if (friendDic.ContainsKey("phone"))
		{
			arr = friendDic["phone"];
			foreach (FriendInfoVO item in arr)
			{
				selfItem = NGUITools.AddChild(table, prefab);
				UIEventListener.Get(selfItem).onClick += OnItemClick;
				itemElement = selfItem.GetComponent<AvatarChoiceElement>();
				itemElement.init(item);
				
				elementItemGOList.Add(selfItem);
			}
		}
		
		if (friendDic.ContainsKey("qq"))
		{
			arr = friendDic["qq"];
			foreach (FriendInfoVO item in arr)
			{
				selfItem = NGUITools.AddChild(table, prefab);
				UIEventListener.Get(selfItem).onClick += OnItemClick;
				itemElement = selfItem.GetComponent<AvatarChoiceElement>();
				itemElement.init(item);
				
				elementItemGOList.Add(selfItem);
			}
		}
		
		if (friendDic.ContainsKey("weibo"))
		{
			arr = friendDic["weibo"];
			foreach (FriendInfoVO item in arr)
			{
				selfItem = NGUITools.AddChild(table, prefab);
				UIEventListener.Get(selfItem).onClick += OnItemClick;
				itemElement = selfItem.GetComponent<AvatarChoiceElement>();
				itemElement.init(item);
				
				elementItemGOList.Add(selfItem);
			}
		}
		
		table.GetComponent<UITable>().Reposition();
	}
	
	private void OnItemClick(GameObject go)
	{
		AvatarChoiceElement itemElement = go.GetComponent<AvatarChoiceElement>();
		if (itemElement.isSelf)
		{
			if (this.choiceDelegate != null)
			{
				// Passes whatever texture the entry shows at click time.
				this.choiceDelegate.ChoiceAvatarSelf(itemElement.texture.GetComponent<UITexture>().mainTexture);
			}
		}
		else
		{
			if (this.choiceDelegate != null)
			{
				this.choiceDelegate.ChoiceAvatarFriend(itemElement.vo, 
					itemElement.texture.GetComponent<UITexture>().mainTexture);
			}
		}
		
		// Navigates back whether or not a delegate is set.
		Common.ui.navigationBack();
	}
}
