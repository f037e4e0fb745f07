using UnityEngine;

/// <summary>
/// A captured card: its texture and the file it was written to.
/// </summary>
public class MoePhotoCardTextureVO
{
	public Texture2D tex;
	public string path;
}
