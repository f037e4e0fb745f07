using UnityEngine;

/// <summary>
/// Draws a moe photo with its avatars.
/// </summary>
public class PhotoManager : MonoBehaviour
{
	public void drawPhotoBySharePhotoPanel(PhotoInfoVO vo, GameObject panel) { }
}
