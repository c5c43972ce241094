// Runs the first commit's code as the example joins it: a fresh scene, settings in PlayerPrefs.txt
// and the example's commands.
using System.IO;
using System.Linq;
using LitJson;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class Play
{
	/// <summary>
	/// Default settings: one player in room "room" on the local team, a three-goal limit and no
	/// bots; tests change single keys through With.
	/// </summary>
	public const string Match = "{\"MATCH_ROOM_ID\":\"room\",\"MATCH_PLAYERS_NUMBER\":1,\"MATCH_MAX_GOALS\":3,\"PLAYER_TEAM\":\"TEAM_LOCAL\","
		+ "\"LOCAL_TEAM_FULL_NAME\":\"Locals\",\"LOCAL_TEAM_SHORT_NAME\":\"LOC\",\"LOCAL_TEAM_UNIFORM\":\"U01\",\"LOCAL_TEAM_BOTS\":0,"
		+ "\"VISITING_TEAM_FULL_NAME\":\"Visitors\",\"VISITING_TEAM_SHORT_NAME\":\"VIS\",\"VISITING_TEAM_UNIFORM\":\"U02\",\"VISITING_TEAM_BOTS\":0}";
	public const string Player = "{\"PLAYER_ID\":\"P1\",\"PLAYER_NAME\":\"Ana\",\"AUDIO_FX\":\"true\",\"PLAYER_LANGUAGE\":\"es\"}";
	public const string Field = "{\"ADS\":{\"A1\":\"sponsor\"},\"FIELD_TYPE\":\"FIELD_CLASSIC\",\"WEATHER_TYPE\":\"WEATHER_SUNNY\"}";

	public readonly Scene scene;
	public readonly StringWriter output = new StringWriter();
	public readonly string data = Directory.CreateTempSubdirectory().FullName;
	readonly Commands commands;

	public Play(string options = "", string match = Match, string player = Player, string field = Field)
	{
		// Settings are written as KEY=json lines before the scene is built, so its first frames
		// read them; Saved reads this file back.
		File.WriteAllLines(Path.Combine(data, "PlayerPrefs.txt"), new[] { "MATCH_PROPERTIES=" + match, "PLAYER_PROPERTIES=" + player, "FIELD_PROPERTIES=" + field });
		// These statics outlive a scene, so each Play sets them again to keep one test's values
		// out of the next.
		PreferencesController.onScreenLog = false;
		PreferencesController.FX_VOLUME = 1;
		// Options are matched by substring, so one string can switch on several flags, and ""
		// switches them all off.
		scene = Scene.Build(new Options { creator = options.Contains("creator"), dummy = options.Contains("dummy"), offline = options.Contains("offline"), noAR = options.Contains("noar"), data = data });
		commands = new Commands(scene, output);
	}

	/// <summary>The settings with some keys set to other values.</summary>
	public static string With(string json, params object[] pairs)
	{
		// Pairs alternate key and value. An int stays a JSON number and any other value is cast to
		// string, so other types throw. Keys are replaced or added, for example With(Match,
		// "MATCH_MAX_GOALS", 1).
		JsonData settings = JsonMapper.ToObject(json);
		for (int i = 0; i < pairs.Length; i += 2)
			settings[(string)pairs[i]] = pairs[i + 1] is int ? new JsonData((int)pairs[i + 1]) : new JsonData((string)pairs[i + 1]);
		return settings.ToJson();
	}

	public Play Do(params string[] lines)
	{
		// Commands run in order and the same Play comes back, so calls chain.
		foreach (string line in lines) commands.Run(line);
		return this;
	}

	/// <summary>From the first frame through the kickoff notice.</summary>
	public Play Kickoff() { return Do("frames 160"); }

	public MatchController match { get { return scene.match; } }
	public GameObject me { get { return match.myPlayer; } }
	public PlayerController controller { get { return me.GetComponent<PlayerController>(); } }
	/// <summary>
	/// Looked up on each read, ball is null until the match creates it.
	/// </summary>
	public GameObject ball { get { return match.ballObject; } }
	public BallController ballController { get { return ball.GetComponent<BallController>(); } }
	public GameObject Find(string name) { return GameObject.Find(name); }
	public GameObject PlayerNamed(string name) { return Engine.objects.First(o => o.GetComponent<PlayerController>() != null && o.GetComponent<PlayerController>().playerName == name); }

	/// <summary>What PlayerPrefs.txt holds under that key.</summary>
	public string Saved(string key)
	{
		// Only a line starting with the key and '=' matches, so no longer key is picked; a missing
		// key gives null.
		string line = File.ReadAllLines(Path.Combine(data, "PlayerPrefs.txt")).FirstOrDefault(l => l.StartsWith(key + "="));
		return line == null ? null : line.Substring(key.Length + 1);
	}

	public void GiveBall(GameObject owner)
	{
		// The result of requestSetOwner is dropped, though a goalkeeper holding the ball makes it
		// refuse.
		if (owner == null) ballController.drop();
		else ballController.requestSetOwner(owner);
	}

	/// <summary>Puts the ball in a team's goal; the next frame's physics sees it there.</summary>
	public void BallInGoal(Team team)
	{
		// x -520 is the local goal and 520 the visiting one, so TEAM_VISITING scores for the local
		// team.
		ball.transform.position = new Vector3(team == Team.TEAM_LOCAL ? -520 : 520, 10, 30);
		Engine.Frame();
	}

	public bool Played(AudioFile file) { return scene.audio.loopSource.oneShots.Any(c => c.name == file.ToString()); }
}
