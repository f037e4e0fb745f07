using UnityEngine;
using strange.extensions.mediation.impl;

/// <summary>
/// The screen the app lives on: a button for each panel it opens and the recording mark Tom shows.
/// </summary>
public class MainPanelView : EventView
{
	public const string SHOW = "SHOW";
	public const string CLICK = "CLICK";

	// The event each of btns dispatches, in the same order.
	static readonly string[] EVENTS = { "SHOW_PINCH_PANEL", "SHOW_FRIEND_PANEL", "SHOW_ANIMATION_PANEL", "SHOW_OPTION_PANEL", "SHOW_SKIN_LIBRARY_PANEL" };

	public GameObject[] btns;
	public GameObject recordMark;

	public void Init()
	{
		Common.plugin.mainPanel = this;
		foreach (GameObject go in btns)
		{
			UIEventListener.Get(go).onClick += OnBtnClick;
		}
	}

	void OnBtnClick(GameObject go)
	{
		dispatcher.Dispatch(CLICK, EVENTS[System.Array.IndexOf(btns, go)]);
	}

	/// <summary>
	/// Coming back into view; the first time, the mediator shows it when the view registers.
	/// </summary>
	void OnEnable()
	{
		if (dispatcher != null)
		{
			dispatcher.Dispatch(SHOW);
		}
	}

	public void startRecord()
	{
		Common.plugin.StartScreenRecorder();
		recordMark.SetActive(true);
	}

	public void stopRecord()
	{
		recordMark.SetActive(false);
	}
}
