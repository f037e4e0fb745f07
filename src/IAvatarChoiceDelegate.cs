using UnityEngine;

/// <summary>
/// Receives the avatar picked in the avatar choice panel.
/// </summary>
public interface IAvatarChoiceDelegate
{
	void ChoiceAvatarSelf(Texture tex);
	void ChoiceAvatarFriend(FriendInfoVO vo, Texture tex);
}
