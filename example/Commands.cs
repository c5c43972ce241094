// The host's side of a run: each command line does what a person, the camera or another client
// would do, then the frames go on.
using System;
using System.IO;
using System.Linq;
using UnityEngine;

public class Commands
{
	readonly Scene scene;
	readonly TextWriter output;

	public Commands(Scene scene, TextWriter output)
	{
		this.scene = scene;
		this.output = output;
	}

	public void Run(string line)
	{
		// Trims, then splits on single spaces, so word[0] is the command and each command reads
		// its arguments by index. The line must carry as many words as that command uses, and a
		// double space yields an empty word.
		string[] word = line.Trim().Split(' ');
		// Joins everything from the third word on with single spaces: "select team Equipo 2" gives
		// "Equipo 2". A line of two words or fewer gives "".
		string rest = word.Length > 2 ? string.Join(" ", word.Skip(2)) : "";
		switch (word[0])
		{
			case "frames":
				// Counts down from the given number, so "frames 3" runs three engine frames, and
				// "frames 0" or a negative count runs none.
				for (int i = int.Parse(word[1]); i > 0; i--) Engine.Frame();
				break;
			case "axis":
				// Parses with the invariant culture, so "0.5" reads the same on any locale. The
				// value is stored under the axis name for Input to return.
				Input.axes[word[1]] = float.Parse(word[2], System.Globalization.CultureInfo.InvariantCulture);
				break;
			case "key":
				// The name must match a KeyCode member as written. Any state word other than
				// "down" releases the key.
				Input.SetKey((KeyCode)Enum.Parse(typeof(KeyCode), word[1]), word[2] == "down");
				break;
			case "stick":
				// The press always comes first, and UIJoystick's OnPress zeroes both the
				// accumulated drag and the position. So "stick off" sends only a press of false
				// and leaves the stick at rest.
				scene.joystick.gameObject.SendMessage("OnPress", word[1] != "off");
				// The two numbers are a pixel drag from the press. With the joystick's radius of
				// 100, "stick 50 -200" gives position (0.5, -1) after each axis is clamped.
				if (word[1] != "off") scene.joystick.gameObject.SendMessage("OnDrag", new Vector2(float.Parse(word[1]), float.Parse(word[2])));
				break;
			case "select":
				// "team" and "field" pick their lists, and any other word picks the weather list.
				// Setting value runs the list's onChange, which calls the creator's selector
				// method.
				UIPopupList list = word[1] == "team" ? scene.creator.teamList : word[1] == "field" ? scene.creator.fieldList : scene.creator.weatherList;
				list.value = rest;
				break;
			case "type":
				// Takes every word after the command, so a name may contain single spaces.
				scene.creator.playerNameInput.text = string.Join(" ", word.Skip(1));
				break;
			case "click":
				Click(word[1]);
				break;
			case "target":
				// "found" reports the image target as tracked; any other word reports it as not
				// found.
				scene.target.OnTrackerUpdate(word[1] == "found" ? TrackableBehaviour.Status.TRACKED : TrackableBehaviour.Status.NOT_FOUND);
				break;
			case "join":
				// The team word must be a Team member name, such as TEAM_LOCAL.
				Team team = (Team)Enum.Parse(typeof(Team), word[2]);
				TeamManager manager = MatchController.getTeam(team);
				// Uses the team's first remaining kickoff position, or the origin once none are
				// left.
				Vector3 position = manager.availablePositions.Count > 0 ? manager.availablePositions[0].position : Vector3.zero;
				// The name serves as both player name and ID. This adds the client, broadcasts
				// OnPhotonPlayerConnected and spawns a Player owned by that client, so its view is
				// not isMine.
				PhotonNetwork.OtherClientJoins(word[1], "Player", position, MatchController.getPlayerData(team, PlayerType.TYPE_CONTROLLED, word[1], word[1]));
				break;
			case "leave":
				// An unknown name does nothing. A known one broadcasts the disconnect, then
				// destroys every object whose view that client owns.
				PhotonNetwork.OtherClientLeaves(word[1]);
				break;
			case "screen":
				Screen();
				break;
			default:
				// Reports the line and returns, so the remaining commands still run.
				output.WriteLine("unknown command: " + line);
				break;
		}
	}

	/// <summary>A button works only while it shows, as its NGUI onClick calls its script's method.</summary>
	void Click(string button)
	{
		// Each test needs both the name and an active button, so a hidden button or an unknown
		// name does nothing. EventDelegate finds methods by name, private ones included, which is
		// how the private onExitConfirm is reached.
		if (button == "start" && scene.startButton.activeInHierarchy) new EventDelegate(scene.creator, "onStartMatchButton").Execute();
		if (button == "exit" && scene.exitButton.activeInHierarchy) new EventDelegate(scene.game, "requestExitGame").Execute();
		if (button == "confirm" && scene.confirmButton.activeInHierarchy) new EventDelegate(scene.ui, "onExitConfirm").Execute();
		if (button == "log" && scene.logButton.activeInHierarchy) new EventDelegate(scene.preferences, "updateLogWindow").Execute();
	}

	/// <summary>The panels that show, the text of their labels, the hint's alpha, the GUI labels and the on-screen log.</summary>
	void Screen()
	{
		// A panel is an active object whose direct parent is named "UI Root". Deeper objects show
		// up only through their panel's components.
		foreach (GameObject panel in Engine.objects.Where(o => o.activeInHierarchy && o.transform.parent != null && o.transform.parent.gameObject.name == "UI Root"))
		{
			output.WriteLine("panel " + panel.name);
			// Prints each popup's current value followed by all of its items.
			foreach (UIPopupList list in panel.GetComponentsInChildren<UIPopupList>()) output.WriteLine("  " + list.name + ": " + list.value + " of " + string.Join(", ", list.items));
			foreach (UILabel label in panel.GetComponentsInChildren<UILabel>()) output.WriteLine("  " + label.name + ": " + label.text);
			TweenAlpha tween = panel.GetComponent<TweenAlpha>();
			// Only panels with a TweenAlpha print an alpha, such as PatternHint, formatted to two
			// decimals.
			if (tween != null) output.WriteLine("  alpha " + tween.value.ToString("0.00"));
		}
		foreach (string label in GUI.labels) output.WriteLine("gui " + label);
		foreach (string line in NGUIDebug.lines) output.WriteLine("log " + line);
	}
}
