/*
 * Shows the friend list as an NGUI table whose rows are built lazily. init wires the back,
 * add-friend and search controls and dispatches INIT. initFriend takes a dictionary of ArrayLists
 * keyed "star" and "phone", empties the table and stores the two lists. Update then adds or
 * removes one FriendItem per frame, so only rows near the visible area exist. Search filters
 * searchFriendlist by name and feeds the result back through initFriend. Row buttons dispatch
 * ZHAOHUAN, HUDONG or NIEREN with that row's FriendInfoVO.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;

public class FriendListPanelView : EventView
{
	public const string INIT = "INIT";
	public const string BACK = "BACK";
	public const string ZHAOHUAN = "ZHAOHUAN";
	public const string HUDONG = "HUDONG";
	public const string NIEREN = "NIEREN";

	public GameObject backBtn;
	public GameObject addFriendBtn;
	public GameObject searchInput;
	public GameObject friendTable;
	public GameObject scrollView;
	public Dictionary<string,ArrayList> searchFriendlist;
	private ArrayList elementItemGOList;
	private ArrayList groupGOList;
	private ArrayList starList;
	private ArrayList phoneList;
	private float scrollViewHeight;
	private float scrollOffset;
	/// <summary>
	/// Starting row height only; Update overwrites it every frame with the last row's UIWidget
	/// height.
	/// </summary>
	private float itemHeight = 94;
	private GameObject starGroup;
	private GameObject phoneGroup;
	public bool startZhaoHuan;	
	public FriendInfoVO CurFriendInfoVO;
	private static Dictionary<string,int> fi;
	private List<EventDelegate> onChange = new List<EventDelegate>();



	internal void init()
    {

		UIEventListener.Get(backBtn).onClick += onBackBtnClick;
		UIEventListener.Get(addFriendBtn).onClick += onAddFriendClick;
		UIEventListener.Get(searchInput).onClick += OnSearchClick;
		// Every edit of the search input reruns OnSearchSubmit, so the filter is applied as the
		// user types.
		EventDelegate.Set(searchInput.GetComponent<UIInput>().onChange, OnSearchSubmit);
		elementItemGOList = new ArrayList();
		groupGOList = new ArrayList();
		// Cached once here, so a later resize of the panel is not picked up by the row add and
		// remove tests in Update.
		scrollViewHeight = scrollView.GetComponent<UIPanel> ().height;
		dispatcher.Dispatch (INIT);
		starList = new ArrayList ();
		phoneList = new ArrayList ();
		searchFriendlist = new Dictionary<string, ArrayList> ();
	}


	
	private void OnEnable(){
		// Reopening the panel rebuilds it from scratch: rows are destroyed, the scroll view is
		// reset and INIT is dispatched again. While dispatcher is still null this is skipped, and
		// init sends the first INIT itself.
		if(this.dispatcher!=null){
			clearTable();
			scrollView.GetComponent<UIScrollView>().ResetPosition();
			dispatcher.Dispatch(INIT);
		}
	}

	private void OnSearchClick(GameObject go){		
		if (EventDelegate.IsValid (onChange)) {
			EventDelegate.Execute(onChange);
		}		 
	}


	private void OnSearchSubmit(){
		string search = searchInput.transform.GetComponent<UIInput> ().value;
		// An empty field or the literal placeholder text shows every group unfiltered.
		if (search == string.Empty || search == "搜索") {
			initFriend(searchFriendlist);
			return;
		}
		Dictionary<string,ArrayList> searchDic = new Dictionary<string,ArrayList> ();
		searchDic.Clear ();
		// Case-sensitive substring match on name. Every group key is kept even when it has no
		// matches: searching "Li" over star [Lily, Tom] yields star [Lily].
		foreach (string key in searchFriendlist.Keys) {
			ArrayList matches = new ArrayList();
			foreach(FriendInfoVO vo in searchFriendlist[key]){
				if(vo.name.Contains(search)){
					matches.Add(vo);
				}				
			}
			searchDic.Add(key,matches);
		}
		initFriend (searchDic);
	}

	
	private void onBackBtnClick(GameObject go)
	{
		dispatcher.Dispatch (BACK);
		Common.ui.navigationBack();
	}
	
	
	private void onAddFriendClick(GameObject go)
	{
		Common.ui.navigationPush("UI/Friend/FriendAddPanel");

	}

	/// <summary>
	/// Destroys every built row and both group headers. The headers must be nulled so that
	/// addNextItem creates them again when it reaches index 0 of each section.
	/// </summary>
	private void clearTable(){		
		
		//Destroy all GameObject
		foreach (GameObject go in elementItemGOList) {
			NGUITools.Destroy(go);
		}
		
		foreach (GameObject go in groupGOList) {
			NGUITools.Destroy(go);
		}
		elementItemGOList.Clear ();
		groupGOList.Clear ();
		
		if (starGroup != null) {
			Destroy (starGroup);
			starGroup = null;
		}
		
		if (phoneGroup != null) {
			Destroy (phoneGroup);
			phoneGroup = null;
		}
	}

	
	/// <summary>
	/// No rows are created here. The table is emptied, and Update rebuilds it from index 0 on the
	/// following frames. A missing "star" or "phone" key keeps the previous list for that section.
	/// </summary>
	public void initFriend(Dictionary<string,ArrayList> friendlist)
	{

		clearTable ();

		if(friendlist.ContainsKey("star")){
			starList = friendlist["star"];
		}
		
		if(friendlist.ContainsKey("phone")){
			phoneList = friendlist["phone"];
		}
		
		if(friendlist.ContainsKey("qq")){
		}
		
		if(friendlist.ContainsKey("weibo")){
		}	
		
		friendTable.GetComponent<UITable> ().Reposition ();	

		
	}
	
	
	private void Update(){

	    // Nothing is built until at least one list has entries.
	    if(starList.Count == 0 && phoneList.Count == 0){
			return;
		}


		scrollOffset = scrollView.GetComponent<UIPanel> ().clipOffset.y;
		
		// After a clear, the first row (and its section header) is seeded here, and the else
		// branch grows the table from that row.
		if(elementItemGOList.Count==0){
			Debug.Log("addNextItem");
			addNextItem();
			friendTable.GetComponent<UITable>().Reposition();
		}else{

			GameObject lastGO = elementItemGOList[elementItemGOList.Count-1] as GameObject;
			itemHeight = lastGO.GetComponent<UIWidget>().height;
			
			// Distance of the last row's bottom below the table origin, as a positive number:
			// localPosition.y -400 with height 94 gives 353.
			float lastYPos = -(lastGO.transform.localPosition.y+itemHeight/2);
			
			// Adds a row while the last row's bottom is above the visible bottom (-scrollOffset +
			// scrollViewHeight). With a height of 600 and scrollOffset 0, 353 + 94 < 694, so one
			// more row is added.
			if(lastYPos + itemHeight < -scrollOffset + scrollViewHeight + itemHeight){
				Debug.Log("addNextItem");
				addNextItem();
				friendTable.GetComponent<UITable>().Reposition();
			}

			// Removes a row only when the last row is more than one row height past the visible
			// bottom. The gap between this test and the add test stops a row being added and
			// removed on alternate frames. At least one row is always kept.
			if(lastYPos > -scrollOffset+scrollViewHeight+itemHeight && elementItemGOList.Count>1){
				Debug.Log("removeLastItem");
				removeLastItem();
			}
			
			
			GameObject firstGO = elementItemGOList[0] as GameObject;
			float firstYPos = -(firstGO.transform.localPosition.y + itemHeight / 2);
			
			if(firstYPos > -scrollOffset){

			}
			
			if(firstYPos + itemHeight < -scrollOffset){		

			}
			
			if(phoneGroup != null){
				float phoneYPos = -(phoneGroup.transform.localPosition.y+itemHeight/2);
				if(phoneYPos > -scrollOffset+scrollViewHeight+itemHeight){
					Destroy(phoneGroup);
				}
			}			
	
		}
	}


	private void removeLastItem(){
		if(elementItemGOList.Count==0){
			return;
		}
		
		int index = elementItemGOList.Count-1;
		GameObject element = elementItemGOList[index] as GameObject;
		// Pops only the bottom row; headers are not in elementItemGOList and stay in place.
		elementItemGOList.RemoveAt(elementItemGOList.Count-1);
		Destroy(element);
	}



	/// <summary>
	/// curPos indexes the combined star-then-phone sequence. With 3 star and 2 phone friends,
	/// curPos 4 maps to phoneList[1]. The first entry of each section creates that section's header
	/// before its row.
	/// </summary>
	private void addNextItem()
	{
		int curPos = elementItemGOList.Count;
		// Every friend already has a row, so nothing is added.
		if(curPos>= starList.Count+phoneList.Count){
			return;
		}
		
		FriendInfoVO vo = null;
		if(curPos<starList.Count){
			vo = starList[curPos] as FriendInfoVO;
			if(curPos == 0 && starGroup == null){
				showGroup("明星好友",starList);
			}
		}else if(curPos >= starList.Count && curPos<(starList.Count+phoneList.Count)){
			// While the phone header is collapsed, no further phone rows are added.
			if(phoneGroup != null && phoneGroup.GetComponent<FriendItemGroup> ().isHide){
				return ;
			}
			curPos -= starList.Count;
			vo = phoneList[curPos] as FriendInfoVO;
			if(curPos == 0 && phoneGroup == null){
				showGroup("手机好友",phoneList);
			}
		}
		
		// The prefab is loaded on every call, and each row gets its own listeners on its three
		// buttons.
		GameObject prefab = Resources.Load("UI/Friend/FriendItem") as GameObject;
		GameObject go = NGUITools.AddChild(friendTable,prefab) ;
		elementItemGOList.Add(go);
		FriendItem item = go.GetComponent<FriendItem>();
		
		UIEventListener.Get(item.zh_btn).onClick += OnFriendItemZHBtn;
		UIEventListener.Get(item.hd_btn).onClick +=  	OnFriendItemHDBtn;
		UIEventListener.Get(item.nieren_btn).onClick +=OnFriendItemCreateBtn;
		
		item.setVO(vo);
		
	}

	

	/// <summary>
	/// The title chooses which field keeps the header. clearTable destroys headers through these
	/// fields; any other title is not tracked.
	/// </summary>
	private void showGroup(string name ,ArrayList list=null)
	{
		GameObject prefab = Resources.Load("UI/Friend/FriendItemGroup") as GameObject;
		GameObject go = NGUITools.AddChild(friendTable,prefab);
		FriendItemGroup itemGroup = go.GetComponent<FriendItemGroup> ();
		itemGroup.init (name,list);
		
		UIEventListener.Get(itemGroup.title).onClick += OnGroupTitleClick;
		
		switch(name){
			case "明星好友":
				starGroup = go;
			break;
			
			case "手机好友":
				phoneGroup = go;
			break;
		}
	}

	
	/// <summary>
	/// The click arrives on the title object, so the owning FriendItemGroup is found up the
	/// hierarchy.
	/// </summary>
	private void OnGroupTitleClick(GameObject go){
		go.GetComponentInParent<FriendItemGroup>().Toggle();
	}

	
	private IEnumerator IClearStarList(){
		yield return new WaitForEndOfFrame();
		
		int index = 9999;
		while(index>0){
			index = elementItemGOList.Count-1;
			GameObject element = elementItemGOList[index] as GameObject;
			elementItemGOList.RemoveAt(index);
			Destroy(element);
		}

		yield return new WaitForSeconds(1f);
		scrollView.GetComponent<UIScrollView>().UpdatePosition();
	}


	private IEnumerator IClearPhoneList(){
		yield return new WaitForEndOfFrame();
		
		int index = 9999;
		while(index>starList.Count){
			index = elementItemGOList.Count-1;
			GameObject element = elementItemGOList[index] as GameObject;
			elementItemGOList.RemoveAt(index);
			Destroy(element);
		}
		yield return new WaitForSeconds(1f);
		scrollView.GetComponent<UIScrollView>().UpdatePosition();
	}

	
	private void OnFriendItemPanelChange(){
		friendTable.GetComponent<UITable> ().repositionNow = true;
	}



	/// <summary>
	/// Each row button finds its FriendItem in its parents to get the VO given in addNextItem.
	/// CurFriendInfoVO and startZhaoHuan are set before dispatching, so ZHAOHUAN listeners can read
	/// them from the view.
	/// </summary>
	public void OnFriendItemZHBtn (GameObject go)
	{
		FriendInfoVO vo = go.GetComponentInParent<FriendItem>().vo;
		CurFriendInfoVO = vo;
		startZhaoHuan = true;
		
		dispatcher.Dispatch (ZHAOHUAN, vo);
	}

	private void OnFriendItemHDBtn (GameObject go)
	{
		FriendInfoVO vo = go.GetComponentInParent<FriendItem>().vo;
		
		dispatcher.Dispatch (HUDONG, vo);
	}

	private void OnFriendItemCreateBtn (GameObject go)
	{
		FriendInfoVO vo = go.GetComponentInParent<FriendItem>().vo;
		
		dispatcher.Dispatch (NIEREN, vo);
	}
}
