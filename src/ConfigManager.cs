/*
 * Loads the CSV tables into lookup dictionaries. InitConfig empties each dictionary and refills it
 * from its file, row by row, through Read, which creates one VO per row and lets the VO's parse
 * fill it. Skin, colour and ornament rows go into nested dictionaries keyed first by type and then
 * by id, with Group creating each inner dictionary on first use. Animation timelines are appended
 * to animations that were already loaded, so the animation file must be read before the timeline
 * file.
 */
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
	/// <summary>
	/// Outer key is the row's type, inner key its id, for example SkinConfig["hair"]["3"].
	/// </summary>
	public Dictionary<string, Dictionary<string, SkinConfigVO>> SkinConfig = new Dictionary<string, Dictionary<string, SkinConfigVO>>();
	public Dictionary<string, Dictionary<string, SkinColorConfigVO>> SkinColorConfig = new Dictionary<string, Dictionary<string, SkinColorConfigVO>>();
	public Dictionary<string, Dictionary<string, SkinOrnamentConfigVO>> SkinOrnamentConfig = new Dictionary<string, Dictionary<string, SkinOrnamentConfigVO>>();
	public Dictionary<string, PhotoInfoVO> photoConfig = new Dictionary<string, PhotoInfoVO>();

	public void InitConfig()
	{
		// Each table is cleared before refilling, so a second InitConfig replaces rather than
		// merges. Within one file, a later row with the same id overwrites an earlier one.
		SkinConfig.Clear();
		foreach (SkinConfigVO vo in Read<SkinConfigVO>("skin", (v, row) => v.parse(row)))
		{
			Group(SkinConfig, vo.type)[vo.id] = vo;
		}

		SkinColorConfig.Clear();
		foreach (SkinColorConfigVO vo in Read<SkinColorConfigVO>("skinColor", (v, row) => v.parse(row)))
		{
			Group(SkinColorConfig, vo.type)[vo.id] = vo;
		}

		SkinOrnamentConfig.Clear();
		foreach (SkinOrnamentConfigVO vo in Read<SkinOrnamentConfigVO>("skinOrnament", (v, row) => v.parse(row)))
		{
			Group(SkinOrnamentConfig, vo.type)[vo.id] = vo;
		}

		actionConfig.Clear();
		foreach (ActionConfigVO vo in Read<ActionConfigVO>("action", (v, row) => v.parse(row)))
		{
			actionConfig[vo.id] = vo;
		}

		actionARConfig.Clear();
		foreach (ActionArConfigVO vo in Read<ActionArConfigVO>("actionAR", (v, row) => v.parse(row)))
		{
			actionARConfig[vo.id] = vo;
		}

		AnimationInfoConfig.Clear();
		foreach (AnimationInfoVO vo in Read<AnimationInfoVO>("animation", (v, row) => v.parse(row)))
		{
			AnimationInfoConfig[vo.id] = vo;
		}
		// A timeline row's id must name an animation loaded above; otherwise the dictionary
		// indexer throws KeyNotFoundException.
		foreach (AnimationTimeLineVO vo in Read<AnimationTimeLineVO>("animationTimeLine", (v, row) => v.parse(row)))
		{
			AnimationInfoConfig[vo.id.ToString()].timeLine.Add(vo);
		}

		photoConfig.Clear();
		foreach (PhotoInfoVO vo in Read<PhotoInfoVO>("photo", (v, row) => v.parse(row)))
		{
			photoConfig[vo.id] = vo;
		}
	}

	/// <summary>
	/// One VO a row of version/config/name.csv.
	/// </summary>
	static List<T> Read<T>(string name, System.Action<T, string[]> parse) where T : new()
	{
		List<T> list = new List<T>();
		foreach (string[] row in ReadRows(name))
		{
			T vo = new T();
			parse(vo, row);
			list.Add(vo);
		}
		return list;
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
	static List<string[]> ReadRows(string name)
	{
		List<string[]> rows = new List<string[]>();
		// The macOS editor reads from the project's data folder, and every other platform from the
		// persistent data path.
		string folder = Application.platform == RuntimePlatform.OSXEditor ? Application.dataPath : Application.persistentDataPath;
		string path = folder + "/version/config/" + name + ".csv";
		if (!File.Exists(path))
		{
			return rows;
		}
		string[] lines = File.ReadAllText(path).Split(new char[] { '\r', '\n' }, System.StringSplitOptions.RemoveEmptyEntries);
		for (int i = 1; i < lines.Length; i++)
		{
			// A plain comma split, so no field can itself contain a comma: "3,hair,a" becomes
			// ["3","hair","a"].
			rows.Add(lines[i].Split(','));
		}
		return rows;
	}
}
