// Stand-in for Vuforia (the phone's camera and image tracking, a device): the focus mode, and a
// trackable whose status the host reports from what the camera sees; it tells its handlers.
using System.Collections.Generic;
using UnityEngine;

public class CameraDevice
{
	public enum FocusMode { FOCUS_MODE_NORMAL, FOCUS_MODE_CONTINUOUSAUTO }

	public static readonly CameraDevice Instance = new CameraDevice();

	public bool SetFocusMode(FocusMode mode) { return true; }
}

public interface ITrackableEventHandler
{
	void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus);
}

public class TrackableBehaviour : MonoBehaviour
{
	public enum Status { UNKNOWN, UNDEFINED, NOT_FOUND, DETECTED, TRACKED, EXTENDED_TRACKED }

	public string TrackableName;
	public Status CurrentStatus = Status.NOT_FOUND;
	readonly List<ITrackableEventHandler> handlers = new List<ITrackableEventHandler>();

	public void RegisterTrackableEventHandler(ITrackableEventHandler handler) { handlers.Add(handler); }

	/// <summary>Host: what the camera sees now.</summary>
	public void OnTrackerUpdate(Status newStatus)
	{
		Status previous = CurrentStatus;
		CurrentStatus = newStatus;
		foreach (ITrackableEventHandler handler in handlers) handler.OnTrackableStateChanged(previous, newStatus);
	}
}
