/*
 * Holds a match's settings: room id, each team's names, uniform and bot count, the player's team,
 * and limits that default to one goal and eight players.
 */
using UnityEngine;

public class MatchProperties {

	public string MATCH_ROOM_ID;
	public string LOCAL_TEAM_FULL_NAME;
	public string LOCAL_TEAM_SHORT_NAME;
	public string LOCAL_TEAM_UNIFORM;
	public int LOCAL_TEAM_BOTS;
	public string VISITING_TEAM_FULL_NAME;
	public string VISITING_TEAM_SHORT_NAME;
	public string VISITING_TEAM_UNIFORM;
	public int VISITING_TEAM_BOTS;
	public string PLAYER_TEAM;
	public string SCREEN_LOG;
	public string MATCH_PROPERTIES;
	public int MATCH_MAX_GOALS = 1;
	public int MATCH_PLAYERS_NUMBER = 8;

	public MatchProperties()
	{
	}
}
