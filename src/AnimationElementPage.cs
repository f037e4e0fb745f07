/*
 * Builds the list of animation entries, with one AnimationElement child under Table for each
 * AnimationInfoVO, and routes clicks on any entry to view.
 */
using UnityEngine;
using System.Collections;

public class AnimationElementPage : MonoBehaviour {

	public GameObject Table;
	public AnimationView view;

    System.Collections.ArrayList elementGOList;

	public void showElement(System.Collections.ArrayList list)
    {
        elementGOList = new ArrayList();

        foreach(AnimationInfoVO vo in list)
        {
            GameObject elementPrefab = Resources.Load<GameObject>("UI/Animation/AnimationElement");
            GameObject elementGO = NGUITools.AddChild(Table, elementPrefab);
            elementGO.GetComponent<AnimationElement>().SetAnimationInfoVO(vo);
			UIEventListener.Get(elementGO).onClick += OnElementClick;

            elementGOList.Add(elementGO);
        }
		
		Table.GetComponent<UITable>().Reposition();

        // Runs only after the loop, so every element has already queued itself in
        // SetAnimationInfoVO when the queue starts.
        Common.animation.startQueue();
    }

	void OnElementClick(GameObject go){
		view.OnElementClick(go);
	}
}
