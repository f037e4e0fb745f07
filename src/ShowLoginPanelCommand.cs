/*
 * Pushes the login panel onto the navigation stack instead of only showing it.
 */
using strange.extensions.command.impl;


public class ShowLoginPanelCommand : EventCommand
{
	override public void Execute()
	{
        UnityEngine.Debug.Log("ShowLoginPanelCommand -> Execute");
		
		Common.ui.navigationPush ("UI/Login/LoginPanel");	
	}
}
