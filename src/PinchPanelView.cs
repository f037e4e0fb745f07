/*
 * Runs the avatar customisation screen. Part tabs fill a shared item table from config
 * dictionaries, clicking an item applies it to the main avatar, and sex tabs switch the variant
 * and rebuild the current tab. Horizontal drags inside a screen band rotate the avatar. Saving
 * first requests a head snapshot; AvatarSnapHeadSucc stores it and dispatches SAVE for the
 * mediator. A friend set through showFriend before Init makes Init fetch that friend's skin
 * instead of showing the first tab directly.
 */
using UnityEngine;
using System.Collections;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using System.Collections.Generic;

public class PinchPanelView : EventView, IAvatarManagerDelegate
{
	public const string SAVE = "SAVE";
	public const string GET_FRIEND_SKIN = "GET_FRIEND_SKIN";
	public GameObject[] tabList;
	public GameObject elementDetailTable;
	public GameObject tab_nan;
	public GameObject tab_nv;
	public GameObject backBtn;
	public GameObject saveBtn;
	public GameObject elementPanel;
	public GameObject photoBtn;
	/// <summary>
	/// Holds every cell currently in elementDetailTable. Each show method destroys and clears it
	/// before refilling, except the maozi pass, which appends.
	/// </summary>
	private ArrayList elementItemGOList;
	public GameObject NewB2;
	public GameObject NewB2Mask1;
	public GameObject NewB2Mask2;
	/// <summary>
	/// Set together with newBie = 2 by changeNewBieTo3ByFaceDetectorView; OnEnable consumes it once
	/// and starts the delayed head snapshot.
	/// </summary>
	private bool viewShouldChangeNewBieTo3 = false;

	// Touch
	private Rect touchRect;
	/// <summary>
	/// Filled by AvatarSnapHeadSucc and read by the mediator when it handles SAVE.
	/// </summary>
	public Texture2D curHeadSnap;
	private GameObject _curSexTab;
	/// <summary>
	/// The text after the first underscore of the selected sex tab's GameObject name; a tab named
	/// tab_nan gives nan. It suffixes the toufa_ and shenti_ config keys.
	/// </summary>
	private string _curSex;
	private GameObject _currentTab;

	private Dictionary<string, SkinColorConfigVO> curSkinColorConfigVODic;
	private GameObject curElementColor;

	private Dictionary<string, SkinOrnamentConfigVO> curSkinOrnamentConfigVODic;
	private GameObject curElementOrnament;

	private Dictionary<string, SkinConfigVO> curSkinConfigVODic;
	private GameObject curElementDetail;

	private Vector3 _oldMousePosition;
	private bool _isMove;
	public FriendInfoVO _curFriend;
	/// <summary>
	/// Multiplies the per-frame horizontal pointer delta, together with Time.deltaTime, before the
	/// result goes to RotateMainAvatar.
	/// </summary>
	private float _moveSpeed = 20;

	private void OnEnable()
	{
		// Re-enabling with newBie at 2, or with the face-detector flag set, clears the flag and
		// starts IBack.
		if (Common.ui.newBie == 2 || viewShouldChangeNewBieTo3)
		{
			viewShouldChangeNewBieTo3 = false;
			StartCoroutine(IBack());
		}
	}

	public void changeNewBieTo3ByFaceDetectorView()
	{
		viewShouldChangeNewBieTo3 = true;
		Common.ui.newBie = 2;
	}

	public void changeSexTabByAvatarManager()
	{
		if (Common.avatar.mainSkinInfoVO.sex == "nan")
		{
			setCurSexTab(tab_nan, false);
		}
		else
		{
			setCurSexTab(tab_nv, false);
		}
	}

	private IEnumerator IBack()
	{
		// The 0.6 second wait runs before SnapHead, which receives this view as its
		// IAvatarManagerDelegate; AvatarSnapHeadSucc then stores the texture and dispatches SAVE.
		yield return new WaitForSeconds(0.6f);
		Common.avatar.SnapHead(this);
	}

	public void Init()
	{
		// Registers this view with the avatar manager before any tab or avatar change below.
		Common.avatar.pinchView = this;
		// The list is created here, so no tab may be shown before Init has run.
		elementItemGOList = new ArrayList();
		foreach (GameObject go in tabList)
		{
			UIEventListener.Get(go).onClick += onTabClick;
		}

		UIEventListener.Get(tab_nan).onClick += onSexTabClick;
		UIEventListener.Get(tab_nv).onClick += onSexTabClick;
		UIEventListener.Get(backBtn).onClick += onBackBtnClick;
		UIEventListener.Get(saveBtn).onClick += onSaveBtnClick;
		UIEventListener.Get(photoBtn).onClick += onPhotoBtnClick;

		// Passing false selects the tab without asking the avatar to change sex. _currentTab is
		// still null on the first Init, so no tab rebuild happens here.
		if (Common.avatar.mainSkinInfoVO.sex == "nan")
		{
			this.setCurSexTab(tab_nan, false);
		}
		else
		{
			this.setCurSexTab(tab_nv, false);
		}

		UIRoot myRoot = Object.FindObjectOfType<UIRoot>();
		// scale converts UIRoot units to screen pixels. For example, activeHeight 1136 on a
		// 568-pixel screen gives 0.5, so the drag band starts 38 pixels from the top and ends
		// 204.5 pixels above the bottom.
		float scale = (float)Screen.height / myRoot.activeHeight;
		this.touchRect = new Rect(0, 76 * scale, Screen.width, Screen.height - 76 * scale - 409 * scale);

		if (_curFriend != null)
		{
			// A friend with an empty skin id gets showAvatar(null), the nv tab and the first part
			// tab. Otherwise the mediator fetches the skin, and its success handler sets the tabs.
			if (_curFriend.skinid == string.Empty)
			{
				Common.avatar.showAvatar(null);
				setCurSexTab(tab_nv, false);
				setCurTab(tabList[0], false);
			}
			else
			{
				this.dispatcher.Dispatch(GET_FRIEND_SKIN);
			}
		}
		else
		{
			this.setCurTab(tabList[0], false);
		}

		// newBie 1 shows the three guide objects and advances the counter to 2; any other value
		// hides them.
		if (Common.ui.newBie == 1)
		{
			NGUITools.SetActive(NewB2, true);
			NGUITools.SetActive(NewB2Mask1, true);
			NGUITools.SetActive(NewB2Mask2, true);
			Common.ui.newBie = 2;
		}
		else
		{
			NGUITools.SetActive(NewB2, false);
			NGUITools.SetActive(NewB2Mask1, false);
			NGUITools.SetActive(NewB2Mask2, false);
		}
	}

	private void onPhotoBtnClick(GameObject go)
	{
		Common.avatar.ResetMainAvatarPosition(0);
		// In the macOS editor the face detector panel is pushed as a UI screen; on every other
		// platform the native plugin is called instead.
		if (Application.platform == RuntimePlatform.OSXEditor)
		{
			Common.ui.navigationPush("UI/FaceDetector/FaceDetectorPanel");
		}
		else
		{
			Common.plugin.FaceDetector();
		}
	}

	private void onBackBtnClick(GameObject go)
	{
		Common.ui.navigationBack();
		Common.avatar.ResetMainAvatarPosition(0.4f);
	}

	private void onSaveBtnClick(GameObject go)
	{
		// Saving takes two steps: the snapshot comes back through AvatarSnapHeadSucc, which then
		// dispatches SAVE.
		Common.avatar.SnapHead(this);
	}

	public void AvatarSnapHeadSucc(Texture2D tex)
	{
		this.curHeadSnap = tex;
		this.dispatcher.Dispatch(SAVE);
	}

	// Sex
	private void onSexTabClick(GameObject go)
	{
		setCurSexTab(go);
	}

	public void setCurSexTab(GameObject go, bool updateSex = true)
	{
		// Clicking the active sex tab only forces its toggle back on, so both sex tabs are never
		// left off.
		if (go == this._curSexTab)
		{
			go.GetComponent<UIToggle>().value = true;
			return ;
		}

		this._curSexTab = go;
		this._curSex = this._curSexTab.name.Split(new char[] {'_'})[1];
		
		if (this._curSexTab == tab_nan)
		{
			tab_nan.GetComponent<UIToggle>().value = true;
			tab_nv.GetComponent<UIToggle>().value = false;
		}
		else
		{
			tab_nv.GetComponent<UIToggle>().value = true;
			tab_nan.GetComponent<UIToggle>().value = false;
		}

		// The current part tab is rebuilt with update true, so sex-dependent lists such as toufa_
		// and shenti_ reload for the new sex.
		if (this._currentTab != null)
		{
			this.setCurTab(this._currentTab, true);
		}

		if (updateSex)
		{
			Common.avatar.UpdateAvatarSex(this._curSex);
		}

		Common.action.PlayMainAvatarDaiji();
	}

	public void onTabClick(GameObject go)
	{
		setCurTab(go);
	}

	public void setCurTab(GameObject go, bool update = false)
	{
		// The toggle is forced on before the early return, so a second click on the active tab
		// leaves it checked.
		go.GetComponent<UIToggle>().value = true;
		if (go == this._currentTab && !update)
		{
			return;
		}

		this._currentTab = go;

		foreach (GameObject obj in tabList)
		{
			if (obj != this._currentTab)
			{
				obj.GetComponent<UIToggle>().Set(false);
			}
		}

		// The tab's GameObject name must hold a number after its first underscore; a tab named
		// tab_7 opens the yanjing_color list. A non-numeric part makes int.Parse throw.
		int index = int.Parse(this._currentTab.name.Split(new char[] {'_'})[1]);
		switch (index)
		{
			case 1:
				this.showToufaDetail();
				setPosition("tou");
				break;

			case 2:
				this.showElementColor("toufa_color");
				setPosition("tou");
				break;

			case 3:
				this.showElementDetail("tou");
				setPosition("tou");
				break;

			case 4:
				this.showElementColor("shenti_color");
				setPosition("tou");
				break;

			case 5:
				this.showElementDetail("meimao");
				setPosition("tou");
				break;

			case 6:
				this.showElementDetail("yanjing");
				setPosition("tou");
				break;

			case 7:
				this.showElementColor("yanjing_color");
				setPosition("tou");
				break;

			case 8:
				this.showElementDetail("zui");
				setPosition("tou");
				break;

			case 9:
				this.showElementOrnament("huzi", false);
				setPosition("tou");
				break;

			case 10:
				this.showElementDetail("bizi");
				setPosition("tou");
				break;

			case 11:
				this.showElementOrnament("glass", false);
				setPosition("tou");
				break;

			case 12:
				this.showShentiDetail();
				setPosition("shenti");
				break;

			case 13:
				// Case 13 first fills the table with toushi items, then appends maozi items.
				// isMaozi skips both the clear and the extra first cell, so the two lists share
				// one table.
				this.showElementOrnament("toushi", false);
				this.showElementOrnament("maozi", true);
				setPosition("tou");
				break;

			// Tabs 14 to 17 and any unknown number leave the item table as it was; only 14 moves
			// the avatar.
			case 14:
				setPosition("tou");
				break;

			case 15:
				break;

			case 16:
				break;

			case 17:
				break;

			default:
				break;
		}
	}

	private void setPosition(string name)
	{
		Common.avatar.SetMainAvatarPositionByPinch(name);
	}

	// toufa
	private void showToufaDetail()
	{
		// The hair list key depends on the current sex, for example toufa_nan.
		string name = "toufa_" + this._curSex;
		showElementDetail(name);
	}

	// shenti
	private void showShentiDetail()
	{
		string name = "shenti_" + this._curSex;
		showElementDetail(name);
	}

	// color
	private void showElementColor(string name)
	{
		foreach (GameObject go in elementItemGOList)
		{
			NGUITools.Destroy(go);
		}

		elementItemGOList.Clear();
		this.curSkinColorConfigVODic = Common.config.SkinColorConfig[name];
		// Each value in the config dictionary becomes one ElementColorItem cell, in the
		// dictionary's enumeration order.
		foreach (KeyValuePair<string, SkinColorConfigVO> kvp in curSkinColorConfigVODic)
		{
			GameObject prefab = Resources.Load("UI/Pinch/ElementColorItem") as GameObject;
			GameObject item = NGUITools.AddChild(elementDetailTable, prefab);
			UIEventListener.Get(item).onClick += onElementColorClick;
			PinchPanelElementColorItem _item = item.GetComponent<PinchPanelElementColorItem>();
			SkinColorConfigVO vo = kvp.Value;
			_item.setVO(vo);
			elementItemGOList.Add(item);
		}

		// repositionNow tells the UITable to lay out the newly added children.
		this.elementDetailTable.GetComponent<UITable>().repositionNow = true;
	}

	private void onElementColorClick(GameObject go)
	{
		setCurElementColor(go);
	}

	private void setCurElementColor(GameObject go)
	{
		// Clicking the selected colour only keeps its toggle on; no colour change is sent again.
		if (go == this.curElementColor)
		{
			go.GetComponent<UIToggle>().value = true;
			return ;
		}

		this.curElementColor = go;
		foreach (GameObject item in this.elementItemGOList)
		{
			if (item != this.curElementColor)
			{
				item.GetComponent<UIToggle>().value = false;
			}
		}

		Common.avatar.ChangeAvatarColorBySkinColorConfigVO(this.curElementColor.GetComponent<PinchPanelElementColorItem>().vo);
	}

	private void showElementOrnament(string name, bool isMaozi = false)
	{
		if (!isMaozi)
		{
			foreach (GameObject go in elementItemGOList)
			{
				NGUITools.Destroy(go);
			}

			elementItemGOList.Clear();
		}

		curSkinOrnamentConfigVODic = Common.config.SkinOrnamentConfig[name];
		GameObject prefab = Resources.Load("UI/Pinch/ElementDetailItem") as GameObject;
		if (!isMaozi)
		{
			// The extra first cell gets a config with only its type set, so choosing it sends that
			// bare config for the type.
			GameObject first_item = NGUITools.AddChild(this.elementDetailTable, prefab);
			UIEventListener.Get(first_item).onClick += onElementOrnamentClick;
			PinchPanelElementDetailItem _first_item = first_item.GetComponent<PinchPanelElementDetailItem>();
			SkinOrnamentConfigVO first_vo = new SkinOrnamentConfigVO();
			first_vo.type = name;
			_first_item.setSkinOrnamentConfigVO(first_vo);
			elementItemGOList.Add(first_item);
		}

		foreach (KeyValuePair<string, SkinOrnamentConfigVO> kvp in curSkinOrnamentConfigVODic)
		{
			GameObject item = NGUITools.AddChild(this.elementDetailTable, prefab);
			UIEventListener.Get(item).onClick += onElementOrnamentClick;
			PinchPanelElementDetailItem _item = item.GetComponent<PinchPanelElementDetailItem>();
			SkinOrnamentConfigVO vo = kvp.Value;
			_item.setSkinOrnamentConfigVO(vo);
			elementItemGOList.Add(item);
		}

		this.elementDetailTable.GetComponent<UITable>().repositionNow = true;
	}

	private void onElementOrnamentClick(GameObject go)
	{
		setCurElementOrnament(go);
	}

	private void setCurElementOrnament(GameObject go)
	{
		if (go == this.curElementOrnament)
		{
			go.GetComponent<UIToggle>().value = true;
			return ;
		}

		this.curElementOrnament = go;
		foreach (GameObject item in elementItemGOList)
		{
			if (item != this.curElementOrnament)
			{
				item.GetComponent<UIToggle>().value = false;
			}
		}

		SkinOrnamentConfigVO ornament = this.curElementOrnament.GetComponent<PinchPanelElementDetailItem>().skinOrnamentConfig;
		// For maozi or toushi items, both slots are first sent a config that has only a type, and
		// the chosen ornament is applied afterwards.
		if (ornament.type == "maozi" || ornament.type == "toushi")
		{
			SkinOrnamentConfigVO vo = new SkinOrnamentConfigVO();
			vo.type = "maozi";
			Common.avatar.ChangeAvatarOrnamentBySkinOrnamentConfigVO(vo);
			vo.type = "toushi";
			Common.avatar.ChangeAvatarOrnamentBySkinOrnamentConfigVO(vo);
		}
		Common.avatar.ChangeAvatarOrnamentBySkinOrnamentConfigVO(ornament);
	}

	// detail
	private void showElementDetail(string name)
	{
		foreach (GameObject go in elementItemGOList)
		{
			NGUITools.Destroy(go);
		}

		elementItemGOList.Clear();
		this.curSkinConfigVODic = Common.config.SkinConfig[name];
		foreach (KeyValuePair<string, SkinConfigVO> kvp in curSkinConfigVODic)
		{
			GameObject prefab = Resources.Load("UI/Pinch/ElementDetailItem") as GameObject;
			GameObject item = NGUITools.AddChild(elementDetailTable, prefab);
			UIEventListener.Get(item).onClick += onElementDetailClick;
			PinchPanelElementDetailItem _item = item.GetComponent<PinchPanelElementDetailItem>();
			SkinConfigVO vo = kvp.Value;
			_item.setVO(vo);
			elementItemGOList.Add(item);
		}

		this.elementDetailTable.GetComponent<UITable>().repositionNow = true;
	}

	private void onElementDetailClick(GameObject go)
	{
		setCurElementDetail(go);
	}

	private void setCurElementDetail(GameObject go)
	{
		if (go == this.curElementDetail)
		{
			go.GetComponent<UIToggle>().value = true;
			return ;
		}

		this.curElementDetail = go;
		foreach (GameObject item in this.elementItemGOList)
		{
			if (item != this.curElementDetail)
			{
				item.GetComponent<UIToggle>().value = false;
			}
		}

		SkinConfigVO vo = this.curElementDetail.GetComponent<PinchPanelElementDetailItem>().vo;
		// Choosing a yanjing item sets the global ResetAvatarYanjingColorNow flag before the model
		// change is applied.
		if (vo.type == "yanjing")
		{
			Common.ResetAvatarYanjingColorNow = true;
		}
		Common.avatar.ChangeAvatarModelBySkinConfigVO(vo);
		Common.action.PlayMainAvatarDaiji();
	}

	// touch
	public bool screenPointInRect(Vector3 screenPoint, Rect rect)
	{
		float x = screenPoint.x;
		// Input positions start at the bottom-left, so y is flipped to match touchRect's top-based
		// layout. Points on the edges count as inside.
		float y = (float)Screen.height - screenPoint.y;
		if (x >= rect.x && x <= rect.width + rect.x && y >= rect.y && y <= rect.y + rect.height)
		{
			return true;
		}

		return false;
	}

	private void Update()
	{
		// A press inside touchRect arms dragging. The press frame only records the position and
		// returns, so rotation starts on the next frame.
		if (Input.GetMouseButtonDown(0))
		{
			if (this.screenPointInRect(Input.mousePosition, this.touchRect))
			{
				this._isMove = true;
			}

			this._oldMousePosition = Input.mousePosition;
			return;
		}
		else
		{
			if (Input.GetMouseButtonUp(0))
			{
				this._isMove = false;
			}
		}

		// While the button is held, rotation uses the x delta since the last frame. A pointer that
		// leaves the band stops rotating but is still tracked, and a drag that started outside
		// never rotates.
		if (Input.GetMouseButton(0))
		{
			if (! this._isMove)
			{
				return ;
			}

			if (this.screenPointInRect(Input.mousePosition, this.touchRect))
			{
				float x = Input.mousePosition.x - this._oldMousePosition.x;
				// A 10-pixel move to the right at 60 fps passes -10 * 20 * (1/60), about -3.33, to
				// RotateMainAvatar.
				Common.avatar.RotateMainAvatar(-x * this._moveSpeed * Time.deltaTime);
			}
			this._oldMousePosition = Input.mousePosition;
		}
	}

	public void showFriend(FriendInfoVO vo)
	{
		// Must be called before Init, which reads _curFriend to decide whether to load the
		// friend's skin.
		this._curFriend = vo;
	}
}
