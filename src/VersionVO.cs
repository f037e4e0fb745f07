/*
 * Holds a name and version taken from the first two fields of a CSV row; any further fields are
 * ignored.
 */
using UnityEngine;

public class VersionVO {
	public string name;
	public string version;

	public void Parse(string[] str){
		name = str [0];
		version = str [1];
	}
}
