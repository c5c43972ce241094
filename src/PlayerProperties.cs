/*
 * Holds a player's id, name and settings as strings; language defaults to "en", audio to "true".
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerProperties {

	public string PLAYER_ID;
	public string PLAYER_NAME;
	public string PLAYER_LANGUAGE = "en";
	public string AUDIO_FX = "true";
	public string PLAYER_PROPERTIES;


	public PlayerProperties()
	{

		
	}
}
