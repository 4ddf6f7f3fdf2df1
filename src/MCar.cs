/*
 * Drives one player car in Unity physics. Awake turns on the car body picked in the menu, derives
 * top speed and acceleration from the menu upgrade levels and links the four wheel scripts. Start
 * then stores those values as the base for nitro scaling. Each frame, Update reads input
 * (UniversalInput flags on Android and iPhone, arrow keys and Left Ctrl elsewhere), pushes the
 * rigidbody sideways to steer, ramps motorInput, and spends or refills nitro. Each physics step,
 * FixedUpdate turns motorInput into a simulated motor speed, hands it to the driven wheels, runs
 * all four wheels' CarUpdate and picks an engine clip from speed changes.
 */
using UnityEngine;

[System.Serializable]
public class MCar : MonoBehaviour {

    private const float BRAKE_MULTIPLIER = 5f;

    //Colors Feb 11th
    [Range(0.0f, 1.0f)]
    public float colorAlpha = 1.0f;
    private float currentColorAlpha;


    CarCrashSnd _carSnds;

    public Vector3 LocalRotsTest;

    public Transform wheelFL;
    public Transform wheelFR;
    public Transform wheelRL;
    public Transform wheelRR;

    public bool frontWheelSteering;
    public bool rearWheelSteering = false;

    public bool frontWheelDrive;
    public bool rearWheelDrive = false;

    public float minSteeringAngle;
    public float maxSteeringAngle;
    public float highSpeed;

    public float motorMass;
    public float motorDrag;
    public float maxAcceleration;
    public float maxMotorSpeed;
    public float minTorque;
    public float maxTorque;

    public Vector3 centerOfMass;

    public MWheel scriptWheelFL;
    public MWheel scriptWheelFR;
    public MWheel scriptWheelRL;
    public MWheel scriptWheelRR;
    public MWheel[] wheels;

    public float steeringInput;
    public float motorInput;

    public float motorTorque;
    public float motorAccel;
    public float motorSpeed;
    public float steeringAngle;

    public float timeBrakeLock;

    public float forwardSpeed;

    public float WP_dist;
    public float d1, d2;

    public Component[] allColliders;
    bool colliding;

    bool brakeLock;
    float lastBrakeLock;

    public Transform transformC;

    public bool is_player = true;

    public float AI_reflex = 0.5f;

    public bool dead = false;

    public Transform lightStopL;
    public Transform lightStopR;

    public Vector3 vel;


    /// <summary>
    /// Multiplier on the motor limits: 1 normally and 1.25 while nitro is held. FixedUpdate
    /// multiplies maxMotorSpeed, maxTorque, maxAcceleration and highSpeed by it and divides
    /// maxSteeringAngle by it, so nitro also narrows steering.
    /// </summary>
    protected float _nitroBoost = 1f;
    protected float _nitroBoostAcc = 1f;

    //damage------------------2021
    Mesh mesh;
    Mesh originalMesh;
    Transform meshObj;

    protected float timeSpentInBug; //in case we get stuck


    //implementing engine sounds
    protected bool accelerating = false;
    protected float lastSpd = 0;
    public AudioClip engineIdle;
    public AudioClip engineAccSp1;
    public AudioClip engineAccSp2;
    public AudioClip engineAccSp3;
    public AudioClip engineDeAcc;
    public AudioClip engineStart;
    public bool playSnd = false;
    protected AudioSource engineSound;



    public float _damage = 0;
    public float nitro = 0;

    /// <summary>
    /// Base limits copied in Start. FixedUpdate rebuilds the public limits from these every step,
    /// so a runtime change must go here; writing to maxMotorSpeed and the others directly is
    /// overwritten on the next step.
    /// </summary>
    protected float _maxMotorSpeed;
    protected float _maxTorque;
    protected float _maxAcceleration;
    protected float _highSpeed;
    protected float _maxSteeringAngle;

    public bool brakeLocktest = false;
    public Vector3 startPosition;
    public Vector3 endPosition;
    public Transform tireSmokeObj;
    public GameObject sparkiz;
    /// <summary>
    /// Either 0 or 1. UpdatenitroFlames multiplies the flame scale by it, so 0 shrinks both flames
    /// to nothing.
    /// </summary>
    protected float _nitroUsing = 0; //this for the FX only

    private Transform _nitroFlame1;
    private Transform _nitroFlame2;

    public float damage { get { return _damage; } }
    public float nitroUsing { get { return _nitroUsing; } }

    /// <summary>
    /// Set by the first MCar to wake. Later instances skip all of Awake.
    /// </summary>
    public static MCar use_MCar;
    public GameObject g_NitroLine;
    Vector3 v_NitroLineRotation;

    public UISlider slider_Steering;
    public float fl_SteeringSpeed;
    public UISprite g_BackgroundAcceleration;
    public UILabel label_Speed;
    public UILabel label_Nitro;
    public GameObject[] g_Car;
    /// <summary>
    /// Upgrade levels copied from MenuController in Awake. Handling scales the sideways steering
    /// push, brake power scales how fast motorInput ramps down, and speed and acceleration set the
    /// limits.
    /// </summary>
    int i_SpeedPower;
    int i_BrakePower;
    int i_HandlingPower;
    int i_Acceleration;
    /// <summary>
    /// True while nitro is being spent. It stops the refill at the end of Update.
    /// </summary>
    bool b_nitroOn;
    

    public void Awake()
    {
        if (!use_MCar)
        {
            use_MCar = this;
        }
        else return;
        
        // MenuController.i_Current indexes g_Car, so g_Car needs an entry for every selectable
        // car, each with wheel_FL, wheel_FR, wheel_BL and wheel_BR children.
        g_Car[MenuController.i_Current].SetActive(true);

        wheelFL = g_Car[MenuController.i_Current].transform.FindChild("wheel_FL");
        wheelFR = g_Car[MenuController.i_Current].transform.FindChild("wheel_FR");
        wheelRL = g_Car[MenuController.i_Current].transform.FindChild("wheel_BL");
        wheelRR = g_Car[MenuController.i_Current].transform.FindChild("wheel_BR");

        i_SpeedPower = MenuController.i_SpeedPower;
        i_BrakePower = MenuController.i_BrakePower;
        i_HandlingPower = MenuController.i_HandlingPower;
        i_Acceleration = MenuController.i_AccelerationPower;

        // Linear stats from upgrade level. For example, speed level 3 gives highSpeed and
        // maxMotorSpeed of 3*25+40 = 115, and acceleration level 2 gives maxAcceleration of 60.
        highSpeed = i_SpeedPower * 25 + 40;
        maxAcceleration = i_Acceleration * 10 + 40;
        maxMotorSpeed = i_SpeedPower * 25 + 40;

        print(MenuController.i_Current);

        // Per-car speed caps. Car 0 with speed level 3 is cut from 115 to 100. A car index above 4
        // keeps the uncapped value.
        if (MenuController.i_Current == 0 && highSpeed >= 100)
        { highSpeed = 100; maxMotorSpeed = 100; }
        if (MenuController.i_Current == 1 && highSpeed >= 110)
        { highSpeed = 110; maxMotorSpeed = 110; }
        if (MenuController.i_Current == 2 && highSpeed >= 110)
        { highSpeed = 110; maxMotorSpeed = 110; }
        if (MenuController.i_Current == 3 && highSpeed >= 125)
        { highSpeed = 125; maxMotorSpeed = 125; }
        if (MenuController.i_Current == 4 && highSpeed >= 135)
        { highSpeed = 135; maxMotorSpeed = 135; }

        print(maxMotorSpeed + "----" + highSpeed +"-----"+ maxAcceleration);

        // Rest pose of the nitro line, restored whenever boost stops so its spin does not carry
        // over.
        v_NitroLineRotation = g_NitroLine.transform.localEulerAngles;

        currentColorAlpha = colorAlpha;

        // Each wheel object must carry an MWheel. The car back-reference is set here, before any
        // CarUpdate call in FixedUpdate.
        scriptWheelFL = wheelFL.GetComponent<MWheel>();
        scriptWheelFR = wheelFR.GetComponent<MWheel>();
        scriptWheelRL = wheelRL.GetComponent<MWheel>();
        scriptWheelRR = wheelRR.GetComponent<MWheel>();

        scriptWheelFL.car = this;
        scriptWheelFR.car = this;
        scriptWheelRL.car = this;
        scriptWheelRR.car = this;

        motorMass = 1;
        motorDrag = 1;
        steeringInput = 0;
        motorInput = 0;

        motorTorque = 0;
        motorAccel = 0;
        motorSpeed = 0;
        steeringAngle = 0;

        timeBrakeLock = 0.3f;

        forwardSpeed = 0;

        colliding = false;
        brakeLock = false;

        // Nitro is a percentage from 0 to 100 and starts full.
        nitro = 100;
        label_Nitro.text = nitro+"% nitro";
        dead = false;
    }

    public void Start()
    {
        // Runs after Awake, so these copies hold the menu-derived values and the per-car caps.
        _maxMotorSpeed = maxMotorSpeed;
        _maxTorque = maxTorque;
        _maxAcceleration=maxAcceleration;
        _highSpeed = highSpeed;
        _maxSteeringAngle = maxSteeringAngle;

        transformC = transform;

        // Center of mass comes from the inspector value in local space.
        rigidbody.centerOfMass = centerOfMass;

        //selectively set front and rear wheel drive
        if (frontWheelDrive)
        {
            // Drive flags only ever set driven to true here. A wheel left undriven still gets
            // CarUpdate but never receives motorSpeed.
            scriptWheelFL.driven = scriptWheelFR.driven = true;
        }
        if (rearWheelDrive)
        {
            scriptWheelRL.driven = scriptWheelRR.driven = true;
        }

        //Build me an array of the wheels
        wheels = new MWheel[4] { scriptWheelFL, scriptWheelFR, scriptWheelRL, scriptWheelRR };

        //Locate all Colliders included in the body of the car
        allColliders = GetComponentsInChildren(typeof(Collider));

        dead = false;

        //hard coding this too
        meshObj = transform.FindChild("CarGraphics");
        mesh = meshObj.GetComponent<MeshFilter>().mesh;
        originalMesh = Object.Instantiate(mesh) as Mesh;

        engineSound = transform.GetComponent<AudioSource>();
        // Plays the start clip once. The idle branch in FixedUpdate leaves engineStart playing
        // until it ends, then switches to the idle loop.
        startEngine();


        sparkiz = GameObject.Find("collisionSparks");
        _carSnds = transform.FindChild("CarSounds").GetComponent<CarCrashSnd>();

        _nitroFlame1 = transform.FindChild("NitroFlameL");
        _nitroFlame2 = transform.FindChild("NitroFlameR");
        
    }


    //Update is called once per frame, use forces for the motion
    public void Update()
    {
        if(is_player)
        {
            // Shown speed is forwardSpeed doubled and rounded to a whole number, so 27.6 shows as
            // 55.
            label_Speed.text = (forwardSpeed*2).ToString("F0");

            if (Input.GetKeyDown(KeyCode.R) || UniversalInput.ResetKey)
            {
                UniversalInput.ResetKey = false;
            }

            // Sensitivity is re-read every frame, so a change in CarController takes effect at
            // once.
            fl_SteeringSpeed = CarController.use_CC.fl_HandlingSensitivity;

            // STEERING
            // USING KEYS
            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                if (UniversalInput.LeftKey || UniversalInput.RightKey)
                {

                    if (UniversalInput.LeftKey)
                    {
                        // Steering is a velocity change along world X, not the car's right axis.
                        // With sensitivity 10 and handling 4 at 60 fps, each frame adds 10*0.2/60
                        // ≈ 0.033 to sideways speed.
                        rigidbody.AddForce(-Vector3.right * Time.deltaTime * fl_SteeringSpeed * (i_HandlingPower/20f), ForceMode.VelocityChange);
                    }
                    if (UniversalInput.RightKey)
                    {
                        rigidbody.AddForce(Vector3.right * Time.deltaTime * fl_SteeringSpeed * (i_HandlingPower / 20f), ForceMode.VelocityChange);
                    }
                    steeringInput = Mathf.Clamp(steeringInput, -1, 1);
                }
                else
                {
                    // With no steer key held, steeringInput eases back to zero at 4 per second.
                    // The clamp stops it at zero instead of crossing over, so 0.5 reaches 0 in
                    // 0.125 s.
                    if (steeringInput > 0)
                    {
                        steeringInput -= Time.deltaTime * 4;
                        steeringInput = Mathf.Clamp(steeringInput, 0, 1);
                    }
                    if (steeringInput < 0)
                    {
                        steeringInput += Time.deltaTime * 4;
                        steeringInput = Mathf.Clamp(steeringInput, -1, 0);
                    }
                }

                // USING ACCELEROMETER STEERING
                if (CarController.use_CC.b_Controls[0] && forwardSpeed > 10)
                {
                    rigidbody.AddForce(new Vector3(Input.acceleration.x * Time.deltaTime * fl_SteeringSpeed * (i_HandlingPower/8f), 0,0), ForceMode.VelocityChange);
                }

                // BRAKING / REVERSE
                // BY USING KEYS
                if (UniversalInput.UpKey || UniversalInput.DownKey)
                {
                    if (UniversalInput.DownKey)
                    {
                        // Braking ramps motorInput down 15 times faster per brake level than
                        // throttle ramps it up. At 60 fps with brake power 2, it drops 0.5 per
                        // frame, so it goes from 1 to -1 in four frames.
                        motorInput -= Time.deltaTime * 3 * BRAKE_MULTIPLIER * i_BrakePower;
                        // Also bleeds actual velocity. The lerp factor is deltaTime times speed,
                        // which Vector3.Lerp clamps at 1. At 60 fps, any speed of 60 or more loses
                        // the full 0.75% per frame, and speed 30 loses about half that.
                        rigidbody.velocity = Vector3.Lerp(rigidbody.velocity, rigidbody.velocity * 0.9925f, Time.deltaTime * rigidbody.velocity.magnitude);
                    }
                    if (UniversalInput.UpKey)
                    {
                        motorInput += Time.deltaTime * 3;
                    }
                    motorInput = Mathf.Clamp(motorInput, -1, 1);
                }
                else
                {
                    // WHEN DRIVING
                    if (motorInput > 0)
                    {
                        motorInput -= Time.deltaTime * 3;
                        motorInput = Mathf.Clamp(motorInput, 0, 1);
                    }
                    // WHEN REVERSING
                    if (motorInput < 0)
                    {
                        motorInput += Time.deltaTime * 3;
                        motorInput = Mathf.Clamp(motorInput, -1, 0);
                    }
                }

                // PRESSED NITRO KEY
                if (UniversalInput.NitroKey && nitro > 0)
                {
                    b_nitroOn = true;
                    // The spinning nitro line only appears above 4% nitro, but boost itself works
                    // down to any amount above zero.
                    if(nitro > 4)
                    {
                        g_NitroLine.transform.Rotate(Vector3.up * Time.deltaTime * 10000);
                        g_NitroLine.SetActive(true);
                    }
                    // Drains 10% per second, so a full tank lasts 10 seconds.
                    nitro -= Time.deltaTime * 10;

                    // Nitro forces full throttle over whatever the ramp above produced.
                    motorInput = 1f;
                    _nitroBoost = 1.25f;
                    _nitroBoostAcc = 1.25f;
                    _nitroUsing = 1;
                }
                else
                {
                    b_nitroOn = false;
                    g_NitroLine.SetActive(false);
                    g_NitroLine.transform.localEulerAngles = v_NitroLineRotation;
                    _nitroBoost = 1;
                    _nitroBoostAcc = 1;
                    _nitroUsing = 0;
                }
            }
            else
            {
                // Desktop steering divides by 4 instead of 20, so the same handling level pushes
                // five times harder than on mobile.
                if (Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.RightArrow))
                {

                    if (Input.GetKey(KeyCode.LeftArrow))
                    {
                        rigidbody.AddForce(-Vector3.right * Time.deltaTime * fl_SteeringSpeed * i_HandlingPower/4, ForceMode.VelocityChange);
                    }
                    if (Input.GetKey(KeyCode.RightArrow))
                    {
                        rigidbody.AddForce(Vector3.right * Time.deltaTime * fl_SteeringSpeed * i_HandlingPower / 4, ForceMode.VelocityChange);
                    }
                    steeringInput = Mathf.Clamp(steeringInput, -1, 1);
                }
                else
                {
                    // Desktop return-to-center is slower than mobile: 3 per second against 4.
                    if (steeringInput > 0)
                    {
                        steeringInput -= Time.deltaTime * 3;
                        steeringInput = Mathf.Clamp(steeringInput, 0, 1);
                    }
                    if (steeringInput < 0)
                    {
                        steeringInput += Time.deltaTime * 3;
                        steeringInput = Mathf.Clamp(steeringInput, -1, 0);
                    }
                }

                if (Input.GetKey(KeyCode.UpArrow) || Input.GetKey(KeyCode.DownArrow))
                {
                    if (Input.GetKey(KeyCode.DownArrow))
                    {
                        motorInput -= Time.deltaTime * 3 * BRAKE_MULTIPLIER * i_BrakePower;
                        rigidbody.velocity = Vector3.Lerp(rigidbody.velocity, rigidbody.velocity * 0.9925f, Time.deltaTime * rigidbody.velocity.magnitude);
                    }
                    if (Input.GetKey(KeyCode.UpArrow))
                    {
                        motorInput += Time.deltaTime * 3;
                    }
                    motorInput = Mathf.Clamp(motorInput, -1, 1);
                }
                else
                {
                    if (motorInput > 0)
                    {
                        motorInput -= Time.deltaTime * 3;
                        motorInput = Mathf.Clamp(motorInput, 0, 1);
                    }
                    if (motorInput < 0)
                    {
                        motorInput += Time.deltaTime * 3;
                        motorInput = Mathf.Clamp(motorInput, -1, 0);
                    }
                }

                // PRESSED NITRO KEY
                if (Input.GetKey(KeyCode.LeftControl) && nitro > 0)
                {
                    b_nitroOn = true;
                    if (nitro > 4)
                    {
                        g_NitroLine.transform.Rotate(Vector3.up * Time.deltaTime * 10000);
                        g_NitroLine.SetActive(true);
                    }
                    nitro -= Time.deltaTime * 10;

                    motorInput = 1f;
                    _nitroBoost = 1.25f;
                    _nitroBoostAcc = 1.25f;
                    _nitroUsing = 1;
                }
                else
                {
                    b_nitroOn = false;
                    g_NitroLine.SetActive(false);
                    g_NitroLine.transform.localEulerAngles = v_NitroLineRotation;
                    _nitroBoost = 1;
                    _nitroBoostAcc = 1;
                    _nitroUsing = 0;
                }

                // Only the press frame of Left Ctrl with an empty tank plays the empty sound, not
                // every frame it is held.
                if (Input.GetKeyDown(KeyCode.LeftControl) && nitro <= 0)
                {
                    _carSnds.playNitroEmpty();
                }
            }
            // Runs every player frame, boosting or not. With _nitroUsing at 0, the flames are
            // scaled to zero.
            UpdatenitroFlames();
        }
        // Nitro refills only when boost is off, at a rate that grows with forward speed: at speed
        // 50 it regains 1% per second. Driving backward refills nothing.
        if(nitro < 100 && !b_nitroOn)
        nitro += Time.deltaTime / 5 * (Mathf.Max(forwardSpeed, 0) / 10);
    }

    //Update is called once / frame
    //Update forces to car's rigidbody and update steering angle
    public void FixedUpdate()
    {
        // colliding is cleared at the start of each physics step. OnCollisionStay runs after the
        // physics step and sets it again while contact lasts, so isColliding reports the latest
        // step.
        label_Nitro.text = nitro.ToString("f0") + "% nitro";
        colliding = false;

        // High drag holds a nearly stopped car still when there is no input. Any throttle, speed
        // or movement drops drag back to zero.
        if ((motorInput == 0) && Mathf.Abs(forwardSpeed) < 1 && rigidbody.velocity.magnitude < 0.3f)
        {
            rigidbody.drag = 20f;
        }
        else
        {
            rigidbody.drag = 0f;
        }

        //identify if car is dead
        if (dead)
        {
            if (Mathf.Abs(forwardSpeed) > 5)
            {
                motorInput = Mathf.Sign(forwardSpeed) * -1;
            }
            else
            {
                motorInput = 0;
            }

        }

        // Forward speed is the velocity's Z component in the car's local frame. It is negative
        // when rolling backward.
        forwardSpeed = transformC.InverseTransformDirection(rigidbody.velocity).z;

        // Limits are rebuilt from the Start copies every step. With a 1.25 boost, a 100 top speed
        // becomes 125 and a 30° steering limit becomes 24°.
        maxMotorSpeed = _maxMotorSpeed * _nitroBoost;
        maxTorque = _maxTorque * _nitroBoost;
        maxAcceleration = _maxAcceleration * _nitroBoost;
        highSpeed = _highSpeed * _nitroBoost;
        maxSteeringAngle = _maxSteeringAngle / _nitroBoost;
        // While brakeLock is set, negative input is dropped, so neither braking nor reverse
        // reaches the motor.
        if (motorInput < 0 && brakeLock)
        {
            motorInput = 0;
        }

        // Wheel yaw comes from a look vector of (s, 0, 1-|s|), with s =
        // steeringInput*steeringAngle/90. For steeringInput 0.5 and steeringAngle 30, s ≈ 0.167,
        // giving a vector (0.167, 0, 0.833) and about 11° of yaw.
        float counterTwist = 1 + -1 * Mathf.Abs(steeringInput * (steeringAngle / 90));
        Quaternion rot;

        if (frontWheelSteering)
        {
            rot = Quaternion.LookRotation(new Vector3(steeringInput * (steeringAngle / 90), 0, counterTwist));
            wheelFR.localRotation = rot;
            wheelFL.localRotation = rot;
        }

        if (rearWheelSteering)
        {
            // Rear wheels take the mirrored angle, so with both flags on the car turns with
            // opposite front and rear yaw.
            rot = Quaternion.LookRotation(new Vector3(steeringInput * -1 * (steeringAngle / 90), 0, counterTwist));
            wheelRR.localRotation = rot;
            wheelRL.localRotation = rot;
        }
        if (frontWheelDrive || rearWheelDrive)
        {
            // Torque falls from maxTorque/30 toward minTorque/30 as motorSpeed nears its maximum,
            // and Mathf.Lerp clamps the ratio to 0..1. For example, with torque 300/150 at half
            // speed, the result is Lerp(10, 5, 0.5) = 7.5 times |motorInput|.
            motorTorque = Mathf.Lerp(maxTorque / 30, minTorque / 30, motorSpeed / maxMotorSpeed) * Mathf.Abs(motorInput);
            if (motorTorque < 1)
            {
                // A floor of 1 keeps the drag divisor below at least 1. At zero input it is
                // exactly 1, which makes coasting drag strongest.
                motorTorque = 1;
            }

            // Acceleration falls linearly to zero at maxMotorSpeed. Reversing (negative
            // motorSpeed) clamps the ratio to 0, giving full acceleration.
            motorAccel = Mathf.Lerp(maxAcceleration, 0, motorSpeed / maxMotorSpeed);

            if (motorSpeed > 0 && motorInput < 0)
            {
                // Input against forward motor spin, meaning braking, works 1.9 times harder than
                // throttle.
                motorAccel = motorAccel * 1.9f;
            }

            // Steering limit narrows with real speed. With max 30, min 10 and highSpeed 100, a car
            // at 50 gets 20°. At or above highSpeed it gets the minimum.
            steeringAngle = Mathf.Lerp(maxSteeringAngle, minSteeringAngle, rigidbody.velocity.magnitude / highSpeed);

            //apply accleration force worked out above
            motorSpeed = motorSpeed + motorInput * motorAccel / motorMass * Time.fixedDeltaTime;

            //clamp the motor speed according to course max speed, reduce max speed when reverse drive
            motorSpeed = Mathf.Clamp(motorSpeed, maxMotorSpeed * -1 / 3, maxMotorSpeed);

            //pass calculated data to wheel scripts
            if (frontWheelDrive)
            {
                // Wheels get the speed after the clamp to [-max/3, max] (for example -33.3 to 100)
                // but before the drag step below, which only affects the next step.
                scriptWheelFL.speed = scriptWheelFR.speed = motorSpeed;
            }
            if (rearWheelDrive)
            {
                scriptWheelRL.speed = scriptWheelRR.speed = motorSpeed;
            }
            // Drag shrinks motorSpeed by motorDrag/motorTorque per second. With a fixed step of
            // 0.02 and torque 1 when coasting, speed 50 loses 1.0 per step. With torque 7.5, it
            // loses about 0.13.
            motorSpeed = motorSpeed + motorSpeed * -1 * motorDrag / motorTorque * Time.fixedDeltaTime;
        }
        // Every wheel updates each step, rear pair first, whether driven or not.
        scriptWheelRL.CarUpdate();
        scriptWheelRR.CarUpdate();

        scriptWheelFL.CarUpdate();
        scriptWheelFR.CarUpdate();

        vel = rigidbody.velocity;

        LocalRotsTest = transform.localEulerAngles;

        //engine sound
        float tempSpd = Mathf.Abs(forwardSpeed);

        //pure idle
        if (tempSpd < 2)
        {
            // Below speed 2, any clip other than idle or the still-playing start clip is replaced
            // by the looping idle clip. Once the start clip ends, idle takes over.
            if ((engineSound.clip != engineIdle && engineSound.clip != engineStart) || !engineSound.isPlaying)
            { engineSound.loop = true; engineSound.clip = engineIdle; engineSound.Play(); }
        }
        else
        {
            //gaining speed
            if (lastSpd < tempSpd)
            {
                // A rise in speed starts a one-shot acceleration clip only on the switch into
                // accelerating, or after the previous clip has finished. This avoids restarting it
                // every step.
                if (!accelerating || !engineSound.isPlaying)
                {
                    accelerating = true;
                    // Speed bands pick the clip: below 20, from 20 to below 45, and 45 or more.
                    if (tempSpd < 20) engineSound.clip = engineAccSp1;
                    else if (tempSpd < 45) engineSound.clip = engineAccSp2;
                    else engineSound.clip = engineAccSp3;
                    engineSound.loop = false;
                    engineSound.Play();
                }
            }
            //lost speed
            else
            {
                // The first step in which speed does not rise switches to the looping deceleration
                // clip. Later non-rising steps leave it playing.
                if (accelerating)
                {
                    accelerating = false;
                    engineSound.loop = true;
                    engineSound.clip = engineDeAcc;
                    engineSound.Play();
                }
            }
        }
        // Stored for the next step's comparison. A steady speed counts as losing speed.
        lastSpd = tempSpd;


    }
    //speed boost free tile

    public void AddForceOnMotor(float force)
    {
        // The kick to motor speed is divided by the latest torque, so the same force adds less
        // while torque is high.
        motorSpeed += force / motorTorque;
    }


    //The car is colliding
    void OnCollisionEnter(Collision collision)
    {
        // Crash sound strength comes from the magnitude of the summed impact force.
        float impactVal = collision.impactForceSum.magnitude;

        _carSnds.playCrashSnd(impactVal);

        applyDamage(collision);
        // Each new collision adds a flat 5 damage, however hard the hit.
        _damage += 5;
    }

    //The car is in a contact with other collider
    void OnCollisionStay(Collision collision)
    {
        colliding = true;
        frictionDamage(collision);
    }

    public bool isColliding()
    {
        // Reflects contacts from the latest physics step; see the reset in FixedUpdate.
        return colliding;
    }

    //Figure out whether the car is touching the ground
    //Used mainly for camera movement and trail effects
    public bool isGrounded()
    {
        // True only when all four wheels report ground contact. One wheel in the air makes it
        // false.
        return scriptWheelFL.isGrounded() && scriptWheelRL.isGrounded() && scriptWheelFR.isGrounded() && scriptWheelRR.isGrounded();
    }


    //damage method
    void applyDamage(Collision collision)
    {
        // Sparks need both the car mesh and the scene's collisionSparks object. Each hit emits one
        // particle at the first contact point.
        if (mesh)
        {

            if (sparkiz)
            {
                sparkiz.transform.position = collision.contacts[0].point;
                sparkiz.particleSystem.Emit(1);
            }
        }
    }

    public void shootSmoke(Vector3 pos, int am = 1)
    {
        _carSnds.playTireSnd();
    }


    public void startEngine()
    {
        // Non-looping, so the clip ends by itself and the idle branch takes over.
        engineSound.loop = false;
        engineSound.clip = engineStart;
        engineSound.Play();
    }


    void repairDamage(float prec = 0.2f)
    {
        // prec is a fraction of 100 damage points, so the default 0.2 removes 20. The result never
        // goes below 0.
        _damage -= prec * 100;
        if (_damage < 0)
        {
            _damage = 0;
            prec = 1;
        }
    }

    void frictionDamage(Collision collision)
    {

        float power = 0;
        // Against another rigidbody, power is the dot product of both velocities divided by 100.
        // Two cars moving the same way at 20 give 400/100 = 4, while head-on contact gives a
        // negative value and no sparks. Against static colliders, power is this car's own speed.
        if (collision.rigidbody)
        {
            power = Vector3.Dot(collision.rigidbody.velocity, rigidbody.velocity);
            power /= 100f;  //just to downscale it
        }
        else power = rigidbody.velocity.magnitude;


        // Sparks only emit above 15. Against a static collider, that means speeds over 15, which
        // always yield the full 3 particles below.
        if (power > 15)
        {

            for (int i = 0; i < 1; i++)
            {
                //share it
                if (sparkiz)
                {
                    sparkiz.transform.position = collision.contacts[i].point;

                    // One particle per 4 units of own speed, capped at 3. Speed 10 gives 2, and 7
                    // gives 1.
                    int tempN = Mathf.FloorToInt(rigidbody.velocity.magnitude / 4);
                    if (tempN > 3) tempN = 3;

                    if (tempN > 0)
                    {
                        sparkiz.particleSystem.Emit(tempN);
                    }
                }
            }
        }
    }

    public void addNitro(float a)
    {
        nitro += a;
        // Refills are capped at 100%.
        if (nitro > 100) nitro = 100;
    }

    public void OnTriggerEnter(Collider collider)
    {

    }

    public void OnDrawGizmos()
    {

        //Just some nice gizmo code which can draw
        //the point at which the front left is too far off the ground
        //as a red line (good for debugging)
        Gizmos.color = Color.red;

        //front left collision with wall
        if (d1 > 0)
        {
            Gizmos.DrawLine(transform.position + (transform.right * 1f) + (transform.up * 0.5f) + transform.forward * 2, transform.position + (transform.right * 1f) + (transform.up * 0.5f) + (transform.forward * d1));
        }

        if (d2 > 0)
        {
            Gizmos.DrawLine(transform.position - (transform.right * 1f) + (transform.up * 0.5f) + transform.forward * 2, transform.position - (transform.right * 1f) + (transform.up * 0.5f) + transform.forward * +d2);
        }
    }

    private void UpdatenitroFlames()
    {
        // The integer Random.Range overload applies here, giving a whole-degree spin of 0 to 359
        // added each frame. The two flames spin in opposite directions.
        float flameAngle = UnityEngine.Random.Range(0, 360);
        float flameScaleL = UnityEngine.Random.Range(0.9f, 1.2f);
        float flameScaleR = UnityEngine.Random.Range(0.9f, 1.2f);
        _nitroFlame1.Rotate(flameAngle, 0, 0);
        _nitroFlame2.Rotate(-flameAngle, 0, 0);

        // Each flame flickers between 0.9 and 1.2 times a base scale of (4, 2, 2), multiplied by
        // _nitroUsing.
        _nitroFlame1.localScale = new Vector3(4, 2, 2) * _nitroUsing * flameScaleL;
        _nitroFlame2.localScale = new Vector3(4, 2, 2) * _nitroUsing * flameScaleR;
    }
}
