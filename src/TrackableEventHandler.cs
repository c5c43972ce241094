/*
 * Relays marker tracking changes to an ImageTargetManager. Start registers this handler with the
 * TrackableBehaviour on the same GameObject, when there is one. Each state change then calls the
 * manager's found or lost handler with the marker's name.
 */
using UnityEngine;

/// <summary>
/// A custom handler that implements the ITrackableEventHandler interface.
/// </summary>
public class TrackableEventHandler : MonoBehaviour,
ITrackableEventHandler
{
	#region PRIVATE_MEMBER_VARIABLES
	
	private TrackableBehaviour mTrackableBehaviour;
	
	public ImageTargetManager manager;

	#endregion // PRIVATE_MEMBER_VARIABLES
	
	
	
	#region UNTIY_MONOBEHAVIOUR_METHODS
	
	void Start()
	{
		mTrackableBehaviour = GetComponent<TrackableBehaviour>();
		if (mTrackableBehaviour)
		{
			mTrackableBehaviour.RegisterTrackableEventHandler(this);
		}
	}


    #endregion // UNTIY_MONOBEHAVIOUR_METHODS



    #region PUBLIC_METHODS

    /// <summary>
    ///     Implementation of the ITrackableEventHandler function called when the
    ///     tracking state changes.
    /// </summary>
    public void OnTrackableStateChanged(
		TrackableBehaviour.Status previousStatus,
		TrackableBehaviour.Status newStatus)
	{
		// Detected, tracked and extended-tracked count as found, and any other status is reported
		// as lost; a repeated status repeats the call.
		if (newStatus == TrackableBehaviour.Status.DETECTED ||
			newStatus == TrackableBehaviour.Status.TRACKED ||
			newStatus == TrackableBehaviour.Status.EXTENDED_TRACKED )
		{
			OnTrackingFound();
		}
		else
		{
			OnTrackingLost();
		}
	}
	
	#endregion // PUBLIC_METHODS
	
	
	
	#region PRIVATE_METHODS
	
	private void OnTrackingFound()
	{
		manager.onPatternFound (mTrackableBehaviour.TrackableName);
	}
	
	
	private void OnTrackingLost()
	{
		manager.onPatternLost (mTrackableBehaviour.TrackableName);
	}

	#endregion // PRIVATE_METHODS
}
