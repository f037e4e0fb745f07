// Stand-in for the blur image effect: an enabled flag.
using UnityEngine;

public class BlurEffect : MonoBehaviour { }
