/*
 * On Start, moves this object to a point 28 UI units from the left edge and 150 UI units below the
 * top edge, keeping its depth from the camera.
 */
using UnityEngine;

public class ARAppMask : MonoBehaviour {

    public Camera camera;

	// Use this for initialization
	private void Start () {
		adjustPosition();
	}

    private void adjustPosition(){

    	UIRoot uiRoot= FindObjectOfType(typeof(UIRoot)) as UIRoot;

    	float scale = ((float)Screen.height/(float) uiRoot.activeHeight);

    	// Screen y counts up from the bottom. For example, a 1920-pixel-high screen over a UIRoot
    	// height of 960 gives scale 2, so the point is (56, 1620).
    	float moveDown =  Screen.height -scale * 150 ;
    	float moveRight= scale*28;

        Vector3 vec = camera.WorldToScreenPoint(transform.position);

        Vector2 vec2 = new Vector2(moveRight,moveDown);
        
        Debug.Log(vec2);

        Vector3 vec3 = camera.ScreenToWorldPoint(new Vector3(vec2.x,vec2.y, vec.z));
        
        transform.position = vec3;
    }
}
