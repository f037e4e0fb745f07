using UnityEngine;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Reads the config files the version check downloads into the version folder.
/// </summary>
public class ConfigManager : MonoBehaviour
{
	public Dictionary<string, ActionArConfigVO> actionARConfig = new Dictionary<string, ActionArConfigVO>();
	public Dictionary<string, AnimationInfoVO> AnimationInfoConfig = new Dictionary<string, AnimationInfoVO>();
	public Dictionary<string, Dictionary<string, SkinConfigVO>> SkinConfig = new Dictionary<string, Dictionary<string, SkinConfigVO>>();
	public Dictionary<string, Dictionary<string, SkinColorConfigVO>> SkinColorConfig = new Dictionary<string, Dictionary<string, SkinColorConfigVO>>();
	public Dictionary<string, Dictionary<string, SkinOrnamentConfigVO>> SkinOrnamentConfig = new Dictionary<string, Dictionary<string, SkinOrnamentConfigVO>>();

	public void InitConfig()
	{
	}
}
