/*
 * Shows the version-check panel through Common.ui with an empty extra argument.
 */
using UnityEngine;
using strange.extensions.command.impl;

public class ShowVersionPanelCommand : EventCommand {

	public override void Execute() {
		Common.ui.show("UI/Version/VersionPanel", string.Empty);
	}
}
