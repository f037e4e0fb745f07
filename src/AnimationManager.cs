/*
 * Queues cover-image draws and forwards animation renders to a share panel, using one
 * AnimationFactory instance. InitAnimationFactory must run first, because it creates the factory
 * and two parallel lists. Each pair in those lists joins an AnimationInfoVO with the element that
 * will receive its texture. startQueue draws the last pair added. Each drawSucc callback delivers
 * a texture, drops that pair and draws the next one, so the queue empties last-in, first-out.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AnimationManager : MonoBehaviour {

    public 	AnimationFactory 	animation;
    private GameObject			_animationFactory;

    private 	List<AnimationInfoVO> animationInfoList;
    private 	List<GameObject> 	animationElementList;

    private GameObject			sharePanel;
    
    
    public void InitAnimationFactory(){

        GameObject go = Resources.Load<GameObject>("AnimationFactory/AnimationFactory");
        _animationFactory = NGUITools.AddChild(gameObject,go);
        animation = _animationFactory.GetComponent<AnimationFactory>();
        
        animationInfoList = new List<AnimationInfoVO>();
        animationElementList = new List<GameObject>();
    }
    
    public void RemoveAnimationFactory(){
        Destroy(_animationFactory);
        _animationFactory = null;
        animation = null;
    }

    /// <summary>
    /// Both lists grow together, so index i in each list refers to the same item.
    /// </summary>
    public void drawQueueAdd(AnimationInfoVO animationInfoVO ,GameObject animationElement){

        animationInfoList.Add(animationInfoVO);
        animationElementList.Add(animationElement);
    }

    public void startQueue(){

        if(animationInfoList.Count >0){
            drawNext();
        }
    }

    /// <summary>
    /// Always takes the last entry. Adding A, B and C and then starting draws C, then B, then A.
    /// </summary>
    private void drawNext(){
        AnimationInfoVO animationInfoVO = animationInfoList[animationInfoList.Count-1];
        animation.setAnimationInfoVO(animationInfoVO);
        animation.drawCoverImage(drawSucc);
    }

    public void drawSucc(Texture2D tex){
        GameObject animationElement = animationElementList[animationElementList.Count-1];
        animationElement.GetComponent<AnimationElement>().drawSucc(tex);
        animationElementList.RemoveAt(animationElementList.Count-1);
        animationInfoList.RemoveAt(animationInfoList.Count-1);

        if(animationInfoList.Count >= 1){
           drawNext();
        }
    }

    /// <summary>
    /// The panel is stored so that the later drawAnimationSucc callback can pass it the frame
    /// textures.
    /// </summary>
    public void drawAnimationTexture(AnimationInfoVO animationInfoVO,GameObject _sharePanel){
        sharePanel =_sharePanel;

        animation.setAnimationInfoVO(animationInfoVO);
        animation.drawAnimation();
    }

    public void drawAnimationSucc(ArrayList texArray){
        sharePanel.GetComponent<AnimationShareView>().drawAnimationSucc(texArray);
    }

}
