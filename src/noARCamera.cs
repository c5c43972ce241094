using UnityEngine;

public class noARCamera : MonoBehaviour {

	public GameObject pattern;
	public GameObject targetManager;
	public UIControl uiControl;

	// Use this for initialization
	void Start () {
		targetManager.SetActive (false);
		pattern.SetActive (false);
		uiControl.showHUD (true);
		GameController.instance.visibility = true;
	}
	
	// Update is called once per frame
	void Update () {
		// Set every frame so the pitch stays visible when running without AR tracking.
		GameController.instance.visibility = true;
	}
}
