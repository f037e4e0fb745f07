/*
 * Header of a collapsible friend group. init writes the title and member count, and Toggle shows
 * or hides the table while playing the arrow rotation. isHide holds the current state.
 */
using UnityEngine;
using System.Collections;

public class FriendItemGroup : MonoBehaviour {
	public GameObject title;
	public GameObject arrow;
	public GameObject titleNameTf;
	public GameObject numTf;
	public GameObject table;

	public bool isHide = false;

	public void init(string name, ArrayList list)
	{
		titleNameTf.GetComponent<UILabel>().text = name + ":";
		// For three entries this shows "3人".
		numTf.GetComponent<UILabel>().text = list.Count.ToString() + "人";

		arrow.SetActive(false);
	}

	public void Toggle()
	{
		if(isHide)
		{
			NGUITools.SetActive(table, true);
			arrow.GetComponent<TweenRotation>().PlayReverse();
		}else{
			NGUITools.SetActive(table,false);
			arrow.GetComponent<TweenRotation>().PlayForward();
		}
		isHide = !isHide;
	}
}
