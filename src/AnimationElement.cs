/*
 * Shows one animation entry: it stores its AnimationInfoVO, shows the desc in the label and queues
 * itself for drawing. drawSucc later receives the drawn texture.
 */
using UnityEngine;

public class AnimationElement : MonoBehaviour
{
    public GameObject tex;
    public GameObject label;
    public AnimationInfoVO animationInfoVO;

    public void SetAnimationInfoVO(AnimationInfoVO vo)
    {
        animationInfoVO = vo;
        label.GetComponent<UILabel>().text = vo.desc;
        Common.animation.drawQueueAdd(animationInfoVO,gameObject);
    }

    public void drawSucc(Texture2D tex2D){
        tex.GetComponent<UITexture>().mainTexture = tex2D;
    }
}
