/*
 * Chase camera: FixedUpdate picks a target yaw from the bike, turned 90 degrees sideways while the
 * bike is in the crashA state, and widens the field of view with speed. LateUpdate then eases yaw
 * and height toward those targets, places the camera distance behind the bike and aims it at the
 * bike.
 */
using UnityEngine;

public class CameraControl : MonoBehaviour {

	public Transform bike;
	public float distance = 3.0f;
	public float height = 1.5f;
	public float rotationDamping = 3.0f;
	public float heightDamping = 2.0f;
	public float zoomRatio = 1f;
	public float defaultFOV = 60f;
	private Vector3 rotationVector;

	void FixedUpdate () {
		rotationVector.y = bike.eulerAngles.y;
		if (bike.GetComponent<BikeControl>().bikeState == "crashA") {
			// The side depends on bikeRightAngle: below 90 the view swings +90 degrees, otherwise
			// -90.
			if (bike.GetComponent<BikeControl>().bikeRightAngle < 90) {
				rotationVector.y = bike.eulerAngles.y + 90 ;
			} else {
				rotationVector.y = bike.eulerAngles.y - 90;
			}
		}

		float speed = bike.rigidbody.velocity.magnitude;    	
		// Example: at 20 units per second with zoomRatio 1 and defaultFOV 60, the field of view
		// becomes 80.
		camera.fieldOfView = defaultFOV + speed * zoomRatio ;
	}
	
	void LateUpdate () {
		float wantedRotationAngle = rotationVector.y;
		float wantedHeight = bike.position.y + height;

		float myRotationAngle = transform.eulerAngles.y;
		float myHeight = transform.position.y;
		
		myRotationAngle = Mathf.LerpAngle(myRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);
		myHeight = Mathf.Lerp(myHeight, wantedHeight, heightDamping * Time.deltaTime);
		
		Quaternion currentRotation = Quaternion.Euler(0, myRotationAngle, 0);

		transform.position = bike.position;
		transform.position -= currentRotation * Vector3.forward * distance;
		
		// Height is eased separately from the position behind the bike, so on slopes the camera
		// rises or drops smoothly instead of snapping.
		transform.position = new Vector3(transform.position.x, myHeight, transform.position.z);
		transform.LookAt(bike);

	}
}
