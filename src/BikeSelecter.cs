/*
 * Cycles the bike and pilot through four shared materials when the menu arrows are pressed, and
 * stores each choice 1-based in GameDATA while FixedUpdate keeps spinning the bike's parent.
 */
using UnityEngine;

public class BikeSelecter : MonoBehaviour {

	public Transform bike;
	public Transform pilot;
	int actualBike;
	int actualPilot;
	public Material[] materials = new Material[4];
	public float turnSpeed = 1;

	void Start() {
	
	}

	void Update() {
	
	}

	void FixedUpdate () {
		bike.parent.Rotate(transform.up * turnSpeed);
	}

	public void changeBike(int dir) {
		actualBike += dir;
		// The wrap assumes steps of one: from 3, +1 gives 4 and wraps to 0; from 0, -1 gives 3.
		if (actualBike<0) {
			actualBike = 3;
		} else if (actualBike == 4) {
			actualBike = 0;
		}

		foreach(Transform child in bike) {
			child.renderer.material = materials[actualBike];
		}
		GameObject.Find("gameDATA").GetComponent<GameDATA>().bike = actualBike + 1;
	}

	public void changePilot(int dir) {
		actualPilot += dir;
		if (actualPilot<0) {
			actualPilot = 3;
		} else if (actualPilot == 4) {
			actualPilot = 0;
		}		
		pilot.GetChild(0).renderer.material = materials[actualPilot];
		GameObject.Find("gameDATA").GetComponent<GameDATA>().pilot = actualPilot + 1;
	}
}
