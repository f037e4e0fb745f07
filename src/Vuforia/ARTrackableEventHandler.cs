/*
 * Vuforia tracking handler that registers itself in Start and turns tracking status changes into
 * found or lost events. On found, it recreates the avatar prefab under avatarObject, publishes it
 * through Common.avatar, applies the AR manager's current skin and starts winking, then notifies
 * the AR manager and the plugin. On lost, it stops the plugin, destroys the avatar and notifies
 * the AR manager. Only one avatar exists at a time, because each show destroys the previous one.
 */
using UnityEngine;


namespace Vuforia
{
    /// <summary>
    /// A custom handler that implements the ITrackableEventHandler interface.
    /// </summary>
    public class ARTrackableEventHandler : MonoBehaviour, ITrackableEventHandler
    {
        #region PRIVATE_MEMBER_VARIABLES
 
        private TrackableBehaviour mTrackableBehaviour;

        private GameObject AvatarGO;

        public GameObject avatarObject;

        #endregion // PRIVATE_MEMBER_VARIABLES



        #region UNTIY_MONOBEHAVIOUR_METHODS

        void Start()
        {
            mTrackableBehaviour = GetComponent<TrackableBehaviour>();
            // If there is no TrackableBehaviour on the same object, no events arrive and this
            // handler does nothing.
            if (mTrackableBehaviour)
            {
                mTrackableBehaviour.RegisterTrackableEventHandler(this);
            }
        }

        #endregion // UNTIY_MONOBEHAVIOUR_METHODS



        #region PUBLIC_METHODS

        /// <summary>
        /// Implementation of the ITrackableEventHandler function called when the
        /// tracking state changes.
        /// </summary>
        public void OnTrackableStateChanged(
                                        TrackableBehaviour.Status previousStatus,
                                        TrackableBehaviour.Status newStatus)
        {
            // Detected, tracked and extended-tracked all count as found; every other status is
            // handled as lost.
            if (newStatus == TrackableBehaviour.Status.DETECTED ||
                newStatus == TrackableBehaviour.Status.TRACKED ||
                newStatus == TrackableBehaviour.Status.EXTENDED_TRACKED)
            {
                OnTrackingFound();
            }
            else
            {
                // For combo of previousStatus=UNKNOWN + newStatus=UNKNOWN|NOT_FOUND
                // Vuforia is starting, but tracking has not been lost or found yet
                // Call OnTrackingLost() to hide the augmentations
                OnTrackingLost();
            }
        }

        #endregion // PUBLIC_METHODS



        #region PRIVATE_METHODS


        private void OnTrackingFound()
        {
            
            showAvatar();

            Common.ar.FoundTarget(gameObject);

            Common.plugin.StartTom();
            

        }

        private void showAvatar(){

            // Repeated found events replace the avatar rather than stacking a second one, and the
            // shared reference is cleared along with it.
            if(AvatarGO != null){
                Destroy(AvatarGO);
                AvatarGO = null;
                Common.avatar.avatar = null;
            }
            GameObject go = Resources.Load<GameObject>("Avatar/Avatar"); 


            AvatarGO = NGUITools.AddChild(avatarObject,go);

            Common.avatar.avatar = AvatarGO.GetComponent<Avatar>();
            // The skin applied is whatever CurSkinInfoVO the AR manager holds at the moment
            // tracking is found.
            Common.avatar.avatar.parseSkinInfoVO(Common.ar.CurSkinInfoVO,false);

            Common.action.MainAvatarStartWink();
        }

        private void OnTrackingLost()
        {

            Common.plugin.StopTom();

            hideAvatar();

            Common.ar.LostTarget();

        }

        private void hideAvatar(){

            if(AvatarGO != null){
                Destroy(AvatarGO);
                AvatarGO = null;
                // The shared reference is cleared so that nothing reached through Common.avatar
                // points at a destroyed object.
                Common.avatar.avatar = null;
            }
        }

        #endregion // PRIVATE_METHODS
    }
}
