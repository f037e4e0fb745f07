/*
 * Shows the login panel with Common.ui.show rather than pushing it onto the navigation stack.
 */
using strange.extensions.command.impl;



public class PopupLoginPanelCommand : EventCommand
{
	override public void Execute()
	{
        UnityEngine.Debug.Log("PopupLoginPanelCommand -> Execute");
        Common.ui.show ("UI/Login/LoginPanel");
	}

}
