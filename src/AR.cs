/*
 * Holds the AR prefab's target, camera and mask references; SetMaskActive shows or hides both
 * masks together.
 */
using UnityEngine;

public class AR : MonoBehaviour {

    public GameObject[] targetList; 
    public GameObject 	camera;

    public GameObject 	nameMask;
    public GameObject 	appMask;

    public void SetMaskActive(bool value){
    	NGUITools.SetActive(nameMask,value);
    	NGUITools.SetActive(appMask,value);
    }
}
