/*
 * Checks how a match gets its settings before play. They come from the match creator screen,
 * driven by select, type and click commands, or from the JSON stored in PlayerPrefs.txt, or from
 * fixed practice values when the dummy option is on. The tests also cover the network room: which
 * team each player joins, the per-player records, and how the status moves from idle to the
 * kickoff notice once the set player count is reached, then on to play.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MatchSetupTests
{
	[Fact]
	public void MatchCreatorStartsTheChosenMatch()
	{
		// Equipo2 picks the visiting team, Arena the sand field and Nieve the weather whose effect
		// is weather[1]; the name Ana replaces the default the creator fills in.
		Play play = new Play("creator").Do("frames 1", "select team Equipo2", "select field Arena", "select weather Nieve", "type Ana", "click start");
		play.Kickoff();
		Assert.Equal(MatchStatus.MATCH_PLAYING, play.match.status);
		Assert.Equal(FieldType.FIELD_SAND, play.scene.game.fieldManager.fieldType);
		Assert.True(play.scene.weather[1].activeSelf);
		Assert.Equal("Ana", play.controller.playerName);
		Assert.Same(play.match.visitingTeam, play.controller.team);
		// Once the match starts the creator hides itself, and no engine error may be logged on the
		// way.
		Assert.False(play.scene.creator.gameObject.activeSelf);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void CreatorChoicesAndWhatBlocksTheStart()
	{
		// Choosing a team fills the name box with a default name, which the next assertion checks.
		Play play = new Play("creator").Do("frames 1", "select team Equipo1");
		Assert.Equal("Jugador_1", play.scene.creator.playerNameInput.text);
		// Unknown names leave the choice as it was: Nowhere keeps the ice field, and LLuvia
		// differs in case, so only Lluvia sets rain.
		play.Do("select field Hielo", "select field Nowhere", "select weather LLuvia", "select weather Lluvia");
		Assert.Equal(FieldType.FIELD_ICE.ToString(), play.scene.creator.fieldType);
		Assert.Equal(WeatherType.WEATHER_RAIN.ToString(), play.scene.creator.weatherType);

		// An empty name keeps the creator open and creates no ball.
		play.Do("type", "click start", "frames 1");
		Assert.True(play.scene.creator.gameObject.activeSelf);
		Assert.Null(play.ball);
		// A team name that is cleared blocks the start even when a name is typed.
		play.Do("select team", "type Ana", "click start", "frames 1");
		Assert.Null(play.ball);
		// An unknown team name still starts the match, and the player ends up on the local team.
		play.Do("select team Other", "type Ana", "click start", "frames 1");
		Assert.Same(play.match.localTeam, play.controller.team);
	}

	[Fact]
	public void StoredSettingsStartTheMatchAndTheMatchKeyIsConsumed()
	{
		Play play = new Play().Do("frames 1");
		Assert.Equal("LOC", play.match.localTeam.shortName);
		Assert.Equal("Visitors", play.match.visitingTeam.name);
		// The uniform U02 named in the stored settings gives a texture only one pixel wide.
		Assert.Equal(1, play.match.visitingTeam.uniformTexture.width);
		Assert.Equal("Ana", play.controller.playerName);
		// Reading the match settings removes MATCH_PROPERTIES from the file, while
		// PLAYER_PROPERTIES stays as written.
		Assert.Null(play.Saved("MATCH_PROPERTIES"));
		Assert.Equal(Play.Player, play.Saved("PLAYER_PROPERTIES"));
	}

	[Fact]
	public void PracticeMatchIgnoresTheStoredSettings()
	{
		// With dummy the practice values replace the stored LOC team and player Ana, and the
		// visiting team holds one bot.
		Play play = new Play("dummy").Do("frames 1");
		Assert.Equal("VEN", play.match.localTeam.shortName);
		Assert.Equal("TestPlayer", play.controller.playerName);
		Assert.Single(play.match.visitingTeam.players);
		Assert.Equal(PlayerType.TYPE_BOT, play.match.visitingTeam.players[0].GetComponent<PlayerController>().type);
	}

	[Fact]
	public void MissingFieldTypeAndWeatherFallBackToClassicAndSunny()
	{
		// The field JSON has no FIELD_TYPE or WEATHER_TYPE. With the default one-player match the
		// single local player fills the room, so one frame already reaches the kickoff notice.
		Play play = new Play(field: "{\"ADS\":{}}").Do("frames 1");
		Assert.Equal(FieldType.FIELD_CLASSIC, play.scene.game.fieldManager.fieldType);
		Assert.Equal(WeatherType.WEATHER_SUNNY, play.scene.gameManager.GetComponent<WeatherController>().weather);
		Assert.Equal(MatchStatus.MATCH_KICKOFF_NOTICE, play.match.status);
	}

	[Theory]
	[InlineData("")]
	[InlineData("offline")]
	public void NetworkMatchSetsUpTheRoomBallPlayersAndBots(string options)
	{
		// Four players with one bot per team: the local team holds this player and a bot (2), the
		// visiting team one bot, and the three records leave the room one short, so it stays idle.
		string match = Play.With(Play.Match, "MATCH_PLAYERS_NUMBER", 4, "LOCAL_TEAM_BOTS", 1, "VISITING_TEAM_BOTS", 1);
		Play play = new Play(options, match).Do("frames 1");
		Assert.True(PhotonNetwork.inRoom);
		// Offline mode still enters a room but never connects, so the same setup runs with and
		// without a connection.
		Assert.Equal(options == "offline", PhotonNetwork.offlineMode);
		Assert.Equal(options != "offline", PhotonNetwork.connected);
		Assert.Equal("Ball", play.ball.tag);
		Assert.Equal(2, play.match.localTeam.players.Count);
		Assert.Single(play.match.visitingTeam.players);
		Assert.Equal(3, play.match.playersRecords.Count);
		foreach (GameObject player in play.match.localTeam.players.Concat(play.match.visitingTeam.players))
		{
			PlayerController controller = player.GetComponent<PlayerController>();
			Assert.Equal(controller.initialPosition.position, player.transform.position);
			Assert.Contains(play.match.playersRecords, r => r.name == controller.playerName && r.team == controller.team.team.ToString());
		}
		Assert.Equal(MatchStatus.MATCH_IDLE, play.match.status);

		// Bea is the fourth player, which is what moves the status to the kickoff notice; she
		// belongs to another client, so her view is not mine.
		play.Do("join Bea TEAM_VISITING", "frames 1");
		Assert.Equal(2, play.match.visitingTeam.players.Count);
		Assert.False(play.PlayerNamed("Bea").GetComponent<PhotonView>().isMine);
		Assert.Equal(MatchStatus.MATCH_KICKOFF_NOTICE, play.match.status);
		play.Do("leave Bea", "frames 1");
		Assert.Single(play.match.visitingTeam.players);
	}

	[Fact]
	public void KickoffNoticeLeadsToPlayAndTheStartIsSaved()
	{
		// Two players with only one present: five frames pass and the match still waits in idle.
		Play play = new Play(match: Play.With(Play.Match, "MATCH_PLAYERS_NUMBER", 2)).Do("frames 5");
		Assert.Equal(MatchStatus.MATCH_IDLE, play.match.status);
		play.Do("join Bea TEAM_VISITING", "frames 1", "screen");
		Assert.Equal(MatchStatus.MATCH_KICKOFF_NOTICE, play.match.status);
		Assert.Contains("panel KickoffNotice", play.output.ToString());
		// MATCH_STATUS is saved as started as soon as the notice shows, before play begins.
		Assert.Contains("\"STATUS\":\"MATCH_STARTED\"", play.Saved("MATCH_STATUS"));
		// 150 frames after the notice are enough to reach play, and the kickoff notification is
		// hidden again.
		play.Do("frames 150");
		Assert.Equal(MatchStatus.MATCH_PLAYING, play.match.status);
		Assert.Equal(PlayerStatus.STATUS_PLAYING, play.controller.status);
		Assert.False(play.scene.ui.notifications[UIControl.NOTIFICATION_STATUS_KICKOFF].activeSelf);
	}
}
