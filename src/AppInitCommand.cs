/*
 * A Strange IoC event command that logs and then dispatches the SHOW_LOGIN_PANEL event when it
 * executes.
 */
using UnityEngine;

using strange.extensions.command.api;
using strange.extensions.command.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.context.api;

using strange.extensions.dispatcher;
using strange.extensions.dispatcher.api;

public class AppInitCommand : EventCommand {

	public override void Execute()
	{
		Debug.Log("AppInitCommand -> Execute");
		dispatcher.Dispatch("SHOW_LOGIN_PANEL");
	}

}
