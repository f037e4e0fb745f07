/*
 * Base for views, holding a shared ShotManager and a print helper.
 */
using UnityEngine;

public class BaseView : MonoBehaviour{
	
	//对应 ShotManager 公共物体
	public ShotManager shotMgr;
	
	public void LogTest( string value){ 
		print(value);
	}
}
