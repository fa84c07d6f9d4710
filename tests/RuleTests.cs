/*
 * Checks the branches and limits under the jobs: locked tracks, wrapping choices, speed caps,
 * steering sources, gate order, the rival's limit, ad timing and escape handling. Most tests
 * script the example host through Host.Run and read outputs by index, as the job tests do. One
 * test builds showintersticial components directly and captures Console output, putting
 * Console.Out back in a finally block so later code still writes to the real console.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The rules that the jobs rest on: their branches and limits.</summary>
public class RuleTests {

	[Fact]
	public void QuickModeLocksTracksAboveLevelAndChampionshipDoesNot() {
		// In quick mode, track 2 leaves the track panel on track 1. In championship mode, track 5
		// opens the bike panel.
		string[] a = Host.Run("press menuQuick", "press trackSelect2", "press trackMenuBack", "press menuChampion", "show ButtonTrack5", "press trackSelect5");
		Assert.Contains("panels TrackPanel | track 1", a[2]);
		Assert.Contains("ButtonTrack5 active label \"track 5\" size 20 children on,on,off", a[5]);
		Assert.Contains("panels BikePanel | track 5", a[6]);
	}

	[Fact]
	public void BikeAndPilotWrapBothWays() {
		// Left from bike 1 and pilot 1 wraps to 4, and right from 4 wraps back to 1, with the
		// blank materials following.
		string[] a = Host.Run("press menuQuick", "press trackSelect1", "press bikeMenuLeft", "press bikeMenuLeft2", "press bikeMenuRight", "press bikeMenuRight2");
		Assert.Contains("bike 4 pilot 4", a[4]);
		Assert.Contains("bike blank4 pilot blank4", a[4]);
		Assert.Contains("bike 1 pilot 1", a[6]);
		Assert.Contains("bike blank1 pilot blank1", a[6]);
	}

	[Fact]
	public void SpeedLabelIsCappedAt265AndThrottleCutsOverMaxSpeed() {
		// In the riding test, rpm 300 gave speed 101.8. Here -50 gives 17.0, so the label shows
		// the size of the speed without its sign. At 900 the label stops at 265 and torque is cut
		// though the throttle is held.
		string[] a = Host.Run(Host.Racing, "button Acelerate on", "rpm player 900", "frames 1", "rpm player -50", "frames 1");
		Assert.Contains("torque 0.0", a[7]);
		Assert.Contains("speed 265.0", a[7]);
		Assert.Contains("speed 17.0", a[9]);
	}

	[Fact]
	public void SteeringFollowsJoystickOrTiltAndNarrowsWithSpeed() {
		// Stick 0.5 at standstill gives steer 7.5 with no lean and hides the touch buttons. Tilt
		// 0.3 at rpm 300 gives steer 6.1 and lean -11.3 and hides the on-screen joystick.
		string[] joystick = Host.Run("press menuOptions", "press optionsMenuJoystick", "press optionsMenuBack", "press menuQuick", "press trackSelect1", "press bikeMenuPlay",
			"frames 160", "stick 0.5", "frames 1", "show LeftButton");
		Assert.Contains("point 0 laps -1 steer 7.5", joystick[9]);
		Assert.Contains("lean 0.0", joystick[9]);
		Assert.Contains("LeftButton inactive", joystick[10]);
		string[] tilt = Host.Run("press menuOptions", "press optionsMenuAcelerometro", "press optionsMenuBack", "press menuQuick", "press trackSelect1", "press bikeMenuPlay",
			"frames 160", "tilt 0.3", "rpm player 300", "frames 1", "show joystick");
		Assert.Contains("point 0 laps -1 steer 6.1", tilt[10]);
		Assert.Contains("lean -11.3", tilt[10]);
		Assert.Contains("joystick inactive", tilt[11]);
	}

	[Fact]
	public void GatesAdvanceInOrderCountLapsAtGateOneAndWrapAfterTheLast() {
		// Jumping to 50 0 before 50 -50 leaves the point at 1, so only the next gate counts. The
		// gate at -50 -50 sets the point to 0 with laps unchanged, and laps rise only on reaching
		// gate 1 again.
		string[] a = Host.Run(Host.Racing, "place player 0 -50 90", "frames 1", "place player 50 0 0", "frames 1", "place player 50 -50 45", "frames 1", "place player 50 0 0", "frames 1",
			"place player 50 50 315", "frames 1", "place player 0 50 270", "frames 1", "place player -50 50 225", "frames 1", "place player -50 0 180", "frames 1",
			"place player -50 -50 135", "frames 1", "place player 0 -50 90", "frames 1");
		Assert.Contains("player playing normal yaw 90.0 roll 0.0 point 1 laps 0", a[6]);
		Assert.Contains("point 1 laps 0", a[8]);
		Assert.Contains("point 2 laps 0", a[10]);
		Assert.Contains("point 7 laps 0", a[20]);
		Assert.Contains("player playing normal yaw 135.0 roll 0.0 point 0 laps 0", a[22]);
		Assert.Contains("player playing normal yaw 90.0 roll 0.0 point 1 laps 1", a[24]);
	}

	[Fact]
	public void RivalSpeedLimitComesFromTheGateHeight() {
		// Still at point 1 but at the second placement, the same 770 rpm no longer gets torque,
		// and 805 adds 60 brake.
		string[] a = Host.Run(Host.Racing, "place rival -1 -47 90", "rpm rival 770", "frames 1", "place rival 45 -50 45", "frames 1", "rpm rival 805", "frames 1");
		Assert.Matches("rival playing normal yaw 90.0 .* point 1 laps 0 steer [0-9.-]+ torque 50.0 brake 0.0", a[7]);
		Assert.Matches("rival playing normal yaw 45.0 .* point 1 laps 0 steer [0-9.-]+ torque 0.0 brake 0.0", a[9]);
		Assert.Matches("rival .* torque 0.0 brake 60.0", a[11]);
	}

	[Fact]
	public void InterstitialOnPauseWaitsForItsTime() {
		// A pause right after a shown ad (index 9) gets none. After another 1000 frames the next
		// pause shows one again.
		string[] a = Host.Run("dismiss", "press menuQuick", "press trackSelect1", "press bikeMenuPlay", "frames 1000", "press ingamePause", "dismiss", "press inpauseResume",
			"press ingamePause", "press inpauseResume", "frames 1000", "press ingamePause");
		Assert.StartsWith("ad: interstitial shown\n", a[6]);
		Assert.DoesNotContain("shown", a[9]);
		Assert.StartsWith("ad: interstitial shown\n", a[12]);
	}

	[Fact]
	public void TimeIndependentInterstitialShowsOnEveryEnable() {
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		// The components print to Console, so the output is read from this writer.
		Console.SetOut(output);
		try {
			GameObject timed = new GameObject("timed");
			timed.AddComponent<showintersticial>();
			timed.SetActive(false);
			timed.SetActive(true);
			// Toggling a default component off and on shows no ad.
			Assert.DoesNotContain("shown", output.ToString());
			GameObject independent = new GameObject("independent");
			// With _time_independent set before the toggle, enabling it shows an ad at once.
			independent.AddComponent<showintersticial>()._time_independent = true;
			independent.SetActive(false);
			independent.SetActive(true);
			Assert.Contains("ad: interstitial shown", output.ToString());
		} finally {
			Console.SetOut(console);
		}
	}

	[Fact]
	public void EscapeCountsOnlyOnTheMainMenu() {
		// Escape on the options panel (index 3) and in the race (8) shows no ad, so the final
		// dismiss at 9 finds none on screen.
		string[] a = Host.Run("dismiss", "press menuOptions", "key escape", "press optionsMenuBack", "press menuQuick", "press trackSelect1", "press bikeMenuPlay", "key escape", "dismiss");
		Assert.DoesNotContain("application quits", a[1]);
		Assert.DoesNotContain("ad:", a[3]);
		Assert.DoesNotContain("ad:", a[8]);
		Assert.Equal("no ad on screen\n", a[9]);
	}
}
