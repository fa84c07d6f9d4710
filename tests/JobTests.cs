/*
 * Each test drives the example host through Host.Run with a scripted list of commands, then checks
 * what single commands printed, by index. Item 0 holds the start-up output, so item i is what
 * command i printed. When Host.ToTrack (three commands) or Host.Racing (four) is passed first, the
 * first extra command sits at index 4 or 5. Assertions match fragments of status lines, so
 * changing the printed wording or field order breaks them even if behavior is unchanged.
 */
using Xunit;

/// <summary>One test a job of the game, through the example host as a player starts it.</summary>
public class JobTests {

	[Fact]
	public void MenuNavigationShowsOnePanelAndSetsModo() {
		// Odd indexes show the panel just opened and even ones the main panel again. The trailing
		// " |" ends the panel list, so a second panel listed beside the expected one fails the
		// check.
		string[] a = Host.Run("press menuChampion", "press trackMenuBack", "press menuOptions", "press optionsMenuBack", "press menuMoreGames", "press moreGamesBack", "press menuQuick");
		Assert.Contains("panels TrackPanel2 |", a[1]);
		Assert.Contains("modo champion", a[1]);
		Assert.Contains("panels MainPanel |", a[2]);
		Assert.Contains("panels OptionsPanel |", a[3]);
		Assert.Contains("panels MainPanel |", a[4]);
		Assert.Contains("panels MoreGamesPanel |", a[5]);
		Assert.Contains("panels MainPanel |", a[6]);
		Assert.Contains("panels TrackPanel |", a[7]);
		Assert.Contains("modo normal", a[7]);
	}

	[Fact]
	public void TrackChoiceGoesToBikesAndBack() {
		// Index 2 is trackMenuNext, 3 is bikeMenuBack, 4 is trackSelect1 and 5 is the ButtonTrack2
		// report, whose three children must all be on.
		string[] a = Host.Run("press menuQuick", "press trackMenuNext", "press bikeMenuBack", "press trackSelect1", "show ButtonTrack2");
		Assert.Contains("panels BikePanel |", a[2]);
		Assert.Contains("panels TrackPanel |", a[3]);
		Assert.Contains("panels BikePanel | track 1", a[4]);
		Assert.Contains("children on,on,on", a[5]);
	}

	[Fact]
	public void BikeAndPilotChoiceSetsMaterialAndTurnsTable() {
		// One bikeMenuRight moves the bike from 1 to 2, and each bikeMenuRight2 steps the pilot up
		// by one. The material names follow the indexes, and after 30 frames the turntable line
		// reports the same materials.
		string[] a = Host.Run("press menuQuick", "press trackSelect1", "press bikeMenuRight", "press bikeMenuRight2", "press bikeMenuRight2", "frames 30");
		Assert.Contains("bike 2 pilot 1", a[3]);
		Assert.Contains("bike blank2 pilot blank1", a[3]);
		Assert.Contains("bike 2 pilot 3", a[5]);
		Assert.Contains("turntable 34 bike blank2 pilot blank3", a[6]);
	}

	[Fact]
	public void PlayRetryAndExitLoadTheirLevels() {
		// Index 5 is the play press, 6 the 200 frames, 8 the retry and 10 the exit.
		string[] a = Host.Run("press menuChampion", "press trackSelect3", "press bikeMenuRight2", "press bikeMenuRight", "press bikeMenuPlay", "frames 200",
			"press ingamePause", "press ingameRetry", "press ingamePause", "press inpauseExit");
		Assert.StartsWith("level 3 audio on | game starting", a[5]);
		Assert.Contains("game startPlaying", a[6]);
		Assert.StartsWith("level 3 audio on | game starting timeScale 1", a[8]);
		// Exit reloads level 0 and shows the main panel with the championship mode still set.
		Assert.Contains("level 0 audio on | panels MainPanel | track 1 bike 1 pilot 2 level 0 modo champion", a[10]);
	}

	[Fact]
	public void OptionsFlipAndRelabel() {
		// Labels are read at index 2, before any flip, so the default reads vibration on.
		// Reopening the panel at 9 and reading labels at 10 and 11 checks that the flipped
		// settings outlast leaving the options panel.
		string[] a = Host.Run("press menuOptions", "show ButtonVibration", "press optionsMenuVibracion", "press optionsMenuSonido", "press optionsMenuJoystick",
			"press optionsMenuAcelerometro", "show ButtonAccelerometer", "press optionsMenuBack", "press menuOptions", "show ButtonJoystick", "show ButtonSound");
		Assert.Contains("label \"vibration on\"", a[2]);
		Assert.Contains("audio paused", a[4]);
		Assert.Contains("joystick on vibration off accelerometer on sound off", a[6]);
		Assert.Contains("label \"accelerometer on\"", a[7]);
		Assert.Contains("label \"controller: joystick\" size 15", a[10]);
		Assert.Contains("label \"sound off\"", a[11]);
	}

	[Fact]
	public void PauseFreezesAndResumeRestores() {
		// Index 8 runs 200 frames while paused and still shows the player starting. Since
		// Host.Racing needs 160 frames to leave the countdown, this shows that timeScale 0 holds
		// it back. Resume brings back timeScale 1 and audio.
		string[] a = Host.Run(Host.ToTrack, "frames 10", "press ingamePause", "show PauseButton", "show PausePanel", "frames 200", "press inpauseResume", "show PauseButton", "show PausePanel");
		Assert.Contains("level 1 audio paused | game paused timeScale 0", a[5]);
		Assert.Contains("PauseButton inactive", a[6]);
		Assert.Contains("PausePanel active", a[7]);
		Assert.Contains("game paused timeScale 0 | player starting", a[8]);
		Assert.Contains("level 1 audio on | game starting timeScale 1", a[9]);
		Assert.Contains("PauseButton active", a[10]);
		Assert.Contains("PausePanel inactive", a[11]);
	}

	[Fact]
	public void MoreGamesOpenStorePages() {
		// StartsWith, with the newline included, requires the store line to be the first complete
		// line that each press or click prints.
		string[] a = Host.Run("press menuMoreGames", "press gamesBoxing", "click Traffic_Control");
		Assert.StartsWith("opens URL https://play.google.com/store/apps/details?id=net.mitato.boxingstreetfighter\n", a[2]);
		Assert.StartsWith("opens URL https://play.google.com/store/apps/details?id=net.mitato.trafficcontrolpro\n", a[3]);
	}

	[Fact]
	public void LeaderboardOfTheTrackIsShown() {
		string[] a = Host.Run("press menuChampion", "press leader7");
		Assert.StartsWith("leaderboard shown: leaderboard_monte_parlo\n", a[2]);
	}

	[Fact]
	public void EscapeOnMainMenuQuitsWhenTheAdIsClosed() {
		// The first dismiss closes the start ad. Escape on the main menu then shows an
		// interstitial instead of quitting, and the quit comes only at index 4, once that ad is
		// dismissed.
		string[] a = Host.Run("dismiss", "key escape", "frames 5", "dismiss");
		Assert.Contains("ad: interstitial shown", a[2]);
		Assert.DoesNotContain("application quits", a[2] + a[3]);
		Assert.StartsWith("application quits\n", a[4]);
	}

	[Fact]
	public void InterstitialsAtStartOnPauseAndPreloaded() {
		// The two-argument overload puts the dismiss first. The start output before the first
		// level line must be exactly load, show, load, so a new ad is loaded right after one is
		// shown. Resume at 7 and exit at 9 each begin with another load.
		string[] a = Host.Run(new[] { "dismiss" }, "press menuQuick", "press trackSelect1", "press bikeMenuPlay", "frames 1000", "press ingamePause", "press inpauseResume", "press ingamePause", "press inpauseExit");
		Assert.Equal("ad: interstitial loaded\nad: interstitial shown\nad: interstitial loaded\n", a[0].Substring(0, a[0].IndexOf("level")));
		Assert.StartsWith("ad: interstitial shown\n", a[6]);
		Assert.StartsWith("ad: interstitial loaded\n", a[7]);
		Assert.StartsWith("ad: interstitial loaded\n", a[9]);
	}

	[Fact]
	public void RaceStartsAfterTheCountdown() {
		// At 140 frames the player is still starting with zero torque. Twenty more frames, 160 in
		// all as in Host.Racing, reach playing, and the rival then applies 50 torque.
		string[] a = Host.Run(Host.ToTrack, "frames 140", "frames 20");
		Assert.Contains("game starting timeScale 1 | player starting", a[4]);
		Assert.Contains("torque 0.0", a[4]);
		Assert.Contains("game startPlaying timeScale 1 | player playing", a[5]);
		Assert.Matches("rival playing normal .* torque 50.0", a[5]);
	}

	[Fact]
	public void RidingThrottleBrakeSteeringAndGates() {
		// Only the frames commands print state, at indexes 7, 9, 12, 14 and 16. With rpm forced to
		// 0, the held brake yields -50 torque and no brake. Placing the player by the first gate
		// moves it to point 1, and laps go from -1 to 0.
		string[] a = Host.Run(Host.Racing, "button Acelerate on", "rpm player 300", "frames 1", "hold RightButton", "frames 1", "button Acelerate off", "button Brake on", "frames 1",
			"rpm player 0", "frames 1", "place player -3 -50 90 10", "frames 1");
		Assert.Contains("torque 50.0 brake 0.0 | rival", a[7]);
		Assert.Contains("speed 101.8", a[7]);
		Assert.Contains("player playing normal yaw 90.0 roll 0.0 point 0 laps -1 steer 10.1", a[9]);
		Assert.Contains("lean -18.8", a[9]);
		Assert.Contains("torque 0.0 brake 30.0", a[12]);
		Assert.Contains("torque -50.0 brake 0.0", a[14]);
		Assert.Contains("point 1 laps 0", a[16]);
	}

	[Fact]
	public void CrashSlidesThenTurnsBackToTheRoad() {
		// Placed at yaw 200, the player is in crashA with roll -50 after 2 frames. It is still in
		// crashA after 50 more, in crashB after 10 more, and back to normal near yaw 93 after 30
		// more.
		string[] a = Host.Run(Host.Racing, "place player -5 -50 200", "frames 2", "frames 50", "frames 10", "frames 30");
		Assert.Contains("player playing crashA yaw 165.0 roll -50.0 point 0 laps -1 steer 0.0 torque 0.0", a[6]);
		Assert.Contains("player playing crashA", a[7]);
		Assert.Contains("player playing crashB yaw 135.0 roll 0.0", a[8]);
		Assert.Contains("player playing normal yaw 93.0 roll 0.0", a[9]);
	}

	[Fact]
	public void EngineSoundFollowsSpeedAndBumpsVibrate() {
		// rpm 100 and 300 give pitch 0.33 and 0.45. The second run turns vibration off before
		// racing, and its bump at index 8 prints no vibration.
		string[] a = Host.Run(Host.Racing, "rpm player 100", "frames 1", "rpm player 300", "frames 1", "bump");
		Assert.Contains("pitch 0.33", a[6]);
		Assert.Contains("pitch 0.45", a[8]);
		Assert.StartsWith("device vibrates\n", a[9]);
		string[] off = Host.Run("press menuOptions", "press optionsMenuVibracion", "press optionsMenuBack", "press menuQuick", "press trackSelect1", "press bikeMenuPlay", "frames 160", "bump");
		Assert.DoesNotContain("vibrates", off[8]);
	}

	[Fact]
	public void RivalSteersToTheMiddleAndRidesUnderItsLimit() {
		// At the end of Host.Racing (index 4) the rival steers positive, and placed at -5 -54 it
		// steers negative. At rpm 770 it keeps full torque. The placement at -3 -47 leaves it at
		// point 0, and only the last placement reaches point 1.
		string[] a = Host.Run(Host.Racing, "place rival -5 -54 90", "frames 1", "rpm rival 770", "frames 1", "place rival -3 -47 90", "frames 1", "place rival -1.5 -47 90 10", "frames 1");
		Assert.Matches("rival playing normal yaw 90.0 roll [0-9.-]+ point 0 laps -1 steer -", a[6]);
		Assert.Matches("rival playing normal yaw 90.0 roll [0-9.-]+ point 0 laps -1 steer [0-9]", a[4]);
		Assert.Matches("rival .* torque 50.0 brake 0.0", a[8]);
		Assert.Matches("rival .* point 0 laps -1", a[10]);
		Assert.Matches("rival .* point 1 laps 0", a[12]);
	}

	[Fact]
	public void CameraZoomsWithSpeedAndLooksToTheFallSide() {
		// Roll is +50 here against -50 at yaw 200 in the crash test. The camera, at 90 while
		// riding, then reads between 100 and 110.
		string[] a = Host.Run(Host.Racing, "rpm player 300", "frames 1", "place player -5 -50 340", "frames 2", "frames 40");
		Assert.Contains("fov 69.4 camera 90.0", a[6]);
		Assert.Contains("player playing crashA yaw 15.0 roll 50.0", a[9]);
		Assert.Matches("camera 10[0-9]\\.", a[9]);
	}
}
