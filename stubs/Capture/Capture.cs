// Stand-in for the video capture plug-ins (Capture, iVidCapPro): they log.
using UnityEngine;

public class Capture : MonoBehaviour
{
	public void StartCapturing() { Debug.Log("capture: start"); }
	public void StopCapturing() { Debug.Log("capture: stop"); }
}

public class iVidCapPro : MonoBehaviour { }
