/*
 * A tab entry in the AR action list: its label is hidden at start and replaces the image once a
 * config's title is assigned.
 */
using UnityEngine;

public class ARActionElement : MonoBehaviour 
{
	public GameObject img;
	public GameObject label;
	
	public ActionArConfigVO vo;
	void Awake()
	{
		NGUITools.SetActive(label, false);
	}
	
	public string text
	{ 
		set 
		{
			NGUITools.SetActive(label, true);
			NGUITools.SetActive(img, false);
			label.GetComponent<UILabel>().text = value;
		}
	}
	
	public void setVO(ActionArConfigVO _vo)
	{
		vo = _vo;
		text = vo.title;
	}
}
