using UnityEngine;
using System;

/// <summary>
/// Loads the head picture saved with a skin.
/// </summary>
public class HeadManager : MonoBehaviour
{
	public void getHeadBySkinID(string skinid, Action<Texture> back)
	{
		Common.call.Download(CallManager.API_URL + "skin/getSkinFace?id=" + skinid, www => back(www.texture));
	}
}
