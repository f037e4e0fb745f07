/*
 * Wires the back button so that a click pops the current screen through the shared UI navigation.
 */
using UnityEngine;
using strange.extensions.mediation.impl;

public class AboutUSView : View
{
	public GameObject backBtn;

	private void Awake()
	{
		UIEventListener.Get(this.backBtn).onClick += this.onBackBtnClick;
	}

	private void onBackBtnClick(GameObject go)
	{
		Common.ui.navigationBack();
	}
}
