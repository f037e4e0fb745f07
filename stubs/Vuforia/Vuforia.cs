// Stand-in for the Vuforia SDK: a camera device with a direction, and image targets whose status
// changes when the tester says so (send TARGET SetStatus TRACKED).
using System.Collections.Generic;
using UnityEngine;

namespace Vuforia
{
	public class CameraDevice
	{
		public enum CameraDirection { CAMERA_DEFAULT, CAMERA_BACK, CAMERA_FRONT }
		public enum FocusMode { FOCUS_MODE_CONTINUOUSAUTO }
		public static readonly CameraDevice Instance = new CameraDevice();
		CameraDirection direction = CameraDirection.CAMERA_DEFAULT;
		public bool Init(CameraDirection d) { direction = d; Debug.Log("vuforia: camera " + d); return true; }
		public bool Deinit() { return true; }
		public bool Start() { return true; }
		public bool Stop() { return true; }
		public CameraDirection GetCameraDirection() { return direction; }
		public bool SetFocusMode(FocusMode mode) { return true; }
	}

	public interface ITrackableEventHandler
	{
		void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus);
	}

	public class TrackableBehaviour : MonoBehaviour
	{
		public enum Status { UNKNOWN, NOT_FOUND, DETECTED, TRACKED, EXTENDED_TRACKED }
		Status status = Status.UNKNOWN;
		readonly List<ITrackableEventHandler> handlers = new List<ITrackableEventHandler>();
		public void RegisterTrackableEventHandler(ITrackableEventHandler h) { handlers.Add(h); }

		/// <summary>The tester's word for what the camera sees.</summary>
		public void SetStatus(string value)
		{
			Status prev = status;
			status = (Status)System.Enum.Parse(typeof(Status), value);
			foreach (ITrackableEventHandler h in handlers.ToArray()) h.OnTrackableStateChanged(prev, status);
		}
	}
}
