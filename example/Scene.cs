// The scene that Unity would load: the GameManager with its scripts, the pitch, the teams, the
// AR camera and target, the NGUI panels and the match creator, and the Player and Ball prefabs.
using System;
using System.Collections.Generic;
using System.Linq;
using RAIN.Action;
using RAIN.Core;
using UnityEngine;

/// <summary>
/// Filled from the command-line flags. data defaults to the working directory and becomes
/// Application.persistentDataPath.
/// </summary>
public class Options
{
	public bool creator, dummy, offline, noAR;
	public string data = System.IO.Directory.GetCurrentDirectory();
}

public class Scene
{
	public GameObject gameManager, field, bouncers, exitButton, confirmButton, startButton, logButton, hint;
	public GameController game;
	public MatchController match;
	public AudioController audio;
	public UIControl ui;
	public UIJoystick joystick;
	public MatchCreatorController creator;
	public TrackableBehaviour target;
	public PreferencesController preferences;
	/// <summary>
	/// Holds Rain, Snow and Storm in that order, all built inactive.
	/// </summary>
	public List<GameObject> weather = new List<GameObject>();
	/// <summary>
	/// CreateTeam fills this with the local team's five positions first, then the visiting team's
	/// five. CreatePlayer splits it with Take(5) and Skip(5), so that order must hold.
	/// </summary>
	public List<GameObject> shootPositions = new List<GameObject>();

	/// <summary>A fresh start of the application: nothing left from a run before.</summary>
	public static Scene Build(Options options)
	{
		// Clears the static state that outlives a scene, so a second Build in the same process
		// starts like the first.
		Engine.Unload();
		Engine.errors.Clear();
		NGUIDebug.lines.Clear();
		Input.axes.Clear();
		Time.time = 0;
		// Seeds the random generator with 1, so every run draws the same numbers.
		UnityEngine.Random.generator = new System.Random(1);
		// A chained assignment that sets all three flags to false.
		PhotonNetwork.offlineMode = PhotonNetwork.connected = PhotonNetwork.inRoom = false;
		PhotonNetwork.otherPlayers.Clear();
		// Set before Create, so scripts built there already see options.data.
		Application.persistentDataPath = options.data;
		Scene scene = new Scene();
		scene.Create(options);
		return scene;
	}

	/// <summary>
	/// With no parent the object is a root, and its local position is its world position. SetActive
	/// comes last, after the parent is set.
	/// </summary>
	static GameObject Child(GameObject parent, string name, float x = 0, float y = 0, float z = 0, bool active = true)
	{
		GameObject obj = new GameObject(name);
		if (parent != null) obj.transform.parent = parent.transform;
		obj.transform.localPosition = new Vector3(x, y, z);
		obj.SetActive(active);
		return obj;
	}

	static BoxCollider Box(GameObject obj, float x, float y, float z, bool trigger = false)
	{
		BoxCollider box = obj.AddComponent<BoxCollider>();
		box.size = new Vector3(x, y, z);
		box.isTrigger = trigger;
		return box;
	}

	static UILabel Label(GameObject parent, string name)
	{
		return Child(parent, name).AddComponent<UILabel>();
	}

	void Create(Options options)
	{
		// The pitch runs from x -500 (local goal) to 500 (visiting goal), z -300 to 300, its top at y 0.
		field = Child(null, "field");
		field.AddComponent<MeshRenderer>();
		// The box is 10 high with its centre at y -5, so its top lies at y 0.
		Box(field, 1000, 10, 600).center = new Vector3(0, -5, 0);
		GameObject[] boards = {
			Child(null, "AdsNorth", 0, 10, 330), Child(null, "AdsSouth", 0, 10, -330),
			Child(null, "AdsLocalNorth", -560, 10, 200), Child(null, "AdsLocalSouth", -560, 10, -200),
			Child(null, "AdsVisitingNorth", 560, 10, 200), Child(null, "AdsVisitingSouth", 560, 10, -200) };
		// The first two boards (north and south) span 1120 along x and 20 along z. The four end
		// boards are 20 along x and 200 along z.
		for (int i = 0; i < boards.Length; i++) Box(boards[i], i < 2 ? 1120 : 20, 20, i < 2 ? 20 : 200);
		// A1 to A14 go round the six boards by i % 6. A1 lands on AdsSouth, A6 on AdsNorth and A14
		// on AdsLocalNorth, so boards 1 and 2 carry three ads and the rest two.
		List<GameObject> ads = Enumerable.Range(1, 14).Select(i => Child(boards[i % boards.Length], "A" + i)).ToList();
		foreach (GameObject ad in ads) ad.AddComponent<MeshRenderer>();
		// Starts inactive. The two bouncers at z -150 and 150 share the pinball material, loaded
		// by its resource path.
		bouncers = Child(null, "PinballBouncers", active: false);
		foreach (int z in new[] { -150, 150 })
			Box(Child(bouncers, "Bouncer" + z, 0, 10, z), 20, 20, 20).material = (PhysicMaterial)Resources.Load("fields/field_pinball/field_pinball_material", typeof(PhysicMaterial));
		foreach (string name in new[] { "Rain", "Snow", "Storm" }) weather.Add(Child(null, name, active: false));

		// The AR camera looks down on the pitch; the image target carries it.
		GameObject camera = Child(null, "ARCamera", 0, 800, 0);
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		// Must run before the target manager is set up, because it sets hint, this.ui and
		// joystick, which the following lines hand out.
		GameObject ui = CreateUI();
		GameObject targetManager = Child(null, "TargetManager");
		ImageTargetManager manager = targetManager.AddComponent<ImageTargetManager>();
		manager.ARcamera = camera;
		manager.patternSprite = hint;
		// this.ui is the UIControl script, while the local ui is the UI Root object that
		// CreateMatchCreator and the log controls hang under.
		manager.uiControl = this.ui;
		GameObject imageTarget = Child(null, "ImageTarget");
		target = imageTarget.AddComponent<TrackableBehaviour>();
		target.TrackableName = "pitch";
		imageTarget.AddComponent<TrackableEventHandler>().manager = manager;

		// Built before the GameManager, so MatchController can be handed both teams.
		TeamManager local = CreateTeam(Team.TEAM_LOCAL, -1);
		TeamManager visiting = CreateTeam(Team.TEAM_VISITING, 1);

		gameManager = Child(null, "GameManager");
		// The first AudioSource becomes the loop source and the second the random source.
		AudioSource loop = gameManager.AddComponent<AudioSource>();
		AudioSource random = gameManager.AddComponent<AudioSource>();
		gameManager.AddComponent<PhotonView>();
		preferences = gameManager.AddComponent<PreferencesController>();
		// LogWindow and LogButton are active direct children of UI Root, so Screen lists them as
		// panels.
		preferences.logWindow = Label(ui, "LogWindow");
		logButton = Child(ui, "LogButton");
		game = gameManager.AddComponent<GameController>();
		game.offlineMode = options.offline;
		game.joystickController = joystick;
		game.uiController = this.ui;
		FieldManager fieldManager = gameManager.AddComponent<FieldManager>();
		fieldManager.fieldObject = field;
		fieldManager.adsNorth = boards[0]; fieldManager.adsSouth = boards[1];
		fieldManager.adsLocalNorth = boards[2]; fieldManager.adsLocalSouth = boards[3];
		fieldManager.adsVisitingNorth = boards[4]; fieldManager.adsVisitingSouth = boards[5];
		fieldManager.pinballBouncers = bouncers;
		fieldManager.playersVelocityChangeRate = 0.2f;
		gameManager.AddComponent<WeatherController>().weatherList = weather;
		audio = gameManager.AddComponent<AudioController>();
		audio.loopSource = loop;
		audio.randomSource = random;
		// Every AudioFile member gets a dictionary entry and a clip at the matching index, named
		// after the member. The silence clip lasts 8 seconds and every other clip 4.
		foreach (AudioFile file in Enum.GetValues(typeof(AudioFile)))
		{
			audio.audioDictionary.Add(file);
			audio.audioLibrary.Add(new AudioClip(file.ToString(), file == AudioFile.AUDIO_SILENCE_8_SECONDS ? 8 : 4));
		}
		gameManager.AddComponent<AdsManager>().adsObjList = ads;
		match = gameManager.AddComponent<MatchController>();
		match.localTeam = local;
		match.visitingTeam = visiting;
		match.centerOfField = Child(null, "center", 0, 3, 0);
		match.ballContainer = Child(null, "ballContainer", 0, 10, 0);
		gameManager.AddComponent<PhotonNetworkManager>();
		ConnectionController connection = gameManager.AddComponent<ConnectionController>();
		connection.connectionType = options.creator ? ConnectionType.CONNECTION_TYPE_MATCHCREATOR : ConnectionType.CONNECTION_TYPE_PLAYERPREF;
		connection.dummyMatch = options.dummy;
		connection.offline = options.offline;
		// Built under UI Root and inactive, with creator and startButton set as it is built.
		connection.matchCreatorWindow = CreateMatchCreator(ui);

		if (options.noAR)
		{
			// Added only with --noar. It gets the image target, the target manager and UIControl.
			noARCamera noAR = Child(null, "noARCamera").AddComponent<noARCamera>();
			noAR.pattern = imageTarget;
			noAR.targetManager = targetManager;
			noAR.uiControl = this.ui;
		}

		// Photon's Spawn calls these factories by name, so they must be registered before any
		// Instantiate. Each call builds a fresh object.
		Resources.prefabs["Player"] = CreatePlayer;
		Resources.prefabs["Ball"] = CreateBall;
	}

	/// <summary>Local attacks towards x 500 and defends at x -500 (side -1); visiting the other way.</summary>
	TeamManager CreateTeam(Team team, int side)
	{
		TeamManager manager = new TeamManager { team = team };
		// Local is at x -520 and visiting at 520. The 40-deep trigger covers x -540 to -500 for
		// local, just behind its end of the pitch.
		GameObject goal = Child(null, "Goal_" + team, side * 520, 10, 0);
		manager.goalMonitor = goal.AddComponent<GoalMonitor>();
		Box(goal, 40, 40, 120, true);
		manager.goalKeeperPosition = Child(null, "GoalKeeperHome_" + team, side * 480, 6, 0).transform;
		// Faces -side along x, so the local keeper faces +x, into the pitch.
		manager.goalKeeperPosition.rotation = Quaternion.LookRotation(new Vector3(-side, 0, 0));
		GameObject keeper = Child(null, "GoalKeeper_" + team, side * 480, 6, 0);
		keeper.tag = "GoalKeeper";
		keeper.transform.rotation = manager.goalKeeperPosition.rotation;
		Box(keeper, 10, 12, 10);
		Animation animation = keeper.AddComponent<Animation>();
		// Run, idle and defend idle loop. The dive, catch, rise and pass clips play once.
		foreach (string clip in new[] { GoalKeeperController.ANIMATION_RUN, GoalKeeperController.ANIMATION_IDLE, GoalKeeperController.ANIMATION_DEFEND_IDLE })
			animation.AddClip(clip, 1, true);
		foreach (string clip in new[] { GoalKeeperController.ANIMATION_DEFEND_JUMP_LEFT_LOW, GoalKeeperController.ANIMATION_CATCH_BALL, GoalKeeperController.ANIMATION_RISE_BALL, GoalKeeperController.ANIMATION_PASS_BALL })
			animation.AddClip(clip, 1, false);
		GoalKeeperController controller = keeper.AddComponent<GoalKeeperController>();
		controller.teamObj = manager;
		controller.initialPosition = manager.goalKeeperPosition;
		controller.rightHand = Child(keeper, "RightHand", 0, 4, 4).transform;
		manager.goalKeeper = keeper;
		// Local is at x -440 and z 40, in front of its goal. When triggered it asks the keeper for
		// a low dive to the left.
		GameObject sensor = Child(null, "GoalKeeperSensor_" + team, side * 440, 10, 40);
		Box(sensor, 20, 20, 40, true);
		GoalKeeperSensor dive = sensor.AddComponent<GoalKeeperSensor>();
		dive.goalKeeper = controller;
		dive.actionToPerform = GoalKeeperAction.GOALKEEPER_JUMP_LEFT_LOW;
		// Each pair is a distance along the team's own half and a z. For local the first position
		// is (-60, 0) and the last (-350, 0). Names count from 0.
		foreach (float[] p in new[] { new float[] { 60, 0 }, new float[] { 150, 100 }, new float[] { 150, -100 }, new float[] { 250, 150 }, new float[] { 250, -150 }, new float[] { 350, 0 } })
		{
			Transform position = Child(null, "Kickoff_" + team + "_" + manager.availablePositions.Count, side * p[0], 5.5f, p[1]).transform;
			position.rotation = Quaternion.LookRotation(new Vector3(-side, 0, 0));
			manager.availablePositions.Add(position);
		}
		// A team shoots from near the other team's goal.
		for (int i = 0; i < 5; i++) shootPositions.Add(Child(null, "ShootPosition_" + team + "_" + i, -side * 380, 5.5f, -160 + 80 * i));
		return manager;
	}

	GameObject CreateUI()
	{
		// Named "UI Root" because Screen finds panels by that parent name.
		GameObject root = Child(null, "UI Root");
		ui = root.AddComponent<UIControl>();
		ui.hud = Child(root, "HUD", active: false);
		joystick = Child(ui.hud, "Joystick").AddComponent<UIJoystick>();
		ui.scoreBoard = Child(root, "ScoreBoard", active: false);
		ui.scoreBoardLabel = Label(ui.scoreBoard, "ScoreBoardLabel");
		// Goal, own goal, kickoff: the order UIControl's notification constants index.
		ui.notifications = new[] { Child(root, "GoalNotice", active: false), Child(root, "OwnGoalNotice", active: false), Child(root, "KickoffNotice", active: false) };
		ui.scoreNotification = Child(root, "ScoreNotice", active: false);
		ui.scoreNotificationLabel = Label(ui.scoreNotification, "ScoreNoticeLabel");
		ui.endScreen = Child(root, "EndScreen", active: false);
		ui.endScreenLabel = Label(ui.endScreen, "EndScreenLabel");
		ui.exitWindow = Child(root, "ExitWindow", active: false);
		confirmButton = Child(ui.exitWindow, "ConfirmButton");
		ui.transition = Child(root, "Transition", active: false);
		exitButton = Child(root, "ExitButton");
		hint = Child(root, "PatternHint");
		// Alpha is from + (to - from) * factor = 1 - factor. It reads 1 at factor 0 and swings
		// toward 0 and back in ping-pong.
		TweenAlpha tween = hint.AddComponent<TweenAlpha>();
		tween.style = UITweener.Style.PingPong;
		tween.from = 1;
		tween.to = 0;
		return root;
	}

	GameObject CreateMatchCreator(GameObject ui)
	{
		GameObject window = Child(ui, "MatchCreator", active: false);
		creator = window.AddComponent<MatchCreatorController>();
		// creator is assigned first because Popup binds each list's onChange to it.
		creator.teamList = Popup(window, "TeamList", "onTeamSelectorEvent", "Equipo1", "Equipo2");
		creator.fieldList = Popup(window, "FieldList", "onFieldSelectorEvent", "Clasica", "Arena", "Pinball", "Hielo");
		creator.weatherList = Popup(window, "WeatherList", "onWeatherSelectorEvent", "Sol", "LLuvia", "Nieve", "Tormenta");
		creator.playerNameInput = Label(window, "PlayerName");
		startButton = Child(window, "StartButton");
		return window;
	}

	UIPopupList Popup(GameObject window, string name, string onChange, params string[] items)
	{
		UIPopupList popup = Child(window, name).AddComponent<UIPopupList>();
		popup.items.AddRange(items);
		// On each change, calls the creator's method of that name.
		popup.onChange.Add(new EventDelegate(creator, onChange));
		return popup;
	}

	GameObject CreatePlayer()
	{
		GameObject player = new GameObject("Player");
		player.tag = "Player";
		player.AddComponent<PhotonView>();
		Animation animation = player.AddComponent<Animation>();
		animation.AddClip(PlayerController.ANIMATION_RUN, 1, true);
		animation.AddClip(PlayerController.ANIMATION_IDLE, 1, true);
		animation.AddClip(PlayerController.ANIMATION_SHOOT, 0.5f, false);
		animation.AddClip(PlayerController.ANIMATION_PASS, 0.5f, false);
		CharacterController body = player.AddComponent<CharacterController>();
		body.radius = 5;
		body.height = 11;
		player.AddComponent<Rigidbody>().useGravity = false;
		player.AddComponent<ConfigurableJoint>();
		PlayerController controller = player.AddComponent<PlayerController>();
		controller.playerPassArrow = Child(player, "PassArrow", active: false).transform;
		controller.playerUniform = Child(player, "Uniform").AddComponent<SkinnedMeshRenderer>();
		controller.playerIndicator = Child(player, "Indicator");
		GameObject dribble = Child(player, "Dribble", 0, -2, 14);
		Box(dribble, 16, 14, 16, true);
		controller.playerDribble = dribble.AddComponent<NetworkPlayerDribble>();
		controller.playerDribble.playerObj = player;
		BotController bot = player.AddComponent<BotController>();
		// Both the bot controller and the rig start disabled, so a spawned player runs no AI until
		// something enables them.
		bot.enabled = false;
		bot.LocalShootPositions = shootPositions.Take(5).ToList();
		bot.VisitingShootPositions = shootPositions.Skip(5).ToList();
		AIRig rig = player.AddComponent<AIRig>();
		rig.enabled = false;
		rig.tree = BotTree();
		PlayerNameController label = player.AddComponent<PlayerNameController>();
		label.playerObj = player;
		label.labelTop = -40;
		return player;
	}

	/// <summary>
	/// The bot's behaviour tree, a RAIN asset in the game: the mode from the ball, then the ball or
	/// a shoot position as the target, then the move there.
	/// </summary>
	static Action<AI> BotTree()
	{
		// Each call makes its own three actions. The returned delegate reuses them every frame for
		// that one player.
		RAINAction ballUpdater = new BallUpdater(), searchShootPosition = new BotSearchShootPosition(), movement = new BotMovement();
		return ai =>
		{
			Run(ballUpdater, ai);
			// Read after BallUpdater has run. A missing or non-string item gives null, which
			// matches no mode and sets the target to "none".
			string mode = ai.WorkingMemory.GetItem<string>("BotMode");
			if (mode == BotMode.SEARCHING.ToString() || mode == BotMode.DEFENSIVE.ToString()) ai.WorkingMemory.SetItem("TargetName", "Ball");
			else if (mode == BotMode.OFFENSIVE.ToString()) Run(searchShootPosition, ai);
			else ai.WorkingMemory.SetItem("TargetName", "none");
			Run(movement, ai);
		};
	}

	/// <summary>
	/// Runs Start, Execute and Stop within one call and ignores the result. An action returning
	/// RUNNING therefore starts over on the next frame.
	/// </summary>
	static void Run(RAINAction action, AI ai)
	{
		action.Start(ai);
		action.Execute(ai);
		action.Stop(ai);
	}

	GameObject CreateBall()
	{
		GameObject ball = new GameObject("Ball");
		ball.tag = "Ball";
		ball.AddComponent<PhotonView>();
		ball.AddComponent<BallController>();
		ball.AddComponent<Rigidbody>();
		// The ball gets a 3-radius sphere and a Rigidbody, with DontGoThroughThings beside them
		// for BallController to turn off and on.
		ball.AddComponent<SphereCollider>().radius = 3;
		ball.AddComponent<DontGoThroughThings>();
		return ball;
	}
}
