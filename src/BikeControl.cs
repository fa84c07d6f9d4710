/*
 * Drives one motorbike, either from the player's on-screen or tilt controls or from a built-in AI,
 * over a course given as a list of waypoints. Update unlocks play once the scene's GameControl
 * reports "startPlaying", fetches the waypoints after one second and spins the wheel models.
 * FixedUpdate starts driving two seconds after Start: GetState runs the crash sequence, and only
 * in the "normal" state do the point, steer and speed steps run. The point step advances
 * currentPoint and counts laps. The steer step computes speed, which the speed step and the engine
 * sound then read.
 */
using UnityEngine;

public class BikeControl : MonoBehaviour {

	public float maxSpeed = 90f;
	public float maxBackSpeed = 5f;
	public float maxTorque = 50f;
	public float maxBrake = 30f;
	public float minBrake = 15f;
	public float maxSteer = 20f;
	public float minSteer = 2f;
	public float maxTilt = 50f;
	/// <summary>
	/// Starts at -1 because laps is raised each time currentPoint becomes 1, so the first pass of
	/// waypoint 0 gives 0.
	/// </summary>
	public int laps = -1;
	public int fixedLaps = 0;
	public int currentPoint = 0;
	/// <summary>
	/// Horizontal perpendicular distance from the bike to the line through the current waypoint's
	/// two children; both waypoint advance and AI braking compare against it.
	/// </summary>
	public float distToLine = 0;
	/// <summary>
	/// Angle between the bike's right axis and the road direction; below 90 versus not picks which
	/// side a crash turns to.
	/// </summary>
	public float bikeRightAngle = 0;
	
	private float steerRayDistance = 100f;
		
	/// <summary>
	/// Holds "normal", "crashA" or "crashB"; only "normal" lets the control steps run.
	/// </summary>
	public string bikeState = "normal";
	
	public float slipFrictionF = 1.0f;
	public float slipFrictionS = 1.0f;
	private float slipStartTime = 0f;
	public float slipTime = 1f;
	
	public Transform wheelModelF;
	public Transform wheelModelR;
	public WheelCollider wheelColF;
	public WheelCollider wheelColR;
	
	public string gameState = "starting";
	
	public bool IA = false;
	
	private float speed;
	
	private float frictionF;
	private float frictionS;
	
	private EasyJoystick joystick;
	private EasyButton acelerateButton;
	private EasyButton brakeButton;
	private EasyButton leftButton;
	private EasyButton rightButton;
	
	private Transform[] path;
	
	/// <summary>
	/// Lateral shift of the AI's target point from the track centre, eased over time in GetIAPoint.
	/// </summary>
	private float pointOffset = 0;
	private float initTime = 0;
	
	private float bikeAngle = 0;
	
	private Vector3 roadDirection;
	
	private Vector3 lastPointVector;
	
	public float pointIAOffset = 0;
	
	void Start () {
		
		// The rear wheel's starting stiffness counts as normal grip, and GetSlip restores it after
		// braking or a crash.
		frictionF = wheelColR.forwardFriction.stiffness;
		frictionS = wheelColR.sidewaysFriction.stiffness;
		
		acelerateButton = GameObject.Find("AcelerateButton").GetComponent<EasyButton>();
		brakeButton = GameObject.Find("BrakeButton").GetComponent<EasyButton>();

		if(!IA) {
			joystick = GameObject.Find("joystick").GetComponent<EasyJoystick>();
			leftButton = GameObject.Find("LeftButton").GetComponent<EasyButton>();
			rightButton = GameObject.Find("RightButton").GetComponent<EasyButton>();
			// Players get less low-speed steering lock than the AI's maxSteer.
			maxSteer = 15;
			
				
			if (GameDATA.getPtr().optionsJoysitck)
			{
				joystick.gameObject.SetActive(true);
				leftButton.gameObject.SetActive(false);
				rightButton.gameObject.SetActive(false);
			}
			else
			{
				joystick.gameObject.SetActive(false);
				leftButton.gameObject.SetActive(true);
				rightButton.gameObject.SetActive(true);
			}	
			
			// Tilt steering runs after the choice above, so it hides every on-screen steering
			// control whatever the joystick option says.
			if (GameDATA.getPtr().optionsAcelerometro)
			{
				joystick.gameObject.SetActive(false);
				leftButton.gameObject.SetActive(false);
				rightButton.gameObject.SetActive(false);
			}		
		}else {
			// Gives each AI bike a slightly different lateral line: its configured offset plus 0
			// to 2.
			pointOffset = pointIAOffset + Random.value*2;
		}
		
		gameState = "starting";
		
		initTime = Time.time;
		
		// Lowers the centre of mass by 0.1 along the body's local -z axis.
		rigidbody.centerOfMass = rigidbody.centerOfMass + new Vector3(0,0,-.1f);
	
	}
	
	void Update () {

		if(gameState == "starting" && GameObject.Find("GameControl").GetComponent<GameControl>().gameState=="startPlaying") {
			gameState="playing";
		}
		
		if(gameState=="playing") {
			// The waypoints are read from one second on, before FixedUpdate starts using them at
			// two seconds, so path is set before any point step indexes it.
			if(Time.time > initTime + 1) {
				path = GameObject.Find("Path").GetComponent<Path>().waypoints;
			}
			
			// Turns rpm into degrees for this frame: 120 rpm is 720°/s, so about 14.4° at a 0.02 s
			// frame. The front and rear models spin with opposite signs.
			wheelModelF.Rotate(-wheelColF.rpm/60*360*Time.deltaTime,0,0);
			wheelModelR.Rotate(wheelColR.rpm/60*360*Time.deltaTime,0,0);
		}
	
	}
	void FixedUpdate () {
		
		if(gameState=="playing") {
			
			// The AI and player branches keep the same order: point step first, then steering,
			// then speed.
			if(IA) {
				
				if(Time.time > initTime + 2) {
					GetState();
					if(bikeState=="normal") {
						GetIAPoint();
						GetIASteer();
						GetIASpeed();
					}
				}
				
			}else {
				
				if(Time.time > initTime + 2) {
					GetState();
					if(bikeState=="normal") {
						GetPoint();
						GetSteer();
						GetSpeed();
					}
				}
			}
			
			// Runs in every playing step, crashed or not, using the speed computed last.
			MotorSound();
			
		}		
	}
	
	private void MotorSound() {
		if(!IA) 
		{
			
	        // Tripled speed, the same scale the speed label shows, is split into 45-wide bands.
	        // Each band lerps pitch over its own range, and neighbouring bands overlap. Example:
	        // at 60 the second band gives .3 + .2 × (15/45) ≈ .367.
	        float sumSpeed = Mathf.Abs(speed*3);
			
			if(sumSpeed<45) {
				
				
				GetComponentInChildren<AudioSource>().pitch = Mathf.Lerp(.1f,.4f,sumSpeed/45);
				print("cambio a 1");
			}
			
			
			if(sumSpeed<90 && sumSpeed>45) {
				GetComponentInChildren<AudioSource>().pitch = Mathf.Lerp(.3f,.5f,(sumSpeed-45)/45);
				print("cambio a 2");
			}
		
			if(sumSpeed<135 && sumSpeed>90) {
				print("cambio a 3");
				GetComponentInChildren<AudioSource>().pitch = Mathf.Lerp(.4f,.6f,(sumSpeed-90)/45);
			}
			
			if(sumSpeed<180 && sumSpeed>135) {
				print("cambio a 4");
				GetComponentInChildren<AudioSource>().pitch = Mathf.Lerp(.5f,.7f,(sumSpeed-135)/45);
			}
			
			if(sumSpeed<215 && sumSpeed>180) {
				print("cambio a 5");
				
				GetComponentInChildren<AudioSource>().pitch = Mathf.Lerp(.6f,.8f,(sumSpeed-180)/45);
				
			}
			
			// Above 215 pitch climbs from .7 and stays at 1 from 260 on, because Lerp clamps its
			// input.
			if(sumSpeed>215) {
				
								
				print("cambio a 6");
				GetComponentInChildren<AudioSource>().pitch = Mathf.Lerp(.7f,1f,(sumSpeed-215)/45);
			}
		}
	}
	
	private void OnCollisionEnter(Collision collision) { 
		if (GameDATA.getPtr().optionsVibration)
		{
			// Vibrates once for each contact on this bike's own "colliderBox" collider; AI bikes
			// never vibrate.
			foreach (ContactPoint contact in collision.contacts)
			{
				 if (contact.thisCollider.tag == "colliderBox" && !IA ) Handheld.Vibrate();
			}
		}
	}
	
	private void GetState() {
		// determine the bike state
		if(bikeAngle>90 && bikeState=="normal") {
			bikeState = "crashA";
			wheelColF.steerAngle = 0;
			wheelColR.motorTorque = 0;
			GetSlip(0,0);
			slipStartTime = Time.time;
			
			float magnitud = rigidbody.velocity.magnitude;
			rigidbody.velocity = Vector3.zero;
			rigidbody.AddForce(roadDirection*20000*magnitud);
		}
		
		if(bikeState=="crashA") {
			
			Vector3 crashDirection = roadDirection;
			
			// During crashA the bike is forced every physics step to face 75° off the road toward
			// one side and lean the full maxTilt.
			if(bikeRightAngle<90) {
				crashDirection = Quaternion.Euler(0,-75,0)*crashDirection;
				transform.LookAt(transform.position + 3 * crashDirection);
				transform.localEulerAngles = new Vector3(transform.localEulerAngles.x,transform.localEulerAngles.y, maxTilt);
			}else {
				crashDirection = Quaternion.Euler(0,75,0)*crashDirection;
				transform.LookAt(transform.position + 3 * crashDirection);
				transform.localEulerAngles = new Vector3(transform.localEulerAngles.x,transform.localEulerAngles.y, -maxTilt);
			}
			
			// After slipTime seconds grip returns, the lean is cleared and the bike starts turning
			// back.
			if(Time.time > slipStartTime + slipTime) {
				
				bikeState = "crashB";
				GetSlip(frictionF,frictionS);
				transform.localEulerAngles = new Vector3(transform.localEulerAngles.x,transform.localEulerAngles.y,0);	
			}		
		}
		
		if(bikeState=="crashB") {
			
			// Turns 3° per physics step toward the road direction and returns to normal once
			// within 3°.
			if(Vector3.Angle(transform.forward,roadDirection)>3) {
				if(bikeRightAngle<90) {
					transform.Rotate(Vector3.up*3);
				}else {
					transform.Rotate(Vector3.up*-3);
				}				
			}else {
				bikeState = "normal";
			}
			
		}		
	}
	
	private void GetSteer() {
		
		// 2πr × rpm gives metres per minute; ×60/1000 makes km/h. Example: r 0.3 at 500 rpm is
		// about 56.5. GetSpeed and MotorSound read this value.
		speed = 2*Mathf.PI*wheelColR.radius * wheelColR.rpm*60/1000;
		float speedFactor = speed/maxSpeed;
		// Lerp clamps its factor to 0..1, so reversing gives full maxSteer and maxSpeed or more
		// gives minSteer. Example: 15 lock, 2 minimum, 45 of 90 gives 8.5°.
		float currSteer = Mathf.Lerp(maxSteer,minSteer,speedFactor);
		float currTilt = Mathf.Lerp(0,maxTilt,speedFactor);
		int steerButtons=0;
		Vector3 accelerometerSteer= Vector3.zero;
		
		
		
		if (GameDATA.getPtr().optionsJoysitck) 
		{
			wheelColF.steerAngle = currSteer*joystick.JoystickAxis.x;
		}
		else
		{
			if(leftButton.buttonState == EasyButton.ButtonState.Press) {
				wheelColF.steerAngle = -currSteer;
				steerButtons=-1;
			}else if(rightButton.buttonState == EasyButton.ButtonState.Press) {
				wheelColF.steerAngle = currSteer;
				steerButtons=1;
			}else {
				wheelColF.steerAngle = 0;
				steerButtons=0;
			}
		}
		
		if (GameDATA.getPtr().optionsAcelerometro)
		{
			// Doubling then clamping means half a g of sideways tilt already reaches full lock.
			// Because this runs last, it overrides the joystick or buttons.
			accelerometerSteer.x = Input.acceleration.x;
			
			if(accelerometerSteer.sqrMagnitude>1)
				accelerometerSteer.Normalize();

			accelerometerSteer.x*=2;
			accelerometerSteer.x = Mathf.Clamp(accelerometerSteer.x,-1,1);
			
			wheelColF.steerAngle = currSteer*accelerometerSteer.x;
		}
		
		if (GameDATA.getPtr().optionsJoysitck) 
		{
			// Only child 0 is leaned, so the root body's roll is left to physics.
			transform.GetChild(0).transform.localEulerAngles = new Vector3(transform.GetChild(0).transform.localEulerAngles.x,transform.GetChild(0).transform.localEulerAngles.y,-joystick.JoystickAxis.x*currTilt);
		}
		else
		{
			transform.GetChild(0).transform.localEulerAngles = new Vector3(transform.GetChild(0).transform.localEulerAngles.x,transform.GetChild(0).transform.localEulerAngles.y,-steerButtons*currTilt);
		}
		if (GameDATA.getPtr().optionsAcelerometro)
		{
			transform.GetChild(0).transform.localEulerAngles = new Vector3(transform.GetChild(0).transform.localEulerAngles.x,transform.GetChild(0).transform.localEulerAngles.y, -accelerometerSteer.x *currTilt);
		}
		
	}
	
	private void GetSpeed() {
		
		
		
		// Accelerate takes priority over brake when both are held.
		if(Input.GetButton("Acelerate") || acelerateButton.buttonState == EasyButton.ButtonState.Press ) {
			wheelColR.brakeTorque = 0;
			if(speed<maxSpeed) {
				wheelColR.motorTorque = maxTorque;
			}else {
				wheelColR.motorTorque = 0;
			}
		}else if(Input.GetButton("Brake") || brakeButton.buttonState == EasyButton.ButtonState.Press) {
			// Above 0.1 forward the brake stops the bike and drops sideways grip to .4. Near
			// standstill it drives backward until speed reaches -maxBackSpeed.
			if(speed>.1) {
				wheelColR.brakeTorque = maxBrake;
				wheelColR.motorTorque = 0;
				GetSlip(1,.4f);
			}else if(speed>-maxBackSpeed){
				wheelColR.brakeTorque = 0;
				wheelColR.motorTorque = -maxTorque;
			}else {
				wheelColR.motorTorque = 0;
			}
		}else {
			// With no pedal held, minBrake acts as engine braking.
			wheelColR.brakeTorque = minBrake;
			wheelColR.motorTorque = 0;
		}
		
		// While the keyboard or on-screen brake is held the reduced grip stays; otherwise the normal
		// grip is restored.
		if(!Input.GetButton("Brake") && brakeButton.buttonState != EasyButton.ButtonState.Press) {
			GetSlip(frictionF,frictionS);
		}
		
		// Shows tripled speed, capped at 265, with one decimal; the name lookup runs every physics
		// step.
		GameObject.Find("speedLabel").GetComponent<UILabel>().text =  Mathf.Min(Mathf.Abs(speed*3),265).ToString("f1");
			
	}
	
	/// <summary>
	/// WheelFrictionCurve is a struct, so each curve is copied, changed and assigned back. Only the
	/// rear wheel's grip changes.
	/// </summary>
	private void GetSlip(float currentFrictionF, float currentFrictionS) {
		WheelFrictionCurve forwF = wheelColR.forwardFriction;
        WheelFrictionCurve sideF = wheelColR.sidewaysFriction;
        forwF.stiffness = currentFrictionF;
        wheelColR.forwardFriction = forwF;
        sideF.stiffness = currentFrictionS;
        wheelColR.sidewaysFriction = sideF;
	}
	
	private void GetPoint() {
		
		// dp is the horizontal unit direction between the waypoint's two children. Setting p1 to
		// the bike's height keeps the cross product horizontal. Example: dp (1,0,0) and bike at
		// p1+(3,0,5) give a distance of 5.
		Vector3 dp = new Vector3(path[currentPoint].GetChild(0).position.x-path[currentPoint].GetChild(1).position.x, 0, path[currentPoint].GetChild(0).position.z-path[currentPoint].GetChild(1).position.z).normalized;
		Vector3 p1 = path[currentPoint].GetChild(0).position;
		p1.y = transform.position.y;
		
		distToLine = Vector3.Cross(dp,transform.position-p1).magnitude;
		
		roadDirection = path[currentPoint].transform.forward;
		
		bikeAngle = Vector3.Angle(transform.forward,roadDirection);
		
		bikeRightAngle = Vector3.Angle(transform.right,roadDirection);
		
		// Getting within 4 of the line passes the waypoint; wrapping past the last one resets to 0
		// and counts a fixed lap.
		if(distToLine<4) {
			currentPoint++;

            if (currentPoint==1)
            {
				laps++;
            }
					
			if(currentPoint==path.Length) {
				currentPoint = 0;
				fixedLaps++;
			}
		}
	}
	
	/// <summary>
	/// Reads speed left by GetIASpeed on the previous physics step, because it runs before
	/// GetIASpeed.
	/// </summary>
	private void GetIASteer() {
		
		Vector3 rayDirection;
		
		float speedFactor = speed/maxSpeed;
		float currTilt = Mathf.Lerp(0,maxTilt,speedFactor);
		
		RaycastHit hit;
		
		rayDirection = transform.forward;
		// Casts 40° to the right of the heading onto the Track layer. From the hit it casts along
		// the surface normal to the opposite Track surface, then aims at the midpoint plus
		// pointOffset. Example: surfaces 10 apart with offset 1 put the target 6 from the first
		// hit. If either ray misses, steering keeps its last value.
		rayDirection = Quaternion.Euler(0,40,0)*rayDirection;
		
		
		
		if (Physics.Raycast (transform.position, rayDirection, out hit, steerRayDistance, 1<<LayerMask.NameToLayer("Track"))) {
			Debug.DrawLine(transform.position, hit.point, Color.red);
			RaycastHit hitPoint;
			
			if (Physics.Raycast (hit.point, hit.normal, out hitPoint, steerRayDistance, 1<<LayerMask.NameToLayer("Track"))) {
				
				Debug.DrawLine(hit.point, hitPoint.point, Color.red);
				
				Vector3 opposite = hitPoint.point - hit.point;
				float rayDistance = opposite.magnitude/2+pointOffset;

				Vector3 targetPoint = hit.point + hit.normal*rayDistance;
					
				Debug.DrawLine(transform.position, targetPoint, Color.yellow);
				

				Vector3 relativeVector = transform.InverseTransformPoint(targetPoint.x, transform.position.y, targetPoint.z);
				
					
				
				
				// relativeVector.x over its length is the target's sideways share, in -1..1, so
				// steering never exceeds maxSteer. The AI leans the root transform.
				float newSteer = maxSteer * (relativeVector.x/relativeVector.magnitude);

				wheelColF.steerAngle = newSteer;
				transform.localEulerAngles = new Vector3(transform.localEulerAngles.x,transform.localEulerAngles.y, -(relativeVector.x/relativeVector.magnitude)*currTilt);
			}
		}
	}
	
	private void GetIASpeed() {
		
		
		speed = 2*Mathf.PI*wheelColR.radius * wheelColR.rpm*60/1000;
		
		if(speed<maxSpeed) {
			wheelColR.motorTorque = maxTorque;
			wheelColR.brakeTorque = 0;
		}else {
			wheelColR.motorTorque = 0;
			
			// Only more than 5 over the cap and near a waypoint line brakes, at double maxBrake.
			// Otherwise brakeTorque keeps its previous value.
			if(speed>maxSpeed+5 && distToLine<10) {
				wheelColR.brakeTorque = maxBrake*2;
			}
			
		}
		
	}
	
	private void GetIAPoint() {
		
		Vector3 dp = new Vector3(path[currentPoint].GetChild(0).position.x-path[currentPoint].GetChild(1).position.x, 0, path[currentPoint].GetChild(0).position.z-path[currentPoint].GetChild(1).position.z).normalized;
		Vector3 p1 = path[currentPoint].GetChild(0).position;
		p1.y = transform.position.y;
		
		distToLine = Vector3.Cross(dp,transform.position-p1).magnitude;
		
		Debug.DrawLine(transform.position,p1+dp*Vector3.Dot(dp,transform.position-p1),Color.green);
		
		// The waypoint's exact height picks behaviour. 2, 4 and 6 push pointOffset up to 4; 3, 5
		// and 7 push it down to -4. Both groups re-roll pointIAOffset to a size of 2 to 5 with its
		// sign kept, and zero becomes negative. Other heights ease pointOffset toward
		// pointIAOffset by .04 per step.
		if(path[currentPoint].transform.position.y==2 || path[currentPoint].transform.position.y==4 || path[currentPoint].transform.position.y==6 ) {
			if(pointOffset<4) {
				pointOffset += .02f;
			}
			pointIAOffset = pointIAOffset>0? 2+Random.value*3 : -2-Random.value*3;
		}else if(path[currentPoint].transform.position.y==3 || path[currentPoint].transform.position.y==5 || path[currentPoint].transform.position.y==7) {
			if(pointOffset>-4) {
				pointOffset-=.02f;
			}
			pointIAOffset = pointIAOffset>0? 2+Random.value*3 : -2-Random.value*3;
		}else {
			if(pointOffset>pointIAOffset) {
				pointOffset-=.04f;
			}else if(pointOffset<pointIAOffset){
				pointOffset+=.04f;
			}
		}
		
		
		
		// The same heights set the AI speed cap only within 10 of the line; the cap then holds
		// until another waypoint changes it.
		if(path[currentPoint].transform.position.y==2 || path[currentPoint].transform.position.y==3) {
			if(distToLine<10)
			{
				maxSpeed = 85;
			}
		}else if(path[currentPoint].transform.position.y==4 || path[currentPoint].transform.position.y==5) {
			if(distToLine<10)
			{
				maxSpeed = 80;
			}
		}else if(path[currentPoint].transform.position.y==6 || path[currentPoint].transform.position.y==7) {
			if(distToLine<10)
			{
				maxSpeed = 87;
			}
		}else if(path[currentPoint].transform.position.y==1 &&distToLine<10) {
			maxSpeed = 90;
		}
		
		roadDirection = path[currentPoint].transform.forward;
		
		bikeAngle = Vector3.Angle(transform.forward,roadDirection);
		
		bikeRightAngle = Vector3.Angle(transform.right,roadDirection);
		
		// The AI must come within 2 rather than 4 to advance.
		if(distToLine<2) {
			currentPoint++;

            if (currentPoint == 1)
            {
                laps++;
            }
					
			if(currentPoint==path.Length) {
				currentPoint = 0;
				fixedLaps++;
			}
			
			// Distance is measured again against the new waypoint, so GetIASpeed's braking check
			// uses the line just selected.
			dp = new Vector3(path[currentPoint].GetChild(0).position.x-path[currentPoint].GetChild(1).position.x, 0, path[currentPoint].GetChild(0).position.z-path[currentPoint].GetChild(1).position.z).normalized;
			p1 = path[currentPoint].GetChild(0).position;
			p1.y = transform.position.y;
			
			distToLine = Vector3.Cross(dp,transform.position-p1).magnitude;
		}
	}
}
