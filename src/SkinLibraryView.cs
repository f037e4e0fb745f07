/*
 * Init requests the skin list and resets every slot. ShowSkinList fills the slots in order from
 * the returned list, and clicking a slot makes it the single selected toggle.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;

using System.Collections.Generic;

public class SkinLibraryView : EventView {

	public const string BACK = "BACK";

	public const string GET_SKIN_LIST = "GET_SKIN_LIST";

	public GameObject backBtn;

	public GameObject[] elementList;

	/// <summary>
	/// Currently selected slot; null until the first ShowSkinList or click.
	/// </summary>
	GameObject _curElement;

	/// <summary>
	/// Next list position to fill during ShowSkinList.
	/// </summary>
	int index;

	List<SkinListVO> skinList;

	public void Init() {
		UIEventListener.Get(backBtn).onClick += OnBackBtn;
		
		dispatcher.Dispatch(GET_SKIN_LIST);

		foreach (GameObject element in elementList) {
			UIEventListener.Get(element).onClick += OnElementClick;
			element.GetComponent<SkinLibraryElement>().Reset();
		}
	}

	void OnElementClick(GameObject go) {
		setCurElement(go);
	}

	/// <summary>
	/// Keeps exactly one UIToggle on. Clicking the current slot again forces it back on; otherwise
	/// all slots are cleared before the new one is set.
	/// </summary>
	void setCurElement(GameObject element) {
		if (_curElement == element) {
			element.GetComponent<UIToggle>().Set(true);
			return;
		}
		foreach (GameObject e in elementList) {
			e.GetComponent<UIToggle>().Set(false);
		}
		_curElement = element;
		_curElement.GetComponent<UIToggle>().Set(true);
	}

	void OnBackBtn(GameObject go) {
		dispatcher.Dispatch(BACK);
		Common.ui.navigationBack ();
		
	}

	/// <summary>
	/// Selects the first slot even when the list is empty, so elementList needs at least one entry.
	/// </summary>
	public void ShowSkinList(List<SkinListVO> list) {
		index = 0;
		skinList = list;
		ShowNextAvatar();
		setCurElement(elementList[0]);
	}

	/// <summary>
	/// Fills slots recursively and stops at the shorter of the list and the slot array, e.g. 7
	/// skins and 6 slots fill slots 0 to 5. Head textures arrive through a callback, so images may
	/// appear after the fill has finished.
	/// </summary>
	void ShowNextAvatar() {
		if (index >= skinList.Count || index >= elementList.Length) {
			return;
		}
		SkinLibraryElement element = elementList[index].GetComponent<SkinLibraryElement>();
		element.vo = skinList[index];
		NGUITools.SetActive(element.nameTf, true);
		element.nameTf.GetComponent<UILabel>().text = element.vo.name;
		Common.head.getHeadBySkinID(element.vo.id, tex => element.texture.GetComponent<UITexture>().mainTexture = tex);
		index++;
		ShowNextAvatar();
	}
}
