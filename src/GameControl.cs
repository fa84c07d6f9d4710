using UnityEngine;

/// <summary>
/// The race's state, on the object "GameControl" of each track: "starting" turns "startPlaying"
/// after the countdown, and the bikes then ride. ButtonGUI sets "paused" and restores lastGameState.
/// </summary>
public class GameControl : MonoBehaviour {

	public string gameState = "starting";
	public string lastGameState = "starting";
	public float countdown = 3f;

	private float startTime = 0;

	void Start () {
		startTime = Time.time;
	}

	void Update () {
		if (gameState == "starting" && Time.time > startTime + countdown) {
			gameState = "startPlaying";
		}
	}
}
