using strange.extensions.mediation.impl;

public class MoePhotoMediator : EventMediator
{
	[Inject]
	public MoePhotoView view { get; set; }
}
