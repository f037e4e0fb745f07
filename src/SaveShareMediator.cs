/*
 * Adds and removes no listeners, so its only effect is calling the view's Init when it is
 * registered.
 */
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;

public class SaveShareMediator : EventMediator
{
	[Inject]
	public SaveShareView view { get; set; }

	public void UpdateListener(bool toAdd)
	{
	}

	public override void OnRegister()
	{
		this.UpdateListener(true);
		this.view.Init();
	}

	public override void OnRemove()
	{
		this.UpdateListener(false);
	}
}
