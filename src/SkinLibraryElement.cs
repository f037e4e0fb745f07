/*
 * One slot in the skin library grid; Reset hides its action buttons and name label and drops its
 * SkinListVO so SkinLibraryView can refill it from a new list.
 */
using UnityEngine;

public class SkinLibraryElement : MonoBehaviour {
	public GameObject texture;
	public GameObject down;
	public GameObject modifyBtn;
	public GameObject deleteBtn;
	public GameObject createBtn;
	public GameObject nameTf;
	public SkinListVO vo;
	public void Reset() {
		NGUITools.SetActive(modifyBtn, false);
		NGUITools.SetActive(deleteBtn, false);
		NGUITools.SetActive(createBtn, false);
		NGUITools.SetActive(nameTf, false);
		vo = null;
	}
}
