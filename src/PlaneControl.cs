/*
 * Flies the player plane as a Rigidbody. Update drains fuel, eases throttle toward the touch motor
 * control, spins propellers, drives engine audio and particles, and builds a virtual heading point
 * from steering input. FixedUpdate then applies forward thrust, throttle-scaled lift and a
 * nose-down pull, and turns the body toward that point or applies keyboard torque. Fields such as
 * throtle, fallingSpeed, grounded and virtualHeadingPoint are written in one loop and read in the
 * other. A crash calls Explode, which hides the plane and later offers Continue.
 * ResumeFromContinue respawns it at a checkpoint with full fuel, and triggers handle checkpoints
 * and parking.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlaneControl : BaseVehicle
{

    /// <summary>
    /// Local axis about which every Transform in propellers is spun in Update.
    /// </summary>
    public enum PropellerAxis { xAxis, yAxis, zAxis }
    public enum SteeringTypes { keyboard, mouse, touch }
    /// <summary>
    /// Start overwrites this with touch, so the inspector value does not last. Keyboard uses
    /// KeyboardInput and KeyboardMovement, while mouse and touch share MouseMovement.
    /// </summary>
    public SteeringTypes steeringType;

    public float acceleration = 1f;
    /// <summary>
    /// Seconds of fuel left. Update recomputes fuel from it as currentFuelTime / fuelTime, so with
    /// fuelTime 60 and 15 s left fuel is 0.25.
    /// </summary>
    private float currentFuelTime;
    public float startThrotle; //the throtle when you start the game or completing each checkpoint
    public float minThrotle;
    
    [Range(0f, 1f)]
    public float fuel = 1f;
    public float fuelTime = 60f;
    public float rotationSpeed = 7f;
    public float maxThrotle = 30f;
    public float maxRotation = 90f;
    public float horizontalRotForce = 3f;
    public float verticalRotForce = 3f;
    public GameObject explosionPrefab;
    public ParticleSystem[] engineParticles;
    /// <summary>
    /// Steering offset in the plane's yaw-only frame. Its x follows the touch offset with smoothing
    /// and its y follows it directly; x also sets the bank angle in MouseMovement.
    /// </summary>
    private Vector3 headingPointOffset;
    /// <summary>
    /// World point that MouseMovement turns the plane toward: position, plus the rotated
    /// headingPointOffset, plus forwardOffset.
    /// </summary>
    private Vector3 virtualHeadingPoint;
    public float throtle;
    private Quaternion rotation;
    public bool trails = false;
    private bool landed = false;
    private bool dead = false;
    private Vector3 airDrag = Vector3.zero;
    private float rpmPitch = 0;
    public float zRotMultiplier = 7f;
    public float respawnOffset = 50f; //How many meters away from checkpoint will the player respawn when player control a plane
    public GameObject destroyedPrefab;
    private bool fuelRunOut = false;
    public Transform[] propellers;
    public bool grounded = false;
    public WheelCollider wheelF;
    public WheelCollider wheelR;
    private bool haveWheels;
    private MaxRangeBlocker maxRangeBlocker;
    public PropellerAxis propellerAxis = PropellerAxis.zAxis;
    private bool win;
    public Transform centerOfMass;
    private Vector3 forwardOffset;
    private float desiredThrotle;
    private float forwardAngle;
    /// <summary>
    /// Extra forward thrust added in FixedUpdate while the nose points below the horizon; Update
    /// sets it from forwardAngle.
    /// </summary>
    public float fallingSpeed;
    private float lastThrotle;
    private Vector3 refDamp;
    /// <summary>
    /// Strength of the downward push applied ahead of the body at low throttle; while the player
    /// steers, only a fifth of it is used.
    /// </summary>
    public float falseGravityPower = 10f;
    /// <summary>
    /// Distance along transform.forward where that push acts, so it tips the nose down instead of
    /// only lowering the plane.
    /// </summary>
    public float falseGravityPosOffset = 10f;
    private float landingStartSpeed; //for landing animation
    private float horizontal;
    private float vertical;
    private GameObject destroyed;

    void Awake()
    {
        engineSound.mute = SingletonBehaviour<GameManager>.instance.settings.muteFX;
        engineSound.volume = 0;

        // Wheel steering, grounded detection and the takeoff throttle floor need both wheels. If
        // either is missing, grounded keeps whatever value it was given.
        if (wheelF != null && wheelR != null) { haveWheels = true; }

        maxRangeBlocker = SingletonBehaviour<GameManager>.instance.GetComponent<MaxRangeBlocker>();

        // Rigidbody.centerOfMass is in local space, hence localPosition.
        if (centerOfMass != null) { rigidbody.centerOfMass = centerOfMass.localPosition; }
    }

    // Use this for initialization
    void Start()
    {
        steeringType = SteeringTypes.touch;

        // Clamping keeps the starting throttle in [minThrotle, maxThrotle], for example 40 with a
        // max of 30 becomes 30.
        startThrotle = Mathf.Clamp(startThrotle, minThrotle, maxThrotle);

        throtle = startThrotle;

        engineSound.mute = SingletonBehaviour<GameManager>.instance.settings.muteFX;
        engineSound.loop = true;
        engineSound.Play(); //play engine sound on start (dosen't do anything if sound is muted)

        // Repeats the clamp and the assignment, and also calls
        // TouchSteering.SetMotorPositionToPlane.
        SetStartThrotle(throtle);

        currentFuelTime = fuelTime;
        lastThrotle = throtle;
    }

    public void SetStartThrotle(float startThrotle)
    {
        // The parameter shadows the field, so the clamped value is written to this.startThrotle
        // explicitly.
        startThrotle = Mathf.Clamp(startThrotle, minThrotle, maxThrotle);
        this.startThrotle = startThrotle;

        throtle = startThrotle;
        SingletonBehaviour<TouchSteering>.instance.SetMotorPositionToPlane();
    }

    // Update is called once per frame
    void Update()
    {
        lastThrotle = throtle;

        // After a crash nothing below runs, though lastThrotle above is still refreshed.
        if (dead) { return; }

        if (SingletonBehaviour<GameManager>.instance.gameEnded) 
        {
            SingletonBehaviour<GUIController>.instance.progressBar.SetActive(false);
        }
        else
        {
            // Lerp clamps its t to 0..1, so fuel is the fraction of fuel time left, taken before
            // this frame's decrement.
            fuel = Mathf.Lerp(0f, 1f, (currentFuelTime / fuelTime));
            currentFuelTime -= Time.deltaTime;
            currentFuelTime = Mathf.Clamp(currentFuelTime, 0f, Mathf.Infinity);


            // fuelRunOut latches, so this branch runs once per empty tank. It stays set until
            // ResumeFromContinue clears it, and it forces throttle to 0 below.
            if (fuel <= 0f && fuelRunOut == false)
            {
                fuelRunOut = true;
                // Running dry inside a collider-type parking area shows no prompt, and baby mode
                // never shows one.
                if (SingletonBehaviour<ParkingArea>.instance.parkingAreaType == ParkingArea.ParkingAreaTypes.collider && SingletonBehaviour<ParkingArea>.instance.playerInParkingArea == true)
                {
                    //do nothing ;)
                }
                else if (SingletonBehaviour<GameManager>.instance.selectedMode != GameManager.GameModes.baby) { SingletonBehaviour<GameManager>.instance.ShowContinue(true); }
            }


            //also reduce fuel if we are too far from center of the map
            if (maxRangeBlocker != null)
            {
                // Distance is measured to mapCenterOffset as a world point. Beyond maxRange, fuel
                // drops by an extra 0.07 per second, so a full tank empties in about 14 s out
                // there even before normal burn.
                if (Vector3.Distance(transform.position, maxRangeBlocker.mapCenterOffset) > maxRangeBlocker.maxRange)
                {
                    // The drain is taken from the time left too, so it lasts when the next frame
                    // recomputes fuel from currentFuelTime.
                    fuel = Mathf.Clamp01(fuel - Time.deltaTime * 0.07f); //slowly reduct fuel value if log too far from center of the map
                    currentFuelTime -= Time.deltaTime * 0.07f * fuelTime;
                }
            }

            if (fuel < 0.2f){ SingletonBehaviour<GUIController>.instance.progressBar.SetActive(true); } //blink our fuel gauge if we are low
            else { SingletonBehaviour<GUIController>.instance.progressBar.SetActive(false); }
        }


        // Angle from world up to the nose, minus 90. Level flight gives 0, a nose 30° above the
        // horizon gives -30, and 30° below gives +30, so a positive value means diving.
        forwardAngle = Vector3.Angle(Vector3.up, transform.forward) - 90f;

        if (forwardAngle > 0f) //increase falling speed if player has pointed up
        {
            // The target is half that angle, capped at a fifth of maxThrotle. Diving 30° with
            // maxThrotle 30 aims for min(15, 6) = 6, reached gradually.
            fallingSpeed = Mathf.Lerp(fallingSpeed, Mathf.Clamp(forwardAngle / 2f, 0f, maxThrotle * 0.2f), Time.deltaTime);
        }
        else
        {
            // When level or climbing, the value decays toward zero at twice the rate.
            fallingSpeed = Mathf.Lerp(fallingSpeed, 0f, Time.deltaTime * 2);
        }

        //this will fix strange aligment problem
        desiredThrotle = ((minThrotle + maxThrotle)/2 - minThrotle) * SingletonBehaviour<TouchSteering>.instance.motorValue + (minThrotle + maxThrotle)/2;


        //prevent player from not being able to start from ramp
        //when a plane takes off and throttle is increased too fast, the plane keeps looking up and doesn't fly properly
        if (haveWheels)
        {
            // desiredThrotle maps motorValue linearly around the throttle midpoint. With min 10
            // and max 30, motorValue -1, 0 and 1 give 10, 20 and 30.
            if (grounded == false)
            {
                // (min+max)/2 - min + (min+max)/2 equals maxThrotle. So while airborne with
                // throttle under 35% of max, the target is floored at 40%: with max 30, a throttle
                // below 10.5 forces a target of at least 12.
                if (throtle < ((minThrotle + maxThrotle) / 2 - minThrotle + (minThrotle + maxThrotle) / 2) * 0.35f)
                {
                    desiredThrotle = Mathf.Clamp(desiredThrotle, ((minThrotle + maxThrotle) / 2 - minThrotle + (minThrotle + maxThrotle) / 2) * 0.4f, Mathf.Infinity);
                }
            }
        } 
            
        // lastThrotle was stored at the top of Update, before any change this frame, so the
        // acceleration factor applies while the throttle rises toward desiredThrotle.
        throtle = Mathf.Lerp(throtle, desiredThrotle, Time.deltaTime * 0.5f * ((lastThrotle < desiredThrotle) ? acceleration  : 1f));
        
        
        // This runs after the Lerp, so an empty tank overrides the target every frame.
        if (fuelRunOut == true) { throtle = 0f; }
        
        // Unlike the one-time check above, this runs every frame while out of fuel and outside the
        // parking area, for either parking type.
        if (fuelRunOut == true && SingletonBehaviour<ParkingArea>.instance.playerInParkingArea == false && SingletonBehaviour<GameManager>.instance.gameEnded == false 
            && SingletonBehaviour<GameManager>.instance.selectedMode != GameManager.GameModes.baby)
        {
            SingletonBehaviour<GameManager>.instance.ShowContinue(true);
        }


        if (propellers.Length > 0)
        {
            foreach (Transform propeller in propellers)
            {
                switch (propellerAxis)
                {
                    case PropellerAxis.xAxis:
                        // Each frame adds 30° plus throtle * deltaTime * 2 degrees. With throtle
                        // 30 at 60 fps that is 31° per frame.
                        propeller.localRotation *= Quaternion.Euler(30f + throtle * Time.deltaTime * 2f, 0f, 0f);
                        break;
                    case PropellerAxis.yAxis:
                        propeller.localRotation *= Quaternion.Euler(0f, 30f + throtle * Time.deltaTime * 2f, 0f);
                        break;
                    case PropellerAxis.zAxis: 
                        propeller.localRotation *= Quaternion.Euler(0f, 0f, 30f + throtle * Time.deltaTime * 2f); 
                        break;
                }
            }
        }

        if (landed == true)
        {
            engineSound.volume = Mathf.Lerp(engineSound.volume, 0.3f, Time.deltaTime);
            engineSound.pitch = Mathf.Lerp(engineSound.pitch, 0.3f, Time.deltaTime);
        }
        else
        {
            // Both volume and pitch use normalized throttle, (throtle - min) / (max - min), which
            // needs maxThrotle to differ from minThrotle. Pitch eases toward it and runs from 0.3
            // at min to 1.0 at max.
            engineSound.volume = 0.1f + (throtle - minThrotle) / (maxThrotle - minThrotle);

            rpmPitch = Mathf.Lerp(rpmPitch, (throtle - minThrotle) / (maxThrotle - minThrotle), Time.deltaTime * 0.4f);
            engineSound.pitch = 0.3f + 0.7f * (rpmPitch);
        }

        // Emission follows throttle: 30 gives 24 and an empty tank gives 0.
        foreach (ParticleSystem particle in engineParticles) { particle.emissionRate = throtle * (0.8f); }

        // Keyboard axes are read here in Update and used by KeyboardMovement in FixedUpdate
        // through horizontal and vertical.
        if (steeringType == SteeringTypes.keyboard)
        {
            KeyboardInput();
        }

        if (landed == false) // do not move heading point to make sure we always land forward (will fix some strange bug)
        {
            // This forward vector is yaw-only, so the heading offset turns with heading but not
            // with pitch or roll.
            Vector3 flatForward = transform.forward; flatForward.y = 0f;


            headingPointOffset.x = Mathf.Lerp(headingPointOffset.x, SingletonBehaviour<TouchSteering>.instance.headingPointOffset.x * horizontalRotForce, Time.deltaTime * 2f);
            headingPointOffset.y = SingletonBehaviour<TouchSteering>.instance.headingPointOffset.y * verticalRotForce;

            if (haveWheels)
            {
                // Both wheels steer by the raw touch x offset times 10 degrees.
                wheelR.steerAngle = wheelF.steerAngle = SingletonBehaviour<TouchSteering>.instance.headingPointOffset.x * 10;

                // With both wheels down, the heading offset is zeroed so the plane rolls straight;
                // with one wheel down, it eases toward zero.
                if (wheelR.isGrounded && wheelF.isGrounded) { headingPointOffset = Vector3.zero; }
                else if (wheelR.isGrounded || wheelF.isGrounded)
                {
                    headingPointOffset = Vector3.Slerp(headingPointOffset, Vector3.zero, Time.deltaTime * 2f);
                }
            }
            
            virtualHeadingPoint = transform.position + (Quaternion.LookRotation(flatForward.normalized, Vector3.up) * headingPointOffset);


            // On the ground, or while steering, the aim point stays 30 m along the nose. Otherwise
            // it slowly swings to the horizontal forward, which draws the nose back to level.
            if (grounded && !SingletonBehaviour<TouchSteering>.instance.steering)
            {
                forwardOffset = transform.forward * 30f;
            }
            else if (SingletonBehaviour<TouchSteering>.instance.steering) //while player is steering he will aim where he goes
            {
                forwardOffset = transform.forward * 30f;
            }
            else
            {
                forwardOffset = Vector3.Slerp(forwardOffset, new Vector3(transform.forward.x, 0f, transform.forward.z) * 30f, Time.deltaTime * 1.4f);
            }

            virtualHeadingPoint += forwardOffset;
        }
    }

    void FixedUpdate()
    {
        if (dead) { return; }

        if (SingletonBehaviour<ParkingArea>.instance.playerInParkingArea)
        {
            rigidbody.drag = 1f;
        }
        else
        {
            rigidbody.drag = 0.6f;
        }

        if (haveWheels)
        {
            // grounded is only refreshed here, and only when both wheels exist. Update and the
            // lift and nose-down forces below read it.
            if (wheelF.isGrounded || wheelR.isGrounded) { grounded = true; }
            else { grounded = false; }
        }

        // MostlyStopped also compares this value with minParkingSpeed.
        speed = rigidbody.velocity.magnitude; //for speedometer

        // Thrust along local Z is throttle plus the diving boost.
        rigidbody.AddRelativeForce(0f, 0f, throtle + fallingSpeed);

        switch (steeringType)
        {
            case SteeringTypes.keyboard:
                KeyboardMovement();
                break;
            case SteeringTypes.mouse:
            case SteeringTypes.touch:
                // Mouse and touch both steer by turning toward virtualHeadingPoint.
                MouseMovement();
                break;
        }
        
        // The upward force is -gravity scaled by clamp01(1.5 * throtle / maxThrotle). With max 30,
        // throttle 10 gives half and 20 or more gives the full vector; an empty tank gives none.
        rigidbody.AddForce(-Physics.gravity * Mathf.Clamp01(throtle * 1.5f / maxThrotle));

        // When airborne and below throtle = maxThrotle / 1.7 (about 17.6 for 30), a downward force
        // ahead of the body tips the nose down. It shrinks to zero as throttle nears that value.
        if (!grounded && Mathf.Clamp01(throtle * 1.7f / maxThrotle) < 1f)
        {
            rigidbody.AddForceAtPosition(-Vector3.up * (1f - Mathf.Clamp01(throtle * 1.7f / maxThrotle)) * (SingletonBehaviour<TouchSteering>.instance.steering ? falseGravityPower * 0.2f : falseGravityPower), rigidbody.position + transform.forward * falseGravityPosOffset);
        }
    }

    void KeyboardInput()
    {

        // The value is negated before it becomes roll torque about local Z in KeyboardMovement.
        horizontal = -Input.GetAxis("Horizontal") * horizontalRotForce;
        vertical = Input.GetAxis("Vertical") * verticalRotForce;
    }

    void KeyboardMovement()
    {
        // With roll input, torque is applied about local Z. Without it, only the z component of a
        // 33°-per-second step toward a levelled rotation is copied into the current rotation.
        if (horizontal != 0f)
        {
            rigidbody.AddRelativeTorque(0f, 0f, horizontal * Time.fixedDeltaTime * rotationSpeed);
        }
        else
        {
            rotation = rigidbody.rotation;
            rotation.z = Quaternion.RotateTowards(rigidbody.rotation, Quaternion.Euler(GnatMisc.ProjectOntoPlane(transform.up, Vector3.up)), Time.fixedDeltaTime * 33f).z;
            rigidbody.MoveRotation(rotation);
        }

        // The pitch axis works the same way, using x and rotation about local X.
        if (vertical != 0f)
        {
            rigidbody.AddRelativeTorque(vertical * Time.fixedDeltaTime * rotationSpeed, 0f, 0f);
        }
        else
        {
            rotation = rigidbody.rotation;
            rotation.x = Quaternion.RotateTowards(rigidbody.rotation, Quaternion.Euler(GnatMisc.ProjectOntoPlane(transform.forward, Vector3.forward)), Time.fixedDeltaTime * 33f).x;
            rigidbody.MoveRotation(rotation);
        }

    }

    void MouseMovement()
    {

        // Slerps toward looking at virtualHeadingPoint, banked by -headingPointOffset.x *
        // zRotMultiplier degrees (x = 2 with multiplier 7 gives -14° about Z). In FixedUpdate,
        // Time.deltaTime is the fixed step.
        rigidbody.MoveRotation(Quaternion.Slerp(rigidbody.rotation, Quaternion.LookRotation(virtualHeadingPoint - rigidbody.position, Vector3.up) * Quaternion.Euler(0f, 0f, -headingPointOffset.x * zRotMultiplier), Time.deltaTime * rotationSpeed));
    }


    void OnCollisionEnter(Collision collision)
    {
        // Any contact with the obstacle layer counts as a crash. So does any contact while the
        // plane's up vector is more than 27° from world up: touching down with a 30° bank
        // explodes.
        if (collision.gameObject.layer == TagManager.obstacleLayer || Vector3.Angle(Vector3.up, transform.up) > 27f)
        {
            enabled = false;

            // The explosion centre is position minus Vector3.down, i.e. one metre above the plane.
            rigidbody.AddExplosionForce(100f, transform.position - Vector3.down, 15f);
            if (explosionPrefab != null)
            {
                GameObject explosion = Instantiate(explosionPrefab, transform.position, Quaternion.identity) as GameObject;
                explosion.AddComponent<ParticleDestroyer>();

                if (explosion.GetComponent<AudioSource>() != null)
                {
                    explosion.GetComponent<AudioSource>().mute = SingletonBehaviour<GameManager>.instance.settings.muteFX;
                    explosion.GetComponent<AudioSource>().Play();
                }
            }

            // Explode hides the plane and calls DelayedContinue 1.5 s later, which requests the
            // prompt again outside baby mode.
            Explode();

            if (SingletonBehaviour<GameManager>.instance.selectedMode != GameManager.GameModes.baby) { SingletonBehaviour<GameManager>.instance.ShowContinue(false); }
        }
    }

    //only works with collider parking type
    void OnTriggerStay(Collider other)
    {
        // Using Stay keeps the flag set while inside. It is set only for the collider type, but
        // OnTriggerExit clears it for any type.
        if (other.tag == TagManager.parkingArea && SingletonBehaviour<ParkingArea>.instance.parkingAreaType == ParkingArea.ParkingAreaTypes.collider)
        {
            SingletonBehaviour<ParkingArea>.instance.playerInParkingArea = true;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.tag == TagManager.parkingArea)
        {
            SingletonBehaviour<ParkingArea>.instance.playerInParkingArea = false;
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == TagManager.checkpoint)
        {
            // The checkpoint object is deactivated only when TryToCheckPoint accepts it; a
            // rejected one stays active and can trigger again.
            if (SingletonBehaviour<ParkingArea>.instance.TryToCheckPoint(other.transform) == true) { other.gameObject.SetActive(false); }
        }
        else if (other.tag == TagManager.parkingArea && SingletonBehaviour<ParkingArea>.instance.parkingAreaType == ParkingArea.ParkingAreaTypes.passThrough)
        {
            // Entering a pass-through parking area while canPark is set ends the game as a win and
            // switches to the pass-through game-over camera.
            if (SingletonBehaviour<ParkingArea>.instance.canPark == true)
            {
                SingletonBehaviour<GameManager>.instance.GameOver(true);
                SingletonBehaviour<VehicleManager>.instance.playerCamera.SwitchToGameOverCamera(CamSmoothFollow.GameOverCameraTypes.passThrough);
            }
        }
    }

    void DelayedWin()
    {
        SingletonBehaviour<GameManager>.instance.GameOver(true);
    }

    /// <summary>
    /// A negative trail time drops existing trail points for one frame so the respawn jump leaves
    /// no streak; each trail then gets its own time back.
    /// </summary>
    IEnumerator ResetTrails()
    {
        Dictionary<TrailRenderer, float> defaultTimes = new Dictionary<TrailRenderer, float>();

        foreach (TrailRenderer trail in GetComponentsInChildren<TrailRenderer>())
        {
            defaultTimes[trail] = trail.time;
            trail.time = -1;
        }

        yield return new WaitForEndOfFrame();

        foreach (KeyValuePair<TrailRenderer, float> trail in defaultTimes)
        {
            trail.Key.time = trail.Value;
        }
    }

    public override void ResumeFromContinue()
    {
        // Reactivates the object and component that Explode and OnCollisionEnter disabled.
        gameObject.SetActive(true);
        enabled = true;

        fuelRunOut = false;
        fuel = 1f;
        currentFuelTime = fuelTime;

        if (trails == true) { StartCoroutine(ResetTrails()); }

        SingletonBehaviour<TouchSteering>.instance.headingPointOffset = Vector3.zero;

        rigidbody.velocity = Vector3.zero;
        rigidbody.angularVelocity = Vector3.zero;

        // CurrentCheckpoint is read only after BackOneCheckpoint, so the respawn uses the
        // checkpoint that call leaves current.
        SingletonBehaviour<ParkingArea>.instance.BackOneCheckpoint();

        // The respawn point is respawnOffset metres behind the checkpoint along its forward axis;
        // with 50 it is 50 m before it, facing the same way.
        Vector3 respawnPosition = SingletonBehaviour<ParkingArea>.instance.CurrentCheckpoint().position - SingletonBehaviour<ParkingArea>.instance.CurrentCheckpoint().forward * respawnOffset;
        rigidbody.MovePosition(respawnPosition);
        // Both the Rigidbody and the Transform are moved, so the position applies at once rather
        // than waiting for the next physics step.
        transform.position = respawnPosition;
        transform.forward = SingletonBehaviour<ParkingArea>.instance.CurrentCheckpoint().forward;

        // Rebuilt here with the same 30 m forward term Update uses, so the plane starts aimed
        // straight ahead.
        virtualHeadingPoint = transform.position + (Quaternion.LookRotation(transform.forward, Vector3.up) * headingPointOffset) + transform.forward * 30f;

        SingletonBehaviour<VehicleManager>.instance.playerCamera.ResetCameraPosition();

        // Respawn uses maxThrotle, not startThrotle.
        throtle = maxThrotle;
        SingletonBehaviour<TouchSteering>.instance.SetMotorPositionToPlane();

        engineSound.mute = SingletonBehaviour<GameManager>.instance.settings.muteFX;

        // Removes the wreck that Explode spawned.
        if (destroyed != null) { Destroy(destroyed); }
    }

    void Explode()
    {
        enabled = false;
        // Deactivating the GameObject stops Update, FixedUpdate and collisions until
        // ResumeFromContinue runs.
        gameObject.SetActive(false);

        engineSound.mute = true;

        SingletonBehaviour<VehicleManager>.instance.playerCamera.Shake();

        if (destroyedPrefab != null)
        {
            destroyed = Instantiate(destroyedPrefab, transform.position, transform.rotation) as GameObject;

            foreach (Rigidbody rb in destroyed.GetComponentsInChildren<Rigidbody>())
            {
                // The random direction has its y forced to zero or below, pushing each fragment
                // downward or sideways in its local frame. The integer Random.Range gives a force
                // of 500 to 799 and a roll torque of 180 to 359.
                var dir = Random.onUnitSphere;
                dir.y = -Mathf.Abs(dir.y);

                rb.AddRelativeForce(dir * Random.Range(500, 800));
                rb.AddRelativeTorque(0, 0, Random.Range(180, 360));
            }
        }

        Invoke("DelayedContinue", 1.5f);
    }

    void DelayedContinue()
    {
        if (SingletonBehaviour<GameManager>.instance.selectedMode != GameManager.GameModes.baby) { SingletonBehaviour<GameManager>.instance.ShowContinue(false); }
    }

    public override bool MostlyStopped()
    {
        return speed <= minParkingSpeed;
    }

}
