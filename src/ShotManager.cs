/*
 * Captures screen regions into textures and PNG files under a shot folder that is emptied each
 * time the component wakes. Capture coroutines wait for the end of the frame so the finished image
 * is read. They then poll IsWriteComplete until the file can be opened exclusively, and only then
 * call back. Results go to the caller's delegate, or, for full-screen captures, to PluginManager's
 * native save.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class ShotManager : MonoBehaviour {
	
	public delegate void SavePhotoArraySucc(string path,string hash);
	
	public delegate void BackTex(Texture2D tex2D);
	public delegate void BackTexAndPath(Texture2D tex2D,string path);
	
	/// <summary>
	/// Static, so every ShotManager writes to the same folder; it is set in Awake, which must run
	/// before any capture.
	/// </summary>
	private static string shotPath;

	void Awake () {
		if (Application.platform == RuntimePlatform.OSXEditor){
			shotPath = Application.persistentDataPath+"/shot";
		}else{
			shotPath = Application.persistentDataPath+"/shot";
		}
		// Deletes everything saved by earlier runs, then recreates the empty folder.
		clear();
	}
	
	public void clear(){
		if (Directory.Exists(shotPath)){
			Directory.Delete(shotPath,true);
		}
		createFolder();
	}
	
	private void createFolder(){
		if (!Directory.Exists(shotPath)){
			Directory.CreateDirectory(shotPath);
		}
	}	
	
	public void ScreenShotBack(Rect rect,BackTex back){
		StartCoroutine (IScreenShotBack (rect,back));
	}
	
	private IEnumerator IScreenShotBack(Rect rect,BackTex back){
		yield return new WaitForEndOfFrame();
		// Width and height are truncated to whole pixels, so 640.7 becomes 640; ReadPixels copies
		// the rect into the texture starting at its corner.
		Texture2D screenShot= new Texture2D((int)rect.width, (int)rect.height, TextureFormat.ARGB32, false);
		screenShot.ReadPixels(rect,0,0);
		screenShot.Apply();
		back(screenShot);
	}
	
	public void ScreenShotWriteAndBack(Rect rect,BackTexAndPath back){
		StartCoroutine (IScreenShotWriteAndBack (rect,back));
	}
	//截屏并且保存到手机指定目录
	private IEnumerator IScreenShotWriteAndBack(Rect rect,BackTexAndPath back){
		yield return new WaitForEndOfFrame();

		Texture2D screenShot= new Texture2D((int)rect.width, (int)rect.height, TextureFormat.ARGB32, false);
		screenShot.ReadPixels(rect,0,0);
		screenShot.Apply();

		// The file name is the hash of the current time, so it can be negative, as in "-123.png".
		string hash = System.DateTime.Now.GetHashCode().ToString();
		string filePath = shotPath+ "/" + hash + ".png";
		byte[] bytes= screenShot.EncodeToPNG();
		File.WriteAllBytes(filePath, bytes);
		while (!IsWriteComplete(filePath)) {
			Debug.Log ("WriteWait");
			yield return new WaitForSeconds (0.1f);
		}
		Debug.Log ("WriteComplete");
		back(screenShot,filePath);
	}
	
	public void CaptureScreenShotWithRectAndSave(Rect rect){
		string hash = System.DateTime.Now.GetHashCode().ToString();
		string fileName = hash + ".png";

		Debug.Log ("CaptureScreenShot: "+fileName);
		Debug.Log ("ShotRect: "+rect);

		StartCoroutine (CaptureScreenShotWithRect (fileName,rect));
	}

	private IEnumerator CaptureScreenShotWithRect(string fileName,Rect rect){

		Application.CaptureScreenshot(fileName);
		yield return new WaitForEndOfFrame();
		// The code expects the screenshot under persistentDataPath, outside shotPath, so clear
		// does not remove it.
		string filePath = Application.persistentDataPath+"/"+fileName;

		while(!IsWriteComplete(filePath)){
			Debug.Log ("WriteWait");
			yield return new WaitForSeconds(0.1f);
		}
		
		Debug.Log ("WriteComplete");

		Common.plugin.SavePhotoByPathWithRect(filePath,rect);
	}

	public static bool IsWriteComplete(string path)
	{
		FileInfo fi = new FileInfo(path);
		// A missing file counts as not yet written.
		if (fi == null || !fi.Exists)
		{
			return false;
		}
		// A file still held open by its writer cannot be opened alone yet.
		try
		{
			fi.Open(FileMode.Open, FileAccess.Read, FileShare.None).Close();
		}
		catch (IOException)
		{
			return false;
		}
		return true;
	}

	public void SavePhotoArray(ArrayList texArr,SavePhotoArraySucc succ){

		// Whole seconds since 1970, used as the prefix for every file in the batch.
		string hash= UnixTimeStampNow().ToString();
		string shotPathTEMP= shotPath+"/";

		Debug.Log ("SavePhotoArray :"+shotPathTEMP+hash);

		StartCoroutine (ISavePhotoArray (shotPathTEMP, hash, texArr,succ));

	}

	//时间戳秒
	public static long UnixTimeStampNow()
	{
		// Ticks are 100 ns each, so dividing by 10,000,000 gives whole seconds; a difference of
		// 25,000,000 ticks yields 2.
		return (System.DateTime.Now.Ticks-System.DateTime.Parse("1970-01-01 00:00:00").Ticks)/10000000;
	}

	private IEnumerator ISavePhotoArray(string path,string hash,ArrayList texArr,SavePhotoArraySucc succ){

		for (int index=0; index<texArr.Count; index++) {
			// With hash "123", frames 0 and 1 go to 1230.png and 1231.png; the callback receives
			// the folder and the hash so the caller can rebuild these names.
			string filePath= path+hash+index.ToString()+".png";
			
			// Each element must be a Texture2D; as yields null for anything else, and EncodeToPNG
			// then throws.
			Texture2D tex= texArr[index] as Texture2D;
			
			byte[] bytes= tex.EncodeToPNG();
			File.WriteAllBytes(filePath, bytes);
			
			while(!IsWriteComplete(filePath)){
				Debug.Log ("WriteOneWait");
				yield return new WaitForSeconds(0.01f);
			}
			Debug.Log ("WriteOneComplete:"+Time.time);
		}
			
		Debug.Log ("PhotoArrayWriteComplete");
			
		// Called only after every file in the batch is written, one after another.
		succ(path,hash);
	}

}
