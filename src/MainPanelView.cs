using UnityEngine;
using strange.extensions.mediation.impl;

/// <summary>
/// The screen the app lives on.
/// </summary>
public class MainPanelView : EventView
{
	public void startRecord() { }
	public void stopRecord() { }
}
