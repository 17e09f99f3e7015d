/*
 * Simulates a four-wheel vehicle on WheelColliders with a simple gearbox and engine. Start builds
 * one collider child per visual wheel, applies suspension, radius, mass and friction, then makes
 * the body dynamic. HandleMotor, called by Tank, picks a gear, turns the averaged powered-wheel
 * rpm into a slew-limited engine rpm and then into torque from a per-gear curve. It also adds
 * steering torque, sets brakes, places visual wheels on the ground, caps horizontal speed and sets
 * audio. Update only animates the wheel meshes and the track texture.
 */
using UnityEngine;

/// <summary>
/// Bit flags: Front is 1, Back is 2 and All is 3. A wheel is powered when its type shares a bit
/// with wheelDrive.
/// </summary>
public enum JWheelType {
    Front = 0x01,
    Back = 0x02,
    All = Front | Back
}


/// <summary>
/// This is a four-wheel-collider drive. Turning comes from opposite motor torque on the left and
/// right wheels, and HandleMotor runs once a frame, scaled by Time.deltaTime.
/// </summary>
public class TankDrive : MonoBehaviour {
	public Transform[] visibleWheels;
	public GameObject tracks;
	float tracksOffset;
	
	public float steerPower;

	public GameObject checkForActive;

	public TireTrack trackFL;
	public TireTrack trackFR;
	public TireTrack trackBL;
	public TireTrack trackBR;
	
    public Transform wheelFR;
    public Transform wheelFL;
    public Transform wheelBR;
    public Transform wheelBL;

    /// <summary>
    /// Per-wheel state holds the visual wheel, the generated collider object and its collider, and
    /// the collider's starting local position, which is used while airborne. It also records
    /// whether the wheel touched ground in the last HandleMotor call.
    /// </summary>
    public class WheelData
    {
        public Transform transform;
        public GameObject go;
        public WheelCollider col;
        public Vector3 startPos;
        public float rotation;
        public float maxSteer;
        public JWheelType wheeltype;
        public bool floorcontact = false;
        public TireTrack tireTrack;
    }

    private float totaldist;

    /// <summary>
    /// Metres per rpm-second, equal to the mean wheel circumference divided by 60. With the
    /// defaults, 2π × 0.325 / 60 is about 0.034, so 300 rpm for one second adds about 10.2 to
    /// totaldist.
    /// </summary>
    private float rpmtodist;

    public float shiftDownRPM = 1500;
    public float shiftUpRPM = 2700;

    /// <summary>
    /// Index into gears, where 0 is reverse and 1 is first.
    /// </summary>
    private int currentGear = 1;
	
    /// <summary>
    /// Torque curves keyed by rpm. The default falls linearly from 5000 at 0 rpm to 0 at 8000 rpm,
    /// and CalcPower divides by 5000, so the curve's top value maps to torque.
    /// </summary>
    public AnimationCurve power1 = AnimationCurve.Linear(0, 5000, 8000, 0);
    public AnimationCurve power2 = AnimationCurve.Linear(0, 5000, 8000, 0);
    public AnimationCurve power3 = AnimationCurve.Linear(0, 5000, 8000, 0);
    public AnimationCurve power4 = AnimationCurve.Linear(0, 5000, 8000, 0);
    public AnimationCurve power5 = AnimationCurve.Linear(0, 5000, 8000, 0);

    public float maxSpeed = 50;
    public float suspensionDistance = 0.2f;
    public float springs = 2.0f;
    public float dampers = 0.01f;
    public float frontWheelRadius = 0.25f;
    public float rearWheelRadius = 0.4f;
    public float torque = 150;
    public float brakeTorque = 2000;
    public float wheelWeight = 3;
    public Vector3 shiftCentre = new Vector3(0f, -0.25f, 0f);
    public float maxSteerAngle = 30;
    public JWheelType wheelDrive = JWheelType.Front;
    
    public float idleRPM = 500;

    public float fwdStiffnessFront = 0.15f;
    public float fwdStiffnessBack = 0.15f;
    public float swyStiffnessFront = 0.03f;
    public float swyStiffnessBack = 0.015f;

    /// <summary>
    /// Ratios by gear index: index 0 (-10) is reverse and indices 1 to 5 are forward gears. The
    /// sign is dropped when the target rpm is computed.
    /// </summary>
    public float[] gears = { -10, 9, 6, 4.5f, 3, 2.5f };
	
    public AudioSource engineSource;
    public AudioSource tiresSource;
    protected WheelData[] wheels;

    private float shiftDelay;
    private float motorRPM;
    private float killEngine;
    private float speed;
    private float sqrMaxSpeed;
    private float steer;
    private float accel;
    private bool brake;

    public float maxRPMIncrease = 500;
    public float maxRPMDecrease = 1000;
    public float friction = 0.3f;

    public float killEngineSoundTimeout = 3.0f;

    /// <summary>
    /// Body speed in m/s times 3.6, which gives km/h.
    /// </summary>
    public float CurrentSpeed
    {
        get
        {
            return rigidbody.velocity.magnitude * 3.6f;
        }
    }

    public int CurrentGear
    {
        get
        {
            return currentGear;
        }
    }

    public float MotorRPM
    {
        get
        {
            return motorRPM;
        }
    }

    /// <summary>
    /// Reads this object's own AudioSource, not engineSource.
    /// </summary>
    public bool MotorRunning
    {
        get
        {
            return audio.isPlaying;
        }
    }

    public float TotalDistance
    {
        get
        {
            return totaldist;
        }
    }

    /// <summary>
    /// Gears 0 and 1 share power1, and anything above 5 uses power5. With the defaults, 4000 rpm
    /// reads 2500 on the curve, and 2500 × 150 / 5000 gives 75. In gear 0 the result is -75.
    /// </summary>
    private float CalcPower(int gear, float rpm)
    {
        AnimationCurve curve;

        switch (gear)
        {
            case 0:
                curve = power1;
                break;
            case 1:
                curve = power1;
                break;
            case 2:
                curve = power2;
                break;
            case 3:
                curve = power3;
                break;
            case 4:
                curve = power4;
                break;
            case 5:
                curve = power5;
                break;
            default:
                curve = power5;
                break;
        }
        float p = curve.Evaluate(rpm) * torque / 5000.0f;
        return (gear == 0) ? -p : p;
    }

    /// <summary>
    /// Creates a child named WheelCollider at the visual wheel's position and local rotation and
    /// adds a WheelCollider with zero motor torque. Forward and sideways friction stiffness are set
    /// by front or back type. An unassigned wheel throws, which aborts Start.
    /// </summary>
    private WheelData SetWheelParams(Transform wheel, float maxSteer, JWheelType wheeltype, TireTrack tireTrack)
    {

        if (wheel == null)
        {
            throw new System.Exception("wheel not connected to script!");
        }

        var w = new WheelData();

        var wc = new GameObject("WheelCollider");
        wc.transform.parent = transform;
        wc.transform.position = wheel.position;
        wc.transform.localRotation = wheel.localRotation;

        var wheelCollider = (WheelCollider)wc.AddComponent(typeof(WheelCollider));
        wheelCollider.motorTorque = 0;
        w.transform = wheel;
        w.go = wc;
        w.col = wheelCollider;
        w.startPos = wc.transform.localPosition;
        w.maxSteer = maxSteer;
        w.wheeltype = wheeltype;
        w.tireTrack = tireTrack;

        var f = wheelCollider.forwardFriction;
        f.stiffness = (wheeltype == JWheelType.Front) ? fwdStiffnessFront : fwdStiffnessBack;
        wheelCollider.forwardFriction = f;

        var s = wheelCollider.sidewaysFriction;
        s.stiffness = (wheeltype == JWheelType.Front) ? swyStiffnessFront : swyStiffnessBack;
        wheelCollider.sidewaysFriction = s;

        return w;
    }

	// Use this for initialization
	void Start()
    {
        // The body stays kinematic while the colliders are created and configured, and becomes
        // dynamic only at the end of Start.
        rigidbody.isKinematic = true;

        rpmtodist = 2 * Mathf.PI * ((frontWheelRadius + rearWheelRadius) / 2) / 60;

        wheels = new WheelData[4];

        // This order fixes the indices HandleMotor relies on: 0 is front-right, 1 front-left, 2
        // back-right and 3 back-left. Back wheels get no maximum steer.
        wheels[0] = SetWheelParams(wheelFR, maxSteerAngle, JWheelType.Front, trackFR);
        wheels[1] = SetWheelParams(wheelFL, maxSteerAngle, JWheelType.Front, trackFL);
        wheels[2] = SetWheelParams(wheelBR, 0, JWheelType.Back, trackBR);
        wheels[3] = SetWheelParams(wheelBL, 0, JWheelType.Back, trackBL);


        foreach (WheelData wd in wheels)
        {
            var wheelCollider = wd.col;
            wheelCollider.suspensionDistance = suspensionDistance;

            var spring = wheelCollider.suspensionSpring;
            spring.spring = springs;
            spring.damper = dampers;
            wheelCollider.suspensionSpring = spring;

            wheelCollider.radius = (wd.wheeltype == JWheelType.Front) ? frontWheelRadius : rearWheelRadius;
            wheelCollider.mass = wheelWeight;
        }

        // Lowers the centre of mass by shiftCentre, which is 0.25 by default.
        rigidbody.centerOfMass += shiftCentre;
        rigidbody.mass = rigidbody.mass;

        rigidbody.isKinematic = false;
    }
		
    /// <summary>
    /// Has no effect until shiftDelay has passed. A successful upshift blocks further shifts for
    /// one second, and upshifting stops at the last index, which is 5 with the default table.
    /// </summary>
    public void ShiftUp()
	{
        float t = Time.timeSinceLevelLoad;
        if (t < shiftDelay)
            return;

        if (currentGear < gears.Length - 1)
        {
            currentGear++;
            shiftDelay = t + 1.0f;
        }
    }

    /// <summary>
    /// A downshift blocks further shifts for only 0.1 seconds and stops at gear 0, the reverse
    /// ratio.
    /// </summary>
    public void ShiftDown()
    {
        float t = Time.timeSinceLevelLoad;
        if (t < shiftDelay)
            return;

        if (currentGear > 0)
        {
            currentGear--;
            shiftDelay = t + 0.10f;
        }
    }

    public void HandleMotor(float steer, float accel)
    {
        var dt = Time.deltaTime;

        // At most one gear change happens per call. Braking in first drops to reverse, throttle in
        // reverse moves to first, high rpm with throttle shifts up, and low rpm above first shifts
        // down.
        if (CurrentGear == 1 && accel < 0)
        {
            ShiftDown();
        }
        else if (CurrentGear == 0 && accel > 0)
        {
            ShiftUp();
        }
        else if (MotorRPM > shiftUpRPM && accel > 0)
        {
            ShiftUp();
        }
        else if (MotorRPM < shiftDownRPM && CurrentGear > 1)
        {
            ShiftDown();
        }
		
		
        // In reverse the input is flipped, so pulling back drives backwards and pushing forward
        // counts as braking below.
        if (CurrentGear == 0)
        {
            accel = -accel;
        }

        var doBrake = false;

        // Negative input becomes a brake request with zero throttle.
        if (accel < 0)
        {
            doBrake = true;
            accel = 0;
        }

        speed = rigidbody.velocity.magnitude;

        float wheelRPM = 0.0f;
        int poweredWheels = 0;

        friction = 0.4f / speed;

        foreach (WheelData w in wheels)
        {
            WheelHit hit;

            var col = w.col;
            // For example, with wheelDrive set to All, every wheel's rpm is summed here.
            bool powered = (w.wheeltype & wheelDrive) != 0;
            if (powered)
            {
                wheelRPM += col.rpm;
                poweredWheels++;
            }

            Vector3 lp = w.transform.localPosition;

            // With ground contact, the visual wheel is lowered by its centre's height above the
            // hit point along the body's up axis minus the radius, so it rests on the ground.
            // Airborne, it hangs at the collider's start height minus suspensionDistance. Contact
            // also switches the tire track emitter.
            if (col.GetGroundHit(out hit))
            {
                lp.y -= Vector3.Dot(w.transform.position - hit.point, transform.up) - col.radius;
                w.floorcontact = true;
                if (w.tireTrack != null)
					w.tireTrack.emit = true;
            }
            else
            {
                lp.y = w.startPos.y - suspensionDistance;
                w.floorcontact = false;
                if (w.tireTrack != null)
                {
                    w.tireTrack.emit = false;
                }
            }

            w.transform.localPosition = lp;
        }

        // The sum of powered-wheel rpm becomes an average. With a single powered wheel, its rpm is
        // used as it is.
        if (poweredWheels > 1)
            wheelRPM /= poweredWheels;

        totaldist += wheelRPM * rpmtodist * dt;

        // For example, an average wheel rpm of 300 in first gear (ratio 9) gives a target of 2700,
        // which equals the default shiftUpRPM.
        float targetRPM = Mathf.Abs(wheelRPM * gears[currentGear]);

        // Motor rpm is slew-limited per second of game time (the defaults allow +500 or -1000 rpm),
        // and the result is then capped at 6500.
        motorRPM = Mathf.Clamp(targetRPM, motorRPM - maxRPMDecrease * dt, motorRPM + maxRPMIncrease * dt);

		if (motorRPM > 6500)
			motorRPM = 6500;

        // Torque is shared across the powered wheels. With the default Front drive, that is two
        // wheels.
        float p = CalcPower(currentGear, motorRPM) * accel / poweredWheels;

        if (doBrake)
            p *= -1;

        for (int i = 0; i < wheels.Length; i++)
        {
            var w = wheels[i];
            var col = w.col;

            float wheelSteerPower = 0;
            // Indices 0 and 2 are the right-hand wheels and get -steer, while the left wheels get
            // +steer, so steering pushes the two sides in opposite directions.
            if (i == 0 || i == 2)
            {
                wheelSteerPower = -steer;
            }
            else
            {
                wheelSteerPower = steer;
            }

            int wheelSteerFactor = 1;
            // The steering sign is mirrored when the body moves mostly backwards faster than 1
            // m/s. Mostly backwards means the velocity is more than 120° from forward, a dot
            // product below -0.5.
            if (Vector3.Dot(transform.forward.normalized, rigidbody.velocity.normalized) < -0.5f && speed > 1)
            {
                wheelSteerFactor = -1;

            }
            wheelSteerPower *= wheelSteerFactor;

            bool powered = (w.wheeltype & wheelDrive) != 0;
            // Only powered wheels receive motor torque. Airborne powered wheels get a tenth of the
            // drive part but the full steering part. Unpowered wheels keep their motor torque,
            // which starts at zero from setup.
            if (powered)
            {
                if (w.floorcontact)
                {
                    col.motorTorque = p * accel + wheelSteerPower * steerPower;
                }
                else
                {
                    col.motorTorque = p * accel * 0.1f + wheelSteerPower * steerPower;
                }
            }
            // Braking applies brakeTorque to all four wheels, powered or not.
            col.brakeTorque = doBrake ? brakeTorque : 0;
        }

        // The idle floor is applied after torque is computed, so the next frame's slew limit
        // starts from at least idleRPM.
        motorRPM = Mathf.Max(motorRPM, idleRPM);

		if (speed > maxSpeed)
		{
			// Horizontal velocity is rescaled to maxSpeed along the current direction while the
			// vertical part is kept. For example, a default maxSpeed of 50 caps the x and z
			// components accordingly.
			rigidbody.velocity = new Vector3((rigidbody.velocity.normalized * maxSpeed).x, rigidbody.velocity.y, (rigidbody.velocity.normalized * maxSpeed).z);
		}
        // Pitch runs from 0.7 at rest to 1.2 at maxSpeed. For example, a speed of 25 out of 50
        // gives 0.95.
        engineSource.pitch = 0.7f + (speed/maxSpeed) * 0.5f ;
        // Tire sound is on only above 1 m/s.
        tiresSource.volume = ((speed>1)?1:0);
    }

	// Update is called once per frame
	void Update()
    {
		// Visual wheels turn by the speed value in degrees each frame without deltaTime scaling.
		// The track texture scrolls by speed × deltaTime.
		float f = 0;
		f = transform.rigidbody.velocity.magnitude;

        foreach (Transform tf in visibleWheels)
		{
			tf.Rotate(f, 0, 0);
		}
		
		tracks.renderer.material.SetTextureOffset("_MainTex", new Vector2(tracksOffset, 0));
		tracksOffset += Time.deltaTime * f;
    }
}
