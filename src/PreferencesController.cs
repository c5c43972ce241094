/*
 * Holds the effects volume set from AUDIO_FX and the console and on-screen logging flags, which
 * are stored in PlayerPrefs as the text of a bool. log always writes to the Unity console and also
 * to the NGUI debug view when onScreenLog is set.
 */
using UnityEngine;
using LitJson;

public class PreferencesController : MonoBehaviour
{

	public UILabel logWindow;
	public static bool onScreenLog;
    public static float FX_VOLUME = 1;

	// Use this for initialization
	void Start ()
    {
    }
	// Update is called once per frame
	void Update ()
    {
	}

	public void registerPreferences(PlayerProperties properties)
    {
        // Boolean.Parse accepts only "true" or "false", in any letter case, and throws on any
        // other text, including an empty string.
        if (System.Boolean.Parse(properties.AUDIO_FX))
        {
            FX_VOLUME = 1;
        }else {
            FX_VOLUME = 0;
        }
    }
	
	public void updateLogWindow()
	{
		logWindow.text =  "MATCH JSON \n"+MatchController.instance.matchProperties.MATCH_PROPERTIES + " \n\n PLAYER JSON \n"+ MatchController.instance.playerProperties.PLAYER_PROPERTIES;
	}

	public static void log(string message)
	{
        Debug.Log(message);
        if (onScreenLog)
        {
            NGUIDebug.Log(message);
        }
	}

	public static void setConsoleLog(bool active)
    {
		PlayerPrefs.SetString(Preferences.PREFERENCE_CONSOLE_LOG.ToString(), active.ToString());
		// Goes through log, so whether this also shows on screen depends on onScreenLog and not on
		// the flag just stored.
		log("[PREF] Console Log = "+active.ToString());
	}
	
	public static bool getConsoleLog()
    {
		// With no stored key, console logging defaults to on and screen logging to off.
		bool active = true;
		if(PlayerPrefs.HasKey(Preferences.PREFERENCE_CONSOLE_LOG.ToString()))
		{
			active = System.Boolean.Parse(PlayerPrefs.GetString(Preferences.PREFERENCE_CONSOLE_LOG.ToString()));
		}
		return active;
	}
	
	public static void setScreenLog(bool active)
    {
		PlayerPrefs.SetString(Preferences.PREFERENCE_SCREEN_LOG.ToString(), active.ToString());
		log("[PREF] Screen Log = "+active.ToString());
	}
	
	public static bool getScreenLog()
    {
		bool active = false;
		if(PlayerPrefs.HasKey(Preferences.PREFERENCE_SCREEN_LOG.ToString()))
		{
			active = System.Boolean.Parse(PlayerPrefs.GetString(Preferences.PREFERENCE_SCREEN_LOG.ToString()));
		}
		return active;
	}

}
