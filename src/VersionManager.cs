/*
 * Keeps downloaded config CSVs and asset bundles in a local version folder in step with the
 * server. CheckVersion starts a chain of callbacks: the server's config.csv is compared with the
 * local one, and changed configs are fetched one at a time. bundle.csv is then compared the same
 * way and changed bundles are fetched, after which they are decompressed on a worker thread.
 * Finally the new index CSVs are saved and the view is told. Only one download runs at a time,
 * held in curDownloadCaller, and Update turns its progress into the view's bar.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;


using System.Threading;
using Frankfort.Threading;


public class VersionManager : MonoBehaviour {
	/// <summary>
	/// Static paths are set in Awake; every file operation here relies on Awake having run first.
	/// </summary>
	static string versionFolderPath;
	static string bundleCSVPath;
	static string configCSVPath;
	VersionView view;
	/// <summary>
	/// Local config index mapping name to VersionVO, read from config.csv; null until loaded and
	/// after clear.
	/// </summary>
	Dictionary<string, VersionVO> configDic;
	/// <summary>
	/// Names whose online entry is new or has a different version; fetched in order through
	/// downloadConfigIndex.
	/// </summary>
	ArrayList updateConfigList;
	/// <summary>
	/// Online config.csv text. It replaces the local index only after all listed configs are saved,
	/// so an interrupted run fetches them again next time.
	/// </summary>
	string newConfigCSVText;
	/// <summary>
	/// Tells Update to report config progress; isDownloadBundle does the same for bundles.
	/// </summary>
	bool isDownloadConfig;
	int downloadConfigIndex;
	Dictionary<string, VersionVO> bundleDic;
	ArrayList updateBundleList;
	string newBundleCSVText;
	/// <summary>
	/// The single download in flight; set when a request starts and nulled in its completion
	/// handler.
	/// </summary>
	Caller curDownloadCaller;
	bool isDownloadBundle;
	int downloadBundleIndex;
	bool isDecompressBundle;	
	/// <summary>
	/// Worker thread running DecompressBundleFiles, started through Loom.
	/// </summary>
	public Thread decompressThread;

	/// <summary>
	/// The editor keeps the folder under the project's data folder and devices keep it in
	/// persistent data. The folder and its bundle and config subfolders are created up front.
	/// </summary>
	void Awake(){
		if (Application.platform == RuntimePlatform.OSXEditor) {
			versionFolderPath = Application.dataPath + "/version";
		} else {
			versionFolderPath = Application.persistentDataPath + "/version";
		}
		bundleCSVPath = versionFolderPath + "/bundle.csv";
		configCSVPath = versionFolderPath + "/config.csv";
		createFolder ();
	}
	
	/// <summary>
	/// Deletes every file in bundle and config plus both index CSVs, and drops the in-memory
	/// indexes so the next check queues everything. Attributes are reset to Normal first so
	/// read-only files can be deleted. Does nothing when the version folder is absent.
	/// </summary>
	public void clear(){
		if (Directory.Exists(versionFolderPath)) {
						string[] files = Directory.GetFiles (versionFolderPath + "/bundle");
						foreach (string pathToFile in files) {
								File.SetAttributes (pathToFile, FileAttributes.Normal);
								File.Delete (pathToFile);
						}
						
						files = Directory.GetFiles (versionFolderPath + "/config");
						foreach (string pathToFile in files) {
								File.SetAttributes (pathToFile, FileAttributes.Normal);
								File.Delete (pathToFile);
						}

			File.Delete (bundleCSVPath);
			File.Delete (configCSVPath);
			if(bundleDic != null)
			{
			bundleDic.Clear();
			bundleDic = null;
			}
			if(configDic != null)
			{
			configDic.Clear();
			configDic = null;
			}
			
			createFolder();
				}
	}
	
	void createFolder(){
		if (!Directory.Exists (versionFolderPath)) {
			Directory.CreateDirectory(versionFolderPath);
		}
		
		if (!Directory.Exists (versionFolderPath + "/bundle")) {
			Directory.CreateDirectory(versionFolderPath + "/bundle");
		}
		
		if (!Directory.Exists (versionFolderPath + "/config")) {
			Directory.CreateDirectory(versionFolderPath + "/config");
		}
		
		Debug.Log("--createFolders  succeed--");
	}

	public void CheckVersion(VersionView _view)
	{
		view = _view;
		loadConfigCSV ();
	}

	void loadConfigCSV()
	{
		Common.call.Download ("http://cdn.example/moe/version/config.csv", loadConfigCSVComplete);
	}
	
	void loadConfigCSVComplete(WWW www)
	{
	
	//读取本地的数据
		if (File.Exists (configCSVPath)) {
			configDic = new Dictionary<string, VersionVO>();
			StreamReader sr = File.OpenText (configCSVPath);

			string line;
			int i = 0;
			while ((line = sr.ReadLine ()) != null) {
				if (i == 0) {
					i++;
					continue;
				}

				VersionVO versionVO = new VersionVO ();
				
				versionVO.Parse (line.Split (","[0]));

				configDic.Add (versionVO.name, versionVO);
			}
			sr.Close ();
			sr.Dispose ();
		}



		//读取从服务器下载的数据
		Dictionary<string, VersionVO> onlineConfigDic = new Dictionary<string, VersionVO> ();

		newConfigCSVText = www.text;	


		// Each row is split on commas into name and version by VersionVO.Parse.
		string[] lines = newConfigCSVText.Split ("\r"[0]);
		for (int i = 1; i<lines.Length; i++) {
			VersionVO versionVO = new VersionVO ();
			
			versionVO.Parse (lines [i].Split (","[0]));

			onlineConfigDic.Add (versionVO.name, versionVO);
		}

		//比较
		updateConfigList = new ArrayList ();
		foreach (KeyValuePair<string,VersionVO> element in onlineConfigDic) {
						// A name is queued when there is no local index, when it is missing
						// locally, or when its version string differs; e.g. local a,3 and online
						// a,4 queues a.
						if (configDic == null) {
								updateConfigList.Add (element.Key);
								continue;
						} else if (!configDic.ContainsKey (element.Key)) {
								updateConfigList.Add (element.Key);
						} else {
								VersionVO tempVO = configDic [element.Key];
								if (tempVO.version != element.Value.version) {
										updateConfigList.Add (element.Key);
								}
						}
				}

		downloadConfigIndex = 0;

		// With nothing queued, updateNextConfig goes straight to finishUpdateConfig, so the bundle
		// CSV request is issued before the label below changes.
		updateNextConfig ();
		
			

		view.ShowDownloadConfig ();

	}

	/// <summary>
	/// The index is advanced before the request, so during a download it equals that file's
	/// position plus one, which Update's progress formula relies on.
	/// </summary>
	void updateNextConfig()
	{
		if (downloadConfigIndex <= updateConfigList.Count - 1) {
			isDownloadConfig = true;
						string updateName = updateConfigList [downloadConfigIndex] as string;
			downloadConfigIndex++;
			curDownloadCaller = Common.call.Download ("http://cdn.example/moe/version/config/" + updateName + ".csv", updateConfigComplete);
				}
		else
		{
			isDownloadConfig = false;
			finishUpdateConfig();
		}
	}

	void finishUpdateConfig()
	{
		// The local index is replaced only now, after every changed config file has been written.
		File.WriteAllText (configCSVPath, newConfigCSVText);

		loadBundleCSV ();

	}


	/// <summary>
	/// Saves the response under config using the last URL segment as the file name, then starts the
	/// next download.
	/// </summary>
	void updateConfigComplete(WWW www)
	{
		string[] names = curDownloadCaller.downloadWWW.url.Split ("/"[0]);
		using (FileStream fs = new FileStream (versionFolderPath + "/config/" + names [names.Length - 1], FileMode.Create)) {
			fs.Write (www.bytes, 0, www.bytes.Length);
		}



		curDownloadCaller = null;
		updateNextConfig ();
	}

	void loadBundleCSV ()
	{
		Common.call.Download ("http://cdn.example/moe/version/bundle.csv", loadBundleCSVComplete);
	}

	/// <summary>
	/// Same local-versus-online comparison as loadConfigCSVComplete, applied to bundle.csv and
	/// bundleDic.
	/// </summary>
	void loadBundleCSVComplete (WWW www)
	{
		//读取本地数据
		if (File.Exists (bundleCSVPath)) {

			bundleDic = new Dictionary<string, VersionVO> ();
			StreamReader sr = File.OpenText (bundleCSVPath);

			string line;
			int i = 0;
			while ((line = sr.ReadLine ()) != null) {
				if (i == 0) {
					i++;
					continue;			
				}

				VersionVO versionVO = new VersionVO ();
				
				versionVO.Parse (line.Split (","[0]));	

				bundleDic.Add (versionVO.name, versionVO);
	
			}
			sr.Close ();
			sr.Dispose ();
		}	
		Dictionary<string, VersionVO> onlineBundleDic = new Dictionary<string, VersionVO> ();

		newBundleCSVText = www.text;	

		string[] lines = newBundleCSVText.Split ("\r"[0]);
		for (int i = 1; i<lines.Length; i++) {
			VersionVO versionVO = new VersionVO ();

			versionVO.Parse (lines [i].Split (","[0]));

			onlineBundleDic.Add (versionVO.name, versionVO);
		}

		updateBundleList = new ArrayList ();
		foreach (KeyValuePair<string,VersionVO> element in onlineBundleDic) {
			if(bundleDic == null){
				updateBundleList.Add(element.Key);
				continue;
			}
			if (!bundleDic.ContainsKey(element.Key)) {
				updateBundleList.Add(element.Key);
			}else{
				VersionVO tempVO = bundleDic[element.Key];
				if(tempVO.version != element.Value.version){
					updateBundleList.Add(element.Key);
				}
			}
		}

		downloadBundleIndex = 0;

		// Here the label is set before the first bundle request, whereas the config step sets it
		// after.
		view.ShowDownloadBundle ();

		updateNextBundle ();
		
	}

	/// <summary>
	/// The URL depends on platform and Common.isLowDevice. iPhone uses the ios folders, and Android
	/// and the OS X editor use the android folders, each with a low variant. On any other platform
	/// url stays empty.
	/// </summary>
	void updateNextBundle()
	{
		if (downloadBundleIndex <= updateBundleList.Count - 1) {
			isDownloadBundle = true;

						string updateName = updateBundleList [downloadBundleIndex] as string;
						downloadBundleIndex++;
			string url = string.Empty;
			if (Application.platform == RuntimePlatform.IPhonePlayer)
			{
				url = "http://cdn.example/moe/version/ios_bundle/" + updateName + ".assetbundle";
				if(Common.isLowDevice)
				{
					url = "http://cdn.example/moe/version/ios_bundle_low/" + updateName + ".assetbundle";
				}
			}
			
			if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.OSXEditor)
			{
				url = "http://cdn.example/moe/version/android_bundle/" + updateName + ".assetbundle";
				if(Common.isLowDevice)
				{
					url = "http://cdn.example/moe/version/android_bundle_low/" + updateName + ".assetbundle";
				}
				
			}
						curDownloadCaller = Common.call.Download (url, updateBundleComplete);
				} else {
			isDownloadBundle = false;
						// Decompression also runs when no bundle changed, and that empty pass
						// still reaches finishUpdateBundle.
						StartCoroutine(DecompressBundle());
				}
	}

	/// <summary>
	/// Resets the label and bar, waits briefly so the frame can draw, then hands
	/// DecompressBundleFiles to a Loom worker thread.
	/// </summary>
	IEnumerator DecompressBundle()
	{				
		view.ShowDecompress ();
		isDecompressBundle = true;
		view.showProgress (0);
		yield return new WaitForSeconds (0.01f);
		decompressThread = Loom.StartSingleThread (DecompressBundleFiles, System.Threading.ThreadPriority.Normal, true);		
	}

	/// <summary>
	/// Runs off the main thread, so every log and view call is sent back through
	/// Loom.DispatchToMainThread. Progress is reported before each file as i over the count,
	/// rounded to two places; e.g. the third of 8 bundles shows 0.25. After the loop,
	/// finishUpdateBundle is queued on the main thread.
	/// </summary>
	void DecompressBundleFiles ()
	{
		int i = 0;
		foreach (string bundleName in updateBundleList) {
			float progress = float.Parse((((float)i / (float)updateBundleList.Count)).ToString("f2"));
			Loom.DispatchToMainThread(()=>
		                          {
				Debug.Log(bundleName + ":" + progress);
			}, false, true);

			Loom.DispatchToMainThread(()=>{
				view.showProgress(progress);
			}, false, true);
			CLZF2.DecompressFile (versionFolderPath + "/bundle/" + bundleName+ ".assetbundle");
			i++;
		}

		Loom.DispatchToMainThread(()=>
		                          {
			finishUpdateBundle();
		}, false, true);
	}

	
	/// <summary>
	/// Interrupts the worker if it is still alive, writes the online bundle.csv as the new local
	/// index and lets the view finish.
	/// </summary>
	void finishUpdateBundle()
	{
		if (decompressThread != null && decompressThread.IsAlive) {
						decompressThread.Interrupt ();
				}

		File.WriteAllText (bundleCSVPath, newBundleCSVText);
		view.showFinishUpdateBundle ();
	}

	
	/// <summary>
	/// Saves under bundle by the last URL segment, e.g. a URL ending in hero.assetbundle becomes
	/// bundle/hero.assetbundle, the path DecompressBundleFiles opens later. The WWW is disposed
	/// after its bytes are written.
	/// </summary>
	void updateBundleComplete(WWW www)
	{
						string[] names = curDownloadCaller.downloadWWW.url.Split ("/"[0]);
			using (FileStream fs = new FileStream (versionFolderPath + "/bundle/" + names [names.Length-1], FileMode.Create)) {
					fs.Write (www.bytes, 0, www.bytes.Length);
			}
		
		
		
		www.Dispose ();	
		curDownloadCaller = null;		
		updateNextBundle ();
		
	}

	/// <summary>
	/// Polls the running download each frame. Overall progress is (index minus one plus file
	/// progress) over the count; e.g. the second of 4 bundles at 0.6 gives 0.25 times 0.6 plus
	/// 0.25, which is 0.4.
	/// </summary>
	void Update()
	{
		if (curDownloadCaller != null && isDownloadBundle) {
			// The WWW may not exist yet right after the caller is created; returning here also
			// skips the config check below for this frame.
			if(curDownloadCaller.downloadWWW == null)
			{
				return;
			}
			
				string[] names = curDownloadCaller.downloadWWW.url.Split ("/"[0]);
				
				Debug.Log ("DownloadBundle->" + names [names.Length - 1] + ":" + curDownloadCaller.downloadWWW.progress);
			float progress = (1.0f / updateBundleList.Count) * curDownloadCaller.downloadWWW.progress + (1.0f / updateBundleList.Count)*(downloadBundleIndex - 1);
			view.showProgress (float.Parse (progress.ToString("f2")));

		}
		
		if (curDownloadCaller != null && isDownloadConfig) {
			if(curDownloadCaller.downloadWWW == null)
			{
				return;
			}
			
				string[] names = curDownloadCaller.downloadWWW.url.Split ("/"[0]);
				
				Debug.Log ("DownloadConfig->" + names [names.Length - 1] + ":" + curDownloadCaller.downloadWWW.progress);
				
			float progress = (1.0f / updateConfigList.Count) * curDownloadCaller.downloadWWW.progress + (1.0f / updateConfigList.Count) * (downloadConfigIndex - 1);
			view.showProgress (float.Parse (progress.ToString("f2")));
		}

	}
}
