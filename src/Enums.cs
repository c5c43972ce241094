/*
 * Shared game enums: how to join a game, kinds of localized objects, match metadata keys, match,
 * weather and team values, and choices for what network synchronisation sends.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

internal enum JoinType {
		CreateGame, JoinGame, JoinRandomGame, JoinOrCreateOnDemand
}

public enum LocalizedObjectType {
		STRING,GAME_OBJECT,AUDIO,TEXTURE,INVALID
}

public enum MatchMetaData{
		PLAYER_PROPERTIES,
		MATCH_PROPERTIES,
		FIELD_PROPERTIES,
		MATCH_ROOM_ID,
		MATCH_FINISHED,
		MATCH_COMMAND,
		PRACTICE,
		MATCH_MAX_GOALS,
		MATCH_PLAYERS_NUMBER,
		LOCAL_TEAM_FULL_NAME,
		LOCAL_TEAM_SHORT_NAME,
		LOCAL_TEAM_UNIFORM,
		LOCAL_TEAM_BOTS,
		VISITING_TEAM_FULL_NAME,
		VISITING_TEAM_SHORT_NAME,
		VISITING_TEAM_UNIFORM,
		VISITING_TEAM_BOTS,
		PLAYER_TEAM,
		PLAYER_ID,
		PLAYER_NAME,
		PLAYER_LANGUAGE,
		AUDIO_FX,
		MATCH_STATUS,
		FIELD_TYPE,
		WEATHER_TYPE,
		SCREEN_LOG,
		ADS
}
;
/// <summary>
/// PlayerController reads MATCH_PLAYING both to gate player input and to decide which client
/// controls each player.
/// </summary>
public enum MatchStatus {
	MATCH_IDLE, MATCH_PLAYING,MATCH_GOAL,MATCH_OWNGOAL,MATCH_WAITING_FOR_KICKOFF,MATCH_KICKOFF, MATCH_KICKOFF_NOTICE, MATCH_END,MATCH_WAITING_FOR_CLOSE, MATCH_PAUSED, MATCH_STARTED, MATCH_FINISHED
};

/// <summary>
/// Declared with byte as its underlying type, so member values must stay within 0 to 255.
/// </summary>
public enum MatchmakingMode : byte
{
        FillRoom = 0,

    SerialMatching = 1,

    RandomMatching = 2
}
/// <summary>
/// Selects which parts of a rigidbody or transform are synchronised; All covers every listed part.
/// </summary>
public enum OnSerializeRigidBody {
		OnlyVelocity = 0,
		OnlyAngularVelocity =1 ,
		All = 2
}

public enum OnSerializeTransform {
		OnlyPosition = 0,
		OnlyRotation = 1,
		OnlyScale = 2,
		PositionAndRotation = 3,
		All = 4
}

public enum Preferences {
		PREFERENCE_CONSOLE_LOG, PREFERENCE_SCREEN_LOG
}
;
public enum Team {
		TEAM_LOCAL, TEAM_VISITING
}
;
public enum ViewSynchronization { Off, ReliableDeltaCompressed, Unreliable, UnreliableOnChange }
;
public enum WeatherType
{
	WEATHER_SUNNY, WEATHER_RAIN, WEATHER_STORM, WEATHER_SNOW

}
