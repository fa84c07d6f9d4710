// Stand-in for the Unity engine's services and components (namespace UnityEngine), not Unity
// itself: only the members that the game's scripts and the example host call. The host drives
// time, input and level loads. Wheels and rigidbodies are not simulated: they hold what is set.
// What the player would see or feel outside the game is written as one line to standard output.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	/// <summary>Advanced by the host each frame: deltaTime is the frame's scaled time.</summary>
	public static class Time {
		public static float time;
		public static float deltaTime;
		public static float timeScale = 1;
	}

	public enum KeyCode { Escape = 27 }

	/// <summary>Buttons held, keys pressed this frame and the tilt, as the host sets them.</summary>
	public static class Input {
		public static readonly HashSet<string> buttonsHeld = new HashSet<string>();
		public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		public static Vector3 acceleration;
		public static bool GetButton(string buttonName) { return buttonsHeld.Contains(buttonName); }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
	}

	public static class Application {
		public static int loadedLevel;
		/// <summary>Set by the host: builds the scene of the level that is loaded.</summary>
		public static System.Action<int> levelBuilder;
		public static bool quitting;

		/// <summary>
		/// Removes the scene's objects but those kept by DontDestroyOnLoad, has the host build the
		/// level, then sends OnLevelWasLoaded to every active object.
		/// </summary>
		public static void LoadLevel(int index) {
			loadedLevel = index;
			GameObject.UnloadScene();
			if (levelBuilder != null) levelBuilder(index);
			foreach (GameObject g in Object.FindObjectsOfType<GameObject>()) g.SendMessage("OnLevelWasLoaded", index);
		}

		public static void OpenURL(string url) { System.Console.WriteLine("opens URL " + url); }

		public static void Quit() {
			if (quitting) return;
			quitting = true;
			System.Console.WriteLine("application quits");
		}
	}

	/// <summary>Kept for the run only.</summary>
	public static class PlayerPrefs {
		static readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		public static float GetFloat(string key) { float v; return floats.TryGetValue(key, out v) ? v : 0; }
		public static void SetFloat(string key, float value) { floats[key] = value; }
	}

	public static class AudioListener {
		public static bool pause;
	}

	public static class Handheld {
		public static void Vibrate() { System.Console.WriteLine("device vibrates"); }
	}

	public static class Debug {
		public static void Log(object message) { System.Console.Error.WriteLine(message); }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
	}

	public static class Random {
		static readonly System.Random random = new System.Random();
		public static float value { get { return (float)random.NextDouble(); } }
	}

	public class AudioSource : Behaviour {
		public float pitch = 1;
	}

	public class Camera : Behaviour {
		public float fieldOfView = 60;
	}

	public class Material : Object {
		public string name;
		public Material(string name) { this.name = name; }
	}

	public class Renderer : Component {
		public Material material;
	}

	public class Rigidbody : Component {
		public Vector3 centerOfMass;
		public Vector3 velocity;
		/// <summary>Not simulated: the force is added to the velocity as it is.</summary>
		public void AddForce(Vector3 force) { velocity = velocity + force; }
	}

	/// <summary>To Physics.Raycast, a flat wall through its position, facing its forward.</summary>
	public class Collider : Component { }

	public struct WheelFrictionCurve {
		public float stiffness;
	}

	public class WheelCollider : Collider {
		public float rpm;
		public float radius = 0.5f;
		public float motorTorque;
		public float brakeTorque;
		public float steerAngle;
		public WheelFrictionCurve forwardFriction = new WheelFrictionCurve { stiffness = 1 };
		public WheelFrictionCurve sidewaysFriction = new WheelFrictionCurve { stiffness = 1 };
	}

	public struct ContactPoint {
		public Collider thisCollider;
	}

	public class Collision {
		public ContactPoint[] contacts;
	}

	public struct RaycastHit {
		public Vector3 point;
		public Vector3 normal;
	}

	public static class LayerMask {
		static readonly List<string> layers = new List<string> { "Default" };
		/// <summary>Each name gets a number of its own, the first time it is asked for.</summary>
		public static int NameToLayer(string layerName) {
			if (!layers.Contains(layerName)) layers.Add(layerName);
			return layers.IndexOf(layerName);
		}
	}

	public static class Physics {
		/// <summary>
		/// The nearest wall on the masked layers that the ray meets from the side the wall faces,
		/// within maxDistance.
		/// </summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) {
			hitInfo = new RaycastHit();
			float nearest = maxDistance;
			bool found = false;
			direction = direction.normalized;
			foreach (Collider wall in Object.FindObjectsOfType<Collider>().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0)) {
				Vector3 normal = wall.transform.forward;
				float facing = Vector3.Dot(direction, normal);
				if (facing >= 0) continue;
				float distance = Vector3.Dot(wall.transform.position - origin, normal) / facing;
				if (distance < 0 || distance > nearest) continue;
				nearest = distance;
				found = true;
				hitInfo.point = origin + direction * distance;
				hitInfo.normal = normal;
			}
			return found;
		}
	}
}
