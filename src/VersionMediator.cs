/*
 * Waits for the view's FINISH_CHECK_VERSION, then hides the version panel and dispatches
 * SHOW_MAIN_PANEL on the mediator's own dispatcher. Listeners are attached before view.Init starts
 * the check.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;

public class VersionMediator : EventMediator {

	[Inject]
	public VersionView view { get; set; }

	public void UpdateListener(bool toAdd) {
		view.dispatcher.UpdateListener(toAdd, VersionView.FINISH_CHECK_VERSION, OnFinishCheckVersion);
	}

	void OnFinishCheckVersion(IEvent evt) {
		Common.ui.hide("UI/Version/VersionPanel", true, string.Empty);
		dispatcher.Dispatch("SHOW_MAIN_PANEL");
	}

	public override void OnRegister() {
		UpdateListener(true);
		view.Init();
	}
	
	public override void OnRemove() {
		UpdateListener(false);
	}
}
