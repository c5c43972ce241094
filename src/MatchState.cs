/*
 * Records a match's status, finish reason, scores and player records, and saves them as JSON in
 * PlayerPrefs under the MATCH_STATUS key. Both static methods overwrite that same key, so only the
 * latest state is kept. Scores are stored as text.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

[Serializable]
public class MatchState {

	public string STATUS;
	public string FINISH_REASON;
	public string LOCAL_TEAM_SCORE;
	public string VISITING_TEAM_SCORE;
	public PlayerRecord[] PLAYERS_DATA;
	
	public MatchState(string status, string reason, string localScore, string visitingScore, List<PlayerRecord> recordsList)
	{
		STATUS = status;
		FINISH_REASON = reason;
		LOCAL_TEAM_SCORE = localScore;
		VISITING_TEAM_SCORE = visitingScore; 
		// The list is copied into an array, so later changes to it do not reach the saved state.
		PLAYERS_DATA = recordsList.ToArray();
	}

	public static void setMatchStarted()
	{
		//create generic match state
		MatchState state = new MatchState (MatchStatus.MATCH_STARTED.ToString (), string.Empty, "0", "0", new List<PlayerRecord>());
		//create JSON
		string json = LitJson.JsonMapper.ToJson (state);
		//print JSON
		PreferencesController.log ("[MATCH STATUS]: " + json);
		//save to playerprefs
		PlayerPrefs.SetString (MatchMetaData.MATCH_STATUS.ToString (), json);
		// Save writes PlayerPrefs to storage now rather than waiting for the application to quit.
		PlayerPrefs.Save ();

	}

	public static void setMatchFinished(FinishReason reason, int localScore, int visitingScore, List<PlayerRecord> records)
	{
		//retrieve values and build match state
		MatchState state = new MatchState (MatchStatus.MATCH_FINISHED.ToString (), reason.ToString (), localScore.ToString (), visitingScore.ToString (), records);
		//create JSON
		string json = LitJson.JsonMapper.ToJson (state);
		//print JSON
		PreferencesController.log ("[MATCH STATUS]: " + json);
		//save to playerprefs
		PlayerPrefs.SetString (MatchMetaData.MATCH_STATUS.ToString (), json);
		PlayerPrefs.Save ();
	}
}
