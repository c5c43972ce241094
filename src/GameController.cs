/*
 * Per-scene controller that publishes itself as GameController.instance and sets Photon offline
 * mode and camera autofocus in Start. Each frame it samples movement, shoot and pass input into
 * public fields. It also handles leaving the match and offers executeInSeconds for delayed calls
 * by method name.
 */
using UnityEngine;
using System.Collections;

public class GameController : MonoBehaviour {
	
	public GameStatus status;
	public bool visibility;
	public float xInput				= 0;
	public float yInput				= 0;
	public float shootInput			= 0;
	public float passInput			= 0;
	public bool offlineMode			= false;
	public FieldManager fieldManager;
	
	public  static GameController instance;
	public UIJoystick joystickController;
	public UIControl uiController;
	// Use this for initialization
	void Start () {
		PhotonNetwork.offlineMode = offlineMode;
		// instance is assigned in Start, so a script that reads it before this Start has run sees
		// null.
		instance	= this;
		fieldManager	= GetComponent<FieldManager>();
		
		bool isFocusSet	= CameraDevice.Instance.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO);
		if (!isFocusSet) {
			PreferencesController.log("[CAMERA] Autofocus NOT soported");
		} else {
			PreferencesController.log("[CAMERA] Set to Autofocus");
		}
		
	}
	
	// Update is called once per frame
	void Update () {
		inputUpdate();
	}
	
	void inputUpdate() {
		yInput				= Input.GetAxis("Vertical");
		xInput				= Input.GetAxis("Horizontal");
		// Keyboard axes win; the on-screen joystick is used only when both axes read exactly zero.
		if (xInput == 0 && yInput == 0) {
			xInput				= joystickController.position.x;
			yInput				= joystickController.position.y;
		}
		// Shoot and pass go from 0 to 1 on key down and from 1 to 2 on key up; this method never
		// sets them back to 0.
		if (Input.GetKeyDown(KeyCode.LeftControl)) { shootInput = 1; }
		if (shootInput == 1 && Input.GetKeyUp(KeyCode.LeftControl)) { shootInput = 2; }
		if (Input.GetKeyDown(KeyCode.Space)) { passInput = 1; }
		if (passInput == 1 && Input.GetKeyUp(KeyCode.Space)) { passInput = 2; }
	}

	public void requestExitGame() {
		uiController.exitWindowShow(null);
	}

	public static void exitGame() {
		UIControl.exitTransition(true);
	}

	public void exitGameActions(FinishReason reason) {
		PhotonNetwork.LeaveRoom();
		PhotonNetwork.Disconnect();
		// An END_OF_MATCH finish skips recording here; any other reason stores both scores and the
		// player records before QUIT is written and scene 0 loads.
		if (reason != FinishReason.END_OF_MATCH)
			MatchState.setMatchFinished(reason, MatchController.instance.localTeam.score, MatchController.instance.visitingTeam.score, MatchController.instance.playersRecords);
		MatchCommand.sendCommand(MatchCommand.COMMAND_QUIT);
		Application.LoadLevel(0);
	}

	public void setStatus(GameStatus newStatus) {
		status	= newStatus;
		PreferencesController.log("[GAME] new status = " + newStatus.ToString());
	}

	public static void executeInSeconds(MonoBehaviour containerClass, string functionName, float seconds)	{
		EventDelegate eventDelegate			= new EventDelegate(containerClass, functionName);
		// The coroutine runs on containerClass, so it stops with that object; the target is found
		// by its name string, so a renamed method fails and is logged as an error.
		containerClass.StartCoroutine(wait(eventDelegate, seconds));
	}
	
	private static IEnumerator wait(EventDelegate eventDelegate, float seconds)	{
		PreferencesController.log("[Time] Waiting for execution of: " + eventDelegate.methodName);
		yield return new WaitForSeconds(seconds);
		if (eventDelegate.Execute()) {
			PreferencesController.log("[Time] Executed: " + eventDelegate.methodName);
		} else {
			PreferencesController.log("[Time] Error Executing: " + eventDelegate.methodName);
		}
	}
}
