/*
 * Drives the menu and in-game buttons: each instance carries a ButtonType in tipo, and OnPress
 * routes the release to one handler. Handlers switch panels by toggling GameObjects, edit shared
 * settings on GameDATA (reached both by Find("gameDATA") and GameDATA.getPtr()), load scenes, or
 * drive GameControl's pause state. GameDATA.modo is set when a mode is picked on the main menu,
 * and later decides which track panel the track, bike and back handlers use. Escape on the main
 * menu arms quitting, which happens when the interstitial ad is dismissed.
 */
using UnityEngine;

public class ButtonGUI : MonoBehaviour {
	public Transform pausePanel;
	public Transform pauseButton;
	public Transform menuMainPanel;
	public Transform menuSelectTrackPanel;
	public Transform menuSelectBikePanel;
	public Transform menuOptionsPanel;
	public Transform menuSelectTrackPanel2;
	public Transform menuMoreGames;
	public Transform bikeSelecter;
	/// <summary>
	/// Found only when a GameControl object exists at Start; pause and resume use it, so those
	/// button types need a scene that has one.
	/// </summary>
	GameControl gameControl;
	public ButtonType tipo;
	/// <summary>
	/// Set by Escape on the main menu so that the next interstitial dismissal quits the app.
	/// </summary>
	bool salir = false;

	void Start () {
		// Each instance adds its own handler to this static event; OnDestroy removes it.
		AdmobAdAgent.OnDismissScreenInterstitial += HandleOnDismissScreenInterstitial;
		if (GameObject.Find ("GameControl") != null) {
			gameControl = GameObject.Find ("GameControl").GetComponent<GameControl> ();
		}
	}

	void HandleOnDismissScreenInterstitial ()  {
		if (salir) {
			Application.Quit ();
		}
	}

	/// <summary>
	/// Without removal, the static event would keep a reference to this destroyed button and still
	/// call its handler after a level load.
	/// </summary>
	void OnDestroy () {
		AdmobAdAgent.OnDismissScreenInterstitial -= HandleOnDismissScreenInterstitial;
	}

	void Update() {	
		// Acts only in scene 0 while the main panel is shown; the null check lets buttons without
		// that panel assigned skip this.
		if (Input.GetKeyDown(KeyCode.Escape) && Application.loadedLevel == 0 && menuMainPanel != null && menuMainPanel.gameObject.activeSelf) {
			salir = true;
			// The app doesn't quit here; Application.Quit runs later in
			// HandleOnDismissScreenInterstitial, and only for instances with salir set.
			AdmobAd.Instance ().LoadInterstitialAd ();
		}
	}

	void OnPress(bool isPressed) {
		// Acts on release only (isPressed false), so each tap runs its action once.
		if (!isPressed) {
			switch (tipo) {
				case ButtonType.ingamePause:
					PauseGame ();
					break;
				case ButtonType.inpauseResume:
					UnpauseGame ();
					break;
				case ButtonType.inpauseExit :
					ExitGame ();
					break;
				case ButtonType.ingameRetry :
					RetryGame ();
					break;
				case ButtonType.menuQuick:						//menu
					GoSelectMenu ();
					break;
				case ButtonType.menuChampion:						//menu
					GoSelectMenu2 ();
					break;
				case ButtonType.menuOptions:
					GoOptionsMenu ();
					break;
				case ButtonType.optionsMenuBack:
					BackToMainMenu ("options");
					break;
				case ButtonType.menuMoreGames:
					goMoreGames ();
					break;
				case ButtonType.moreGamesBack:
					BackToMainMenu ("moreGames");
					break;
				case ButtonType.gamesBoxing:
					GoURL (1);
					break;
				case ButtonType.gamesDubstep:
					GoURL (2);
					break;
				case ButtonType.gamesHero:
					GoURL (3);
					break;
				case ButtonType.gamesHockey:
					GoURL (4);
					break;
				case ButtonType.gamesRacing:
					GoURL (5);
					break;
				case ButtonType.gamesTrial:
					GoURL (6);
					break;
				case ButtonType.optionsMenuJoystick:
					changeJoystick ();
					break;
				case ButtonType.optionsMenuVibracion:
					changeVibration ();
					break;
				case ButtonType.optionsMenuAcelerometro:
					changeAcelerometro ();
					break;
				case ButtonType.optionsMenuSonido:
					changeSonido ();
					break;
				case ButtonType.trackMenuBack:
					BackToMainMenu ("track");
					break;
				case ButtonType.trackSelect1:
					ChangeTrack (1);
					break;
				case ButtonType.trackSelect2:
					ChangeTrack (2);
					break;
				case ButtonType.trackSelect3:
					ChangeTrack (3);
					break;
				case ButtonType.trackSelect4:
					ChangeTrack (4);
					break;
				case ButtonType.trackSelect5:
					ChangeTrack (5);
					break;
				case ButtonType.trackSelect6:
					ChangeTrack (6);
					break;
				case ButtonType.trackSelect7:
					ChangeTrack (7);
					break;
				case ButtonType.trackSelect8:
					ChangeTrack (8);
					break;
				case ButtonType.trackMenuNext:
					GoBikeMenu ();
					break;
				case ButtonType.bikeMenuBack:
					BackToTrackMenu ();
					break;
				case ButtonType.bikeMenuLeft:
					ChangeBike(-1,1);
					break;
				case ButtonType.bikeMenuRight:
					ChangeBike(1,1);
					break;
				case ButtonType.bikeMenuLeft2:
					ChangeBike(-1,2);
					break;
				case ButtonType.bikeMenuRight2:
					ChangeBike(1,2);
					break;
				case ButtonType.bikeMenuPlay:
					Play ();
					break;
				case ButtonType.leader1:
					ShowLeaderBoard (1);
					break;
				case ButtonType.leader2:
					ShowLeaderBoard (2);
					break;
				case ButtonType.leader3:
					ShowLeaderBoard (3);
					break;
				case ButtonType.leader4:
					ShowLeaderBoard (4);
					break;
				case ButtonType.leader5:
					ShowLeaderBoard (5);
					break;
				case ButtonType.leader6:
					ShowLeaderBoard (6);
					break;
				case ButtonType.leader7:
					ShowLeaderBoard (7);
					break;
				case ButtonType.leader8:
					ShowLeaderBoard (8);
					break;

			}
		}
	}

	/// <summary>
	/// Maps leader1 to leader8 to leaderboard ids passed to GooglePlayManager; any other value
	/// shows nothing.
	/// </summary>
	void ShowLeaderBoard(int c) {
		switch (c) {
			case 1:
				GooglePlayManager.instance.showLeaderBoard("leaderboard_ancient_hill");
				break;
			case 2:
				GooglePlayManager.instance.showLeaderBoard("leaderboard_cold_river");
				break;
			case 3:
				GooglePlayManager.instance.showLeaderBoard("leaderboard_paris");
				break;
			case 4:
				GooglePlayManager.instance.showLeaderBoard("leaderboard_detroit");
				break;
			case 5:
				GooglePlayManager.instance.showLeaderBoard("leaderboard_sun_valley");
				break;
			case 6:
				GooglePlayManager.instance.showLeaderBoard("leaderboard_red_canyon");
				break;
			case 7:
				GooglePlayManager.instance.showLeaderBoard("leaderboard_monte_parlo");
				break;
			case 8:
				GooglePlayManager.instance.showLeaderBoard("leaderboard_malawi");
				break;
		}
	}

	void goMoreGames () {
		menuMainPanel.gameObject.SetActive (false);
		menuMoreGames.gameObject.SetActive (true);
	}

	/// <summary>
	/// Opens a store page for values 1 to 6; any other value does nothing.
	/// </summary>
	void GoURL (int game) {
		switch (game) {
			case 1:	// boxing
				Application.OpenURL ("https://play.google.com/store/apps/details?id=net.mitato.boxingstreetfighter");
				break;
			case 2: // dubstep
				Application.OpenURL ("https://play.google.com/store/apps/details?id=net.mitato.dubstephero");
				break;
			case 3: // super hero
				Application.OpenURL ("https://play.google.com/store/apps/details?id=net.mitato.SuperHero8Bits");
				break;
			case 4: // troll hockey
				Application.OpenURL ("https://play.google.com/store/apps/details?id=net.mitato.trialracing2");
				break;
			case 5: // speed car
				Application.OpenURL ("https://play.google.com/store/apps/details?id=net.mitato.speedcarracingcity");
				break;
			case 6: //city trial
				Application.OpenURL ("https://play.google.com/store/apps/details?id=net.mitato.trialracing2014");
				break;
		}
	}

	void RetryGame () {
		// Pausing set timeScale to 0, and the value stays global across loads, so it is reset
		// before the track scene starts.
		Time.timeScale = 1;
		// GameDATA.track is used directly as the scene build index, so this reloads the current
		// track.
		Application.LoadLevel(GameObject.Find("gameDATA").GetComponent<GameDATA>().track);
		// Audio stays paused when sound is off, so the reload keeps the option's setting.
		if (GameDATA.getPtr().optionsSound) {
			AudioListener.pause = false;
		}
	}

	void changeSonido() {
		// Toggles the setting and makes AudioListener.pause its inverse; the label it updates is
		// child 0 of this button.
		GameDATA.getPtr().optionsSound = !GameDATA.getPtr().optionsSound;
		if (GameDATA.getPtr().optionsSound) {
			transform.GetChild(0).GetComponent<UILabel>().text = "sound on";
			AudioListener.pause = false;
		} else {
			transform.GetChild(0).GetComponent<UILabel>().text = "sound off";
			AudioListener.pause = true;
		}
	}

	void changeAcelerometro() {
		GameDATA.getPtr().optionsAcelerometro = !GameDATA.getPtr().optionsAcelerometro;
		if (GameDATA.getPtr().optionsAcelerometro) {
			transform.GetChild(0).GetComponent<UILabel>().text = "accelerometer on";
		} else {
			transform.GetChild(0).GetComponent<UILabel>().text = "accelerometer off";
		}

	}

	void changeVibration() {
		GameDATA.getPtr().optionsVibration = !GameDATA.getPtr().optionsVibration;
		if (GameDATA.getPtr().optionsVibration) {
			transform.GetChild(0).GetComponent<UILabel>().text = "vibration on";
		} else {
			transform.GetChild(0).GetComponent<UILabel>().text = "vibration off";
		}
	}

	void changeJoystick() {
		// The label uses font size 15 with the joystick text and 20 with keys, the same sizes
		// initOptions sets.
		GameDATA.getPtr().optionsJoysitck = !GameDATA.getPtr().optionsJoysitck;
		if (GameDATA.getPtr().optionsJoysitck) {
			transform.GetChild(0).GetComponent<UILabel>().text = "controller: joystick ";
			transform.GetChild(0).GetComponent<UILabel>().fontSize = 15;
		} else {
			transform.GetChild(0).GetComponent<UILabel>().text = "controller: keys";
			transform.GetChild(0).GetComponent<UILabel>().fontSize = 20;
		}
	}

	void GoOptionsMenu () {
		menuMainPanel.gameObject.SetActive(false);
		menuOptionsPanel.gameObject.SetActive(true);
		// GameObject.Find returns only active objects, so initOptions runs after the panel is
		// activated, when the buttons it looks up can be found.
		initOptions();
	}	

	/// <summary>
	/// Syncs the four option labels with GameDATA by finding each button by name, since the toggle
	/// handlers only update their own button.
	/// </summary>
	void initOptions() {
		if (GameDATA.getPtr().optionsVibration) {		
			GameObject.Find("ButtonVibration").transform.GetChild(0).GetComponent<UILabel>().text = "vibration on";
		} else {
			GameObject.Find("ButtonVibration").transform.GetChild(0).GetComponent<UILabel>().text = "vibration off";	
		}
		if (GameDATA.getPtr().optionsJoysitck) {
			GameObject.Find("ButtonJoystick").transform.GetChild(0).GetComponent<UILabel>().text = "controller: joystick";
			GameObject.Find("ButtonJoystick").transform.GetChild(0).GetComponent<UILabel>().fontSize = 15;
		} else {
			GameObject.Find("ButtonJoystick").transform.GetChild(0).GetComponent<UILabel>().text = "controller: keys";
			GameObject.Find("ButtonJoystick").transform.GetChild(0).GetComponent<UILabel>().fontSize = 20;
		}
		if (GameDATA.getPtr().optionsAcelerometro) {		
			GameObject.Find("ButtonAccelerometer").transform.GetChild(0).GetComponent<UILabel>().text = "accelerometer on";
		} else {
			GameObject.Find("ButtonAccelerometer").transform.GetChild(0).GetComponent<UILabel>().text = "accelerometer off";	
		}
		if (GameDATA.getPtr().optionsSound) {		
			GameObject.Find("ButtonSound").transform.GetChild(0).GetComponent<UILabel>().text = "sound on";
		} else {
			GameObject.Find("ButtonSound").transform.GetChild(0).GetComponent<UILabel>().text = "sound off";	
		}
	}

	void Play () {
		Application.LoadLevel(GameObject.Find("gameDATA").GetComponent<GameDATA>().track);
	}

	void ExitGame () {
		// Track and bike go back to 1 before returning to scene 0.
		GameObject.Find("gameDATA").GetComponent<GameDATA>().track = 1;
		GameObject.Find("gameDATA").GetComponent<GameDATA>().bike = 1;
		// timeScale is restored because the pause set it to 0 and the value survives the load.
		Time.timeScale = 1;
		Application.LoadLevel(0);
		if (GameDATA.getPtr().optionsSound) {
			AudioListener.pause = false;
		}
	}

	void ChangeBike(int dir, int objeto) {
		// An objeto of 1 steps the bike material; any other value steps the pilot's, both through
		// BikeSelecter.
		if (objeto == 1) {
			bikeSelecter.GetComponent<BikeSelecter>().changeBike(dir);
		} else {
			bikeSelecter.GetComponent<BikeSelecter>().changePilot(dir);
		}
	}

	void GoBikeMenu() {
		// modo "normal" is set by GoSelectMenu, and any other value comes from GoSelectMenu2, so
		// this hides whichever track panel was opened.
		if (GameDATA.getPtr().modo == "normal") {
			menuSelectTrackPanel.gameObject.SetActive(false);
		} else {
			menuSelectTrackPanel2.gameObject.SetActive(false);
		}
		menuSelectBikePanel.gameObject.SetActive(true);
	}

	void BackToTrackMenu() {
		if (GameDATA.getPtr().modo == "normal") {
			menuSelectTrackPanel.gameObject.SetActive(true);
		} else {
			menuSelectTrackPanel2.gameObject.SetActive(true);
		}
		menuSelectBikePanel.gameObject.SetActive(false);
	}

	/// <summary>
	/// In normal mode a track is accepted only when level is at least track - 1: with level 0 only
	/// track 1 passes, with level 2 tracks 1 to 3 pass. A rejected choice leaves the panels
	/// unchanged. Champion mode accepts any track.
	/// </summary>
	void ChangeTrack(int track) {
		if (GameDATA.getPtr().modo == "normal") {
			if (GameDATA.getPtr().level >= track - 1) {
				GameObject.Find("gameDATA").GetComponent<GameDATA>().track = track;
				menuSelectTrackPanel.gameObject.SetActive(false);
				menuSelectBikePanel.gameObject.SetActive(true);
			}
		} else {
			GameObject.Find("gameDATA").GetComponent<GameDATA>().track = track;
			menuSelectTrackPanel2.gameObject.SetActive(false);
			menuSelectBikePanel.gameObject.SetActive(true);
		}
	}

	void PauseGame () {
		pausePanel.gameObject.SetActive(true);
		// Hides this button's own object; UnpauseGame reactivates pauseButton.
		gameObject.SetActive(false);
		// The current state is saved before being overwritten, so UnpauseGame can restore it.
		gameControl.lastGameState = gameControl.gameState;
		gameControl.gameState = "paused";
		// With timeScale at 0, physics steps and scaled time stop until UnpauseGame, RetryGame or
		// ExitGame sets it back to 1.
		Time.timeScale = 0;

		AudioListener.pause = true;
	}

	void UnpauseGame () {
		gameControl.gameState = gameControl.lastGameState;
		Time.timeScale = 1;
		pausePanel.gameObject.SetActive(false);
		pauseButton.gameObject.SetActive(true);
		
		// Audio resumes only if the sound option is on; otherwise it stays paused as changeSonido
		// left it.
		if (GameDATA.getPtr().optionsSound) {
			AudioListener.pause = false;
		}

	}

	void GoSelectMenu() {
		// Track buttons are updated by PreparaCandados before the panel is shown. modo is set here
		// for the later track, bike and back handlers.
		PreparaCandados ();
		menuMainPanel.gameObject.SetActive(false);
		menuSelectTrackPanel.gameObject.SetActive(true);
		GameDATA.getPtr().modo = "normal";
	}

	void GoSelectMenu2() {
		PreparaCandados ();
		menuMainPanel.gameObject.SetActive(false);
		menuSelectTrackPanel2.gameObject.SetActive(true);
		GameDATA.getPtr().modo = "champion";
	}

	void BackToMainMenu(string from) {
		// from names the panel being left; any other value changes nothing.
		if (from == "track") {
			menuMainPanel.gameObject.SetActive(true);
			if (GameDATA.getPtr().modo == "normal") {
				menuSelectTrackPanel.gameObject.SetActive(false);
			} else {
				menuSelectTrackPanel2.gameObject.SetActive(false);
			}
		} else if (from == "options") {
			menuMainPanel.gameObject.SetActive(true);
			menuOptionsPanel.gameObject.SetActive(false);		
		} else if (from == "moreGames") {
			menuMainPanel.gameObject.SetActive(true);
			menuMoreGames.gameObject.SetActive(false);		
		}
	}

	/// <summary>
	/// For each level reached, hides child 2 of the next normal-mode track button and shows child 2
	/// of the same-numbered champion-mode button. Example: at level 3 it hides child 2 on
	/// ButtonTrack2 to 4 in menuSelectTrackPanel and shows it on ButtonTrack1 to 3 in
	/// menuSelectTrackPanel2. Buttons above the reached level are not touched, so they keep their
	/// state from the scene.
	/// </summary>
	public void PreparaCandados () {
		if (GameDATA.getPtr().level >= 1) {
			print (GameDATA.getPtr().level);
			menuSelectTrackPanel.Find ("ButtonTrack2").transform.GetChild (2).gameObject.SetActive (false);
			menuSelectTrackPanel2.Find ("ButtonTrack1").transform.GetChild (2).gameObject.SetActive (true);
		}
		if (GameDATA.getPtr().level >= 2) {
			menuSelectTrackPanel.Find ("ButtonTrack3").transform.GetChild (2).gameObject.SetActive (false);
			menuSelectTrackPanel2.Find ("ButtonTrack2").transform.GetChild (2).gameObject.SetActive (true);
		}
		if (GameDATA.getPtr().level >= 3) {
			menuSelectTrackPanel.Find ("ButtonTrack4").transform.GetChild (2).gameObject.SetActive (false);
			menuSelectTrackPanel2.Find ("ButtonTrack3").transform.GetChild (2).gameObject.SetActive (true);
		}
		if (GameDATA.getPtr().level >= 4) {
			menuSelectTrackPanel.Find ("ButtonTrack5").transform.GetChild (2).gameObject.SetActive (false);
			menuSelectTrackPanel2.Find ("ButtonTrack4").transform.GetChild (2).gameObject.SetActive (true);
		}
		if (GameDATA.getPtr().level >= 5) {
			menuSelectTrackPanel.Find ("ButtonTrack6").transform.GetChild (2).gameObject.SetActive (false);
			menuSelectTrackPanel2.Find ("ButtonTrack5").transform.GetChild (2).gameObject.SetActive (true);
		}
		if (GameDATA.getPtr().level >= 6) {
			menuSelectTrackPanel.Find ("ButtonTrack7").transform.GetChild (2).gameObject.SetActive (false);
			menuSelectTrackPanel2.Find ("ButtonTrack6").transform.GetChild (2).gameObject.SetActive (true);
		}
		if (GameDATA.getPtr().level >= 7) {
			menuSelectTrackPanel.Find ("ButtonTrack8").transform.GetChild (2).gameObject.SetActive (false);
			menuSelectTrackPanel2.Find ("ButtonTrack7").transform.GetChild (2).gameObject.SetActive (true);
		}
		if (GameDATA.getPtr().level >= 8) {
			menuSelectTrackPanel2.Find ("ButtonTrack8").transform.GetChild (2).gameObject.SetActive (true);
		}
	}

	/// <summary>
	/// Unity stores enum fields by their integer value, so inserting a member mid-list would change
	/// the tipo of buttons already set up; new members belong at the end.
	/// </summary>
	public enum ButtonType {
		ingamePause,
		inpauseResume, 
		inpauseExit,
		menuQuick,
		menuOptions,
		optionsMenuBack,
		optionsMenuVibracion,
		optionsMenuAcelerometro,
		optionsMenuSonido,
		trackMenuBack,
		trackMenuNext,
		trackSelect1,
		bikeMenuBack,
		bikeMenuPlay,
		bikeMenuLeft, 
		bikeMenuRight,
		bikeMenuLeft2, 
		bikeMenuRight2,
		optionsMenuJoystick,
		trackSelect2,
		trackSelect3,
		trackSelect4,
		trackSelect5,
		trackSelect6,
		trackSelect7,
		trackSelect8,
		ingameRetry,
		menuChampion,
		menuMoreGames,
		moreGamesBack,
		gamesBoxing,
		gamesDubstep,
		gamesHero,
		gamesHockey,
		gamesRacing,
		gamesTrial,
		leader1,
		leader2,
		leader3,
		leader4,
		leader5,
		leader6,
		leader7,
		leader8
	}
}
