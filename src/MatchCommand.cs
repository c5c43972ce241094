/*
 * Serialises a command name as JSON with one COMMAND field and stores it in PlayerPrefs under the
 * MATCH_COMMAND key, saving at once; GameController sends QUIT this way on exit.
 */
using UnityEngine;

public class CommandProperties {
	public string COMMAND;
	
	public CommandProperties(string commandName) {
		COMMAND			= commandName;
	}
}
public class MatchCommand : MonoBehaviour {
	
	public static string COMMAND_QUIT			= "QUIT";
	
	
	public static void sendCommand(string commandName) {
		string json		= LitJson.JsonMapper.ToJson(new CommandProperties(commandName));
		PlayerPrefs.SetString(	MatchMetaData.MATCH_COMMAND.ToString(), json);
		PlayerPrefs.Save();
		PreferencesController.log("[COMMAND] Sended: " + json);
	}
}
