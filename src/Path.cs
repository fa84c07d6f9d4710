using UnityEngine;

/// <summary>
/// The road's gates in riding order, on the object "Path". Each waypoint faces along the road, its
/// two children stand at the ends of its gate, and its height (1..7) gives rivals their hints.
/// </summary>
public class Path : MonoBehaviour {

	public Transform[] waypoints;
}
