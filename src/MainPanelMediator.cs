using strange.extensions.mediation.impl;

public class MainPanelMediator : EventMediator
{
	[Inject]
	public MainPanelView view { get; set; }
}
