/*
 * Sends HTTP requests and hands each reply to a callback. Post, UploadBytes and
 * UploadBytesAndString all build one WWWForm of text fields and PNG parts and send it to API_URL
 * plus the route, passing the reply text back. Download fetches a full URL and passes the whole
 * WWW back. Both paths wait in the IRequest coroutine, which calls back only when the request has
 * no error.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Posts to the app's server and downloads from the CDN; each callback gets the reply.
/// </summary>
public class CallManager : MonoBehaviour
{
	public const string API_URL = "http://api.example/moe/api/";

	public void Post(string route, Dictionary<string, string> param, Action<string> back)
	{
		UploadBytesAndString(route, param, new Dictionary<string, byte[]>(), back);
	}

	public void UploadBytes(string route, Dictionary<string, byte[]> bytes, Action<string> back)
	{
		UploadBytesAndString(route, new Dictionary<string, string>(), bytes, back);
	}

	public void UploadBytesAndString(string route, Dictionary<string, string> param, Dictionary<string, byte[]> bytes, Action<string> back)
	{
		WWWForm form = new WWWForm();
		foreach (KeyValuePair<string, string> kv in param)
		{
			form.AddField(kv.Key, kv.Value);
		}
		foreach (KeyValuePair<string, byte[]> kv in bytes)
		{
			// Every byte array is sent as a file part named after its key plus ".png", typed
			// image/png whatever it holds: the key "face" becomes face.png.
			form.AddBinaryData(kv.Key, kv.Value, kv.Key + ".png", "image/png");
		}
		StartCoroutine(IRequest(new WWW(API_URL + route, form), www => back(www.text)));
	}

	public Caller Download(string url, Action<WWW> back)
	{
		Caller caller = new Caller();
		caller.downloadWWW = new WWW(url);
		StartCoroutine(IRequest(caller.downloadWWW, back));
		return caller;
	}

	IEnumerator IRequest(WWW www, Action<WWW> back)
	{
		yield return www;
		// On an error the request is only logged and the callback never runs, so callers receive
		// no reply and dispatch no event.
		if (www.error != null)
		{
			Debug.Log("CallManager -> error: " + www.url + " " + www.error);
			yield break;
		}
		back(www);
	}
}
