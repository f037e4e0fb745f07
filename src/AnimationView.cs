/*
 * Lists animation configs in a scroll view and creates element objects lazily from Update.
 * showContent copies the config values into voList in dictionary order. Update then adds or
 * removes at most one item per check, comparing the last item's position with the clip offset and
 * panel height. A click stores the element's info in curAnimationInfoVO before dispatching
 * ELEMENT, so the mediator reads the chosen value. Back dispatches BACK, removes the animation
 * factory and navigates back.
 */
using UnityEngine;
using System.Collections;
using strange.extensions.mediation.impl;
using System.Collections.Generic;

public class AnimationView : EventView
{
	public const string BACK = "BACK";
	public const string ELEMENT = "ELEMENT";
	
	public GameObject BackBtn;
	public GameObject ScrollView;
	public GameObject Table;
	
	private float itemHeight = 378;
	
	private ArrayList voList;
	private ArrayList elementGOList;
	
	private float scrollViewHeight;
	private float scrollOffset;
	
	public AnimationInfoVO curAnimationInfoVO;
	
	public void Init()
	{
		UIEventListener.Get(BackBtn).onClick += OnBackBtn;
		showContent();
	}
	
	private void showContent()
	{
		Dictionary<string,AnimationInfoVO> dic = Common.config.AnimationInfoConfig;
		voList = new ArrayList();
		foreach (KeyValuePair<string, AnimationInfoVO> item in dic)
		{
			voList.Add(item.Value);
		}
		elementGOList = new ArrayList();
		scrollViewHeight = ScrollView.GetComponent<UIPanel>().height;
	}
	
	void Update()
	{
		// With no configs, no element is ever built.
		if (voList.Count == 0)
		{
			return;
		}
		scrollOffset = ScrollView.GetComponent<UIPanel>().clipOffset.y;
		if (elementGOList.Count == 0)
		{
			Debug.Log("addNextItem");
			addNextItem();
		}
		else
		{
			GameObject lastItemGO = elementGOList[elementGOList.Count-1] as GameObject;
			// With the y that addNextItem sets, index 2 sits at -567 and gives 378. The add test
			// then reduces to 378 < scrollViewHeight - scrollOffset.
			float lastItemMinPos = -(lastItemGO.transform.localPosition.y + 189);
			if (lastItemMinPos+itemHeight < -scrollOffset + scrollViewHeight + itemHeight)
			{ 
				Debug.Log("addNextItem");
				addNextItem();
			}
			if (lastItemMinPos > -scrollOffset + scrollViewHeight + itemHeight)
			{
				Debug.Log("removeLastItem");
				removeLastItem();
			}
		}
	}
	
	private void removeLastItem()
	{
		if (elementGOList.Count == 0)
		{
			return;
		}
		GameObject lastItemGO = elementGOList[elementGOList.Count-1] as GameObject;
		elementGOList.RemoveAt(elementGOList.Count -1 );
		Destroy(lastItemGO);
	}
	
	private void addNextItem()
	{
		int itemCount = elementGOList.Count;
		// Stops once every vo has an element.
		if (itemCount > voList.Count -1)
		{
			return;
		}
		GameObject prefab = Resources.Load<GameObject>("UI/Animation/AnimationElement");
		GameObject addItem = NGUITools.AddChild(Table, prefab);
		// 189 is half of itemHeight; index 0 is placed at y 189 and index 1 at y -189.
		Vector3 itemPos = new Vector3(0, -(itemCount*itemHeight - 189), 0);
		addItem.transform.localPosition = itemPos;
		addItem.GetComponent<AnimationElement>().SetAnimationInfoVO(voList[itemCount] as AnimationInfoVO);
		UIEventListener.Get(addItem).onClick += OnElementClick;
		elementGOList.Add(addItem);
		Table.GetComponent<UITable>().Reposition();
		// startQueue is called after each added element.
		Common.animation.startQueue();
	}
	
	public void OnElementClick(GameObject go)
	{
		curAnimationInfoVO = go.GetComponent<AnimationElement>().animationInfoVO;
		this.dispatcher.Dispatch(ELEMENT);
	}
	
	private void OnBackBtn(GameObject go)
	{
		this.dispatcher.Dispatch(BACK);
		Common.animation.RemoveAnimationFactory();
		Common.ui.navigationBack();
	}
}
