/*
 * Loads typed assets from AssetBundle files under pathURL or from Resources. Awake chooses the
 * bundle folder by platform, and Start creates the bundle cache. Load opens each bundle file once
 * and reuses it on later calls.
 */
using UnityEngine;
using System.Collections.Generic;


public class AssetManager : MonoBehaviour {

    public static string pathURL;

    public bool isEdit = false;
    public bool isTry = false;

    public Dictionary<string, AssetBundle> bundleDic;

    /*************************************************************
     *　生命周期
     * **********************************************************/
    private void Awake()
    {
        if (Application.platform == RuntimePlatform.OSXEditor)  //仅Mac编辑器使用
            pathURL = Application.dataPath + "/version/bundle/";
        else     //非编辑器使用
            pathURL = Application.persistentDataPath + "/version/bundle/";
    }

    private void Start()
    {
        bundleDic = new Dictionary<string, AssetBundle>();        
    }



    /// <summary>
    /// With isEdit false, the asset comes from the cached bundle, and Resources is used as a
    /// fallback only when isTry is set. With isEdit true, only Resources is used. For example,
    /// bundle ui, mid path icons and asset star read pathURL + ui.assetbundle, or the Resources
    /// path ui/icons/star.
    /// </summary>
    public object Load<T>(string bundleName, string assetName, string resourcesMidPath, bool clearAsset = true)
    {
        if (clearAsset)
        {
            Resources.UnloadUnusedAssets();
        }

        object res = null;
        if (!isEdit)
        {
            AssetBundle bundle = null;
            // A missing bundle file is not cached, so the file check repeats on every later call
            // for that name.
            if (!bundleDic.ContainsKey(bundleName))
            {
                if (System.IO.File.Exists(pathURL + bundleName + ".assetbundle"))
                {
                    bundle = AssetBundle.CreateFromFile(pathURL + bundleName + ".assetbundle");
                    bundleDic[bundleName] = bundle;
                }
            }
            else
                bundle = bundleDic[bundleName];


            if (bundle != null && bundle.Contains(assetName))
                res = bundle.Load(assetName, typeof(T));

            if(res == null && isTry){
                res = Resources.Load(bundleName + "/" + resourcesMidPath +"/" +assetName, typeof(T));      
            }

        }
        else
            res = Resources.Load(bundleName + "/" + resourcesMidPath +"/" +assetName, typeof(T));
        
        // A miss is logged, and null is returned to the caller.
        if (res == null)
            Debug.Log("asset miss: " + bundleName + "/" + assetName);
        return res;
    }



}
