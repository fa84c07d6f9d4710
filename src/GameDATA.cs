using UnityEngine;

/// <summary>
/// The player's choices and options, on the object "gameDATA" of the menu level. Its one instance
/// lives on across level loads; a second one, brought by loading the menu level again, goes away.
/// </summary>
public class GameDATA : MonoBehaviour {

	public int track = 1;
	public int bike = 1;
	public int pilot = 1;
	// Tracks open in quick mode: level n opens tracks 1 to n+1.
	public int level = 0;
	public string modo = "normal";
	public bool optionsJoysitck = false;
	public bool optionsAcelerometro = false;
	public bool optionsVibration = true;
	public bool optionsSound = true;

	private static GameDATA ptr;

	void Awake () {
		if (ptr != null && ptr != this) {
			Destroy(gameObject);
			return;
		}
		ptr = this;
		DontDestroyOnLoad(gameObject);
	}

	public static GameDATA getPtr () {
		return ptr;
	}
}
