/*
 * On Start, centres this object horizontally 150 UI units below the top of the screen, keeping its
 * depth. The text setter writes to the TextMesh on tf.
 */
using UnityEngine;

public class ARNameMask : MonoBehaviour {
    public Camera camera;

    public GameObject tf;
    
	// Use this for initialization
	private void Start () {
		adjustPosition();
	}

    private void adjustPosition(){

        UIRoot uiRoot= FindObjectOfType(typeof(UIRoot)) as UIRoot;

        float scale = ((float)Screen.height / (float)uiRoot.activeHeight);

        float moveDown = Screen.height - scale * 150;

        Vector3 vec = camera.WorldToScreenPoint(transform.position);

        
        Vector2 vec2 = new Vector2(Screen.width/2, moveDown);
        
        Debug.Log(vec2);

        Vector3 vec3 = camera.ScreenToWorldPoint(new Vector3(vec2.x, vec2.y, vec.z));
        
        transform.position = vec3;
    }

    /// <summary>
    /// Write-only; tf must carry a TextMesh.
    /// </summary>
    public string text { set { tf.GetComponent<TextMesh>().text = value; }}
}
