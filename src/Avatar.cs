using UnityEngine;
using LitJson;

/// <summary>
/// One avatar built from a skin: each part field has a slot of its name holding the model loaded
/// from the field's bundle; the slots of coloured parts show their colour as "type_id".
/// </summary>
public class Avatar : MonoBehaviour
{
	static readonly string[] PARTS = { "toufa_nan", "toufa_nv", "tou", "meimao", "shenti_nan", "shenti_nv", "yanjing", "zui", "bizi", "huzi", "glass", "toushi", "maozi" };

	public SkinInfoVO curSkinInfoVO;
	public TextMesh nickname;
	public Camera headCamera;

	/// <summary>
	/// The avatar keeps its own copy of the skin, so editing it leaves the given one as it was.
	/// </summary>
	public void parseSkinInfoVO(SkinInfoVO vo, bool isMain)
	{
		curSkinInfoVO = JsonMapper.ToObject<SkinInfoVO>(JsonMapper.ToJson(vo));
		Build();
	}

	/// <summary>
	/// Sets a skin field and rebuilds what it shows.
	/// </summary>
	public void Set(string field, string value)
	{
		typeof(SkinInfoVO).GetField(field).SetValue(curSkinInfoVO, value);
		Build();
	}

	string Get(string field)
	{
		return (string)typeof(SkinInfoVO).GetField(field).GetValue(curSkinInfoVO);
	}

	/// <summary>
	/// The other sex's hair and body, "" and the none model "9999" leave a slot empty and hidden.
	/// </summary>
	void Build()
	{
		foreach (string part in PARTS)
		{
			Transform slot = transform.Find(part);
			for (int i = 0; i < slot.childCount; i++)
			{
				Destroy(slot.GetChild(i).gameObject);
			}
			string model = Get(part);
			GameObject prefab = null;
			if (model != "" && model != "9999" && (!part.Contains("_") || part.EndsWith("_" + curSkinInfoVO.sex)))
			{
				prefab = LoadModel(part, model);
			}
			slot.gameObject.SetActive(prefab != null);
			if (prefab != null)
			{
				NGUITools.AddChild(slot.gameObject, prefab);
			}
			UISprite color = slot.GetComponent<UISprite>();
			if (color != null)
			{
				string type = part == "tou" ? "shenti_color" : part.Split('_')[0] + "_color";
				color.spriteName = type + "_" + Get(type);
			}
		}
	}

	/// <summary>
	/// Model m of a part is the asset "part_m" in the bundle named as the part.
	/// </summary>
	public static GameObject LoadModel(string part, string model)
	{
		return (GameObject)Common.asset.Load<GameObject>(part, part + "_" + model, part, false);
	}

	/// <summary>
	/// What the avatar's camera sees, rendered into a texture of the given size.
	/// </summary>
	public Texture2D Render(int width, int height)
	{
		Texture2D tex = Render(headCamera, width, height);
		headCamera.targetTexture = null;
		return tex;
	}

	/// <summary>
	/// What a camera sees, rendered into a texture of the given size; the camera is left drawing into it.
	/// </summary>
	public static Texture2D Render(Camera cam, int width, int height)
	{
		RenderTexture rt = new RenderTexture(width, height, 24);
		cam.targetTexture = rt;
		cam.Render();
		RenderTexture.active = rt;
		Texture2D tex = new Texture2D(width, height);
		tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
		tex.Apply();
		RenderTexture.active = null;
		return tex;
	}

	public void PlayAction(ActionConfigVO vo)
	{
		Debug.Log("Avatar -> PlayAction: " + vo.clip);
	}

	public void SetNickname(string name)
	{
		nickname.text = name;
	}
}
