/*
 * Stores a skin info value and shows a given texture on the avatar's UITexture.
 */
using UnityEngine;

public class FaceDetectorElement : MonoBehaviour
{
	public GameObject avatarTexture;
	
	public SkinInfoVO skinInfoVO;
	
	public void ShowTexture(Texture tex)
	{
		avatarTexture.GetComponent<UITexture>().mainTexture = tex;
	}
}
