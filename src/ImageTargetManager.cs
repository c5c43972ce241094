/*
 * Reacts to the AR marker appearing or vanishing. On found, the game becomes visible, the prompt
 * sprite fades out, the HUD shows and sound fades in to the stored effects volume. On lost, each
 * step is reversed and sound fades to silence.
 */
using UnityEngine;

public class ImageTargetManager : MonoBehaviour {
	
	public GameObject ARcamera;
	public bool patternDetected;
	public GameObject patternSprite;

	public UIControl uiControl;

	void Start () 
	{
	}

	void Update () 
	{
	
	}

	public void onPatternFound(string patternName)
	{
		GameController.instance.visibility = true;
		patternDetected = true;
		PreferencesController.log("[AR] Pattern: " + patternName + " was found");
		patternSpriteShow (false);
		uiControl.showHUD(true);
		GameController.instance.GetComponent<AudioController> ().setUserVolume (PreferencesController.FX_VOLUME);
	}
	
	public void onPatternLost(string patternName)
	{
		GameController.instance.visibility = false;
		patternDetected = false;
		PreferencesController.log("[AR] Pattern: " + patternName + " lost");

		// Resets the AR camera to a fixed orientation while no marker is tracked.
		ARcamera.transform.rotation = Quaternion.Euler(-90,180,180);
		patternSpriteShow (true);
		uiControl.showHUD(false);
		GameController.instance.GetComponent<AudioController> ().setUserVolume (0);
	}

	void patternSpriteShow(bool value)
	{
		// Rewinding first makes each change start from the tween's beginning; showing pulses the
		// sprite back and forth, hiding plays once.
		patternSprite.GetComponent<TweenAlpha>().ResetToBeginning();
		if (value) {
			patternSprite.GetComponent<TweenAlpha>().style = UITweener.Style.PingPong;
			patternSprite.GetComponent<TweenAlpha>().PlayReverse();
				
		} else {
			patternSprite.GetComponent<TweenAlpha>().style = UITweener.Style.Once;
			patternSprite.GetComponent<TweenAlpha>().PlayForward();
				
		}
	}
}
