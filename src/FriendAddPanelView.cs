/*
 * Friend-add panel with phone, QQ and weibo tabs, each of which reveals its own add button. The
 * phone contact list is parsed from Common.plugin.contactList. Update builds it lazily as
 * FriendItem rows, adding at most one row per frame until the rows reach past the visible scroll
 * area, and removing the last row once it is more than one item below it. getContacts is the
 * callback for Common.plugin.GetContacts and rebuilds the list from the top. Each row's edit
 * button dispatches ADDPHONE with its contact.
 */
using System;
using System.Collections;
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;

public class FriendAddPanelView : View
{
	public const string INIT = "INIT";
	public const string ADDPHONE = "ADDPHONE";
	public const string ADDQQ = "ADDQQ";

	public GameObject backBtn;

	public GameObject phoneBtn;
	public GameObject QQBtn;
	public GameObject weiboBtn;

	public GameObject addphoneBtn;
	public GameObject addQQBtn;
	public GameObject addweiboBtn;
	

	public GameObject friendTable;
	public GameObject ScrollView;

	private ArrayList curFriendList;
	private ArrayList phoneList;

	public bool phoneClicked = false;
	public bool phoneUpdate = false;

	private float scrollViewHeight = 0;
	/// <summary>
	/// Row height; row i sits at y = -(i*94 + 47).
	/// </summary>
	private float itemHeight = 94f;
	private float itemsEachView = 10f;
	/// <summary>
	/// firstIndex and lastIndex bound the contacts that have rows; lastIndex is the next contact to
	/// build.
	/// </summary>
	private int firstIndex = 0;
	private int lastIndex = 0;
	
	[Inject]
	public IEventDispatcher dispatcher{ get; set;}

	internal void init()
	{
		UIEventListener.Get(backBtn).onClick += onBackBtnClick;

		UIEventListener.Get(phoneBtn).onClick += onPhoneBtnClick;
		UIEventListener.Get(QQBtn).onClick += onQQBtnClick;
		UIEventListener.Get(weiboBtn).onClick += onWeiboBtnClick;
		
		UIEventListener.Get(addphoneBtn).onClick += onAddPhoneBtnClick;
		UIEventListener.Get(addQQBtn).onClick += onAddQQBtnClick;
		UIEventListener.Get(addweiboBtn).onClick += onAddWeiboBtnClick;

		// Turns on the lazy row building in Update.
		phoneUpdate = true;
		setActive();
		addphoneBtn.SetActive(true);
		curFriendList = new ArrayList();

		dispatcher.Dispatch(INIT);
	}

	private void onBackBtnClick(GameObject go)
	{
		Common.ui.navigationBack();
	}

	private void onPhoneBtnClick(GameObject go)
	{
		setActive();

		if(phoneClicked){
			onAddPhoneBtnClick(go);
		}else{
			addphoneBtn.SetActive(true);
		}


	}

	private void onQQBtnClick(GameObject go)
	{
		setActive();
		addQQBtn.SetActive(true);
	}

	private void onWeiboBtnClick(GameObject go)
	{
		setActive();
		addweiboBtn.SetActive(true);
	}

	private void onAddPhoneBtnClick(GameObject go)
	{
		Common.plugin.GetContacts(this);
	}

	public void getContacts()
	{
		Debug.Log("getContacts");
		ScrollView.GetComponent<UIScrollView>().ResetPosition();

		// Destroys the old rows and resets the indices, so Update rebuilds from the first contact.
		foreach(GameObject go in curFriendList){
			NGUITools.Destroy(go);
		}
		curFriendList.Clear();
		lastIndex = 0;
		firstIndex = 0;


		setActive();
		friendTable.SetActive(true);

		getPhoneList();

		scrollViewHeight = ScrollView.GetComponent<UIPanel>().height;
		// For a panel height of 500 this gives ceil(5.32) = 6.
		itemsEachView = Mathf.Ceil(scrollViewHeight / itemHeight);
		phoneClicked = true;
	}

	void Update(){
		if(!phoneUpdate) return ;
		
		if(phoneList == null){
			getPhoneList();
		}

		if(phoneList.Count == 0){
			return;
		}

		float offset = ScrollView.GetComponent<UIPanel>().clipOffset.y;

		if(curFriendList.Count == 0){
			Debug.Log("addNextItem");
			addNextItem();
		}else{
			GameObject lastGo = curFriendList[curFriendList.Count-1] as GameObject;
			// Worked case with clip offset 0 and panel height 500: row i gives lastOffset = 94i -
			// 142. Rows are added while lastOffset < 500, so row 7 (516) is the last one built. It
			// is removed only when lastOffset > 594.
			float lastOffset = -(lastGo.transform.localPosition.y + 189f);
			if(lastOffset + itemHeight < -offset + scrollViewHeight + itemHeight){
				Debug.Log("addNextItem");
				addNextItem();
			}
			if(lastOffset> -offset + scrollViewHeight + itemHeight){
				Debug.Log("removeLastItem");
				removeLastItem();
			}
		}

	}

	private void addNextItem(){
		// Nothing more is built once every contact has a row.
		if(lastIndex >= phoneList.Count) return;
		GameObject go = Resources.Load("UI/Friend/FriendItem")as GameObject;
		GameObject item = NGUITools.AddChild(friendTable, go);
		Vector3 pos = new Vector3(0,-(lastIndex*itemHeight+itemHeight/2),0);
		item.transform.localPosition = pos;
		FriendItem fi = item.GetComponent<FriendItem>();
		PhoneConfigVO vo = phoneList[lastIndex] as PhoneConfigVO;
		fi.setPhoneVO(vo);
		curFriendList.Add(item);
		// The drag component lets a drag that starts on the edit button still scroll the list.
		fi.edit_btn.AddComponent<UIDragScrollView>();
		UIEventListener.Get(fi.edit_btn).onClick += onPhoneFriendEditClick;
		lastIndex ++;
	}

	private void removeLastItem(){
		if(curFriendList.Count == 0) return ;
		GameObject go = curFriendList[curFriendList.Count-1] as GameObject;
		curFriendList.RemoveAt(curFriendList.Count -1);
		// Lowering lastIndex makes the removed contact be rebuilt when it scrolls back into range.
		lastIndex --;

		UnityEngine.Object.Destroy( go );
	}

	/// <summary>
	/// Builds the row for firstIndex-1 above the current first row and puts it at the front of
	/// curFriendList; it does nothing while firstIndex is 0.
	/// </summary>
	private void addFirstItem(){
		if(firstIndex > 0){
			if(firstIndex >= phoneList.Count) return ;
			firstIndex --;

			GameObject go = Resources.Load("UI/Friend/FriendItem")as GameObject;
			GameObject item = NGUITools.AddChild(friendTable, go);
			Vector3 pos = new Vector3(0,-(firstIndex*itemHeight + itemHeight/2),0);
			item.transform.localPosition = pos;
			FriendItem fi = item.GetComponent<FriendItem>();
			PhoneConfigVO vo = phoneList[firstIndex] as PhoneConfigVO;
			fi.setPhoneVO(vo);
			curFriendList.Insert(0, item);
		}
	}

	private void removeFirstItem(){
		GameObject go = curFriendList[0] as GameObject;
		curFriendList.RemoveAt(0);
		UnityEngine.Object.Destroy( go );
		firstIndex ++;
	}


	private void getPhoneList()
	{
		phoneList = new ArrayList();
		
		// Entries are comma-separated, and each entry's fields are colon-separated and handed to
		// PhoneConfigVO.Parse.
		string[] arr = Common.plugin.contactList.Split(","[0]);
		foreach(string s in arr)
		{
			// Parsing stops at the first empty entry, so "a,,b" yields only the contact from "a".
			if(s == string.Empty){
				break;
			}
			string[] fields = s.Split(":"[0]);
		
			PhoneConfigVO vo = new PhoneConfigVO();
			vo.Parse(fields);
			phoneList.Add(vo);
		}
	}


	private void onAddQQBtnClick(GameObject go)
	{
		dispatcher.Dispatch(ADDQQ);
		Debug.Log("QQ 分享");
	}

	private void onAddWeiboBtnClick(GameObject go)
	{
		Debug.Log("onAddWeiboBtnClick");
	}

	private void onPhoneFriendEditClick(GameObject go){
			
		// go is the edit button; its parent's FriendItem supplies the contact.
		PhoneConfigVO vo = go.transform.parent.GetComponentInChildren<FriendItem>().pvo;
		dispatcher.Dispatch(ADDPHONE, vo);
	}

	private void setActive()
	{
		addphoneBtn.SetActive(false);
		addQQBtn.SetActive(false);
		addweiboBtn.SetActive(false);
		friendTable.SetActive(false);	
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		// Stops Update's row building once the view is destroyed.
		phoneUpdate=false;
	}

}
