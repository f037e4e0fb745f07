using UnityEngine;

public class ARPanleMask : MonoBehaviour {

	public  Camera camera;

	public bool isTop = false;

	public int dis = 1130;
	
	// Use this for initialization
	private void Start () {
		adjustPosition();
	}

	/// <summary>
	/// isTop puts the object scale*dis pixels above the bottom edge. With scale 2 and dis 1130,
	/// that is 2260. Otherwise it is scale*dis pixels below the top edge.
	/// </summary>
	private void adjustPosition(){

		UIRoot uiRoot= FindObjectOfType(typeof(UIRoot)) as UIRoot;

		float scale = ((float)Screen.height/(float) uiRoot.activeHeight);

		float moveDown = 0 ;

		if(isTop){
			moveDown = scale * dis;

		}else {
			moveDown =  Screen.height - scale * dis;
		}

		
		
		Vector3 vec = camera.WorldToScreenPoint(transform.position);
		
		Vector2 vec2 = new Vector2(Screen.width/2, moveDown);
		
		
		Debug.Log(vec2);
		
		// Depth comes from the field camera's projection; the conversion uses Camera.main.
		Vector3 vec3 = Camera.main.ScreenToWorldPoint(new Vector3(vec2.x, vec2.y, vec.z));
		
		transform.position = vec3;
		
	}
}
