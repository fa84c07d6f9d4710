// The example host: plays the part of the Unity engine, NGUI and EasyTouch for the game's scripts,
// on the stand-ins of stubs/. It builds each level's scene in code, runs the frames and hands the
// scripts the commands typed on standard input, one a line, answering each with a status line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Program {

	/// <summary>
	/// Holds every game object that has been sent Start. An object gets Start on the first frame it
	/// is found active. Objects built later, or shown later, get it on their first active frame.
	/// </summary>
	static readonly HashSet<GameObject> started = new HashSet<GameObject>();
	/// <summary>
	/// Filled by BuildMenu and read by Status while level 0 is loaded. Indices follow the names
	/// array in BuildMenu, with 0 for MainPanel.
	/// </summary>
	static Transform[] panels;
	static BikeSelecter selecter;
	/// <summary>
	/// Set by BuildTrack and cleared by BuildMenu, so in the menu the bike, rpm, place and bump
	/// commands answer with an error line.
	/// </summary>
	static BikeControl player, rival;
	static Camera chaseCamera;
	static UILabel speedLabel;
	static EasyJoystick joystick;

	static void Main() {
		// Number parses with the invariant culture itself. This line also makes the ToString("f1")
		// numbers in status lines use a dot, whatever the machine's culture.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		// Must be set before LoadLevel, which calls it to build the scene.
		Application.levelBuilder = Build;
		Application.LoadLevel(0);
		// One frame before the first status line, so the menu's scripts have had Start and one
		// Update.
		Frame();
		Console.WriteLine(Status());
		string line;
		// Ends at the end of input, or once Application.Quit has set quitting.
		while (!Application.quitting && (line = Console.ReadLine()) != null) {
			// RemoveEmptyEntries lets words be split by any number of spaces. A blank line gives
			// no words and is skipped without an echo.
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) continue;
			Console.WriteLine("> " + line.Trim());
			string answer;
			// Word throws FormatException when a word is missing, and float.Parse throws it on a
			// bad number. Only that exception becomes the mistyped answer; any other ends the run.
			try {
				answer = Command(words);
			} catch (FormatException) {
				answer = "mistyped command: " + line.Trim();
			}
			Console.WriteLine(answer);
		}
	}

	/// <summary>
	/// One frame: Start once, FixedUpdate while time runs, then Update and LateUpdate. A touch on a
	/// button or a key is handled in a frame of its own, so what it shows has started by the next.
	/// </summary>
	static void Frame() {
		// Scaled by timeScale, so while it is 0 time stands still. At timeScale 1 each frame is
		// 0.02, which makes 50 frames a second.
		Time.deltaTime = 0.02f * Time.timeScale;
		Time.time += Time.deltaTime;
		// FindObjectsOfType returns an array taken before the loop, so objects made during these
		// Start calls get theirs next frame.
		foreach (GameObject g in Object.FindObjectsOfType<GameObject>()) {
			if (started.Add(g)) g.SendMessage("Start");
		}
		foreach (string message in new[] { "FixedUpdate", "Update", "LateUpdate" }) {
			// FixedUpdate is skipped while time is stopped, but Update and LateUpdate still run.
			if (message == "FixedUpdate" && Time.timeScale <= 0) continue;
			// Asked again for each message, so an object shown or hidden by an earlier message of
			// this frame takes part in the later ones.
			foreach (GameObject g in Object.FindObjectsOfType<GameObject>()) {
				if (g.activeInHierarchy) g.SendMessage(message);
			}
		}
		// Cleared at the end of the frame, so GetKeyDown sees a key only in the frame run by the
		// key command.
		Input.keysDown.Clear();
	}

	/// <summary>
	/// A command that changes state answers with Status, and an error returns early with its own
	/// line. The button, hold, release, stick, tilt, rpm, place, bump and dismiss commands run no
	/// frame, so their effect shows after "frames n".
	/// </summary>
	static string Command(string[] w) {
		switch (w[0]) {
		case "press":
			// Matched by the tipo enum name among active buttons only, so a button on a hidden
			// panel is not found.
			ButtonGUI button = Object.FindObjectsOfType<ButtonGUI>().FirstOrDefault(b => b.tipo.ToString() == Word(w, 1));
			if (button == null) return "no active button " + w[1];
			// Down and up in one go, then one frame for what the press shows to start.
			button.gameObject.SendMessage("OnPress", true);
			button.gameObject.SendMessage("OnPress", false);
			Frame();
			break;
		case "click":
			ToMoreGames widget = Object.FindObjectsOfType<ToMoreGames>().FirstOrDefault(m => m.game.ToString() == Word(w, 1));
			if (widget == null) return "no active game " + w[1];
			widget.gameObject.SendMessage("OnClick");
			Frame();
			break;
		case "key":
			if (Word(w, 1) != "escape") return "no key " + w[1];
			Input.keysDown.Add(KeyCode.Escape);
			Frame();
			break;
		case "button":
			// The first test goes through Word so a missing name raises FormatException. The names
			// are those Input.GetButton is asked for.
			if (Word(w, 1) != "Acelerate" && w[1] != "Brake") return "no button " + w[1];
			if (Word(w, 2) != "on" && w[2] != "off") return "on or off, not " + w[2];
			// buttonsHeld is a set, so "on" twice holds the button once. It stays held across
			// frames until "off".
			if (w[2] == "on") Input.buttonsHeld.Add(w[1]); else Input.buttonsHeld.Remove(w[1]);
			break;
		case "hold":
		case "release":
			// Includes inactive objects, matched by object name, such as AcelerateButton from
			// BuildTrack.
			EasyButton easy = Resources.FindObjectsOfTypeAll<EasyButton>().FirstOrDefault(b => b.gameObject.name == Word(w, 1));
			if (easy == null) return "no on-screen button " + w[1];
			// Only the Press and None states are ever set here.
			easy.buttonState = w[0] == "hold" ? EasyButton.ButtonState.Press : EasyButton.ButtonState.None;
			break;
		case "stick":
			if (joystick == null) return "no joystick here";
			// Only the x axis is set; y is always 0.
			joystick.JoystickAxis = new Vector2(Number(w, 1), 0);
			break;
		case "tilt":
			Input.acceleration = new Vector3(Number(w, 1), 0, 0);
			break;
		case "rpm":
		case "place":
			// Word is read first so a missing name raises FormatException before w[1] is used.
			BikeControl bike = Word(w, 1) == "player" ? player : w[1] == "rival" ? rival : null;
			if (bike == null) return "no bike " + w[1];
			if (w[0] == "rpm") {
				// With rpm 600 and radius 0.3 the velocity is 2·π·0.3·600/60 ≈ 18.85 along the
				// bike's forward.
				bike.wheelColF.rpm = bike.wheelColR.rpm = Number(w, 2);
				// The bike rolls as fast as its wheels' rims, along its forward.
				bike.rigidbody.velocity = bike.transform.forward * (2 * Mathf.PI * bike.wheelColR.radius * bike.wheelColR.rpm / 60);
			} else {
				// Words are x, z, yaw and an optional height y; without a height the bike keeps
				// its y. For example, "place rival 0 -50 90" puts it at x 0, z -50, facing +x.
				bike.transform.position = new Vector3(Number(w, 2), w.Length > 5 ? Number(w, 5) : bike.transform.position.y, Number(w, 3));
				// Pitch and roll are reset to 0; only the yaw is kept.
				bike.transform.eulerAngles = new Vector3(0, Number(w, 4), 0);
			}
			break;
		case "bump":
			if (player == null) return "no bike here";
			// A collision whose one contact is the player's ColliderBox collider.
			Collision collision = new Collision { contacts = new[] { new ContactPoint { thisCollider = player.transform.Find("ColliderBox").GetComponent<Collider>() } } };
			player.gameObject.SendMessage("OnCollisionEnter", collision);
			break;
		case "dismiss":
			// Dismiss raises AdmobAdAgent's event for any script listening.
			if (!AdmobAd.Instance().Dismiss()) return "no ad on screen";
			break;
		case "frames":
			// The count is truncated to an int. Zero or less runs no frames, and the loop stops
			// early once the application quits.
			for (int i = (int)Number(w, 1); i > 0 && !Application.quitting; i--) Frame();
			break;
		case "show":
			// Answers with the object's own line, not a status line.
			return Show(Word(w, 1));
		default:
			return "unknown command: " + w[0];
		}
		return Status();
	}

	static string Word(string[] w, int i) {
		if (i >= w.Length) throw new FormatException();
		return w[i];
	}

	static float Number(string[] w, int i) {
		return float.Parse(Word(w, i), CultureInfo.InvariantCulture);
	}

	static string OnOff(bool on) { return on ? "on" : "off"; }

	/// <summary>
	/// Maps 0..360 to -180..180, so 350 gives -10 and 180 stays 180.
	/// </summary>
	static float Signed(float angle) { return angle > 180 ? angle - 360 : angle; }

	static string Status() {
		string s = "level " + Application.loadedLevel + " audio " + (AudioListener.pause ? "paused" : "on");
		if (Application.loadedLevel == 0) {
			GameDATA d = GameDATA.getPtr();
			// Names of the active panels, in build order.
			s += " | panels " + string.Join(",", panels.Where(p => p.gameObject.activeSelf).Select(p => p.gameObject.name));
			s += " | track " + d.track + " bike " + d.bike + " pilot " + d.pilot + " level " + d.level + " modo " + d.modo;
			s += " | joystick " + OnOff(d.optionsJoysitck) + " vibration " + OnOff(d.optionsVibration) + " accelerometer " + OnOff(d.optionsAcelerometro) + " sound " + OnOff(d.optionsSound);
			// The turntable yaw is read from the bike's parent. Material names come from the first
			// Model child of the bike and of the pilot.
			s += " | turntable " + selecter.bike.parent.eulerAngles.y.ToString("f0") + " bike " + selecter.bike.GetChild(0).renderer.material.name + " pilot " + selecter.pilot.GetChild(0).renderer.material.name;
			return s;
		}
		// Expects the track's active GameControl object.
		GameControl control = GameObject.Find("GameControl").GetComponent<GameControl>();
		s += " | game " + control.gameState + " timeScale " + Time.timeScale;
		foreach (BikeControl b in new[] { player, rival }) {
			s += " | " + b.gameObject.name + " " + b.gameState + " " + b.bikeState + " yaw " + b.transform.eulerAngles.y.ToString("f1") + " roll " + Signed(b.transform.eulerAngles.z).ToString("f1") + " point " + b.currentPoint + " laps " + b.laps;
			s += " steer " + b.wheelColF.steerAngle.ToString("f1") + " torque " + b.wheelColR.motorTorque.ToString("f1") + " brake " + b.wheelColR.brakeTorque.ToString("f1");
		}
		// Lean is the local roll of the player's first child, the Model that Bike makes.
		s += " | pitch " + player.GetComponentInChildren<AudioSource>().pitch.ToString("f2") + " lean " + Signed(player.transform.GetChild(0).localEulerAngles.z).ToString("f1");
		return s + " speed " + speedLabel.text + " fov " + chaseCamera.fieldOfView.ToString("f1") + " camera " + chaseCamera.transform.eulerAngles.y.ToString("f1");
	}

	/// <summary>The object's active flag, its or its first child's label, its children's flags.</summary>
	static string Show(string name) {
		// OrderBy is stable and sorts false first, so an active object wins over an inactive one
		// of the same name.
		GameObject g = Resources.FindObjectsOfTypeAll<GameObject>().OrderBy(o => !o.activeInHierarchy).FirstOrDefault(o => o.name == name);
		if (g == null) return "no object " + name;
		// Track and option buttons keep their label on child 0.
		UILabel label = g.GetComponent<UILabel>() ?? (g.transform.childCount > 0 ? g.transform.GetChild(0).GetComponent<UILabel>() : null);
		string s = name + (g.activeSelf ? " active" : " inactive");
		if (label != null) s += " label \"" + label.text + "\" size " + label.fontSize;
		if (g.transform.childCount > 0) s += " children " + string.Join(",", g.transform.Cast<Transform>().Select(c => OnOff(c.gameObject.activeSelf)));
		return s;
	}

	/// <summary>
	/// Called by LoadLevel after the old scene's objects are removed.
	/// </summary>
	static void Build(int level) {
		if (level == 0) BuildMenu(); else BuildTrack();
	}

	/// <summary>
	/// The pose is local to the parent and carries yaw only.
	/// </summary>
	static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, float z = 0, float yaw = 0) {
		GameObject g = new GameObject(name);
		g.transform.parent = parent;
		g.transform.localPosition = new Vector3(x, y, z);
		g.transform.localEulerAngles = new Vector3(0, yaw, 0);
		return g;
	}

	static ButtonGUI Button(string name, Transform parent, ButtonGUI.ButtonType tipo) {
		ButtonGUI button = Make(name, parent).AddComponent<ButtonGUI>();
		button.tipo = tipo;
		return button;
	}

	/// <summary>Level 0: the six panels, their buttons, the bike turntable and the start ad.</summary>
	static void BuildMenu() {
		// Drops references into a track scene that has been unloaded.
		player = rival = null;
		joystick = null;
		// When the menu is loaded again, GameDATA's Awake destroys this new copy and the kept one
		// stays.
		new GameObject("gameDATA").AddComponent<GameDATA>();
		string[] names = { "MainPanel", "TrackPanel", "TrackPanel2", "BikePanel", "OptionsPanel", "MoreGamesPanel" };
		panels = names.Select(n => Make(n).transform).ToArray();
		Transform main = panels[0], bikes = panels[3], options = panels[4], more = panels[5];

		selecter = Make("BikeSelecter", bikes).AddComponent<BikeSelecter>();
		Transform turntable = Make("Turntable", selecter.transform).transform;
		selecter.bike = Make("Bike", turntable).transform;
		selecter.pilot = Make("Pilot", turntable).transform;
		// Four materials, blank1 to blank4; every model starts with the first.
		selecter.materials = Enumerable.Range(1, 4).Select(i => new Material("blank" + i)).ToArray();
		// The bike gets two Model children and the pilot one; Status reads child 0.
		foreach (Transform part in new[] { selecter.bike, selecter.bike, selecter.pilot }) {
			Make("Model", part).AddComponent<Renderer>().material = selecter.materials[0];
		}

		List<ButtonGUI> buttons = new List<ButtonGUI>();
		foreach (string tipo in new[] { "menuQuick", "menuChampion", "menuOptions", "menuMoreGames" }) {
			buttons.Add(Button(tipo, main, Enum.Parse<ButtonGUI.ButtonType>(tipo)));
		}
		// p 1 and 2 index TrackPanel and TrackPanel2.
		for (int p = 1; p <= 2; p++) {
			for (int i = 1; i <= 8; i++) {
				ButtonGUI track = Button("ButtonTrack" + i, panels[p], Enum.Parse<ButtonGUI.ButtonType>("trackSelect" + i));
				Make("Label", track.transform).AddComponent<UILabel>().text = "track " + i;
				Make("Image", track.transform);
				// Child 2: the lock of a quick track, the done mark of a championship track.
				Make(p == 1 ? "Lock" : "Mark", track.transform).SetActive(p == 1 && i > 1);
				buttons.Add(track);
				// The championship panel shows each track's leaderboard.
				if (p == 2) buttons.Add(Button("leader" + i, panels[p], Enum.Parse<ButtonGUI.ButtonType>("leader" + i)));
			}
			buttons.Add(Button("trackMenuBack", panels[p], ButtonGUI.ButtonType.trackMenuBack));
			buttons.Add(Button("trackMenuNext", panels[p], ButtonGUI.ButtonType.trackMenuNext));
		}
		foreach (string tipo in new[] { "bikeMenuBack", "bikeMenuPlay", "bikeMenuLeft", "bikeMenuRight", "bikeMenuLeft2", "bikeMenuRight2" }) {
			buttons.Add(Button(tipo, bikes, Enum.Parse<ButtonGUI.ButtonType>(tipo)));
		}
		string[] optionButtons = { "ButtonJoystick", "ButtonVibration", "ButtonAccelerometer", "ButtonSound" };
		string[] optionTipos = { "optionsMenuJoystick", "optionsMenuVibracion", "optionsMenuAcelerometro", "optionsMenuSonido" };
		for (int i = 0; i < 4; i++) {
			ButtonGUI option = Button(optionButtons[i], options, Enum.Parse<ButtonGUI.ButtonType>(optionTipos[i]));
			Make("Label", option.transform).AddComponent<UILabel>();
			buttons.Add(option);
		}
		buttons.Add(Button("optionsMenuBack", options, ButtonGUI.ButtonType.optionsMenuBack));
		foreach (string tipo in new[] { "gamesBoxing", "gamesDubstep", "gamesHero", "gamesHockey", "gamesRacing", "gamesTrial", "moreGamesBack" }) {
			buttons.Add(Button(tipo, more, Enum.Parse<ButtonGUI.ButtonType>(tipo)));
		}
		// One ToMoreGames object for each enum value, named after it, as the click command looks
		// them up.
		foreach (ToMoreGames.Games game in Enum.GetValues<ToMoreGames.Games>()) {
			Make(game.ToString(), more).AddComponent<ToMoreGames>().game = game;
		}
		// Every button gets the same panel references.
		foreach (ButtonGUI b in buttons) {
			b.menuMainPanel = main;
			b.menuSelectTrackPanel = panels[1];
			b.menuSelectTrackPanel2 = panels[2];
			b.menuSelectBikePanel = bikes;
			b.menuOptionsPanel = options;
			b.menuMoreGames = more;
			b.bikeSelecter = selecter.transform;
		}
		// Awake has already run inside AddComponent when start is set.
		new GameObject("Ads").AddComponent<showintersticial>().start = true;
		// Hidden after all buttons are built, each getting OnDisable; only MainPanel is left
		// showing.
		foreach (Transform panel in panels.Skip(1)) panel.gameObject.SetActive(false);
	}

	/// <summary>
	/// Levels 1 to 8 share one layout: a square road of width 10 round the origin, ridden with the
	/// yaw falling, walls on both sides, eight gates, the player and one rival behind gate 0.
	/// </summary>
	static void BuildTrack() {
		new GameObject("GameControl").AddComponent<GameControl>();
		Path path = new GameObject("Path").AddComponent<Path>();
		path.waypoints = new Transform[8];
		// Gates sit at the corners and midpoints of a square of side 100. Gate 0 at (0, -50) has
		// yaw 90 and faces +x; gate 2 at (50, 0) has yaw 0 and faces +z.
		float[] xs = { 0, 50, 50, 50, 0, -50, -50, -50 };
		float[] zs = { -50, -50, 0, 50, 50, 50, 0, -50 };
		for (int i = 0; i < 8; i++) {
			// Gate i faces along the road at yaw 90 - 45 i; its height i % 7 + 1 is a hint to rivals.
			Transform gate = Make("Waypoint" + i, path.transform, xs[i], i % 7 + 1, zs[i], 90 - 45 * i).transform;
			// Ends at local x ±5, so each gate spans the road's width of 10.
			Make("End0", gate, -5);
			Make("End1", gate, 5);
			path.waypoints[i] = gate;
		}
		// The stub numbers a layer name the first time it is asked for, so Track gets 1 here.
		int trackLayer = LayerMask.NameToLayer("Track");
		// The unit directions of the four sides: south, west, north, east. For i = 0 the outer
		// wall stands at z -55 with yaw 0, facing +z toward the middle.
		float[] sx = { 0, -1, 0, 1 };
		float[] sz = { -1, 0, 1, 0 };
		for (int i = 0; i < 4; i++) {
			// Outer walls at 55 face the middle, inner walls at 45 face out.
			Make("WallOut" + i, null, 55 * sx[i], 0, 55 * sz[i], 90 * i).AddComponent<Collider>().gameObject.layer = trackLayer;
			Make("WallIn" + i, null, 45 * sx[i], 0, 45 * sz[i], 90 * i + 180).AddComponent<Collider>().gameObject.layer = trackLayer;
		}
		// The player stands at (-5, 0, -50), and the rival 3 nearer the middle, both with yaw 90.
		player = Bike("player", false, -50);
		rival = Bike("rival", true, -47);

		// The camera is 3 behind the player and 1.5 up, facing the same way.
		GameObject cam = Make("Camera", null, -8, 1.5f, -50, 90);
		chaseCamera = cam.AddComponent<Camera>();
		cam.AddComponent<CameraControl>().bike = player.transform;

		// Named as the hold and release commands expect.
		foreach (string name in new[] { "AcelerateButton", "BrakeButton", "LeftButton", "RightButton" }) {
			Make(name).AddComponent<EasyButton>();
		}
		joystick = Make("joystick").AddComponent<EasyJoystick>();
		speedLabel = Make("speedLabel").AddComponent<UILabel>();

		ButtonGUI pause = Button("PauseButton", null, ButtonGUI.ButtonType.ingamePause);
		GameObject pausePanel = Make("PausePanel");
		pause.pausePanel = pausePanel.transform;
		ButtonGUI resume = Button("ResumeButton", pausePanel.transform, ButtonGUI.ButtonType.inpauseResume);
		resume.pausePanel = pausePanel.transform;
		resume.pauseButton = pause.transform;
		Button("ExitButton", pausePanel.transform, ButtonGUI.ButtonType.inpauseExit);
		Button("RetryButton", pausePanel.transform, ButtonGUI.ButtonType.ingameRetry);
		// Hidden before showintersticial is added, so that script gets Awake now but no Start
		// until the panel is shown.
		pausePanel.SetActive(false);
		pausePanel.AddComponent<showintersticial>();
	}

	/// <summary>A bike on the start straight, 5 behind gate 0, facing along the road.</summary>
	static BikeControl Bike(string name, bool ia, float z) {
		GameObject g = Make(name, null, -5, 0, z, 90);
		Make("Model", g.transform);
		Transform wheelF = Make("WheelModelF", g.transform, 0, 0.3f, 0.7f).transform;
		Transform wheelR = Make("WheelModelR", g.transform, 0, 0.3f, -0.7f).transform;
		WheelCollider colF = Make("WheelColF", g.transform, 0, 0.3f, 0.7f).AddComponent<WheelCollider>();
		WheelCollider colR = Make("WheelColR", g.transform, 0, 0.3f, -0.7f).AddComponent<WheelCollider>();
		// This radius is the one the rpm command uses to set the bike's velocity.
		colF.radius = colR.radius = 0.3f;
		GameObject box = Make("ColliderBox", g.transform);
		box.tag = "colliderBox";
		box.AddComponent<Collider>();
		g.AddComponent<Rigidbody>();
		g.AddComponent<AudioSource>();
		// Added after the rigidbody, audio source and children exist, so they are there when its
		// Awake runs inside AddComponent; its fields are set only after.
		BikeControl bike = g.AddComponent<BikeControl>();
		bike.IA = ia;
		bike.wheelModelF = wheelF;
		bike.wheelModelR = wheelR;
		bike.wheelColF = colF;
		bike.wheelColR = colR;
		return bike;
	}
}
