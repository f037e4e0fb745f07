/*
 * One row of a friend list. setVO fills it from a friend: name, nieren button by status, and a
 * head texture fetched through Common.head. setPhoneVO fills it from a phone contact and shows
 * only the edit button.
 */
using UnityEngine;
using UnityEngine.UI;
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;

public class FriendItem : MonoBehaviour {

	public GameObject face;
	public GameObject hd_btn;
	public GameObject zh_btn;
	public GameObject edit_btn;
	public GameObject nieren_btn;
	public UILabel txtName;

	public FriendInfoVO vo;
	public PhoneConfigVO pvo;

	public void setVO(FriendInfoVO fvo)
	{
		vo = fvo;
		txtName.text = vo.name;
		// Status "0" shows the button and "1" hides it; other values leave it as it was.
		if(fvo.status == "0") {
			nieren_btn.SetActive(true);
		} else if(fvo.status == "1") {
			nieren_btn.SetActive(false);
		}

		Common.head.getHeadBySkinID(vo.skinid,ShowHeadSnap);

	}

	public void ShowHeadSnap(Texture tex){
		// Unity's bool check is false for a destroyed object, so a head that arrives after the row
		// is gone is dropped.
		if(face){
			face.GetComponent<UITexture>().mainTexture = tex;
		}
	}

	public void setPhoneVO(PhoneConfigVO pvo)
	{
		this.pvo = pvo;
		setEditBtn();

		txtName.text = pvo.name;
	}

	public void setEditBtn()
	{
		hd_btn.SetActive(false);
		zh_btn.SetActive(false);
		edit_btn.SetActive(true);
		nieren_btn.SetActive(false);
	}

}
