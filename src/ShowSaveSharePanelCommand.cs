/*
 * Pushes the save-share panel and hands the raw event data to its view for Init to interpret.
 */
using UnityEngine;
using strange.extensions.command.impl;

public class ShowSaveSharePanelCommand : EventCommand
{
	public override void Execute()
	{
		GameObject go = Common.ui.navigationPush("UI/SaveShare/SaveSharePanel");
		SaveShareView view = go.GetComponent<SaveShareView>();
		view.data = evt.data;
	}
}
