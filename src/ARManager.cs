/*
 * Drives the AR session. ShowAR instantiates the AR prefab under this object and caches its
 * Capture component; after two seconds it stops the loading indicator and sets continuous
 * autofocus. FoundTarget and LostTarget hide or show the view's mask and record the current
 * target. SwitchCamera and HideAR stop and deinitialise the Vuforia camera before initialising a
 * direction, and recording goes through the cached Capture. ShowAR must run first, because most
 * other methods read ARGO.
 */
using UnityEngine;
using System.Collections;

using Vuforia;

public class ARManager : MonoBehaviour {

    private GameObject ARGO;

    public SkinInfoVO CurSkinInfoVO;

    public ARView view;
    public GameObject _curTarget;

    iVidCapPro vr;  
    Capture cap;

    public void ShowAR(){
        GameObject go = Resources.Load<GameObject>("AR/AR"); 
        ARGO = NGUITools.AddChild(gameObject,go);

        cap = ARGO.GetComponent<AR> ().GetComponentInChildren <Capture>();


        StartCoroutine(SetFocus());
    }

    private IEnumerator SetFocus(){
        yield return new WaitForSeconds(2);
        Common.plugin.StopLoading();
        CameraDevice.Instance.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO);
    }

    private int framesRecorded;

    public void ShowNameTips(bool value){
        NGUITools.SetActive(ARGO.GetComponent<AR>().nameMask,value);
    }

    public void SetNickname(string name){
        ARGO.GetComponent<AR>().nameMask.GetComponent<ARNameMask>().text = name;
    }

    /// <summary>
    /// Leaves the camera reinitialised facing back with both masks shown, then destroys the prefab.
    /// A second call with no prefab does nothing.
    /// </summary>
    public void HideAR(){
        if(ARGO != null){
            CameraDevice.Instance.Stop();
            CameraDevice.Instance.Deinit();
            CameraDevice.Instance.Init(CameraDevice.CameraDirection.CAMERA_BACK);
            
            ARGO.GetComponent<AR>().SetMaskActive(true);

            CameraDevice.Instance.Start();

            Destroy(ARGO);
            ARGO = null;
        }
    }

    public void FoundTarget(GameObject go){
        if(view != null){
            view.hideMask();    
        }
        _curTarget = go;
    }


    public void LostTarget(){
        if(view != null){
            view.showMask();    
        }
        _curTarget = null;
    }

    /// <summary>
    /// Default or back switches to front: the self mask is shown and the masks are hidden. Front
    /// switches to back with the masks shown. The camera must be stopped and deinitialised before
    /// Init takes the new direction, then it is restarted and refocused.
    /// </summary>
    public void SwitchCamera(ARView _view) {
        CameraDevice.CameraDirection _direction =
        CameraDevice.Instance.GetCameraDirection();


        CameraDevice.Instance.Stop();

        CameraDevice.Instance.Deinit();

        // Now Switch to the oppsite camera
        switch (_direction) {
            case CameraDevice.CameraDirection.CAMERA_DEFAULT:
            case CameraDevice.CameraDirection.CAMERA_BACK:

                _view.showSelfMask();

                CameraDevice.Instance.Init(CameraDevice.CameraDirection.CAMERA_FRONT);
                ARGO.GetComponent<AR>().SetMaskActive(false);
                break;
            case CameraDevice.CameraDirection.CAMERA_FRONT:
                CameraDevice.Instance.Init(CameraDevice.CameraDirection.CAMERA_BACK);
                ARGO.GetComponent<AR>().SetMaskActive(true);
                break;
        }

        CameraDevice.Instance.Start();
        
        CameraDevice.Instance.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO);
    }

    /// <summary>
    /// Capture is looked up again before starting, so endRecord stops the same component.
    /// </summary>
    public void startRecord() {
        cap = ARGO.GetComponent<AR> ().GetComponentInChildren <Capture>();
        cap.StartCapturing();
    }

    public void endRecord() {
        cap.StopCapturing();
        HandleSessionComplete();
    }

    /// <summary>
    /// Runs right after capturing stops and shows a fixed one-button alert.
    /// </summary>
    public void HandleSessionComplete()
    {
        Common.plugin.ShowAlertMsg("录像已保存到相簿中","我知道了",0);
        Debug.Log("RecordSessionComplete");
    }
}
