/*
 * Builds four wheel colliders at start and drives them through HandleMotor, which Jeep calls each
 * frame, or which this class's Update calls from raw axes in preloader mode. HandleMotor averages
 * the driven wheels' rpm and multiplies it by the gear ratio to get an engine rpm that changes at
 * a limited rate. It reads power for that rpm from the gear's curve and spreads it as motor
 * torque. It also syncs wheel meshes, tire tracks, side grip, a speed cap and engine audio.
 */
using UnityEngine;

public class JeepDrive : MonoBehaviour {
	public bool preloaderMode = false;
    public TireTrack trackFL;
    public TireTrack trackFR;
    public TireTrack trackBL;
    public TireTrack trackBR;
    public float CurrentSpeed {
		get {
			return rigidbody.velocity.magnitude*3.6f;
		}
	}
	public int CurrentGear {
		get {
			return this.currentGear;
		}
	}
    public float MotorRPM {
		get {
			return this.motorRPM;
		}
	}
	public bool MotorRunning {
		get {
			return audio.isPlaying;
		}
	}
    public float TotalDistance {
		get {
			return totaldist;
		}
	}
    public AnimationCurve power1 = AnimationCurve.Linear(0, 5000.0f, 8000, 0);
    public AnimationCurve power2 = AnimationCurve.Linear(0, 5000.0f, 8000, 0);
    public AnimationCurve power3 = AnimationCurve.Linear(0, 5000.0f, 8000, 0);
    public AnimationCurve power4 = AnimationCurve.Linear(0, 5000.0f, 8000, 0);
    public AnimationCurve power5 = AnimationCurve.Linear(0, 5000.0f, 8000, 0);
    public Transform wheelFR;
    public Transform wheelFL;
    public Transform wheelBR;
    public Transform wheelBL;
    public float suspensionDistance = 0.2f;
    public float springs = 2f;
    public float dampers = 0.01f;
    public float frontWheelRadius = 0.25f;
    public float rearWheelRadius = 0.40f;
    public float torque = 150.0f;
    public float brakeTorque = 2000.0f;
    public float wheelWeight = 3.0f;
    private float totaldist;
    private float rpmtodist;
    public Vector3 shiftCentre = new Vector3(0f, -0.25f, 0.0f);
    public float maxSteerAngle = 30;
    public JWheelType wheelDrive = JWheelType.Front;
    /// <summary>
    /// Gear 0 shares the first curve with gear 1 but returns negated power. With the default curve
    /// and torque 150, 0 rpm gives 150 and 4000 rpm gives 2500 × 150 / 5000 = 75.
    /// </summary>
    float CalcPower(int gear, float rpm)
	{
		AnimationCurve torqueCurve = null;
		
		switch (gear)
		{
			case 0: torqueCurve = power1; break;
			case 1: torqueCurve = power1; break;
			case 2: torqueCurve = power2; break;
			case 3: torqueCurve = power3; break;
			case 4: torqueCurve = power4; break;
			case 5: torqueCurve = power5; break;
			default: torqueCurve = power5; break;
		}
		
		float applyPower = (torqueCurve.Evaluate(rpm) * torque)/5000f;
		
        return gear == 0 ? -applyPower : applyPower;
    }
    public class WheelData {
        public Transform transform;
        public GameObject go;
        public WheelCollider col;
        public Vector3 startPos;
        public float rotation;
        public float maxSteer;
        public JWheelType wheeltype;
        public bool floorcontact;
        public TireTrack tireTrack;
    };
    /// <summary>
    /// The collider lives on a new child object at the wheel's pose, so the visible wheel stays a
    /// separate transform that HandleMotor moves. Front and back stiffness settings differ.
    /// </summary>
    WheelData SetWheelParams(Transform wheel, float maxSteer, JWheelType wheeltype, TireTrack tireTrack = null) {
        if (wheel == null) throw new System.Exception("wheel not connected to script!");
        WheelData wheelData = new WheelData();
        GameObject newGO = new GameObject("WheelCollider");

        newGO.transform.parent = transform;
        newGO.transform.position = wheel.position;
        newGO.transform.rotation = wheel.rotation;

        WheelCollider wheelCol = (WheelCollider) newGO.AddComponent(typeof(WheelCollider));
        wheelCol.motorTorque = 0.0f;
        wheelData.transform = wheel;
        wheelData.go = newGO;
        wheelData.col = wheelCol;
        wheelData.startPos = newGO.transform.localPosition;
        wheelData.maxSteer = maxSteer;
        wheelData.wheeltype = wheeltype;
        wheelData.tireTrack = tireTrack;

        WheelFrictionCurve friction = wheelCol.forwardFriction;
        friction.stiffness = wheeltype == JWheelType.Front ? fwdStiffnessFront : fwdStiffnessBack;
        wheelCol.forwardFriction = friction;

        friction = wheelCol.sidewaysFriction;
        friction.stiffness = wheeltype == JWheelType.Front ? swyStiffnessFront : swyStiffnessBack;
        wheelCol.sidewaysFriction = friction;
        return wheelData;
    }
    
    protected WheelData[] wheels;
    public float idleRPM = 500;
    public float fwdStiffnessFront = 0.15f;
    public float fwdStiffnessBack = 0.15f;
    public float swyStiffnessFront = 0.03f;
    public float swyStiffnessBack = 0.015f;
    public float[] gears = new float[] { -10, 9, 6f, 4.5f, 3f, 2.5f }; // reverse, neutral, 1, 2, 3, 4
    public float maxRPMIncrease = 500.0f;
    public float maxRPMDecrease = 1000.0f;
    float shiftDelay = 0.0f;
    private int currentGear = 1; // start in neutral
    public float friction = 0.3f;

    private float motorRPM;
    float killEngine = 0.0f;

    void Start() {
        // With the default radii 0.25 and 0.40, the distance factor below is 2π × 0.325 / 60 ≈
        // 0.034 metres per rpm-second.
        rigidbody.isKinematic = true;

        //convert factor to get to total distance in meters
        rpmtodist = (2*Mathf.PI) * ((frontWheelRadius + rearWheelRadius) / 2f) / 60;

        // Set up wheels
        wheels = new WheelData[4];
        wheels[0] = SetWheelParams(wheelFR, maxSteerAngle, JWheelType.Front, trackFR);
        wheels[1] = SetWheelParams(wheelFL, maxSteerAngle, JWheelType.Front, trackFL);
        wheels[2] = SetWheelParams(wheelBR, 0, JWheelType.Back, trackBR);
        wheels[3] = SetWheelParams(wheelBL, 0, JWheelType.Back, trackBL);
		foreach (WheelData w in wheels) {
			WheelCollider col = w.col;
			col.suspensionDistance = suspensionDistance;
			JointSpring suspSpring = col.suspensionSpring;
			suspSpring.spring = springs;
			suspSpring.damper = dampers;
			col.suspensionSpring = suspSpring;
			col.radius = w.wheeltype == JWheelType.Front ? frontWheelRadius : rearWheelRadius;
			col.mass = wheelWeight;
		}

        rigidbody.centerOfMass += shiftCentre;
		rigidbody.mass = rigidbody.mass; // Need to recalculate the inertiaTensor!
		rigidbody.isKinematic = false;
		if (!preloaderMode) {
			gameObject.GetComponent<Jeep>().SetWheelColliders(wheels);
		}
    }
	
	public void Update() {
		if (preloaderMode) {
			HandleMotor(Input.GetAxis("Horizontal"),Input.GetAxis("Vertical"));
		}
	}
	
	/// <summary>
	/// Blocks further shifts for one second after shifting up; ShiftDown blocks for only 0.1 s.
	/// Both return without shifting while a block is active.
	/// </summary>
	public void ShiftUp() {
		float timeSL = Time.timeSinceLevelLoad;
		if (timeSL < shiftDelay)
            return;

        if (currentGear < gears.Length - 1)
        {
            currentGear++;
            shiftDelay = timeSL + 1f;
        }
	}
	
	public void ShiftDown() {
		float timeSL = Time.timeSinceLevelLoad;
		if (timeSL < shiftDelay)
            return;

        if (currentGear > 0)
        {
            currentGear--;
            shiftDelay = timeSL + 0.1f;
        }
	}

    float speed;
    float sqrMaxSpeed;
    public float maxSpeed = 50;
    public AudioSource tireScrunch;
    public AudioSource engine;
	
	public void HandleMotor(float steer, float accel)
	{
		float dT = Time.deltaTime;
        // Negative input means braking: accel becomes zero, so there is no drive torque, and every
        // wheel gets brakeTorque below.
        bool reverseThrust = false;

        if (accel < 0.0f)
        {
            reverseThrust = true;
            accel = 0f;
        }

		speed = rigidbody.velocity.magnitude;

        float accumrpm = 0;
        int wheelcount = 0;
        
		// Side grip falls as speed rises; up to 0.4 m/s it is the full grip of 1.
		friction = Mathf.Min(0.4f / speed, 1f);

		//spin colliders and accumulate RPM's
		foreach(WheelData w in wheels) {
			WheelCollider col = w.col;

			//accumulate rpm for wheels receiving power
			bool applyPower = (w.wheeltype & wheelDrive) != 0;
			if (applyPower) {
				accumrpm += col.rpm;
				wheelcount++;
			}
            
			WheelFrictionCurve sideFriction = w.col.sidewaysFriction;
			
			// Holding Fire2 acts as a handbrake: side grip drops to 0.003 at the back and 0.03 at
			// the front, every wheel brakes, and drive is cut.
			if (InputManager.GetButton(InputManager.ButtonAction.Fire2)) {
				friction = w.wheeltype == JWheelType.Back ? 0.003f : 0.03f;
				reverseThrust = true;
				accel = 0f;
			}
			
			sideFriction.stiffness = friction;
			w.col.sidewaysFriction = sideFriction;

            // The spin angle advances by rpm × 360 / 60 degrees per second, wrapped to 0–360.
            w.rotation = Mathf.Repeat(w.rotation + dT * col.rpm * 360.0f / 60.0f, 360.0f);
			w.transform.localRotation = Quaternion.Euler(w.rotation, col.steerAngle, 0.0f);

			Vector3 lt = w.transform.localPosition;
			WheelHit hit;
			// On contact the mesh drops by its distance to the hit point along the body's up axis,
			// minus the radius, so the rim sits on the ground. In the air it hangs
			// suspensionDistance below its start height.
			if (col.GetGroundHit(out hit)) {
				lt.y -= Vector3.Dot(w.transform.position - hit.point, transform.up) - col.radius;
				w.floorcontact = true;
				if (w.tireTrack != null) w.tireTrack.emit = true;
			} else {
				lt.y = w.startPos.y - suspensionDistance; 
				w.floorcontact = false;
				if (w.tireTrack != null) w.tireTrack.emit = false;
			}
			w.transform.localPosition = lt;
		}

		// average rpm
		if(wheelcount > 1) accumrpm /= wheelcount;

		totaldist += (accumrpm * rpmtodist) * dT;

		float currentrpm = Mathf.Abs(accumrpm * gears[currentGear]);

		// increase rpm slowly (rev 'up')
		motorRPM = Mathf.Clamp(currentrpm, motorRPM - maxRPMDecrease * dT, motorRPM + maxRPMIncrease * dT);
		if (motorRPM > 6500) {
			motorRPM = 6500;
		}
		float appliedPower = CalcPower(currentGear, motorRPM) * accel / wheelcount;
		

        if (reverseThrust) {
            appliedPower *= -1f;
        }
            
		int i=0;
		for(; i < wheels.Length; i++) {
			WheelData w = wheels[i];
			WheelCollider col = w.col;
			if((w.wheeltype & wheelDrive) != 0) {
				// accel multiplies in a second time here, so half throttle gives a quarter of full
				// torque; a driven wheel off the ground gets a tenth.
				col.motorTorque = (w.floorcontact) ? appliedPower * accel : appliedPower * accel * 0.1f;
			}
			col.brakeTorque = reverseThrust ? brakeTorque : 0.0f;
			col.steerAngle = steer * w.maxSteer;
		}
		
		// Applied after torque, so the next frame's clamp starts from at least idleRPM.
		motorRPM = Mathf.Max(motorRPM, idleRPM);
		
		if (speed > maxSpeed) {
			rigidbody.velocity = rigidbody.velocity.normalized*maxSpeed;
		}
		
		if (engine) {
			// Pitch runs from 0.35 at rest to 2.0 at maxSpeed. Scrunch volume starts at 0.94 with
			// the default maxSpeed of 50 and reaches 1 at speed 3.
			engine.pitch = 0.35f + speed/maxSpeed*1.65f;
		}
		if (tireScrunch) {
			tireScrunch.volume = Mathf.Min(1f,(speed+(maxSpeed-3))/maxSpeed);
		}
    }
}
