/*
 * Controls a player mosquito from on-screen buttons and a floating joystick, once per physics
 * step. CheckInput turns the controls into flags, and LowerPartCollided updates ground and
 * sunlight state. ResponsiveState turns those flags into speed, turning, height changes, biting
 * and damage, and FixedUpdate then applies the velocity and runs stamina and cooldowns. A bite
 * either pins the Rigidbody on the ground or tilts the nose down until the lower part touches
 * skin, and MosquitoState is told which animation phase applies. Ending a bite starts a cooldown
 * and undoes the tilt step by step.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

using Random = UnityEngine.Random;

public class MosquitoController : MonoBehaviour
{
    public AudioSource source;
    /// <summary>
    /// The last health value seen. When health differs from it, the damage animation plays once.
    /// </summary>
    int prev_healthpoint;

    //Gear-related attributes
    protected int gear_level; //gear item level is used for categorizing items into different blood storage capacity
    public Gear gear;
    double testing;
    protected double gear_per_second;


    public Animation DamagedScreen;

    //This will be used for healthpoint system
    public int healthpoint = 100;

    //This will be used for stamina system
    public float staminapoint = 100;
    /// <summary>
    /// Base stamina drained per second while moving forward or rising.
    /// </summary>
    public float stamina_multiplier=1;

    //This will be the mosquito movement and speed
    public float acceleration = 0.1f;
    public float deceleration = 1f;
    public float Max_Speed = 10;
    public float Speed_Multiplier = 1;
    public float Turn_Force=1;
    public float FloatSpeed = 1;
    /// <summary>
    /// Seconds after a bite starts before the stop-bite button becomes interactable again.
    /// </summary>
    float stop_Interval=2;
    /// <summary>
    /// Delay before stamina starts to regenerate. It is reset to 1 s whenever stamina is being
    /// drained.
    /// </summary>
    float regen_stamina_interval = 1;

    //Control related
    bool SpeedUp;
    bool SpeedDown;
    bool Forward;
    bool Backward;
    bool Turn_Left;
    bool Turn_Right;
    bool Bite;
    bool StopBite;

    
    public Rigidbody MosquitoModal;

    public PartCollision LowerPart;
    public PartCollision FrontPart;

    //This will be the button for follable field
    public GameObject SpeedUpbutton;
    public GameObject SpeedDownbutton;

    public JoyButton BiteButton;
    public JoyButton CooldownButton;
    public JoyButton StopBiteButton;

    //touchable button to enable speed_boost
    public GameObject Speed_boost_btn;
    public GameObject Cancel_Speed_boost_btn;

    //This will be the Joystick for the movement
    public GameObject joystick;

    public MosquitoState mosquitoState;

    public BobController bobController;

    /// <summary>
    /// Seconds until another bite is allowed. It is set to 7 when a bite ends.
    /// </summary>
    public float bitecooldown;


    private float current_speed;
    private float current_turnForce;
    /// <summary>
    /// Total pitch applied by the bite tilt, in steps of 2 degrees. Turning back stops when this
    /// reaches 0 again.
    /// </summary>
    private float totalTurn;
    /// <summary>
    /// True while the nose is tilting down toward skin.
    /// </summary>
    private bool makeRotate;
    private bool WaitToBeTurnBack;
    /// <summary>
    /// True while the tilt is being undone after a bite.
    /// </summary>
    private bool TurnBack;
    private bool isOnGround;
    private bool isSucking;
    public bool Enemy_Touched;

    public bool speed_boost;
    public bool exposed_sunlight;

    float attack_interval;

    public float cumulative_blood_gain;

    /// <summary>
    /// Multiplier applied to the gear's boost efficiency when draining stamina. It is 2 while
    /// boosting and 1 otherwise.
    /// </summary>
    float boost_stamina = 1;
    public float boost_maxspd;
    public int boost_acc = 4;
    public float boost_multiplier = 2;
    // Start is called before the first frame update
    void Start()
    {
        prev_healthpoint = healthpoint;

        // The starting ground and sucking state are read once. After that they are tracked through
        // LowerPartCollided and ResponsiveState.
        isOnGround = LowerPart.getCollided();
        isSucking = mosquitoState.CheckIsSucking();

        CooldownButton.gameObject.SetActive(false);
    }

    void FixedUpdate()
    {
        // The order matters: input flags and ground state must be current before ResponsiveState
        // uses them.
        CheckInput();
        LowerPartCollided();
        ResponsiveState();

        if (!isSucking) {
            // current_speed is scaled by the physics step. For example, with a 0.02 s step, a
            // speed of 10 gives 0.2 units per second.
            MosquitoModal.velocity = transform.forward * current_speed * Time.fixedDeltaTime;
            MosquitoModal.transform.Rotate(0, current_turnForce,0);
            joystick.SetActive(true);
            SpeedUpbutton.SetActive(true);
            SpeedDownbutton.SetActive(true);

            // These are quaternion components. Any pitch or roll left over outside a bite is
            // removed, keeping only the yaw.
            if (transform.rotation.x != 0 || transform.rotation.z != 0) {
                transform.rotation = Quaternion.Euler(0, transform.eulerAngles.y,0);
            }
            
        }

        if (isSucking) {
            joystick.SetActive(false);
            SpeedUpbutton.SetActive(false);
            SpeedDownbutton.SetActive(false);
        }
        
        if (bitecooldown>0) {
            bitecooldown -= Time.deltaTime;
        }

        // Once not sucking and the cooldown has run out, the cooldown button's press state is
        // cleared and the bite button comes back.
        if (!isSucking && bitecooldown<=0) {
            CooldownButton.WaitTobeRelease = false;
            CooldownButton.Released = false;

            CooldownButton.gameObject.SetActive(false);
            BiteButton.gameObject.SetActive(true);
        }

        if ((Forward || SpeedUp || speed_boost) && staminapoint > 0) {
            // For example, with stamina_multiplier 1 and a boost efficiency of 0.5 while boosting
            // (factor 2), stamina drains at 2 per second.
            staminapoint -= Time.deltaTime * (stamina_multiplier + (gear.getBoostEfficiency() * boost_stamina));
                    if (staminapoint < 0) {
                        staminapoint = 0;
                    }

            
            regen_stamina_interval = 1f;
        }
        else if (!speed_boost && !Forward && !SpeedUp && staminapoint < 100) {
            // After 1 s without draining, stamina regenerates at 20 per second and is capped at
            // 100.
            regen_stamina_interval-= 1f * Time.deltaTime;
            if (regen_stamina_interval <= 0f) {
                staminapoint += 20f * Time.deltaTime;
            }

            if (staminapoint > 100) {
                    staminapoint = 100;
            }
        }

        // A boost is cancelled automatically when stamina runs out, and the boost buttons are
        // swapped back.
        if (staminapoint <= 0f && speed_boost == true) {
            onCancelSpeedBoost();
            Cancel_Speed_boost_btn.SetActive(false);
            Speed_boost_btn.SetActive(true);
        }
    }

    

    public void CheckInput()
    {
        if (SpeedUpbutton.GetComponent<JoyButton>().Pressed==true) {
            SpeedUp = true;
        }
        if (SpeedUpbutton.GetComponent<JoyButton>().Pressed==false) {
            SpeedUp = false;
        }

        if (SpeedDownbutton.GetComponent<JoyButton>().Pressed==true) {
            SpeedDown = true;
        }
        if (SpeedDownbutton.GetComponent<JoyButton>().Pressed==false) {
            SpeedDown = false;
        }

        // Each direction flag is set past its threshold. It is cleared only while the value lies
        // between zero and the threshold on that same side.
        if (joystick.GetComponent<FloatingJoystick>().Vertical > 0.35) {
            Forward = true;
        }
        if (joystick.GetComponent<FloatingJoystick>().Vertical < -0.35) {
            Backward = true;
        }

        if (joystick.GetComponent<FloatingJoystick>().Vertical <= 0.35 && joystick.GetComponent<FloatingJoystick>().Vertical >=0) {
            Forward = false;
        }
        if (joystick.GetComponent<FloatingJoystick>().Vertical >= -0.35 && joystick.GetComponent<FloatingJoystick>().Vertical <=0) {
            Backward = false;
        }

        if (joystick.GetComponent<FloatingJoystick>().Horizontal < -0.55) {
            Turn_Left = true;
        }
        if (joystick.GetComponent<FloatingJoystick>().Horizontal > 0.55) {
            Turn_Right = true;
        }

        if (joystick.GetComponent<FloatingJoystick>().Horizontal >= -0.55 && joystick.GetComponent<FloatingJoystick>().Horizontal <=0) {
            Turn_Left = false;
        }
        if (joystick.GetComponent<FloatingJoystick>().Horizontal <= 0.55 && joystick.GetComponent<FloatingJoystick>().Horizontal >=0) {
            Turn_Right = false;
        }

        // A bite needs a released and active bite button, a finished cooldown, and stored blood
        // below the gear's capacity.
        if ( BiteButton.Released && BiteButton.isActiveAndEnabled && bitecooldown <=0 && cumulative_blood_gain < gear.getblood_capacity()) {
            Bite = true;
            stop_Interval = 2;
            // Stopping is blocked for the first 2 s of a bite. The countdown runs in
            // ResponsiveState.
            StopBiteButton.GetComponent<JoyButton>().interactable = false;
        }

        if (stop_Interval <= 0) {
            StopBiteButton.GetComponent<JoyButton>().interactable = true;
        }

        if (StopBiteButton.Released && StopBiteButton.isActiveAndEnabled && isSucking == true) {
            StopBite = true;
        }
    }

    public void ResponsiveState()
    {
        if (!isSucking) {
            if (SpeedUp==true) {
                MosquitoModal.transform.position +=  Vector3.up * Time.fixedDeltaTime * FloatSpeed;
                mosquitoState.Flying();
            }

            if (SpeedDown==true) {
                MosquitoModal.transform.position += Vector3.down * Time.fixedDeltaTime * FloatSpeed;
            }
        }

        if (Forward==true) {

            if (isOnGround)
            {
                // On the ground, forward adds twice the acceleration per step, up to half of the
                // top speed. For example, with Max_Speed 10 and acceleration 0.1, speed rises by
                // 0.2 per step until it reaches 5.
                if (current_speed < ((Max_Speed * Speed_Multiplier)/2)) {
                    current_speed += acceleration * 2;
                }
            }
            else {
                //Flying
                if (current_speed < Max_Speed * Speed_Multiplier) {
                    mosquitoState.Flying();
                    current_speed += acceleration;
                }

                if (current_speed >= Max_Speed * Speed_Multiplier) {
                    current_speed = Max_Speed * Speed_Multiplier;
                }
            }
        }

        if (Backward==true) {
            // Reverse speed is limited to half of Max_Speed, without the speed multiplier.
            if (current_speed > -(Max_Speed / 2)) {
                current_speed -= deceleration;
            }
        }

        if (Turn_Left==true) {
            current_turnForce = -Turn_Force;
        }
        if (Turn_Right==true) {
            current_turnForce = Turn_Force;
        }

        // When forward is released, an airborne mosquito slows by half the acceleration per step,
        // while one on the ground stops at once.
        if (current_speed >0 && Forward == false) {
            if (isOnGround == false) {
                current_speed -= acceleration/2;
            }
            else {
                current_speed = 0;
            }
            
        }

        if (current_speed < 0 && Backward == false) {
            current_speed = 0;
            
        }

        if (Turn_Left==false && Turn_Right==false) {
            current_turnForce=0;
        }

        // A bite request is used up in a single step. Sucking starts only if the bob is not moving
        // and the mosquito is in one of the two skin positions.
        if (Bite == true ) {
            // In the air with only the front part on skin, vertical position is frozen and the
            // tilt begins. The Sucking phase starts once the lower part reaches skin.
            if (FrontPart.isOnSkin() == true && LowerPart.isOnSkin() == false && bobController._bobAnim.Moving == false) {
                isSucking = true;
                makeRotate = true;
                MosquitoModal.constraints = RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ;
                
            }

            // On the ground with the lower part on skin, all position is frozen and sucking starts
            // at once.
            if (isOnGround == true && LowerPart.isOnSkin() == true && bobController._bobAnim.Moving == false) {
                isSucking = true;
                MosquitoModal.constraints = RigidbodyConstraints.FreezePosition | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ;
                mosquitoState.Sucking();
            }
            BiteButton.WaitTobeRelease = false;
            BiteButton.Released = false;

            if (isSucking) {
                BiteButton.gameObject.SetActive(false);
                StopBiteButton.gameObject.SetActive(true);
            }

            Bite = false;
            
        }

        if (stop_Interval >0) {
            stop_Interval -= Time.deltaTime;
        }
        

        // Ending a bite sets a 7 s cooldown, unfreezes position, stops a tilt still under way and
        // queues its pitch to be undone.
        if (StopBite == true) {
            bitecooldown = 7;
            MosquitoModal.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;
            if (WaitToBeTurnBack == true || makeRotate == true) {
                TurnBack = true;
                WaitToBeTurnBack = false;
            }
            makeRotate = false;
            transform.rotation = Quaternion.Euler(0, transform.eulerAngles.y,0);
            isSucking = false;
            mosquitoState.Post_Suck();

            StopBiteButton.WaitTobeRelease = false;
            StopBiteButton.Released = false;

            StopBiteButton.gameObject.SetActive(false);
            CooldownButton.gameObject.SetActive(true);

            StopBite = false;
        }

        if (makeRotate)
        {
            // The nose pitches down 2 degrees each step until the lower part touches skin.
            // totalTurn records the amount so it can be undone later.
            MosquitoModal.transform.Rotate(-2, 0, 0);
            totalTurn += -2;

            if (LowerPart.isOnSkin() == true)
            {
                mosquitoState.Sucking();
                makeRotate = false;
                WaitToBeTurnBack = true;
            }
        }

        if (TurnBack==true) {
            // Because both directions use 2-degree steps starting from 0, totalTurn returns
            // exactly to 0. For example, 10 steps down at -20 take 10 steps back.
            if (totalTurn!=0) {

                MosquitoModal.transform.Rotate(2, 0, 0);
                totalTurn +=2;
            }
            if (totalTurn==0) {
                TurnBack = false;
                MosquitoModal.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;
            }
        }

        if (prev_healthpoint != healthpoint) {
            DamagedScreen.Play();
            prev_healthpoint = healthpoint;
        }

        // Enemy contact while the bob's damage flag is set ends the bite and removes 15 to 29
        // health, since the integer Range excludes its maximum. Another hit cannot land for 2 s.
        if (Enemy_Touched==true && bobController._bobAnim.Damage_Player == true && attack_interval <=0) {
            StopBite = true;
            healthpoint -= Random.Range(15,30);
            attack_interval = 2;
        }

        if (attack_interval >0) {
            // Time.deltaTime inside the physics step equals the fixed step, so this counts down in
            // seconds.
            attack_interval -= Time.deltaTime;
        }
    }

    public void LowerPartCollided()
    {
        // Ground state changes only when contact differs from the stored value and no tilt or bite
        // is under way. Leaving the ground switches to Flying and starts the audio source.
        if (LowerPart.getCollided() != isOnGround && makeRotate == false && isSucking == false) {
            if (LowerPart.getCollided() == false) {
                mosquitoState.Flying();
                isOnGround = false;
                source.Play();
            }
            else if (TurnBack == false && isSucking == false
                    && LowerPart.collided_obj().tag != "Enemy" && LowerPart.collided_obj().tag !="Sunlight") {
                mosquitoState.Idle();
                isOnGround = true;
                source.Stop();
            }            
        }
        if (FrontPart.onLight==true) {
            exposed_sunlight = true;
        }else {
            exposed_sunlight = false;
        }
        
    }

    public bool getisSucking()
    {
        return isSucking;
    }

    public void setStopBite(bool StopBite)
    {
        this.StopBite = StopBite;
    }

    public void OnCollisionStay(Collision other)
    {
        // The enemy flag is set while touching anything whose root is tagged Enemy. Leaving any
        // collision, enemy or not, clears it.
        if (other.gameObject.transform.root.tag == "Enemy") {
            Enemy_Touched = true;
        }
    }

    public void OnCollisionExit(Collision collisionInfo)
    {
        Enemy_Touched = false;
    }

    public void setbitecooldown(float bitecooldown)
    {
        this.bitecooldown = bitecooldown;
    }

    public bool getStopBite()
    {
        return StopBite;
    }

    static double score = 0;

    /// <summary>
    /// Each call multiplies acceleration by boost_acc, and onCancelSpeedBoost divides it back.
    /// Calls must alternate for acceleration to return to its original value.
    /// </summary>
    public void onSpeedBoost()
    {
        if (staminapoint > 0f) {
            speed_boost = true;
            boost_stamina = 2f;
            boost_maxspd = boost_multiplier;
            acceleration *= boost_acc;
        }
        
    }
    public void onCancelSpeedBoost()
    {
        speed_boost = false;
        boost_stamina = 1f;
        boost_maxspd = 1f;
        acceleration /= boost_acc;
    }
}
