using UnityEngine;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Reads the config files the version check writes to version/config/: a header line, then one
/// comma-separated row a line. A file that is not there yet leaves its dictionary empty.
/// </summary>
public class ConfigManager : MonoBehaviour
{
	public Dictionary<string, ActionArConfigVO> actionARConfig = new Dictionary<string, ActionArConfigVO>();
	public Dictionary<string, ActionConfigVO> actionConfig = new Dictionary<string, ActionConfigVO>();
	public Dictionary<string, AnimationInfoVO> AnimationInfoConfig = new Dictionary<string, AnimationInfoVO>();
	public Dictionary<string, Dictionary<string, SkinConfigVO>> SkinConfig = new Dictionary<string, Dictionary<string, SkinConfigVO>>();
	public Dictionary<string, Dictionary<string, SkinColorConfigVO>> SkinColorConfig = new Dictionary<string, Dictionary<string, SkinColorConfigVO>>();
	public Dictionary<string, Dictionary<string, SkinOrnamentConfigVO>> SkinOrnamentConfig = new Dictionary<string, Dictionary<string, SkinOrnamentConfigVO>>();
	public Dictionary<string, PhotoInfoVO> photoConfig = new Dictionary<string, PhotoInfoVO>();

	public void InitConfig()
	{
		SkinConfig.Clear();
		foreach (string[] row in ReadRows("skin"))
		{
			SkinConfigVO vo = new SkinConfigVO();
			vo.parse(row);
			Group(SkinConfig, vo.type)[vo.id] = vo;
		}

		SkinColorConfig.Clear();
		foreach (string[] row in ReadRows("skinColor"))
		{
			SkinColorConfigVO vo = new SkinColorConfigVO();
			vo.parse(row);
			Group(SkinColorConfig, vo.type)[vo.id] = vo;
		}

		SkinOrnamentConfig.Clear();
		foreach (string[] row in ReadRows("skinOrnament"))
		{
			SkinOrnamentConfigVO vo = new SkinOrnamentConfigVO();
			vo.parse(row);
			Group(SkinOrnamentConfig, vo.type)[vo.id] = vo;
		}

		actionConfig.Clear();
		foreach (string[] row in ReadRows("action"))
		{
			ActionConfigVO vo = new ActionConfigVO();
			vo.parse(row);
			actionConfig[vo.id] = vo;
		}

		actionARConfig.Clear();
		foreach (string[] row in ReadRows("actionAR"))
		{
			ActionArConfigVO vo = new ActionArConfigVO();
			vo.parse(row);
			actionARConfig[vo.id] = vo;
		}

		AnimationInfoConfig.Clear();
		foreach (string[] row in ReadRows("animation"))
		{
			AnimationInfoVO vo = new AnimationInfoVO();
			vo.parse(row);
			AnimationInfoConfig[vo.id] = vo;
		}
		foreach (string[] row in ReadRows("animationTimeLine"))
		{
			AnimationTimeLineVO vo = new AnimationTimeLineVO();
			vo.parse(row);
			AnimationInfoConfig[vo.id.ToString()].timeLine.Add(vo);
		}

		photoConfig.Clear();
		foreach (string[] row in ReadRows("photo"))
		{
			PhotoInfoVO vo = new PhotoInfoVO();
			vo.parse(row);
			photoConfig[vo.id] = vo;
		}
	}

	static Dictionary<string, T> Group<T>(Dictionary<string, Dictionary<string, T>> dic, string type)
	{
		if (!dic.ContainsKey(type))
		{
			dic[type] = new Dictionary<string, T>();
		}
		return dic[type];
	}

	/// <summary>
	/// The rows of version/config/name.csv without its header; none while the file is missing.
	/// </summary>
	public static List<string[]> ReadRows(string name)
	{
		List<string[]> rows = new List<string[]>();
		string folder = Application.platform == RuntimePlatform.OSXEditor ? Application.dataPath : Application.persistentDataPath;
		string path = folder + "/version/config/" + name + ".csv";
		if (!File.Exists(path))
		{
			return rows;
		}
		string[] lines = File.ReadAllText(path).Split(new char[] { '\r', '\n' }, System.StringSplitOptions.RemoveEmptyEntries);
		for (int i = 1; i < lines.Length; i++)
		{
			rows.Add(lines[i].Split(','));
		}
		return rows;
	}
}
