using strange.extensions.context.impl;

/// <summary>
/// The context's root on the start scene's Main object.
/// </summary>
public class AvatarToolRoot : ContextView
{
	void Awake()
	{
		context = new AvatarToolContext(this);
	}
}
