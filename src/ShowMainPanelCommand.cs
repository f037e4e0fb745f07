/*
 * Runs on SHOW_MAIN_PANEL and passes UIManager.MAIN_PANEL to Common.ui.navigationPush.
 */
using strange.extensions.command.impl;

public class ShowMainPanelCommand : EventCommand
{
	public override void Execute()
	{
		Common.ui.navigationPush(UIManager.MAIN_PANEL);
	}
}
