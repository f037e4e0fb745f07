using UnityEngine;

/// <summary>
/// The moe photo card: the chosen avatar's head and name.
/// </summary>
public class MoePhotoCardView : MonoBehaviour
{
	public UITexture head;
	public UILabel nickname;

	public void show(Texture tex, string name)
	{
		head.mainTexture = tex;
		nickname.text = name;
	}
}
