// Stand-ins for the plug-ins that the game's scripts call, not the plug-ins themselves: NGUI's
// label, EasyTouch's button and joystick (they hold what the host sets), the AdMob interstitial
// service and the Google Play games leaderboards (services not rebuilt: what the player would see
// is written as one line to standard output). Only the members that the scripts and host call.
using UnityEngine;

/// <summary>NGUI label.</summary>
public class UILabel : MonoBehaviour {
	public string text = "";
	public int fontSize = 20;
}

/// <summary>EasyTouch on-screen button.</summary>
public class EasyButton : MonoBehaviour {
	public enum ButtonState { Down, Press, Up, None }
	public ButtonState buttonState = ButtonState.None;
}

/// <summary>EasyTouch on-screen joystick.</summary>
public class EasyJoystick : MonoBehaviour {
	public Vector2 JoystickAxis;
}

/// <summary>AdMob interstitials: one ad on screen at a time, until the player closes it.</summary>
public class AdmobAd {
	static readonly AdmobAd instance = new AdmobAd();
	bool onScreen;

	public static AdmobAd Instance() { return instance; }

	/// <summary>Loads an ad, and shows it once loaded unless hide is set.</summary>
	public void LoadInterstitialAd(bool hide = false) {
		System.Console.WriteLine("ad: interstitial loaded");
		if (!hide) ShowInterstitialAd();
	}

	public void ShowInterstitialAd() {
		if (onScreen) return;
		onScreen = true;
		System.Console.WriteLine("ad: interstitial shown");
	}

	/// <summary>The player closes the ad on screen; false when there is none.</summary>
	public bool Dismiss() {
		if (!onScreen) return false;
		onScreen = false;
		AdmobAdAgent.RaiseDismissScreenInterstitial();
		return true;
	}
}

public static class AdmobAdAgent {
	public static event System.Action OnDismissScreenInterstitial;
	internal static void RaiseDismissScreenInterstitial() {
		if (OnDismissScreenInterstitial != null) OnDismissScreenInterstitial();
	}
}

/// <summary>Google Play games: sign-in and the boards themselves are not rebuilt.</summary>
public class GooglePlayManager {
	public static readonly GooglePlayManager instance = new GooglePlayManager();
	public void showLeaderBoard(string leaderboardId) { System.Console.WriteLine("leaderboard shown: " + leaderboardId); }
}
