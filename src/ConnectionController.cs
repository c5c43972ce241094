/*
 * Builds the match setup from three JSON strings and hands it to the match. At start it either
 * reads the strings from PlayerPrefs or opens a match creator window, depending on connectionType.
 * createMatch can swap the input for a fixed practice setup and parses the match and player JSON
 * into typed objects with LitJson. It then applies the field look and weather through
 * GameController.instance, which must already be set whenever field JSON is given. Only the Photon
 * master client then passes everything to MatchController.instance.matchInitialization.
 */
using UnityEngine;

public class ConnectionController : MonoBehaviour {

	public ConnectionType connectionType;
	public bool dummyMatch;			// Generates a FAKE match with fake parameters
	public bool offline				= false;	// Wheter photon server is used or not
	public GameObject matchCreatorWindow;

	// Use this for initialization
	void Start () {
		// The two checks are independent; a connectionType matching neither of them starts nothing
		// here.
		if (connectionType == ConnectionType.CONNECTION_TYPE_PLAYERPREF)	{ connectWithPlayerPref();	}
		if (connectionType == ConnectionType.CONNECTION_TYPE_MATCHCREATOR) { connectWithMatchCreator(); }
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void connectWithPlayerPref() {
		// Each key is the enum member's name; PlayerPrefs.GetString returns an empty string for a
		// missing key, and an empty field string skips field setup in createMatch.
		string jsonMatch	= PlayerPrefs.GetString(MatchMetaData.MATCH_PROPERTIES.ToString());
		string jsonPlayer	= PlayerPrefs.GetString(MatchMetaData.PLAYER_PROPERTIES.ToString());
		string jsonField	= PlayerPrefs.GetString(MatchMetaData.FIELD_PROPERTIES.ToString());
		createMatch(jsonMatch, jsonPlayer, jsonField);

		// Only the match key is removed, after createMatch finishes; the player and field strings
		// stay stored, so a later run reads an empty match string together with the earlier player
		// and field strings.
		PlayerPrefs.DeleteKey(MatchMetaData.MATCH_PROPERTIES.ToString());
		PlayerPrefs.Save();
	}

	void connectWithMatchCreator() {
		matchCreatorWindow.SetActive(true);
	}

	public void createMatch(string jsonMatchProperties, string jsonPlayerProperties, string jsonFieldProperties) {
		if (dummyMatch) {
			// Dummy data: a PRACTICE room with one player and 3 goals, the player on the local
			// team, no local bots and one visiting bot. SCREEN_LOG is the string "false", to suit
			// the string comparison below.
			jsonMatchProperties		= "{\"" + MatchMetaData.MATCH_ROOM_ID				+ "\":\"PRACTICE\"," 
				+ "\""	+ MatchMetaData.MATCH_PLAYERS_NUMBER		+ "\":" + 1 + "," 
				+ "\"" + MatchMetaData.MATCH_MAX_GOALS				+ "\":" + 3	+ "," 
				+ "\"" + MatchMetaData.PLAYER_TEAM					+ "\":\""	+ Team.TEAM_LOCAL		+ "\","
				
				+ "\"" + MatchMetaData.LOCAL_TEAM_FULL_NAME			+ "\":\""	+ "Venezuela"		+ "\","
				+ "\"" + MatchMetaData.LOCAL_TEAM_SHORT_NAME		+ "\":\""	+ "VEN"			+ "\","
				+ "\"" + MatchMetaData.LOCAL_TEAM_UNIFORM			+ "\":\""	+ "ven"			+ "\","
				+ "\"" + MatchMetaData.LOCAL_TEAM_BOTS				+ "\":" + 0			+ ","

				+ "\"" + MatchMetaData.VISITING_TEAM_FULL_NAME		+ "\":\""	+ "Brasil"	+ "\","
				+ "\"" + MatchMetaData.VISITING_TEAM_SHORT_NAME		+ "\":\""	+ "BRA"		+ "\","
				+ "\"" + MatchMetaData.VISITING_TEAM_UNIFORM		+ "\":\""	+ "bra"		+ "\","
				+ "\"" + MatchMetaData.SCREEN_LOG					+ "\":\""	+ "false"		+ "\","
				+ "\"" + MatchMetaData.VISITING_TEAM_BOTS			+ "\":" + 1			+ "}";
			
			jsonPlayerProperties	= "{\"" + MatchMetaData.PLAYER_ID			+ "\":\"PLAYERID\",\""
					+ MatchMetaData.PLAYER_NAME			+ "\":\"" + "TestPlayer"			+ "\",\""
					+ MatchMetaData.AUDIO_FX			+ "\":\"" + "false"			+ "\",\""
					+ MatchMetaData.PLAYER_LANGUAGE		+ "\":\"" + "es"			+ "\"}";

			// The dummy field JSON holds only FIELD_TYPE, so the ADS and WEATHER_TYPE lookups
			// below end in their catch blocks, giving the classic field with sunny weather.
			jsonFieldProperties		= "{\"" + MatchMetaData.FIELD_TYPE				+ "\":\"" + FieldType.FIELD_CLASSIC	+ "\"}";
		}

		
		// Local Match
		MatchProperties matchProperties	= LitJson.JsonMapper.ToObject<MatchProperties>(jsonMatchProperties);
		// Keeps the raw input string on the parsed object, so it reaches matchInitialization
		// together with the typed values.
		matchProperties.MATCH_PROPERTIES	= jsonMatchProperties;
		Debug.Log("[JSON] " + MatchMetaData.MATCH_PLAYERS_NUMBER		+ " = " + matchProperties.MATCH_PLAYERS_NUMBER);
		Debug.Log("[JSON] " + MatchMetaData.MATCH_MAX_GOALS				+ " = " + matchProperties.MATCH_MAX_GOALS);
		Debug.Log("[JSON] " + MatchMetaData.PLAYER_TEAM					+ " = " + matchProperties.PLAYER_TEAM);
		Debug.Log("[JSON] " + MatchMetaData.LOCAL_TEAM_FULL_NAME		+ " = " + matchProperties.LOCAL_TEAM_FULL_NAME);
		Debug.Log("[JSON] " + MatchMetaData.LOCAL_TEAM_SHORT_NAME		+ " = " + matchProperties.LOCAL_TEAM_SHORT_NAME);
		Debug.Log("[JSON] " + MatchMetaData.LOCAL_TEAM_UNIFORM			+ " = " + matchProperties.LOCAL_TEAM_UNIFORM);
		Debug.Log("[JSON] " + MatchMetaData.LOCAL_TEAM_BOTS				+ " = " + matchProperties.LOCAL_TEAM_BOTS);
		Debug.Log("[JSON] " + MatchMetaData.VISITING_TEAM_FULL_NAME		+ " = " + matchProperties.VISITING_TEAM_FULL_NAME);
		Debug.Log("[JSON] " + MatchMetaData.VISITING_TEAM_SHORT_NAME	+ " = " + matchProperties.VISITING_TEAM_SHORT_NAME);
		Debug.Log("[JSON] " + MatchMetaData.VISITING_TEAM_UNIFORM		+ " = " + matchProperties.VISITING_TEAM_UNIFORM);
		Debug.Log("[JSON] " + MatchMetaData.VISITING_TEAM_BOTS			+ " = " + matchProperties.VISITING_TEAM_BOTS);
		Debug.Log("[JSON] " + MatchMetaData.SCREEN_LOG					+ " = " + matchProperties.SCREEN_LOG);

		// Only the exact lowercase string "true" turns on-screen logging on; nothing here turns it
		// off again.
		if (matchProperties.SCREEN_LOG		== "true") { PreferencesController.onScreenLog = true; }
		
		PreferencesController.log("[JSON] MatchPropertiesDump = " + jsonMatchProperties);
		
		// Local Player
		PreferencesController.log("[JSON] PlayerPropertiesDump = " + jsonPlayerProperties);
		PlayerProperties playerProperties	= LitJson.JsonMapper.ToObject<PlayerProperties>(jsonPlayerProperties);
		playerProperties.PLAYER_PROPERTIES	= jsonPlayerProperties;
		Debug.Log("[JSON] " + MatchMetaData.PLAYER_ID		+ " = " + playerProperties.PLAYER_ID);
		Debug.Log("[JSON] " + MatchMetaData.PLAYER_NAME		+ " = " + playerProperties.PLAYER_NAME);
		Debug.Log("[JSON] " + MatchMetaData.PLAYER_LANGUAGE	+ " = " + playerProperties.PLAYER_LANGUAGE);
		Debug.Log("[JSON] " + MatchMetaData.AUDIO_FX		+ " = " + playerProperties.AUDIO_FX);

		// Local Field
		FieldProperties fieldProperties		= new FieldProperties();
		PreferencesController.log("[JSON] FieldPropertiesDump = " + jsonFieldProperties);
		// An empty field string leaves fieldProperties at its defaults and skips setField and
		// setWeather entirely.
		if (jsonFieldProperties.Length > 0) {
			LitJson.JsonData fieldData	= LitJson.JsonMapper.ToObject(jsonFieldProperties);
			
			// Field Sponsors
			try																	{
				// ADS is turned back into JSON so LitJson can map it onto FieldAds by field name.
				// A missing ADS throws before the two assignments after it, which is why field
				// type and weather are read again below in their own try blocks.
				fieldProperties.ADS				= LitJson.JsonMapper.ToObject<FieldAds>(fieldData["ADS"].ToJson());
				Debug.Log("[JSON] " + MatchMetaData.ADS						+ " = " + fieldData["ADS"].ToString());
				fieldProperties.FIELD_TYPE		= fieldData["FIELD_TYPE"].ToString();
				fieldProperties.WEATHER_TYPE	= fieldData["WEATHER_TYPE"].ToString();
			} catch (System.Exception)											{	PreferencesController.log("Error loading ADS");	}

			// Field Type							
			try																	{	fieldProperties.FIELD_TYPE		= fieldData["FIELD_TYPE"].ToString(); }
			catch (System.Exception)											{	
				fieldProperties.FIELD_TYPE		= FieldType.FIELD_CLASSIC.ToString();
				PreferencesController.log("Error loading Field Type");
			}

			// Weather Type
			try																	{																												
				fieldProperties.WEATHER_TYPE									= fieldData["WEATHER_TYPE"].ToString();
			} catch (System.Exception)											{
				fieldProperties.WEATHER_TYPE									= WeatherType.WEATHER_SUNNY.ToString();
				PreferencesController.log("Error loading Weather");
			}

			// Enum.Parse is case-sensitive and needs an exact member name such as FIELD_CLASSIC;
			// an unknown name throws here, outside the try blocks.
			GameController.instance.fieldManager.setField((FieldType)System.Enum.Parse(typeof(FieldType), fieldProperties.FIELD_TYPE));
			GameController.instance.GetComponent<WeatherController>().setWeather((WeatherType)System.Enum.Parse(typeof(WeatherType), fieldProperties.WEATHER_TYPE));
		}

		// Field and weather are applied on every client, but only the master client initialises
		// the match; offline is passed on as set in the Inspector.
		if (PhotonNetwork.isMasterClient) {
			MatchController.instance.matchInitialization(matchProperties, playerProperties, fieldProperties, offline); 
		}
	}
}
