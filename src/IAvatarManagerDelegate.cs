using UnityEngine;

/// <summary>
/// Receives the head snapshot the avatar manager takes.
/// </summary>
public interface IAvatarManagerDelegate
{
	void AvatarSnapHeadSucc(Texture2D tex);
}
