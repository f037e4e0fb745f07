/*
 * Shows that dispatching POPUP_LOGIN_PANEL on the first context brings back a hidden login panel.
 * The scene is built directly, without a Session, using a fresh persistent data folder. The engine
 * is advanced in short steps so the start-up and the dispatch both take effect.
 */
using System;
using System.IO;
using strange.extensions.context.impl;
using UnityEngine;
using Xunit;

public class PopupLoginTests
{
	/// <summary>Nothing in the program dispatches POPUP_LOGIN_PANEL: the test puts it on the context.</summary>
	[Fact]
	public void PopupShowsTheHiddenLoginPanelWithoutNavigation()
	{
		// The folder is new and set before Settings runs, so no saved account from another run
		// affects the start.
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "avatartool-popup-" + Guid.NewGuid().ToString("N")));
		Player.Settings();
		StartScene.Build();
		Engine.Run(0.2f);
		Common.ui.hide("UI/Login/LoginPanel");
		Assert.Null(GameObject.Find("uiLayer/LoginPanel"));
		// The dispatch runs on the first context created during scene build, so it is handled by
		// the running program.
		MVCSContext.firstContext.dispatcher.Dispatch("POPUP_LOGIN_PANEL");
		Engine.Run(0.1f);
		Assert.NotNull(GameObject.Find("uiLayer/LoginPanel"));
	}
}
