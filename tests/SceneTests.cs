/*
 * Checks what the scene shows and stores around the match: the field's look and physics for each
 * field type, the weather effect, ads loaded from PNG files in the data folder, crowd audio, the
 * HUD as the image target is found or lost, the language, logging, names over remote players,
 * leaving through the exit window, and removing a player by name. The Field helper builds a Play
 * with one field and weather and runs one frame.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class SceneTests
{
	static Play Field(string fieldType, string weatherType = "WEATHER_SUNNY")
	{
		return new Play(field: Play.With(Play.Field, "FIELD_TYPE", fieldType, "WEATHER_TYPE", weatherType)).Do("frames 1");
	}

	/// <summary>
	/// The ad material is one shared resource, so its colour shows what the last field set.
	/// </summary>
	static Material AdMaterial() { return (Material)Resources.Load("ads/ad_top_material", typeof(Material)); }

	[Fact]
	public void FieldTypesSetTheirSurfaceAndBoards()
	{
		foreach (FieldType type in new[] { FieldType.FIELD_CLASSIC, FieldType.FIELD_STREET, FieldType.FIELD_SAND, FieldType.FIELD_ICE })
		{
			Play play = Field(type.ToString());
			// The surface texture is named after the lower-cased field type, for example FIELD_ICE
			// gives field_ice. Ice sets the velocity change rate to 0.99, while the other types
			// set 0.2.
			Assert.Equal(type.ToString().ToLower(), play.scene.field.GetComponent<MeshRenderer>().material.mainTexture.name);
			Assert.Equal(type == FieldType.FIELD_ICE ? 0.99f : 0.2f, play.controller.playerVelocityChangeRate);
			// Only sand puts a physics material on the field collider; the others leave it null.
			Assert.Equal(type == FieldType.FIELD_SAND ? "field_sand_material" : null, play.scene.field.GetComponent<BoxCollider>().material?.name);
			if (type == FieldType.FIELD_ICE) Assert.Equal(Color.blue, AdMaterial().color);
			if (type == FieldType.FIELD_CLASSIC) Assert.Equal(Color.white, AdMaterial().color);
		}

		Play pinball = Field("FIELD_PINBALL");
		Assert.Equal("pain", pinball.scene.field.GetComponent<MeshRenderer>().material.mainTexture.name);
		Assert.True(pinball.scene.bouncers.activeSelf);
		Assert.Equal(1, pinball.Find("AdsNorth").GetComponent<BoxCollider>().material.bounciness);
		// After 20 frames on the pinball field the ad colour is no longer black.
		pinball.Do("frames 20");
		Assert.NotEqual(Color.black, AdMaterial().color);
		// The ball bounces back off a board.
		pinball.ball.transform.position = new Vector3(0, 10, 300);
		pinball.ball.rigidbody.velocity = new Vector3(0, 0, 200);
		pinball.Do("frames 20");
		Assert.True(pinball.ball.rigidbody.velocity.z < -100);
	}

	[Fact]
	public void WeatherShowsItsEffect()
	{
		foreach (string weather in new[] { "WEATHER_SUNNY", "WEATHER_RAIN", "WEATHER_SNOW", "WEATHER_STORM" })
		{
			Play play = Field("FIELD_CLASSIC", weather);
			// The names of the active weather objects are joined, so sunny shows none and every
			// other weather shows only its own effect.
			string shown = string.Join(",", play.scene.weather.Where(w => w.activeSelf).Select(w => w.name));
			Assert.Equal(weather == "WEATHER_RAIN" ? "Rain" : weather == "WEATHER_SNOW" ? "Snow" : weather == "WEATHER_STORM" ? "Storm" : "", shown);
		}
	}

	[Fact]
	public void AdsComeFromPngFilesAndAreCached()
	{
		// Three ads: sponsor gets a valid 4x2 file, late has no file at the first load, and notes
		// holds text instead of an image.
		Play play = new Play(field: "{\"ADS\":{\"A1\":\"sponsor\",\"A2\":\"late\",\"A3\":\"notes\"},\"FIELD_TYPE\":\"FIELD_CLASSIC\",\"WEATHER_TYPE\":\"WEATHER_SUNNY\"}");
		Directory.CreateDirectory(Path.Combine(play.data, "ads"));
		File.WriteAllBytes(Path.Combine(play.data, "ads", "sponsor.png"), Png(4, 2));
		File.WriteAllText(Path.Combine(play.data, "ads", "notes.png"), "not a picture");
		play.Do("frames 1");
		AdsManager ads = play.scene.gameManager.GetComponent<AdsManager>();
		Texture sponsor = ads.adsObjList[0].GetComponent<MeshRenderer>().material.mainTexture;
		Assert.Equal(4, sponsor.width);
		Assert.Equal(2, sponsor.height);
		Assert.Null(ads.adsObjList[1].GetComponent<MeshRenderer>().material.mainTexture);
		// The text file still gives a texture, one pixel wide, while the missing file leaves no
		// texture.
		Assert.Equal(1, ads.adsObjList[2].GetComponent<MeshRenderer>().material.mainTexture.width);

		// sponsor.png is deleted before reinstalling, yet the first ad keeps the same texture
		// object, so it comes from a cache kept by name. late.png now exists and is loaded at 8
		// wide.
		File.Delete(Path.Combine(play.data, "ads", "sponsor.png"));
		File.WriteAllBytes(Path.Combine(play.data, "ads", "late.png"), Png(8, 8));
		ads.installAds(new FieldAds { A1 = "sponsor", A2 = "late" });
		Assert.Same(sponsor, ads.adsObjList[0].GetComponent<MeshRenderer>().material.mainTexture);
		Assert.Equal(8, ads.adsObjList[1].GetComponent<MeshRenderer>().material.mainTexture.width);
		// A set with only A2 reuses the cached sponsor texture there, and the first ad keeps what
		// it had.
		ads.installAds(new FieldAds { A2 = "sponsor" });
		Assert.Same(sponsor, ads.adsObjList[1].GetComponent<MeshRenderer>().material.mainTexture);
		Assert.Same(sponsor, ads.adsObjList[0].GetComponent<MeshRenderer>().material.mainTexture);
	}

	static byte[] Png(int width, int height)
	{
		byte[] png = { 137, 80, 78, 71, 13, 10, 26, 10, 0, 0, 0, 13, 73, 72, 68, 82, 0, 0, 0, 0, 0, 0, 0, 0, 8, 6, 0, 0, 0 };
		// The width and height go into the fixed header at indexes 19 and 23; the byte cast keeps
		// only the low eight bits, so sizes up to 255 fit.
		png[19] = (byte)width;
		png[23] = (byte)height;
		return png;
	}

	[Fact]
	public void CrowdLoopsChantsCheersGoalsAndFadesToTheFxSetting()
	{
		Play play = new Play().Do("frames 1");
		AudioController audio = play.scene.audio;
		// AUDIO_FX "true" gives a user volume of 1, and the crowd loop plays from the first frame.
		Assert.Equal(AudioFile.AUDIO_PEOPLE_LOOP.ToString(), audio.loopSource.clip.name);
		Assert.True(audio.loopSource.isPlaying && audio.loopSource.loop);
		Assert.Equal(1, audio.userVolumeLevel);
		play.Kickoff();
		Assert.True(play.Played(AudioFile.AUDIO_ARBITRO));
		// After kickoff the loop volume sits between 0.1 and 0.9, and a chant from library entries
		// 4 to 9 plays on the random source.
		Assert.InRange(audio.loopSource.volume, 0.1f, 0.9f);
		int chant = audio.audioLibrary.IndexOf(audio.randomSource.clip);
		Assert.InRange(chant, 4, 9);
		Assert.True(audio.isRandomPlaying());

		// AUDIO_FX "false" sets the user level and the static FX_VOLUME to 0; the next Play sets
		// that static back to 1. Even with the target found, the loop stays silent.
		Play silent = new Play(player: Play.With(Play.Player, "AUDIO_FX", "false")).Do("frames 1");
		Assert.Equal(0, silent.scene.audio.userVolumeLevel);
		Assert.Equal(0, PreferencesController.FX_VOLUME);
		silent.Do("target found", "frames 100");
		Assert.Equal(0, silent.scene.audio.loopSource.volume);
	}

	[Fact]
	public void TargetFoundAndLostShowTheHudHintAndSound()
	{
		Play play = new Play().Do("frames 1");
		TweenAlpha hint = play.scene.hint.GetComponent<TweenAlpha>();
		// Sixty frames after the target is found the HUD shows, the hint has faded to 0 and sound
		// is on.
		play.Do("target found", "frames 60");
		Assert.True(play.scene.ui.hud.activeSelf);
		Assert.True(play.scene.game.visibility);
		Assert.Equal(0, hint.value);
		Assert.Equal(1, play.scene.audio.userVolumeLevel);

		// 25 frames after losing it the HUD hides, the hint is pulsing between 0.3 and 0.7, and
		// sound goes to 0.
		play.Do("target lost", "frames 25");
		Assert.False(play.scene.ui.hud.activeSelf);
		Assert.False(play.scene.game.visibility);
		Assert.Equal(UITweener.Style.PingPong, hint.style);
		Assert.InRange(hint.value, 0.3f, 0.7f);
		Assert.Equal(0, play.scene.audio.userVolumeLevel);

		// The noar option builds no target objects and shows the HUD and field from the start.
		Play noAR = new Play("noar").Do("frames 1");
		Assert.True(noAR.scene.ui.hud.activeSelf);
		Assert.False(noAR.Find("TargetManager") != null || noAR.Find("ImageTarget") != null);
		Assert.True(noAR.scene.game.visibility);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void OnlyDetectedTrackedAndExtendedTrackedCountAsFound()
	{
		Play play = new Play().Do("frames 1");
		foreach (TrackableBehaviour.Status status in System.Enum.GetValues(typeof(TrackableBehaviour.Status)))
		{
			// Each update notifies the handlers at once. DETECTED, TRACKED and EXTENDED_TRACKED
			// are the last three enum values, so ">= DETECTED" picks exactly them.
			play.scene.target.OnTrackerUpdate(status);
			Assert.Equal(status >= TrackableBehaviour.Status.DETECTED, play.scene.game.visibility);
		}
	}

	[Fact]
	public void LanguageComesFromThePlayersSettings()
	{
		new Play(player: Play.With(Play.Player, "PLAYER_LANGUAGE", "fr")).Do("frames 1");
		Assert.Equal("fr", LanguageManager.Instance.LoadedLanguage);
		// LanguageManager.Instance outlives the scene, so an unknown language keeps the "fr"
		// loaded by the previous Play, while the default stays "en".
		new Play(player: Play.With(Play.Player, "PLAYER_LANGUAGE", "no-such-language")).Do("frames 1");
		Assert.Equal("fr", LanguageManager.Instance.LoadedLanguage);
		Assert.Equal("en", LanguageManager.Instance.defaultLanguage);
	}

	[Fact]
	public void ExitLeavesTheRoomAndSavesAbandonAndQuit()
	{
		// A confirm with no exit window open changes nothing, and the room is kept.
		Play play = new Play().Kickoff().Do("click confirm");
		Assert.True(PhotonNetwork.inRoom);
		play.Do("click exit");
		Assert.True(play.scene.ui.exitWindow.activeSelf);
		// Confirming in the exit window leaves and disconnects, saves an abandon and a QUIT
		// command, loads level 0 and destroys every object.
		play.Do("click confirm");
		Assert.False(PhotonNetwork.inRoom || PhotonNetwork.connected);
		Assert.Contains("\"STATUS\":\"MATCH_FINISHED\",\"FINISH_REASON\":\"ABANDON\"", play.Saved("MATCH_STATUS"));
		Assert.Equal("{\"COMMAND\":\"QUIT\"}", play.Saved("MATCH_COMMAND"));
		Assert.Equal(0, Application.loadedLevel);
		Assert.Empty(Engine.objects);
	}

	[Fact]
	public void ExitAfterTheEndKeepsItsResult()
	{
		Play play = new Play(match: Play.With(Play.Match, "MATCH_MAX_GOALS", 1)).Kickoff();
		play.GiveBall(play.me);
		play.BallInGoal(Team.TEAM_VISITING);
		// Exiting after the match has ended keeps the saved end-of-match result instead of writing
		// an abandon.
		play.Do("frames 210", "click exit", "click confirm");
		Assert.Contains("\"FINISH_REASON\":\"END_OF_MATCH\",\"LOCAL_TEAM_SCORE\":\"1\"", play.Saved("MATCH_STATUS"));
		Assert.Equal("{\"COMMAND\":\"QUIT\"}", play.Saved("MATCH_COMMAND"));
	}

	[Fact]
	public void LogGoesToTheScreenWhenAskedAndTheLogWindowShowsTheJson()
	{
		// SCREEN_LOG in the match settings turns on the on-screen log. The log window shows both
		// settings strings exactly as stored.
		Play play = new Play(match: Play.With(Play.Match, "SCREEN_LOG", "true")).Do("frames 1", "click log", "screen");
		Assert.Contains("\nlog [JSON] MatchPropertiesDump", play.output.ToString());
		Assert.Contains("  LogWindow: MATCH JSON \n" + Play.With(Play.Match, "SCREEN_LOG", "true") + " \n\n PLAYER JSON \n" + Play.Player, play.output.ToString());

		// With the screen log off, log writes nothing to the NGUIDebug lines.
		PreferencesController.onScreenLog = false;
		int lines = NGUIDebug.lines.Count;
		PreferencesController.log("console only");
		Assert.Equal(lines, NGUIDebug.lines.Count);
	}

	[Fact]
	public void LogPreferencesDefaultAndPersist()
	{
		// A new Play only prepares the data; the console log defaults to on and the screen log to
		// off.
		new Play();
		Assert.True(PreferencesController.getConsoleLog());
		Assert.False(PreferencesController.getScreenLog());
		PreferencesController.setScreenLog(true);
		PreferencesController.setConsoleLog(false);
		Assert.True(PreferencesController.getScreenLog());
		Assert.False(PreferencesController.getConsoleLog());
		// The flag is stored as bool.ToString text, so true reads "True".
		Assert.Equal("True", PlayerPrefs.GetString("PREFERENCE_SCREEN_LOG"));
	}

	[Fact]
	public void NamesShowOverOtherClientsPlayersCutToTenLetters()
	{
		// Names of other clients' players are drawn cut to ten letters, so Bartholomew_X shows as
		// Bartholome; the local player's own name is not drawn.
		Play play = new Play().Do("frames 1", "join Bartholomew_X TEAM_VISITING").Kickoff().Do("frames 1", "screen");
		string screen = play.output.ToString();
		Assert.Contains("gui Bartholome at", screen);
		Assert.DoesNotContain("gui Ana", screen);
	}

	[Fact]
	public void ExcludingAPlayerTriesTheLocalTeamFirst()
	{
		// Sam is on both teams: the first exclusion removes the local one, the second the visiting
		// one, and a third finds no Sam and returns false.
		Play play = new Play().Do("frames 1", "join Sam TEAM_LOCAL", "join Sam TEAM_VISITING");
		Assert.True(play.match.excludePlayerFromMatch("Sam"));
		Assert.Single(play.match.localTeam.players);
		Assert.Single(play.match.visitingTeam.players);
		Assert.True(play.match.excludePlayerFromMatch("Sam"));
		Assert.Empty(play.match.visitingTeam.players);
		Assert.False(play.match.excludePlayerFromMatch("Sam"));
	}
}
