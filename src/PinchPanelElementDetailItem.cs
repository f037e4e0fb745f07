/*
 * Renders one selectable cell in the pinch panel list. It picks an atlas and a sprite from either
 * a skin config or an ornament config, and keeps that config so the panel can read it when the
 * cell is clicked.
 */
using UnityEngine;

public class PinchPanelElementDetailItem : MonoBehaviour
{
	public GameObject img;
	public SkinConfigVO vo;
	public SkinOrnamentConfigVO skinOrnamentConfig;

	public void setVO(SkinConfigVO _vo = null)
	{
		this.vo = _vo;
		UISprite sprite = this.img.GetComponent<UISprite>();
		// img must contain an underscore. For "3_05" the atlas is skin_3 and the sprite suffix is
		// 05, but with no underscore data[1] throws.
		string[] data = this.vo.img.Split(new char[] {'_'});
		UIAtlas atlas = (UIAtlas)Common.asset.Load<UIAtlas>("skin_" + data[0], "img", "img", true);
		sprite.atlas = atlas;
		// A model of "9999" overrides the atlas already assigned and shows the cancel sprite from
		// skin_1.
		if (this.vo.model == "9999")
		{
			atlas = (UIAtlas)Common.asset.Load<UIAtlas>("skin_1", "img", "img", true);
			sprite.atlas = atlas;
			sprite.spriteName = "cancel";
		}
		else
		{
			sprite.spriteName = this.vo.type + "_" + data[1];
		}
	}

	public void setSkinOrnamentConfigVO(SkinOrnamentConfigVO _vo)
	{
		this.skinOrnamentConfig = _vo;
		UISprite sprite = this.img.GetComponent<UISprite>();
		UIAtlas atlas;
		// An empty name shows the cancel sprite from skin_1 instead of parsing img.
		if (this.skinOrnamentConfig.name == string.Empty)
		{
			atlas = (UIAtlas)Common.asset.Load<UIAtlas>("skin_1", "img", "img", true);
			sprite.atlas = atlas;
			sprite.spriteName = "cancel";
		}
		else
		{
			string[] data = this.skinOrnamentConfig.img.Split(new char[] {'_'});
			atlas = (UIAtlas)Common.asset.Load<UIAtlas>("skin_" + data[0], "img", "img", true);
			sprite.atlas = atlas;
			sprite.spriteName = this.skinOrnamentConfig.type + "_" + data[1];
		}
	}
}
