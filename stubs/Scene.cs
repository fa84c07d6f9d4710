// Stand-in for the Unity engine's scene objects (namespace UnityEngine), not Unity itself: game
// objects, components, scripts and transforms, with only the members that the game's scripts and
// the example host call. Messages reach a script's private methods by name, as Unity sends them.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public class Object {
		/// <summary>Every game object of the loaded scene, and those kept across loads.</summary>
		internal static readonly List<GameObject> scene = new List<GameObject>();

		public static void Destroy(Object obj) {
			GameObject go = obj as GameObject;
			if (go == null) return;
			foreach (Transform child in go.transform) Destroy(child.gameObject);
			go.SendMessage("OnDestroy");
			scene.Remove(go);
		}

		public static void DontDestroyOnLoad(Object target) {
			((GameObject)target).kept = true;
		}

		/// <summary>Game objects, or components of type T, that are active in the scene.</summary>
		public static T[] FindObjectsOfType<T>() where T : Object {
			return Resources.FindObjectsOfTypeAll<T>().Where(o => (o as GameObject ?? ((Component)(object)o).gameObject).activeInHierarchy).ToArray();
		}
	}

	public static class Resources {
		/// <summary>Game objects, or components of type T, active or not.</summary>
		public static T[] FindObjectsOfTypeAll<T>() where T : Object {
			return Object.scene.SelectMany(g => new Object[] { g }.Concat(g.components)).OfType<T>().ToArray();
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }

		/// <summary>The first T on this object or, depth first, on its active children.</summary>
		public T GetComponentInChildren<T>() where T : Component {
			T found = GetComponent<T>();
			foreach (Transform child in transform) {
				if (found != null) break;
				if (child.gameObject.activeSelf) found = child.GetComponentInChildren<T>();
			}
			return found;
		}
	}

	public class Behaviour : Component { }

	public class MonoBehaviour : Behaviour {
		public static void print(object message) { Debug.Log(message); }
	}

	public class GameObject : Object {
		public string name;
		public string tag = "Untagged";
		public int layer;
		internal bool kept;
		bool active = true;
		internal readonly List<Component> components = new List<Component>();
		public Transform transform { get; private set; }

		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			scene.Add(this);
		}

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy {
			get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		/// <summary>An active game object of that name, or null.</summary>
		public static GameObject Find(string name) {
			return scene.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}

		public T GetComponent<T>() where T : Component { return components.OfType<T>().FirstOrDefault(); }

		public T AddComponent<T>() where T : Component, new() {
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			Send(component, "Awake", null);
			return component;
		}

		/// <summary>Sends OnEnable or OnDisable to this object's scripts when the flag changes.</summary>
		public void SetActive(bool value) {
			if (value == active) return;
			active = value;
			SendMessage(value ? "OnEnable" : "OnDisable");
		}

		/// <summary>Calls the method of that name, private or public, on each script of this object.</summary>
		public void SendMessage(string methodName, object value = null) {
			foreach (Component c in components.ToArray()) Send(c, methodName, value);
		}

		static void Send(Component c, string methodName, object value) {
			MethodInfo m = c.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m == null || !(c is MonoBehaviour)) return;
			m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { value });
		}

		/// <summary>Removes the scene's objects, all but those kept by DontDestroyOnLoad.</summary>
		internal static void UnloadScene() {
			foreach (GameObject g in scene.ToArray()) if (g.transform.parent == null && !g.kept) Destroy(g);
		}
	}

	/// <summary>
	/// Keeps its parent and children, and its pose relative to the parent. Setting parent keeps the
	/// local pose. World values follow the parent.
	/// </summary>
	public class Transform : Component, IEnumerable {
		Transform parentTransform;
		readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;

		public Transform parent {
			get { return parentTransform; }
			set {
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null) value.children.Add(this);
			}
		}

		public Vector3 position {
			get { return parent == null ? localPosition : parent.position + parent.rotation * localPosition; }
			set { localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position); }
		}
		public Quaternion rotation {
			get { return parent == null ? localRotation : parent.rotation * localRotation; }
			set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		/// <summary>The direct child of that name, active or not, or null.</summary>
		public Transform Find(string name) { return children.FirstOrDefault(c => c.gameObject.name == name); }
		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

		/// <summary>Turns by Euler angles in this object's own space.</summary>
		public void Rotate(Vector3 eulers) { localRotation = localRotation * Quaternion.Euler(eulers); }
		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }

		/// <summary>Points forward at the target, keeping the world's up.</summary>
		public void LookAt(Vector3 worldPosition) {
			Vector3 d = (worldPosition - position).normalized;
			if (d.sqrMagnitude == 0) return;
			eulerAngles = new Vector3(-(float)System.Math.Asin(d.y) * Mathf.Rad2Deg, (float)System.Math.Atan2(d.x, d.z) * Mathf.Rad2Deg, 0);
		}
		public void LookAt(Transform target) { LookAt(target.position); }

		public Vector3 InverseTransformPoint(Vector3 point) { return Quaternion.Inverse(rotation) * (point - position); }
		public Vector3 InverseTransformPoint(float x, float y, float z) { return InverseTransformPoint(new Vector3(x, y, z)); }
	}
}
