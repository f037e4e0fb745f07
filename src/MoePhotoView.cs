using strange.extensions.mediation.impl;

/// <summary>
/// The moe photo panel.
/// </summary>
public class MoePhotoView : EventView
{
}
