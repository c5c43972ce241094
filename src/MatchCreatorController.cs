/*
 * Turns the player's menu picks into the three JSON strings a match needs and hands them to the
 * ConnectionController on the match controller's game object. The popup callbacks keep fieldType
 * and weatherType current, starting from the classic-field and sunny defaults. onStartMatchButton
 * checks the team and name, hides this menu and calls create. The match JSON fixes the room, a
 * limit of three goals, team names, uniforms and zero bots, and takes the player count from
 * playersNumber.
 */
using LitJson;
using UnityEngine;

public class MatchCreatorController : MonoBehaviour
{
	
    public Team matchPlayerTeam;

	public UIPopupList teamList;

	public UIPopupList fieldList;

	public UIPopupList weatherList;

	public UILabel playerNameInput;

    /// <summary>
    /// Kept as the enum's name string because create splices it straight into the field JSON; a
    /// popup label that matches none of the four cases leaves the last value in place.
    /// </summary>
    public string fieldType = FieldType.FIELD_CLASSIC.ToString();

    public string weatherType = WeatherType.WEATHER_SUNNY.ToString();
	/// <summary>
	/// Written unquoted into the match JSON as the players number, so it arrives as a JSON number.
	/// </summary>
	public int playersNumber = 1;

    // Use this for initialization
    void Start()
    {

    }

	// Update is called once per frame
	void Update()
    {
        
    }

    /// <summary>
    /// Only prefills the name label with a default for each team; any other popup value leaves the
    /// typed text untouched.
    /// </summary>
    public void onTeamSelectorEvent()
    {
        if (teamList.value == "Equipo1")
        {
            playerNameInput.text = "Jugador_1";
        }

        if (teamList.value == "Equipo2")
        {
            playerNameInput.text = "Jugador_2";
        }
    }

    /// <summary>
    /// Labels are compared exactly, so a popup entry renamed without changing these strings no
    /// longer changes fieldType.
    /// </summary>
    public void onFieldSelectorEvent()
    {
        if (fieldList.value == "Pinball") {
			fieldType = FieldType.FIELD_PINBALL.ToString();
		}
        if (fieldList.value == "Clasica")
        {
            fieldType = FieldType.FIELD_CLASSIC.ToString();
        }
        if (fieldList.value == "Arena") {
			fieldType = FieldType.FIELD_SAND.ToString();
		}
        if (fieldList.value == "Hielo")
        {
            fieldType = FieldType.FIELD_ICE.ToString();
        }
    }

    public void onWeatherSelectorEvent()
    {
        if (weatherList.value == "Sol") {
			weatherType = WeatherType.WEATHER_SUNNY.ToString();
		}
        if (weatherList.value == "LLuvia")
        {
            weatherType = WeatherType.WEATHER_RAIN.ToString();
        }
        if (weatherList.value == "Nieve")
        {
            weatherType = WeatherType.WEATHER_SNOW.ToString();
        }
        if (weatherList.value == "Tormenta")
        {
            weatherType = WeatherType.WEATHER_STORM.ToString();
        }
		PreferencesController.log ("ON WEATHER SELECTOR:"+weatherType);

    }

    /// <summary>
    /// error counts blank inputs, and the team falls back to local when the value matches neither
    /// label. For example, "Equipo2" with the name "Jugador_2" gives TEAM_VISITING and error 0, so
    /// the menu hides and create runs.
    /// </summary>
    void onStartMatchButton()
    {
        int error = 0;

        //Validar si el nombre del jugador no es vacio            
        if (teamList.value == string.Empty) error++;
        if (playerNameInput.text == string.Empty) error++;


        Team playerTeam = Team.TEAM_LOCAL;
        if (teamList.value == "Equipo1")
        {
            playerTeam = Team.TEAM_LOCAL;
        }

        if (teamList.value == "Equipo2")
        {
            playerTeam = Team.TEAM_VISITING;
        }

        if (error == 0)
        {
            gameObject.SetActive(false);
            create(playerTeam, playerNameInput.text);
        }
    }

    void create(Team selectedTeam, string playerName)
    {

        // Keys are MatchMetaData names. String values are quoted and numbers are not, so the
        // player count, the three-goal limit and the bot counts arrive as JSON numbers.
        string matchProperties = "{\"" + 
                                 MatchMetaData.MATCH_ROOM_ID.ToString() + "\":\"ar_soccer_dev_room_2\",\""+
                                 MatchMetaData.MATCH_PLAYERS_NUMBER.ToString()+ "\":" +this.playersNumber+",\""+
                                 MatchMetaData.MATCH_MAX_GOALS.ToString()+ "\":" +3+",\""+
                                 MatchMetaData.PLAYER_TEAM +"\":\""+ selectedTeam.ToString() +"\",\""+
                                 MatchMetaData.LOCAL_TEAM_FULL_NAME +"\":\"" + "Equipo 1" +"\",\""+
                                 MatchMetaData.LOCAL_TEAM_SHORT_NAME +"\":\""+ "EQ1" +"\",\""+
                                 MatchMetaData.LOCAL_TEAM_UNIFORM +"\":\""+ "U01" +"\",\""+ 
                                 MatchMetaData.LOCAL_TEAM_BOTS +"\":"+ 0 +",\""+
                                 MatchMetaData.VISITING_TEAM_FULL_NAME +"\":\""+ "Equipo 2" +"\",\""+ 
                                 MatchMetaData.VISITING_TEAM_SHORT_NAME +"\":\""+ "EQ2" +"\",\""+ 
                                 MatchMetaData.VISITING_TEAM_UNIFORM +"\":\""+ "U02" +"\",\""+ 
                                 MatchMetaData.VISITING_TEAM_BOTS +"\":"+ 0 +
                                 "}";



        // Backslashes are escaped before quotes so the backslashes added for quotes are not
        // doubled again: a"b becomes a\"b. Only the name needs this, because every other value
        // here is fixed text.
        string playerSettings = "{\"" + MatchMetaData.PLAYER_NAME.ToString() + "\":\"" + playerName.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\",\"" + MatchMetaData.AUDIO_FX.ToString() + "\":\"false\",\"" + MatchMetaData.PLAYER_LANGUAGE.ToString() + "\":\"es\"}";
        string fieldSettings = "{\"" + MatchMetaData.ADS.ToString() + "\":{\"A1\":\"test\",\"A14\":\"test\",\"A4\":\"test\",\"A10\":\"test\",\"A2\":\"test\"},\"" +
                               MatchMetaData.FIELD_TYPE.ToString()+ "\":\"" + this.fieldType +"\",\"" +
                               MatchMetaData.WEATHER_TYPE.ToString() + "\":\"" + this.weatherType + "\"}";

        // Depends on MatchController.instance, which is set in MatchController.Start.
        MatchController.instance.gameObject.GetComponent<ConnectionController>().createMatch(matchProperties, playerSettings, fieldSettings);
    }
}
