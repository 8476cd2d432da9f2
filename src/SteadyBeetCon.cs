using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The beetle controller on every beetle (players, bots, enemies and bosses). Input scripts write
/// the body and horn inputs and call the horn, wing and facing methods; the beetle keeps its body
/// moving, its stance, facing and flight state true, and turns a held horn into a charged attack.
/// Its moves send out the attack forms; it takes hits and statuses, dies and respawns, hands
/// itself to a bot and back, and carries the powerups and the boss tests.
/// </summary>
public class SteadyBeetCon : MonoBehaviour
{
    //------------ STANCES ------------//
    // The numbers BSanim routes on and the other scripts compare currentStance with.
    // 0 standing/walking, 1 crouching (down held), 2 braced (counter), 3 knocked, 4 rearing (up
    // held), 5 rush, 6 flight, 7 airborne without wings, 9 plunge, 10 flip on horn up, 11 flip on
    // horn down, 12 comet (horn up in the air, diving), 13 thrown, 14 rocket, 15 hook (horn down
    // in the air, rising).
    public const int STANCE_STANDING = 0;
    public const int STANCE_CROUCHING = 1;
    public const int STANCE_BRACING = 2;
    public const int STANCE_KNOCKED = 3;
    public const int STANCE_REARING = 4;
    public const int STANCE_RUSH = 5;
    public const int STANCE_FLYING = 6;
    public const int STANCE_AIRBORNE = 7;
    public const int STANCE_PLUNGE = 9;
    public const int STANCE_FLIP_UP = 10;
    public const int STANCE_FLIP_DOWN = 11;
    public const int STANCE_COMET = 12;
    public const int STANCE_THROWN = 13;
    public const int STANCE_ROCKET = 14;
    public const int STANCE_HOOK = 15;
    // The names the reflex and enemy scripts use for the same stances: the three dashes a barrier
    // blocks, the two flips, and the two diagonal air strikes.
    public const int STANCE_RUNNING = STANCE_RUSH;
    public const int STANCE_SWIMMING = STANCE_ROCKET;
    public const int STANCE_ROLLING = STANCE_PLUNGE;
    public const int STANCE_FLOATING = STANCE_FLIP_UP;
    public const int STANCE_RISING = STANCE_FLIP_DOWN;
    public const int STANCE_FALLING = STANCE_COMET;
    public const int STANCE_THROWING = STANCE_HOOK;

    //------------ HEAD ------------//
    // headRot, as BSanim shows it: 0 down, 1 ahead, 2 up.
    public const int HEAD_DOWN = 0;
    public const int HEAD_AHEAD = 1;
    public const int HEAD_UP = 2;

    // Same numbers as PowerupScript.PUP_*.
    public enum POWERUP_NAMES
    {
        noPowerup = 0,
        revivePower = 1,
        earthPower = 2,
        featherPower = 3,
        clonePower = 4,
        firePower = 5,
        forcePower = 6,
        stopPower = 7,
        barrierPower = 8,
        iceDamage = 9
    }

    // Indices of statusActive. Fire is 0 (FireAuraScript, CarScript, LaserLightScript).
    public enum STATUSSES
    {
        fire = 0,
        acid = 1,
        shock = 2,
        jelly = 3,
        ghostfire = 4
    }

    //------------ IDENTITY ------------//
    public int playerNumber;
    public int character;
    public int playerColor;
    public Color[] myColors;
    public PlayerGUIScript colorMarker;
    public HealthBarScript myHealthBar;
    public bool cpuEnemy;
    public bool cpuBoss;
    public bool beetBot;
    public bool clone;
    public List<SteadyBeetCon> myClones = new List<SteadyBeetCon>();
    public bool partyActive = true;
    public bool inControl = true;

    //------------ PARTS ------------//
    public Rigidbody2D myBody;
    public MapLocatonUpdaterScript myLocation;
    public SpriteRenderer myAura;
    public GameObject myFireAura;
    public GameObject haRush;
    public AudioClip sfxHornTwang;
    public AudioClip sfxFootstep;
    public AudioClip sfxWingHum;

    //------------ BODY ------------//
    public float bodyHorzInput;
    public float bodyVertInput;
    public float playerSpeed = 40f;
    public int currentStance = STANCE_STANDING;
    public bool feetOnGround;
    public bool isFlying;
    public bool facingRight = true;
    public int theOrienter = 1;
    public bool facingLockedByButton;
    public bool stickingFriction;
    public bool squishable;
    public float deadlyVelocity = 30f;

    //------------ HORN ------------//
    public float hornAxisInput;
    public bool hornUpButtonHeld;
    public bool hornDownButtonHeld;
    public bool hornUpPressed;
    public bool hornDownPressed;
    public bool hornEngaged;
    public int headRot = HEAD_AHEAD;
    public bool lockoutHeadUp;
    public bool lockoutHeadDown;
    public bool cancelStickActive;
    public bool cancelingAttack;
    public float lV2AttackThresh = 0.6f;
    public float lV3AttackThresh = 1.2f;
    public float ultraWindow = 0.2f;
    public bool ultraReady;
    public int attackChargeLevel;
    public bool chargingHado;

    //------------ WINGS ------------//
    public bool wingHeld;
    public bool wingCooling;
    public float wingEnergy = 1f;
    public float wingEnergyUnit = 0.25f;
    public float wingEnergyUnitMax = 4f;
    public bool braceCooling;
    public bool counterSuccess;
    public bool dashOK = true;
    public bool bugspeedFromGround;
    public bool airFlipUsed;

    //------------ ATTACKS ------------//
    public float basicAttackLifespan = 0.2f;
    public float standardForceMultiplier = 1f;
    public int flipPower = 1;
    public float flipBonus;
    public List<SteadyBeetCon> flipVicts = new List<SteadyBeetCon>();
    public int cometLevel;
    public int hookLevel;
    public bool interruptComHook;
    public bool wispd;
    public bool punchbugRush;
    public bool acidStrikes;
    public bool shockStrikes;

    //------------ DAMAGE ------------//
    public float currentDamage;
    public float healthPercent = 1f;
    public float universalDamMod = 1f;
    public SteadyBeetCon lastAttacker;
    public bool amDead;
    public bool[] statusActive = new bool[5];
    public int currentPup;
    public int barrierCharges;
    public bool rushResist;
    public bool flipResist;
    public bool slamResist;
    public bool throwResist;
    public bool hadoAbsorb;
    public bool hadoGhost;
    public bool explosionImmunity;
    public bool arenaBossImmunity;

    //------------ TUNING ------------//
    // Ground under the feet: misc terrain, ground and hazard layers, probed half a unit below the
    // root as FlippaScrip does, so a wall touched from the side is not a floor.
    const int FEET_LAYERS = (1 << 13) | (1 << 14) | (1 << 17);
    const float FEET_DROP = 0.5f;
    const float FEET_RADIUS = 0.25f;
    // playerSpeed is a push; one point of it is a tenth of a unit per second of top walking speed.
    const float SPEED_SCALE = 0.1f;
    const float FLIGHT_SPEED_MOD = 1.5f;
    // The wings lift every beetle alike: in flight it climbs and dives at the speed a beetle of the default push flies
    // (as it takes off at TAKEOFF_LIFT), however fast its push carries it along.
    const float WING_SPEED = 40f * SPEED_SCALE;
    const float TURBO_SPEED_MOD = 2f;
    const float AIR_CONTROL = 0.5f;
    // How fast the body closes on the speed its input asks for, per second.
    const float MOVE_RESPONSE = 10f;
    const float INPUT_DEADZONE = 0.1f;
    const float INPUT_DIRECTION = 0.5f;
    const float TAKEOFF_LIFT = 6f;
    // A contact while still rising faster than this is passed through, not landed on.
    const float LANDING_RISE_LIMIT = 0.5f;
    // Wing energy, in wing units per second.
    const float TURBO_DRAIN = 1f;
    const float GROUND_REGEN = 2f;
    const float TURBO_DAMAGE = 0.02f;
    const float TURBO_DAMAGE_STEP = 0.25f;
    const float BRACE_TIME = 0.3f;
    const float BRACE_COOLDOWN = 0.6f;

    //------------ OWN STATE ------------//
    BSanim myAnim;
    float baseGravity = 1f;
    bool chargeHornUp;
    float chargeTimer;
    bool hornStickUpHeld;
    bool hornStickDownHeld;
    float turboDamageTimer;
    int lastStance = STANCE_STANDING;
    bool lastOnGround;
    int sentStance = STANCE_STANDING;
    int sentHead = HEAD_AHEAD;
    bool sentWalking;
    bool sentFlight;

    void Awake()
    {
        myBody = GetComponent<Rigidbody2D>();
        baseGravity = myBody.gravityScale;
        myLocation = GetComponent<MapLocatonUpdaterScript>();
        myAnim = GetComponent<BSanim>();

        // Builders and the spawner set facingRight before the beetle is activated; the sprite
        // is mirrored to match.
        theOrienter = facingRight ? 1 : -1;
        Vector3 scale = transform.localScale;
        transform.localScale = new Vector3(Mathf.Abs(scale.x) * theOrienter, scale.y, scale.z);

        // The player colours are listed by character; characters past the list use its last
        // entry.
        int colorIndex = character;
        if (colorIndex >= SkullptorScript.theSkullptor.colorList.Count)
        {
            colorIndex = SkullptorScript.theSkullptor.colorList.Count - 1;
        }
        myColors = SkullptorScript.theSkullptor.colorList[colorIndex];
        playerColor = colorIndex;

        wingEnergy = wingEnergyUnitMax * wingEnergyUnit;
    }

    void Start()
    {
        // A script woken after this one may still set facingRight (SenseiScript turns the teacher
        // right); the facing follows it.
        if (facingRight != (theOrienter > 0))
        {
            Turn();
        }

        // Every enemy counts itself into enemyAmount, which its death counts out again; a Hunter is
        // counted by its builder.
        if (cpuEnemy && name != "Hunter")
        {
            SkullptorScript.theSkullptor.enemyAmount++;
        }
        InvokeRepeating("Footsteps", 0.3f, 0.3f);
        InvokeRepeating("WingHum", 0.2f, 0.4f);
    }

    void Update()
    {
        UpdateCharge();
        UpdateFacing();
        UpdateStance();
        UpdateWings();

        // A cancelled charge stays cancelled until both horns are let go, whoever lets go of them,
        // and while the cancel stick is held.
        if (cancelingAttack && !hornUpPressed && !hornDownPressed && !cancelStickActive)
        {
            cancelingAttack = false;
        }

        // A beetle sent flying rams harder if the hit took it off the ground (BugspeedCollider).
        bool knocked = currentStance == STANCE_KNOCKED || currentStance == STANCE_THROWN;
        if (knocked && lastStance != STANCE_KNOCKED && lastStance != STANCE_THROWN)
        {
            bugspeedFromGround = lastOnGround;
        }
        lastStance = currentStance;
        lastOnGround = feetOnGround;

        SyncAnimation();
    }

    void FixedUpdate()
    {
        bool wasOnGround = feetOnGround;
        feetOnGround = Physics2D.OverlapCircle((Vector2)transform.position + new Vector2(0f, -FEET_DROP), FEET_RADIUS, FEET_LAYERS) != null;

        // Touching down, or a flyer pressing down onto the ground, lands the beetle.
        if (feetOnGround && (!wasOnGround || (isFlying && bodyVertInput < -INPUT_DEADZONE)))
        {
            Landing(myBody.velocity.y);
        }

        MoveBody();
    }

    //------------ MOVEMENT ------------//

    /// <summary>
    /// Stances the beetle's own input drives: standing, crouching, rearing, flight and the
    /// wingless fall. Every other stance belongs to a move or a hit that ends it.
    /// </summary>
    bool FreeStance()
    {
        return currentStance == STANCE_STANDING || currentStance == STANCE_CROUCHING
            || currentStance == STANCE_REARING || currentStance == STANCE_FLYING
            || currentStance == STANCE_AIRBORNE;
    }

    bool TurboActive()
    {
        return wingHeld && !wingCooling && wingEnergy > 0f && FreeStance() && currentStance != STANCE_AIRBORNE;
    }

    void MoveBody()
    {
        if (!inControl || stickingFriction || amDead)
        {
            return;
        }

        float speed = playerSpeed * SPEED_SCALE;
        float lift = WING_SPEED;
        if (TurboActive())
        {
            speed *= TURBO_SPEED_MOD;
            lift *= TURBO_SPEED_MOD;
        }
        Vector2 vel = myBody.velocity;

        if (FreeStance())
        {
            if (isFlying)
            {
                myBody.gravityScale = 0f;
                Vector2 target = new Vector2(bodyHorzInput * speed, bodyVertInput * lift) * FLIGHT_SPEED_MOD;
                myBody.AddForce((target - vel) * MOVE_RESPONSE * myBody.mass);
            }
            else
            {
                myBody.gravityScale = baseGravity;
                if (feetOnGround)
                {
                    // Walking; letting go of the stick brakes the body.
                    float push = (bodyHorzInput * speed - vel.x) * MOVE_RESPONSE * myBody.mass;
                    myBody.AddForce(new Vector2(push, 0f));
                }
                else
                {
                    AirSteer(speed, vel);
                }
            }
        }
        else if (currentStance == STANCE_FLIP_UP || currentStance == STANCE_FLIP_DOWN)
        {
            // A flip can be steered in midair.
            AirSteer(speed, vel);
        }
    }

    void AirSteer(float speed, Vector2 vel)
    {
        if (Mathf.Abs(bodyHorzInput) > INPUT_DEADZONE)
        {
            float push = (bodyHorzInput * speed - vel.x) * MOVE_RESPONSE * AIR_CONTROL * myBody.mass;
            myBody.AddForce(new Vector2(push, 0f));
        }
    }

    void UpdateFacing()
    {
        // A quickturn holds the new facing until the stick is let go or agrees with it.
        if (facingLockedByButton)
        {
            if (Mathf.Abs(bodyHorzInput) < INPUT_DEADZONE || (bodyHorzInput > 0f) == (theOrienter > 0))
            {
                facingLockedByButton = false;
            }
            return;
        }

        // While charging the beetle keeps facing the way it began; moves and hits keep theirs.
        if (hornEngaged || !FreeStance() || !inControl)
        {
            return;
        }

        if (bodyHorzInput > INPUT_DEADZONE && theOrienter < 0)
        {
            Turn();
        }
        else if (bodyHorzInput < -INPUT_DEADZONE && theOrienter > 0)
        {
            Turn();
        }
    }

    void Turn()
    {
        theOrienter = -theOrienter;
        facingRight = theOrienter > 0;
        Vector3 scale = transform.localScale;
        transform.localScale = new Vector3(Mathf.Abs(scale.x) * theOrienter, scale.y, scale.z);
    }

    /// <summary>
    /// Turns the beetle around at once, whatever it is doing; the stick cannot turn it back until
    /// it is let go or pushed the new way. Turned in a dash, it leaves an afterimage behind.
    /// </summary>
    public void AboutFace()
    {
        if (currentStance == STANCE_RUSH || currentStance == STANCE_ROCKET || currentStance == STANCE_PLUNGE)
        {
            Whiplash();
        }
        Turn();
        facingLockedByButton = true;
    }

    /// <summary>
    /// The afterimage attack: the beetle's image goes on along the dash for its lifespan, lightly
    /// striking any other beetle it passes.
    /// </summary>
    void Whiplash()
    {
        SkullptorScript skull = SkullptorScript.theSkullptor;
        GameObject image = Instantiate(skull.afterImage, transform.position, Quaternion.identity);
        image.GetComponent<Rigidbody2D>().velocity = myBody.velocity;
        image.GetComponent<WhiplashScript>().creator = this;
        skull.PlaySound(skull.sfxWhiplash);
    }

    void UpdateStance()
    {
        if (!FreeStance())
        {
            return;
        }

        if (isFlying)
        {
            currentStance = STANCE_FLYING;
        }
        else if (!feetOnGround)
        {
            currentStance = STANCE_AIRBORNE;
        }
        else if (bodyVertInput <= -INPUT_DIRECTION)
        {
            currentStance = STANCE_CROUCHING;
        }
        else if (bodyVertInput >= INPUT_DIRECTION)
        {
            currentStance = STANCE_REARING;
        }
        else
        {
            currentStance = STANCE_STANDING;
        }
    }

    void SyncAnimation()
    {
        if (myAnim == null)
        {
            return;
        }
        // Each value is sent once when it changes: BSanim compares it with the last state it routed.
        if (currentStance != sentStance)
        {
            sentStance = currentStance;
            myAnim.AnimStance(currentStance);
        }
        if (headRot != sentHead)
        {
            sentHead = headRot;
            myAnim.AnimHead(headRot);
        }
        bool walking = feetOnGround && !isFlying && Mathf.Abs(bodyHorzInput) > INPUT_DEADZONE;
        if (walking != sentWalking)
        {
            sentWalking = walking;
            myAnim.AnimWalking(walking);
        }
        if (isFlying != sentFlight)
        {
            sentFlight = isFlying;
            myAnim.AnimFlight(isFlying);
        }
    }

    void Footsteps()
    {
        if (feetOnGround && !isFlying && FreeStance() && Mathf.Abs(bodyHorzInput) > INPUT_DEADZONE && sfxFootstep != null)
        {
            SkullptorScript.theSkullptor.PlaySound(sfxFootstep);
        }
    }

    void WingHum()
    {
        if (isFlying && sfxWingHum != null)
        {
            SkullptorScript.theSkullptor.PlaySound(sfxWingHum);
        }
    }

    //------------ HORN ------------//

    public void HornUpPress()
    {
        PressHorn(true);
    }

    public void HornDownPress()
    {
        PressHorn(false);
    }

    /// <summary>
    /// Input calls this every frame the horn is held, so only the first call of a press counts.
    /// Pressing the other horn while one is charging cancels the charge.
    /// </summary>
    void PressHorn(bool up)
    {
        if (up ? hornUpPressed : hornDownPressed)
        {
            return;
        }
        if (cancelingAttack)
        {
            SetHornPressed(up, true);
            return;
        }
        if (hornEngaged)
        {
            // The same horn pressed again (an enemy script re-pressing) keeps its charge.
            SetHornPressed(up, true);
            if (chargeHornUp != up)
            {
                CancelAttack();
            }
            return;
        }
        // The last strike is still out, or the beetle is knocked about: the press waits.
        if (lockoutHeadUp || lockoutHeadDown || !inControl || amDead
            || currentStance == STANCE_KNOCKED || currentStance == STANCE_THROWN)
        {
            return;
        }

        SetHornPressed(up, true);
        hornEngaged = true;
        chargeHornUp = up;
        chargeTimer = 0f;
        attackChargeLevel = 0;
        ultraReady = false;
        headRot = up ? HEAD_UP : HEAD_DOWN;
        // Charging while crouched on the ground makes a fireball; the enemy scripts may also set
        // chargingHado themselves before pressing.
        if (feetOnGround && bodyVertInput <= -INPUT_DIRECTION)
        {
            chargingHado = true;
        }
    }

    void SetHornPressed(bool up, bool pressed)
    {
        if (up)
        {
            hornUpPressed = pressed;
        }
        else
        {
            hornDownPressed = pressed;
        }
    }

    /// <summary>
    /// The charge level is 0 before lV2AttackThresh, 1 after it, and 2 (the ultra) only in the
    /// ultraWindow right after lV3AttackThresh; held past the window it falls back to 1.
    /// </summary>
    void UpdateCharge()
    {
        if (!hornEngaged)
        {
            return;
        }
        chargeTimer += Time.deltaTime;

        int level = 0;
        if (chargeTimer >= lV3AttackThresh && chargeTimer <= lV3AttackThresh + ultraWindow)
        {
            level = 2;
        }
        else if (chargeTimer >= lV2AttackThresh)
        {
            level = 1;
        }
        if (level > 0 && attackChargeLevel == 0 && chargingHado)
        {
            SkullptorScript.theSkullptor.PlaySound(SkullptorScript.theSkullptor.sfxHadoReady);
        }
        attackChargeLevel = level;
        ultraReady = level == 2;
    }

    public void ReleaseHornUp()
    {
        ReleaseHorn(true);
    }

    public void ReleaseHornDown()
    {
        ReleaseHorn(false);
    }

    void ReleaseHorn(bool up)
    {
        SetHornPressed(up, false);
        if (cancelingAttack || !hornEngaged || chargeHornUp != up)
        {
            return;
        }

        int level = attackChargeLevel;
        hornEngaged = false;
        ultraReady = false;
        chargeTimer = 0f;
        if (up)
        {
            lockoutHeadUp = true;
        }
        else
        {
            lockoutHeadDown = true;
        }
        StartCoroutine(HeadLockout(up));

        Attack(level, up ? 0 : 1);

        chargingHado = false;
        attackChargeLevel = 0;
    }

    /// <summary>
    /// The head stays in the strike while the strike is out (an attack form lives
    /// basicAttackLifespan, whatever its grade), then comes back ahead.
    /// </summary>
    IEnumerator HeadLockout(bool up)
    {
        yield return new WaitForSeconds(basicAttackLifespan);
        if (up)
        {
            lockoutHeadUp = false;
        }
        else
        {
            lockoutHeadDown = false;
        }
        if (!hornEngaged && !lockoutHeadUp && !lockoutHeadDown)
        {
            headRot = HEAD_AHEAD;
        }
    }

    /// <summary>
    /// The horn stick holds the horn like the button while it is pushed past half way, and
    /// releases it when it comes back, unless the horn button still holds it. Input starts one of
    /// these every frame the stick is pushed; only the first one of a push runs.
    /// </summary>
    public IEnumerator HornStickUp()
    {
        if (hornStickUpHeld)
        {
            yield break;
        }
        hornStickUpHeld = true;
        while (hornAxisInput >= INPUT_DIRECTION)
        {
            HornUpPress();
            yield return null;
        }
        hornStickUpHeld = false;
        if (!hornUpButtonHeld)
        {
            ReleaseHornUp();
        }
    }

    public IEnumerator HornStickDown()
    {
        if (hornStickDownHeld)
        {
            yield break;
        }
        hornStickDownHeld = true;
        while (hornAxisInput <= -INPUT_DIRECTION)
        {
            HornDownPress();
            yield return null;
        }
        hornStickDownHeld = false;
        if (!hornDownButtonHeld)
        {
            ReleaseHornDown();
        }
    }

    /// <summary>
    /// Drops the charge in progress without striking. The horns must both be let go before a new
    /// charge can start.
    /// </summary>
    public void CancelAttack()
    {
        if (!hornEngaged)
        {
            return;
        }
        hornEngaged = false;
        chargeTimer = 0f;
        attackChargeLevel = 0;
        ultraReady = false;
        chargingHado = false;
        headRot = HEAD_AHEAD;
        cancelingAttack = true;
        SkullptorScript.theSkullptor.PlaySound(SkullptorScript.theSkullptor.sfxCancelAttack);
    }

    //------------ WINGS ------------//

    /// <summary>
    /// The wing button. With no direction it takes off (or opens the wings again in a fall); with a
    /// direction it dashes that way: up rockets, down braces on the ground and plunges in the
    /// air, sideways rushes. Each costs a unit of wing energy.
    /// </summary>
    public void WingTrigger()
    {
        if (!inControl || amDead || !FreeStance())
        {
            return;
        }
        if (wingCooling || wingEnergy < wingEnergyUnit)
        {
            wingCooling = true;
            SkullptorScript.theSkullptor.PlaySound(SkullptorScript.theSkullptor.sfxCantDash);
            return;
        }

        bool horz = Mathf.Abs(bodyHorzInput) >= INPUT_DIRECTION;
        bool vert = Mathf.Abs(bodyVertInput) >= INPUT_DIRECTION;
        bool upward = vert && bodyVertInput > 0f && Mathf.Abs(bodyVertInput) >= Mathf.Abs(bodyHorzInput);
        bool downward = vert && bodyVertInput < 0f && Mathf.Abs(bodyVertInput) >= Mathf.Abs(bodyHorzInput);

        if (downward && feetOnGround)
        {
            if (braceCooling)
            {
                return;
            }
            wingEnergy -= wingEnergyUnit;
            CancelAttack();
            StartCoroutine(Brace());
        }
        else if (downward)
        {
            wingEnergy -= wingEnergyUnit;
            StartCoroutine(Plunge());
        }
        else if (upward)
        {
            wingEnergy -= wingEnergyUnit;
            StartCoroutine(Rocket());
        }
        else if (currentStance == STANCE_AIRBORNE)
        {
            // Falling with the wings shut: the first beat opens them again.
            wingEnergy -= wingEnergyUnit;
            Fly(false);
        }
        else if (horz)
        {
            if ((bodyHorzInput > 0f) != (theOrienter > 0) && !hornEngaged)
            {
                Turn();
            }
            wingEnergy -= wingEnergyUnit;
            StartCoroutine(Rush());
        }
        else if (!isFlying)
        {
            wingEnergy -= wingEnergyUnit;
            Fly(true);
        }
    }

    /// <summary>
    /// Opens the wings: no gravity, and the body input steers in both directions. With liftOff
    /// the beetle springs up off the ground as well.
    /// </summary>
    public void Fly(bool liftOff)
    {
        if (amDead)
        {
            return;
        }
        bool wasFlying = isFlying;
        isFlying = true;
        // A move or a hit in progress keeps its own stance; flight takes over when it ends.
        if (FreeStance())
        {
            myBody.gravityScale = 0f;
            currentStance = STANCE_FLYING;
        }

        Vector2 vel = myBody.velocity;
        if (liftOff && vel.y < TAKEOFF_LIFT)
        {
            myBody.velocity = new Vector2(vel.x, TAKEOFF_LIFT);
        }
        else if (vel.y < 0f)
        {
            myBody.velocity = new Vector2(vel.x, 0f);
        }
        if (!wasFlying)
        {
            SkullptorScript.theSkullptor.PlaySound(SkullptorScript.theSkullptor.sfxStartFlight);
        }
    }

    /// <summary>
    /// Shuts the wings: gravity comes back and the beetle falls.
    /// </summary>
    public void StopFlight()
    {
        if (!isFlying)
        {
            return;
        }
        isFlying = false;
        myBody.gravityScale = baseGravity;
        if (currentStance == STANCE_FLYING)
        {
            currentStance = feetOnGround ? STANCE_STANDING : STANCE_AIRBORNE;
        }
    }

    /// <summary>
    /// Wing moves spend whole units; holding the wing for turbo drains energy and hurts a little
    /// over time. Wings only recover on the ground, and once below a unit they stay cooling (the
    /// beetle sweats) until full again.
    /// </summary>
    void UpdateWings()
    {
        float full = wingEnergyUnitMax * wingEnergyUnit;
        float dt = Time.deltaTime;

        if (TurboActive())
        {
            wingEnergy -= wingEnergyUnit * TURBO_DRAIN * dt;
            if (wingEnergy < 0f)
            {
                wingEnergy = 0f;
            }
            TurboStrain(dt);
        }
        else if (feetOnGround && !isFlying && wingEnergy < full)
        {
            wingEnergy += wingEnergyUnit * GROUND_REGEN * dt;
            if (wingEnergy > full)
            {
                wingEnergy = full;
            }
        }

        if (wingEnergy < wingEnergyUnit)
        {
            wingCooling = true;
        }
        else if (wingEnergy >= full)
        {
            wingCooling = false;
        }
        dashOK = !wingCooling && wingEnergy >= wingEnergyUnit;
    }

    void TurboStrain(float dt)
    {
        // Turbo wears the beetle down to the edge of danger, never past it.
        if (healthPercent <= 0f)
        {
            turboDamageTimer = 0f;
            return;
        }
        turboDamageTimer += dt;
        if (turboDamageTimer >= TURBO_DAMAGE_STEP)
        {
            currentDamage += TURBO_DAMAGE * turboDamageTimer;
            turboDamageTimer = 0f;
            UpdateHealthAmount(false, false);
        }
    }

    /// <summary>
    /// The counter: plants the beetle in the braced stance for a moment, then a short cooldown
    /// before it can brace again. A hit taken while braced is countered (ApplyAttack).
    /// </summary>
    public IEnumerator Brace()
    {
        if (braceCooling || !feetOnGround || amDead
            || currentStance == STANCE_KNOCKED || currentStance == STANCE_THROWN)
        {
            yield break;
        }
        braceCooling = true;
        currentStance = STANCE_BRACING;
        myBody.velocity = new Vector2(0f, myBody.velocity.y);

        yield return new WaitForSeconds(BRACE_TIME);
        if (currentStance == STANCE_BRACING)
        {
            currentStance = STANCE_STANDING;
        }

        yield return new WaitForSeconds(BRACE_COOLDOWN);
        braceCooling = false;
    }

    /// <summary>
    /// Called by the feet, flipper and contact colliders with the vertical speed at contact.
    /// Ends flight and every airborne stance that lands: falls, knockbacks, flips and the diving
    /// strikes. Dashes and the brace carry on.
    /// </summary>
    public void Landing(float landingSpeed)
    {
        if (landingSpeed > LANDING_RISE_LIMIT || amDead)
        {
            return;
        }
        bool wasAirborne = isFlying || currentStance == STANCE_AIRBORNE || currentStance == STANCE_KNOCKED
            || currentStance == STANCE_THROWN || currentStance == STANCE_PLUNGE || currentStance == STANCE_COMET
            || currentStance == STANCE_HOOK || currentStance == STANCE_FLIP_UP || currentStance == STANCE_FLIP_DOWN;
        if (!wasAirborne)
        {
            return;
        }

        feetOnGround = true;
        airFlipUsed = false;
        if (isFlying)
        {
            isFlying = false;
            myBody.gravityScale = baseGravity;
        }

        if (currentStance == STANCE_FLIP_UP || currentStance == STANCE_FLIP_DOWN)
        {
            StopFlip();
        }
        currentStance = STANCE_STANDING;
        SkullptorScript.theSkullptor.PlaySound(SkullptorScript.theSkullptor.sfxLand);
    }

    //------------ ATTACK FORMS ------------//
    // Hitboxes the beetle carries as inactive children. Each is switched on for one strike and
    // switches itself off again (EnergyFormBase.Dissipate), so one object serves every strike.
    public GameObject slamForm;    // SlamEnergyScript, horn up
    public GameObject launchForm;  // LaunchEnergyScript, horn down
    public GameObject cometForm;   // CometEnergyScript, horn up in flight
    public GameObject hookForm;    // HookEnergyScript, horn down in flight
    // The two flipper triggers (FlippaScrip), children as well, on only during their flip.
    public GameObject frontFlipper;
    public GameObject backFlipper;

    //------------ PREFABS ------------//
    public GameObject hadoBall;    // HadoScript: fireballs and blaster shots
    public GameObject hitFlash;    // HitFlashScript
    public GameObject bigBlast;    // ExplosionScript, a clash of strong diving strikes
    public GameObject smallBlast;  // ExplosionScript, a clash of weaker ones
    public GameObject clashFlash;  // CounterEnergyScript, shown where two strikes clash

    //------------ TUNING ------------//
    // forceShape of each form, for its animation. EnergyFormBase never clashes shapes 3 and 4:
    // the diving strikes settle their meetings themselves (stances 12 and 15).
    const int SHAPE_SLAM = 0;
    const int SHAPE_LAUNCH = 1;
    const int SHAPE_COMET = 3;
    const int SHAPE_HOOK = 4;
    // A charge of level 1 throws a light fireball (power 0.5), an ultra a heavy one (power 1).
    const float HADO_POWER_STEP = 0.5f;
    const float SHOT_GAP = 0.5f;
    // Wing dashes, in units per second and seconds. A dash lasts while the wing is held, at least
    // the minimum; a fireball caught in a dash charges it for a full combo length.
    const float DASH_SPEED = 15f;
    const float DASH_MIN_TIME = 0.15f;
    const float DASH_MAX_TIME = 1f;
    const float DASH_COMBO_TIME = 0.6f;
    const float DASH_COMBO_MOD = 1.5f;
    const float DASH_END_KEEP = 0.5f;
    // Diving strikes: speed along the diagonal, more for each charge level and while the wing is
    // held (turbo). The hook rises for its lifespan; the comet dives until it lands or stalls.
    const float COMET_SPEED = 12f;
    const float HOOK_SPEED = 9f;
    const float HOOK_TIME = 0.3f;
    const float AIR_STRIKE_LEVEL_STEP = 0.25f;
    const float AIR_STRIKE_TURBO = 1.5f;
    // Flips: the hop, before forceMod.
    const float FLIP_HOP_SPEED = 5f;
    const float FLIP_SIDE_SPEED = 4f;
    // A wisp blows the beetle along its path.
    const float WISP_SPEED = 8f;
    const float WISP_TIME = 0.75f;
    // Terrain within this of a beetle driven into the ground takes the strike.
    const float AREA_RADIUS = 1.25f;
    // Two equal strikes meeting throw both beetles back.
    const float CLASH_RECOIL = 4f;
    const float CLASH_LIFT = 3f;

    //------------ OWN STATE ------------//
    float dashClock;
    bool dashBoost;
    int dashRun;

    #region HORN ATTACKS
    /// <summary>
    /// The released horn. attackLevel is the charge (0 quick, 1 charged, 2 ultra); attackKind 0 is
    /// the horn up, 1 the horn down. With up held the horn flips the beetle (once more in the middle
    /// of a flip); a blaster powerup fires every strike as a shot; a charge begun crouched (or
    /// marked chargingHado) throws a fireball; a charge in flight dives (comet) or rises (hook);
    /// anything else swings the horn: a slam on the horn up, a launch on the horn down.
    /// </summary>
    public void Attack(int attackLevel, int attackKind)
    {
        if (amDead)
        {
            return;
        }
        bool hornUp = attackKind == 0;
        bool flipping = currentStance == STANCE_FLIP_UP || currentStance == STANCE_FLIP_DOWN;
        bool grounded = feetOnGround && !isFlying && (currentStance == STANCE_STANDING || currentStance == STANCE_REARING);

        if (bodyVertInput >= INPUT_DIRECTION && (grounded || (flipping && !airFlipUsed)))
        {
            if (flipping)
            {
                airFlipUsed = true;
            }
            Flip(attackLevel, hornUp, hornUp, standardForceMultiplier);
            return;
        }
        // A diving strike runs until it ends; the horn does nothing meanwhile.
        if (currentStance == STANCE_COMET || currentStance == STANCE_HOOK)
        {
            return;
        }

        Vector2 aim = ShotAim(hornUp);
        if (currentPup == PowerupScript.PUP_BLASTER)
        {
            int grade = HadoScript.BLASTER_GRADE_NORMAL;
            if (attackLevel == 2)
            {
                grade = HadoScript.BLASTER_GRADE_MEGA;
            }
            SpawnBall(aim).BlasterInit(aim, grade, this);
        }
        else if (chargingHado && attackLevel > 0)
        {
            Hado(aim, attackLevel);
        }
        else if (isFlying && currentStance == STANCE_FLYING && attackLevel > 0)
        {
            StartCoroutine(AirStrike(hornUp, attackLevel));
        }
        else if (hornUp)
        {
            ArmForm(slamForm, attackLevel, SHAPE_SLAM, new Vector2(theOrienter, -1f));
        }
        else
        {
            ArmForm(launchForm, attackLevel, SHAPE_LAUNCH, new Vector2(theOrienter, 1f));
        }
    }

    /// <summary>
    /// Where a shot goes: the horn down always throws forward and up; the horn up throws straight
    /// ahead on the ground and forward and down in the air.
    /// </summary>
    Vector2 ShotAim(bool hornUp)
    {
        if (!hornUp)
        {
            return new Vector2(theOrienter, 1f);
        }
        if (feetOnGround)
        {
            return new Vector2(theOrienter, 0f);
        }
        return new Vector2(theOrienter, -1f);
    }

    /// <summary>
    /// Sends out one of the carried forms with this strike's grade. A form still out from the last
    /// strike is spent first, so it starts over (and may hit the same beetles again).
    /// </summary>
    void ArmForm(GameObject form, int grade, int shape, Vector2 direction)
    {
        EnergyFormBase nrg = form.GetComponent<EnergyFormBase>();
        if (form.activeInHierarchy)
        {
            nrg.Dissipate();
        }
        nrg.forceGrade = grade;
        nrg.forceShape = shape;
        nrg.finalDrection = direction;
        form.SetActive(true);
    }

    /// <summary>
    /// Throws a fireball along hadoDirection (axis steps, e.g. (1, 0) or (-1, 1)). Level 1 is a
    /// light ball, level 2 a heavy one.
    /// </summary>
    public void Hado(Vector2 hadoDirection, int hadoLevel)
    {
        SpawnBall(hadoDirection).HadoInit(hadoDirection, hadoLevel * HADO_POWER_STEP, this);
    }

    /// <summary>
    /// A ball just off the body the way it will fly; the thrower's own body lets it pass while the
    /// throw is fresh.
    /// </summary>
    HadoScript SpawnBall(Vector2 aim)
    {
        Vector3 start = transform.position + (Vector3)(aim.normalized * SHOT_GAP);
        GameObject ball = Instantiate(hadoBall, start, Quaternion.identity);
        return ball.GetComponent<HadoScript>();
    }
    #endregion

    #region FLIPS
    /// <summary>
    /// Hops the beetle into a flip with its flipper out: the front flip (the horn up's) forward or
    /// the back flip (the horn down's) backward. power is the grade the flipper hits with and is
    /// kept for the flips it chains; forceMod scales the hop. Landing or a stuck flipper ends it
    /// (StopFlip).
    /// </summary>
    public void Flip(int power, bool frontFlip, bool hopForward, float forceMod)
    {
        // A beetle out of control (hit, thrown) has no flip of its own.
        if (amDead || !inControl)
        {
            return;
        }
        flipPower = power;
        if (frontFlip)
        {
            currentStance = STANCE_FLIP_UP;
        }
        else
        {
            currentStance = STANCE_FLIP_DOWN;
        }
        backFlipper.SetActive(!frontFlip);
        frontFlipper.SetActive(frontFlip);

        float side = hopForward ? theOrienter : -theOrienter;
        myBody.velocity = new Vector2(side * FLIP_SIDE_SPEED, FLIP_HOP_SPEED) * forceMod;

        StopCoroutine("FlipWatch");
        StartCoroutine("FlipWatch");
    }

    /// <summary>
    /// However the flip ends (a landing, a hit, a dash), the flippers go in with it.
    /// </summary>
    IEnumerator FlipWatch()
    {
        while (currentStance == STANCE_FLIP_UP || currentStance == STANCE_FLIP_DOWN)
        {
            yield return null;
        }
        StopFlip();
    }

    /// <summary>
    /// A beetle the flipper has caught: it is flipped once per flip chain, and the catch flashes.
    /// </summary>
    public void Fliptem(SteadyBeetCon victim)
    {
        flipVicts.Add(victim);
        SpawnHitFlash(flipPower, (transform.position + victim.transform.position) / 2f);
    }

    /// <summary>
    /// Ends the flip chain: flippers in, victims and bonus forgotten, and a beetle still flipping
    /// stands or falls.
    /// </summary>
    public void StopFlip()
    {
        frontFlipper.SetActive(false);
        backFlipper.SetActive(false);
        flipVicts.Clear();
        flipBonus = 0f;
        if (currentStance == STANCE_FLIP_UP || currentStance == STANCE_FLIP_DOWN)
        {
            currentStance = feetOnGround ? STANCE_STANDING : STANCE_AIRBORNE;
        }
    }
    #endregion

    #region DIVING STRIKES
    /// <summary>
    /// A full ultra comet at once, with no charge: the hunters strike this way from hiding.
    /// </summary>
    public void FlashComet()
    {
        if (amDead || currentStance == STANCE_COMET || currentStance == STANCE_HOOK)
        {
            return;
        }
        StartCoroutine(AirStrike(true, 2));
    }

    /// <summary>
    /// The comet dives forward and down, the hook rises forward and up, with its form out in
    /// front. Held wings drive it faster. It ends when its stance is taken from it (a stall, a
    /// meeting with a stronger strike, a hit, landing), when something interrupts it
    /// (interruptComHook), or when its form is spent.
    /// </summary>
    IEnumerator AirStrike(bool comet, int level)
    {
        int stance = comet ? STANCE_COMET : STANCE_HOOK;
        GameObject form = comet ? cometForm : hookForm;
        Vector2 heading = new Vector2(theOrienter, comet ? -1f : 1f);
        float speed = (comet ? COMET_SPEED : HOOK_SPEED) * (1f + AIR_STRIKE_LEVEL_STEP * level);

        if (comet)
        {
            cometLevel = level;
        }
        else
        {
            hookLevel = level;
            form.GetComponent<HookEnergyScript>().myLifespan = HOOK_TIME * (1f + level * 0.5f);
        }
        interruptComHook = false;
        currentStance = stance;
        ArmForm(form, level, comet ? SHAPE_COMET : SHAPE_HOOK, heading);

        heading = heading.normalized;
        while (currentStance == stance && !interruptComHook && !amDead && form.activeInHierarchy)
        {
            if (stickingFriction)
            {
                // The hit holds both beetles for a moment.
                myBody.velocity = Vector2.zero;
            }
            else
            {
                myBody.velocity = heading * speed * (wingHeld ? AIR_STRIKE_TURBO : 1f);
            }
            yield return null;
        }

        interruptComHook = false;
        if (form.activeInHierarchy)
        {
            form.GetComponent<EnergyFormBase>().Dissipate();
        }
        if (currentStance == stance)
        {
            currentStance = feetOnGround ? STANCE_STANDING : STANCE_AIRBORNE;
        }
    }
    #endregion

    #region WING DASHES
    /// <summary>
    /// Dashes the way the beetle faces, on the ground or in the air.
    /// </summary>
    public IEnumerator Rush()
    {
        return DashMove(STANCE_RUSH);
    }

    /// <summary>
    /// Dashes straight up.
    /// </summary>
    public IEnumerator Rocket()
    {
        return DashMove(STANCE_ROCKET);
    }

    /// <summary>
    /// Dives straight down; only in the air. Landing ends it.
    /// </summary>
    public IEnumerator Plunge()
    {
        return DashMove(STANCE_PLUNGE);
    }

    /// <summary>
    /// One dash. It starts only from the beetle's own stances (not in a move or a hit), holds the
    /// dash stance and speed while the wing is held (at least DASH_MIN_TIME, at most
    /// DASH_MAX_TIME), and gives the stance back when done. A fireball combo, or the punchbug's
    /// own rush, runs it with the hado field out for a full combo length, wing or not.
    /// </summary>
    IEnumerator DashMove(int dashStance)
    {
        if (amDead || !inControl || !FreeStance() || (dashStance == STANCE_PLUNGE && feetOnGround))
        {
            yield break;
        }
        int run = ++dashRun;
        currentStance = dashStance;
        // The plunge dives with the wings shut (SenseiScript brings a flyer down with it).
        if (dashStance == STANCE_PLUNGE)
        {
            StopFlight();
        }
        dashClock = 0f;
        dashBoost = false;
        if (punchbugRush && dashStance == STANCE_RUSH)
        {
            ChargeDash();
        }

        while (currentStance == dashStance && !amDead && dashRun == run)
        {
            if (dashBoost)
            {
                if (dashClock >= DASH_COMBO_TIME)
                {
                    break;
                }
            }
            else if (dashClock >= DASH_MAX_TIME || (dashClock >= DASH_MIN_TIME && !wingHeld))
            {
                break;
            }

            if (stickingFriction)
            {
                myBody.velocity = Vector2.zero;
            }
            else
            {
                dashClock += Time.deltaTime;
                myBody.velocity = DashHeading(dashStance) * DASH_SPEED * (dashBoost ? DASH_COMBO_MOD : 1f);
            }
            yield return null;
        }

        // A newer dash owns the stance and the field now.
        if (dashRun != run)
        {
            yield break;
        }
        if (dashBoost)
        {
            dashBoost = false;
            haRush.SetActive(false);
        }
        if (currentStance == dashStance)
        {
            currentStance = feetOnGround ? STANCE_STANDING : STANCE_AIRBORNE;
            myBody.velocity *= DASH_END_KEEP;
            // A rush or rocket that ends in the air leaves the wings open; the plunge dives with them shut.
            if (!feetOnGround && dashStance != STANCE_PLUNGE)
            {
                Fly(false);
            }
        }
    }

    Vector2 DashHeading(int dashStance)
    {
        if (dashStance == STANCE_ROCKET)
        {
            return Vector2.up;
        }
        if (dashStance == STANCE_PLUNGE)
        {
            return Vector2.down;
        }
        return new Vector2(theOrienter, 0f);
    }

    /// <summary>
    /// The beetle rushed into its own fireball going the same way: the ball's energy wraps the
    /// beetle (the hado rush field) and carries the rush on, faster.
    /// </summary>
    public void HadoRush()
    {
        if (currentStance == STANCE_RUSH)
        {
            ChargeDash();
        }
    }

    /// <summary>
    /// The plunge caught its own fireball going down: the beetle falls as a blade of its energy.
    /// </summary>
    public void FallingSword()
    {
        if (currentStance == STANCE_PLUNGE)
        {
            ChargeDash();
        }
    }

    /// <summary>
    /// The rocket caught its own fireball going up: it blasts off wrapped in the ball's energy.
    /// </summary>
    public void Blastoff()
    {
        if (currentStance == STANCE_ROCKET)
        {
            ChargeDash();
        }
    }

    /// <summary>
    /// Starts the running dash over as a combo, with the hado field out hitting what the beetle
    /// runs through.
    /// </summary>
    void ChargeDash()
    {
        dashBoost = true;
        dashClock = 0f;
        haRush.SetActive(true);
    }
    #endregion

    #region WHAT THE ATTACKS SPREAD
    /// <summary>
    /// A wisp caught the beetle: it is blown along the wisp's way for a moment (wispd meanwhile).
    /// </summary>
    public void WispAttack(Vector2 wispDirection)
    {
        StartCoroutine(WispCarry(wispDirection));
    }

    IEnumerator WispCarry(Vector2 wispDirection)
    {
        wispd = true;
        float timer = 0f;
        while (timer < WISP_TIME && !amDead)
        {
            if (!stickingFriction)
            {
                myBody.velocity = wispDirection * WISP_SPEED;
            }
            timer += Time.deltaTime;
            yield return null;
        }
        wispd = false;
    }

    /// <summary>
    /// A comet and a hook met head on at sploadPoint: it blows up in both their colours and throws
    /// everything in it (both of them too) upward. strong is for a comet past level 1.
    /// </summary>
    public void Explosion(bool strong, Vector3 sploadPoint, SteadyBeetCon otherBeet)
    {
        GameObject boom = Instantiate(strong ? bigBlast : smallBlast, sploadPoint, Quaternion.identity);
        ExplosionScript blast = boom.GetComponent<ExplosionScript>();
        blast.bossScript = this;
        blast.forceGrade = strong ? 2 : 1;
        blast.myOrient = theOrienter;
        blast.blastDrection = Vector2.up;
        TintEnergy(boom, playerColor, otherBeet.playerColor);
        if (strong)
        {
            SkullptorScript.theSkullptor.PlaySound(SkullptorScript.theSkullptor.sfxBigsplosion);
        }
    }

    /// <summary>
    /// This beetle was driven into the ground at damagePoint by a strike of the given grade: the
    /// terrain around it takes that strike as if an energy form of the grade had hit it.
    /// </summary>
    public void DamageArea(Vector3 damagePoint, int grade)
    {
        List<MonoBehaviour> struck = new List<MonoBehaviour>();
        foreach (Collider2D part in Physics2D.OverlapCircleAll(damagePoint, AREA_RADIUS))
        {
            TerrainScript terrain = part.GetComponent<TerrainScript>();
            SpecialTerrainScript special = part.GetComponent<SpecialTerrainScript>();
            MovingBlockScript block = part.GetComponent<MovingBlockScript>();
            if (terrain != null && !struck.Contains(terrain))
            {
                struck.Add(terrain);
                terrain.GetAttacked(grade);
            }
            else if (special != null && !struck.Contains(special))
            {
                struck.Add(special);
                special.GetAttacked(grade);
            }
            else if (block != null && !struck.Contains(block))
            {
                struck.Add(block);
                block.GetAttacked(grade);
            }
        }
    }

    /// <summary>
    /// Two strikes of equal grade met from beetles facing each other: both strikes are spent and
    /// both beetles are thrown back (this one along recoil). Each side's form reports the clash;
    /// the first report settles it for both.
    /// </summary>
    public void CallNRGClash(int clashGrade, Vector2 recoil, SteadyBeetCon otherBeet)
    {
        if (!StrikeOut())
        {
            return;
        }
        SpendStrikes();
        otherBeet.SpendStrikes();

        float push = CLASH_RECOIL * (1 + clashGrade);
        myBody.velocity = new Vector2(recoil.x * push, CLASH_LIFT);
        otherBeet.myBody.velocity = new Vector2(-recoil.x * push, CLASH_LIFT);

        SkullptorScript skull = SkullptorScript.theSkullptor;
        skull.PlaySound(clashGrade >= 2 ? skull.sfxClashUltra : skull.sfxClashStrong);

        GameObject flash = Instantiate(clashFlash, (transform.position + otherBeet.transform.position) / 2f, Quaternion.identity);
        CounterEnergyScript clash = flash.GetComponent<CounterEnergyScript>();
        clash.playerColor = playerColor;
        clash.isCounter = false;
        flash.GetComponent<Animator>().SetInteger("PlayerColor", playerColor);
        flash.GetComponent<Animator>().SetBool("Counter", false);
        flash.SetActive(true);
    }

    bool StrikeOut()
    {
        return slamForm.activeInHierarchy || launchForm.activeInHierarchy || cometForm.activeInHierarchy || hookForm.activeInHierarchy;
    }

    void SpendStrikes()
    {
        GameObject[] forms = { slamForm, launchForm, cometForm, hookForm };
        foreach (GameObject form in forms)
        {
            if (form.activeInHierarchy)
            {
                form.GetComponent<EnergyFormBase>().Dissipate();
            }
        }
    }

    /// <summary>
    /// Flashes where this beetle's strike of the given grade landed, in its energy colours.
    /// </summary>
    public void SpawnHitFlash(int grade, Vector3 flashPoint)
    {
        GameObject flash = Instantiate(hitFlash, flashPoint, Quaternion.identity);
        HitFlashScript flashScript = flash.GetComponent<HitFlashScript>();
        flashScript.strength = grade;
        flashScript.playerColor = playerColor;
        flash.GetComponent<Animator>().SetInteger("Strength", grade);
        flash.GetComponent<Animator>().SetInteger("PlayerColor", playerColor);
        TintEnergy(flash, playerColor, playerColor);
        flash.SetActive(true);
    }

    /// <summary>
    /// Paints an energy effect: the first and third shades from colorOne's energy colours, the
    /// second and fourth from colorTwo's.
    /// </summary>
    void TintEnergy(GameObject effect, int colorOne, int colorTwo)
    {
        List<Color[]> nrg = SkullptorScript.theSkullptor.nrgColorList;
        Material mat = effect.GetComponent<SpriteRenderer>().material;
        mat.SetColor("_RepleOne", nrg[colorOne][0]);
        mat.SetColor("_RepleTwo", nrg[colorTwo][1]);
        mat.SetColor("_RepleThree", nrg[colorOne][2]);
        mat.SetColor("_RepleFour", nrg[colorTwo][3]);
    }
    #endregion

    //------------ INSPECTOR ------------//
    public GameObject deathBurst;     // spawned where a beetle dies in view
    public GameObject offscreenBurst; // spawned where a beetle leaves the arena

    //------------ TUNING ------------//
    const float DAMAGE_NORMAL = 0.05f;    // grade 0, a quick attack
    const float DAMAGE_STRONG = 0.2f;     // grade 1, a charged attack
    const float DAMAGE_ULTRA = 0.4f;      // grade 2, an ultra
    const float DAMAGE_PER_SPEED = 0.01f; // grade 3, an impact: damage per unit of speed
    // The forces of SkullptorScript (as throwables take them) on a beetle's body: a quick strike
    // at full health sends it off at about 8 units a second, an ultra at about 60.
    const float KNOCKBACK_SCALE = 0.15f;
    const float RESPAWN_SHIELD_TIME = 2f;
    const float STATUS_TICK = 0.5f;
    const float PUP_TIME = 12f;
    const int BARRIER_CHARGES = 3;
    const int CLONE_COUNT = 2;
    const float HOT_BLOOD_CHARGE = 0.25f;

    // Third argument of DeathNow, as its callers pass it.
    const int DEATH_BUBBLE = 0;
    const int DEATH_SPIKED = 1;
    const int DEATH_ULTRA = 4;

    const int BOSSTEST_NONE = 0;
    const int BOSSTEST_HADO_ONLY = 1;
    const int BOSSTEST_NO_FLIGHT = 2;
    const int BOSSTEST_NO_GROUND = 3;
    const int BOSSTEST_FLIP_ONLY = 4;
    const int BOSSTEST_MINIONCIDE = 5;
    const int BOSSTEST_NO_TOX = 6;
    const int BOSSTEST_VVVVVV = 7;

    //------------ STATE ------------//
    bool respawnShield;
    bool inDanger;
    float hitStopLeft;
    bool hitStopRunning;
    float pendingKnockTime;
    int pendingKnockStance;
    float[] statusTimeLeft = new float[5];
    int[] statusRun = new int[5];
    float pupTimeLeft;
    float hotBloodV2;
    float hotBloodV3;
    int bossTest = BOSSTEST_NONE;
    bool bossTestFailed;

    #region TAKING HITS
    /// <summary>
    /// attackType: 0 downward strike, 1 level strike, 2 energy (hado, shock), 3 upward strike or
    /// blast. damageGrade: 0 quick, 1 charged, 2 ultra, 3 impact (damage and force from
    /// bsMagnitude, the speed of what hit). forceMod scales the knockback along forceDirection.
    /// directHit is true for a beetle's own horn, flip or body: both beetles then hold for a
    /// moment (stickingFriction) before the victim is thrown, and a braced victim counters it.
    /// </summary>
    public void ApplyAttack(int attackType, int damageGrade, float forceMod, float bsMagnitude, Vector2 forceDirection, SteadyBeetCon attackerScript, bool directHit)
    {
        if (amDead || respawnShield)
        {
            return;
        }
        // A beetle passed as its own attacker (shrapnel it set off) takes the hit uncredited.
        SteadyBeetCon attacker = attackerScript;
        if (attacker == this)
        {
            attacker = null;
        }

        if (currentStance == STANCE_BRACING)
        {
            CounterHit(attackType, damageGrade, forceMod, bsMagnitude, forceDirection, attacker, directHit);
            return;
        }

        if (currentPup == PowerupScript.PUP_BARRIER)
        {
            barrierCharges--;
            return;
        }

        if (attacker != null)
        {
            lastAttacker = attacker;
            CheckBossTestHit(attacker, directHit);
            if (cpuEnemy && !cpuBoss && attacker.playerNumber > 0 && SkullptorScript.theSkullptor.levelManager != null)
            {
                SkullptorScript.theSkullptor.levelManager.ReportMinionHarm();
            }
        }

        // The versus rules' toughness: no death, no damage, normal, death when health runs out, or
        // one hit.
        int matchType = SkullptorScript.theSkullptor.matchType;
        int toughness = SkullptorScript.TOUGH_NORMAL;
        if (matchType == SkullptorScript.MATCHTYPE_KILLCOUNT || matchType == SkullptorScript.MATCHTYPE_SURVIVAL)
        {
            toughness = SkullptorScript.theSkullptor.mpToughness;
        }
        if (toughness == SkullptorScript.TOUGH_ONEHIT && attacker != null && directHit)
        {
            DeathNow(true, true, DEATH_ULTRA);
            return;
        }

        // An ultra finishes a beetle that is already near death.
        if (damageGrade == 2 && healthPercent <= 0f && attacker != null && toughness != SkullptorScript.TOUGH_NODEATH)
        {
            if (GetComponent<PlayerInputScript>() != null || GetComponent<BeetBotScript>() != null)
            {
                SkullptorScript.theSkullptor.statUltraDeaths++;
            }
            DeathNow(true, true, DEATH_ULTRA);
            return;
        }

        float damage = DAMAGE_NORMAL;
        float force = SkullptorScript.theSkullptor.normalForce;
        if (damageGrade == 1)
        {
            damage = DAMAGE_STRONG;
            force = SkullptorScript.theSkullptor.strongForce;
        }
        else if (damageGrade == 2)
        {
            damage = DAMAGE_ULTRA;
            force = SkullptorScript.theSkullptor.ultraForce;
        }
        else if (damageGrade == 3)
        {
            damage = bsMagnitude * DAMAGE_PER_SPEED;
            force = bsMagnitude * 4f;
        }
        force *= forceMod;

        // A rush-resistant beetle shrugs off rams while it still has health.
        if (rushResist && directHit && damageGrade == 3 && healthPercent > 0f)
        {
            damage = 0f;
            force *= 0.1f;
        }
        // Rock skin halves the damage and most of the throw.
        bool rock = currentPup == PowerupScript.PUP_ROCK;
        if (rock)
        {
            damage *= 0.5f;
            force *= 0.25f;
        }

        damage *= universalDamMod;
        if (toughness == SkullptorScript.TOUGH_NODAM)
        {
            damage = 0f;
        }
        currentDamage += damage;
        UpdateHealthAmount(damage > 0f, damage > 0f);
        if (toughness == SkullptorScript.TOUGH_HEALTHDEATH && healthPercent <= 0f && attacker != null)
        {
            DeathNow(true, true, DEATH_ULTRA);
            return;
        }

        if (attacker != null && directHit)
        {
            if (attacker.acidStrikes)
            {
                SetStatusAcid(Random.Range(3f, 6f), attacker);
            }
            if (attacker.shockStrikes)
            {
                SetStatusShock(Random.Range(2f, 4f));
            }
        }

        // The more damage taken, the farther a hit throws.
        force *= KNOCKBACK_SCALE * (1f + currentDamage);
        if (directHit)
        {
            float holdTime = HitStopTime(damageGrade);
            BeginHitStop(holdTime);
            if (attacker != null)
            {
                attacker.BeginHitStop(holdTime);
            }
        }
        Knockback(forceDirection * force, damageGrade, !rock);
    }

    /// <summary>
    /// Bracing takes no damage. A beetle's own strike comes back on it, harder when it was not
    /// charged; the strike sent back is no direct hit, so two braced beetles never trade forever.
    /// </summary>
    void CounterHit(int attackType, int damageGrade, float forceMod, float bsMagnitude, Vector2 forceDirection, SteadyBeetCon attacker, bool directHit)
    {
        counterSuccess = true;
        StopCoroutine("CounterShown");
        StartCoroutine("CounterShown");
        if (directHit && attacker != null && !attacker.amDead)
        {
            int backGrade = 0;
            if (damageGrade == 0)
            {
                backGrade = 1;
            }
            else if (damageGrade == 3)
            {
                backGrade = 3;
            }
            attacker.ApplyAttack(attackType, backGrade, forceMod, bsMagnitude, -forceDirection, this, false);
        }
    }

    IEnumerator CounterShown()
    {
        yield return new WaitForSeconds(0.5f);
        counterSuccess = false;
    }

    float HitStopTime(int damageGrade)
    {
        if (damageGrade == 1)
        {
            return 0.1f;
        }
        if (damageGrade == 2)
        {
            return 0.2f;
        }
        return 0.05f;
    }

    /// <summary>
    /// Holds stickingFriction for the longest hold asked for: attack forms stop ageing and
    /// hazards pass the beetle by meanwhile.
    /// </summary>
    void BeginHitStop(float holdTime)
    {
        if (holdTime > hitStopLeft)
        {
            hitStopLeft = holdTime;
        }
        if (!hitStopRunning && gameObject.activeInHierarchy)
        {
            StartCoroutine(HitStopClock());
        }
    }

    IEnumerator HitStopClock()
    {
        hitStopRunning = true;
        stickingFriction = true;
        while (hitStopLeft > 0f)
        {
            hitStopLeft -= Time.deltaTime;
            yield return null;
        }
        hitStopLeft = 0f;
        stickingFriction = false;
        hitStopRunning = false;
    }

    /// <summary>
    /// Stops the body, waits out any hit stop, then throws it. A quick hit only knocks the beetle
    /// (stance 3), anything stronger throws it (stance 13); either way it is out of control until
    /// it lands or the throw runs out. Flying, and above all turbo, leaves it open to be thrown
    /// farther.
    /// </summary>
    void Knockback(Vector2 launch, int damageGrade, bool stun)
    {
        if (!gameObject.activeInHierarchy)
        {
            return;
        }
        if (TurboActive())
        {
            launch *= 2f;
        }
        else if (isFlying)
        {
            launch *= 1.5f;
        }
        pendingKnockTime = 0.15f;
        if (damageGrade == 1 || damageGrade == 3)
        {
            pendingKnockTime = 0.3f;
        }
        else if (damageGrade == 2)
        {
            pendingKnockTime = 0.5f;
        }
        pendingKnockStance = -1;
        if (stun)
        {
            inControl = false;
            pendingKnockStance = STANCE_THROWN;
            if (damageGrade == 0)
            {
                pendingKnockStance = STANCE_KNOCKED;
            }
            if (myAnim != null)
            {
                myAnim.AnimFlinch(true);
            }
        }
        myBody.velocity = Vector2.zero;
        StopCoroutine("KnockbackFlight");
        StartCoroutine("KnockbackFlight", launch);
    }

    IEnumerator KnockbackFlight(Vector2 launch)
    {
        while (stickingFriction)
        {
            yield return null;
        }
        myBody.velocity = Vector2.zero;
        myBody.AddForce(launch);
        if (pendingKnockStance >= 0)
        {
            currentStance = pendingKnockStance;
        }
        float timer = 0f;
        while (timer < pendingKnockTime)
        {
            timer += Time.deltaTime;
            yield return null;
        }
        // Landing (or the throw dying out) gives control back.
        while ((currentStance == STANCE_THROWN || currentStance == STANCE_KNOCKED) && timer < 1.5f)
        {
            timer += Time.deltaTime;
            yield return null;
        }
        if (currentStance == STANCE_THROWN || currentStance == STANCE_KNOCKED)
        {
            if (feetOnGround)
            {
                currentStance = STANCE_STANDING;
            }
            else
            {
                currentStance = STANCE_AIRBORNE;
            }
        }
        inControl = true;
        if (myAnim != null)
        {
            myAnim.AnimFlinch(false);
        }
    }

    /// <summary>
    /// Damage that is not a hit (a negative amount heals); no knockback and no credit.
    /// </summary>
    public void NonAttackDamage(float damageAmount)
    {
        if (amDead)
        {
            return;
        }
        currentDamage += damageAmount;
        UpdateHealthAmount(damageAmount > 0f, damageAmount > 0f);
    }

    /// <summary>
    /// Brings healthPercent and everything shown from it in line with currentDamage. doSpike
    /// flashes the health bar for a fresh hit; doAnger lets the beetle show its near-death look as
    /// soon as it gets there.
    /// </summary>
    public void UpdateHealthAmount(bool doSpike, bool doAnger)
    {
        if (currentDamage < 0f)
        {
            currentDamage = 0f;
        }
        healthPercent = 1f - currentDamage;
        if (healthPercent < 0f)
        {
            healthPercent = 0f;
        }
        // Only a beetle near death can be squished against the ground.
        squishable = healthPercent <= 0f;

        if (myHealthBar != null)
        {
            // A boss bar is handed to its boss by the builder and reads the boss from here on.
            if (myHealthBar.bossBar && myHealthBar.bossScript == null)
            {
                myHealthBar.bossScript = this;
            }
            myHealthBar.AdjustHealthBar();
            if (doSpike)
            {
                myHealthBar.FlashBar();
            }
        }

        bool danger = healthPercent <= 0f;
        if (danger != inDanger)
        {
            inDanger = danger;
            FFlyLightManagerScript fireflyLight = GetComponentInChildren<FFlyLightManagerScript>();
            if (fireflyLight != null)
            {
                if (danger)
                {
                    fireflyLight.DangerProtocol();
                }
                else
                {
                    fireflyLight.NormalProtocol();
                }
            }
            if (myAnim != null && (doAnger || !danger))
            {
                myAnim.UpdateState();
            }
        }
    }

    /// <summary>
    /// Restores health: all of it, or as the multiplayer heal rule says for a point scored.
    /// </summary>
    public void ScoreHealer()
    {
        if (amDead)
        {
            return;
        }
        SkullptorScript skull = SkullptorScript.theSkullptor;
        float heal = currentDamage;
        if (skull.matchType == SkullptorScript.MATCHTYPE_PARTY || skull.matchType == SkullptorScript.MATCHTYPE_SURVIVAL || skull.matchType == SkullptorScript.MATCHTYPE_KILLCOUNT)
        {
            if (skull.mpScoreHeal == SkullptorScript.MPHEAL_NONE)
            {
                heal = 0f;
            }
            else if (skull.mpScoreHeal == SkullptorScript.MPHEAL_PART)
            {
                heal = currentDamage / 2f;
            }
        }
        if (heal <= 0f)
        {
            return;
        }
        currentDamage -= heal;
        UpdateHealthAmount(false, false);
        if (skull.scoreHealer != null)
        {
            Transform healGlow = Instantiate(skull.scoreHealer, transform.position, Quaternion.identity);
            healGlow.parent = transform;
        }
    }
    #endregion

    #region STATUSES
    public void SetStatusFire(float duration, SteadyBeetCon causer)
    {
        SetStatus((int)STATUSSES.fire, duration, causer);
    }

    public void SetStatusAcid(float duration, SteadyBeetCon causer)
    {
        SetStatus((int)STATUSSES.acid, duration, causer);
    }

    public void SetStatusShock(float duration)
    {
        SetStatus((int)STATUSSES.shock, duration, null);
    }

    public void SetStatusJelly(float duration, SteadyBeetCon causer)
    {
        SetStatus((int)STATUSSES.jelly, duration, causer);
    }

    public void SetStatusGhostfire(float duration, SteadyBeetCon causer)
    {
        SetStatus((int)STATUSSES.ghostfire, duration, causer);
    }

    /// <summary>
    /// A status runs for the longest time it was given; setting it again while it runs only
    /// stretches it. Arena bosses shrug statuses off.
    /// </summary>
    void SetStatus(int status, float duration, SteadyBeetCon causer)
    {
        if (amDead || respawnShield || arenaBossImmunity || duration <= 0f || !gameObject.activeInHierarchy)
        {
            return;
        }
        if (causer != null && causer != this)
        {
            lastAttacker = causer;
            squishable = healthPercent <= 0f;
        }
        if (duration > statusTimeLeft[status])
        {
            statusTimeLeft[status] = duration;
        }
        if (!statusActive[status])
        {
            statusActive[status] = true;
            statusRun[status]++;
            if (status == (int)STATUSSES.fire && myFireAura != null)
            {
                myFireAura.SetActive(true);
            }
            StartCoroutine(StatusClock(status, statusRun[status]));
        }
    }

    /// <summary>
    /// Fire, acid, shock and ghostfire hurt each tick; acid runs out faster while the beetle
    /// flips, shock jolts the body, jelly drags it down every frame.
    /// </summary>
    IEnumerator StatusClock(int status, int run)
    {
        float tick = 0f;
        while (statusActive[status] && statusRun[status] == run && statusTimeLeft[status] > 0f)
        {
            float dt = Time.deltaTime;
            statusTimeLeft[status] -= dt;
            if (status == (int)STATUSSES.jelly)
            {
                myBody.velocity = myBody.velocity * (1f - System.Math.Min(1f, 6f * dt));
            }
            tick += dt;
            if (tick >= STATUS_TICK)
            {
                tick -= STATUS_TICK;
                StatusTick(status);
            }
            yield return null;
        }
        if (statusRun[status] == run)
        {
            EndStatus(status);
        }
    }

    void StatusTick(int status)
    {
        float burn = 0f;
        if (status == (int)STATUSSES.fire)
        {
            // A firestorm burns others, never its bearer.
            if (currentPup != PowerupScript.PUP_FIRESTORM)
            {
                burn = 0.02f;
            }
        }
        else if (status == (int)STATUSSES.acid)
        {
            burn = 0.03f;
            if (currentStance == STANCE_FLIP_UP || currentStance == STANCE_FLIP_DOWN)
            {
                statusTimeLeft[status] -= 1f;
            }
        }
        else if (status == (int)STATUSSES.shock)
        {
            burn = 0.02f;
            myBody.AddForce(new Vector2(Random.Range(-1f, 1f), 1f) * SkullptorScript.theSkullptor.normalForce * 0.1f);
        }
        else if (status == (int)STATUSSES.ghostfire)
        {
            burn = 0.04f;
        }
        if (burn > 0f)
        {
            currentDamage += burn * universalDamMod;
            UpdateHealthAmount(false, false);
        }
    }

    void EndStatus(int status)
    {
        statusActive[status] = false;
        statusTimeLeft[status] = 0f;
        statusRun[status]++;
        if (status == (int)STATUSSES.fire && myFireAura != null)
        {
            myFireAura.SetActive(false);
        }
    }

    /// <summary>
    /// Ends every status at once. The fire of a firestorm is the powerup's, and stays.
    /// </summary>
    public void ClearAllStatus()
    {
        for (int i = 0; i < statusActive.Length; i++)
        {
            if (i == (int)STATUSSES.fire && currentPup == PowerupScript.PUP_FIRESTORM)
            {
                continue;
            }
            EndStatus(i);
        }
    }
    #endregion

    #region DEATH AND RESPAWN
    /// <summary>
    /// scored: the death counts (the last attacker scores and heals, stats and boss tests count).
    /// showDeath: the beetle bursts into a corpse where it is. deathType: 0 bubble, 1 spikes,
    /// 2 impact, 3 offscreen (4 is an ultra, from ApplyAttack).
    /// </summary>
    public void DeathNow(bool scored, bool showDeath, int deathType)
    {
        if (amDead)
        {
            return;
        }
        amDead = true;
        inControl = false;
        SkullptorScript skull = SkullptorScript.theSkullptor;

        // A clone's blow counts for the player it copies.
        SteadyBeetCon killer = lastAttacker;
        if (killer != null && killer.clone)
        {
            killer = null;
            if (lastAttacker.playerNumber > 0)
            {
                killer = skull.pBrain[lastAttacker.playerNumber - 1];
            }
        }
        if (killer == this)
        {
            killer = null;
        }

        if (cpuBoss && bossTest != BOSSTEST_NONE && scored)
        {
            FinishBossTest(deathType, killer);
        }

        if (scored && killer != null && !clone)
        {
            CreditKill(killer);
        }

        EndPowerup();
        ClearAllStatus();
        KillClones(showDeath, deathType);

        if (showDeath)
        {
            DeathBurst();
        }

        if (clone)
        {
            if (playerNumber > 0 && skull.pBrain[playerNumber - 1] != null)
            {
                skull.pBrain[playerNumber - 1].myClones.Remove(this);
            }
        }
        else if (playerNumber > 0)
        {
            PlayerDeath(scored);
        }
        else if (cpuEnemy)
        {
            skull.enemyAmount--;
            if (myHealthBar != null)
            {
                myHealthBar.PlayerDead();
            }
            if (skull.matchType == SkullptorScript.MATCHTYPE_TUTORIAL && skull.tutManager != null && GetComponent<SenseiTutorialBossScript>() != null)
            {
                skull.tutManager.FinalVictory();
            }
            if (cpuBoss && skull.levelManager != null)
            {
                skull.levelManager.KillAllMinions();
            }
        }
        Destroy(gameObject);
    }

    /// <summary>
    /// The killer scores a point where kills count (and in the rules lesson, its objective), and gets
    /// health back.
    /// </summary>
    void CreditKill(SteadyBeetCon killer)
    {
        SkullptorScript skull = SkullptorScript.theSkullptor;
        if (killer.playerNumber > 0)
        {
            if (skull.matchType == SkullptorScript.MATCHTYPE_PARTY || skull.matchType == SkullptorScript.MATCHTYPE_KILLCOUNT || (skull.matchType == SkullptorScript.MATCHTYPE_FRENZY && cpuEnemy))
            {
                skull.UpdateMatchScore(killer.playerNumber, 1);
            }
            else if (skull.matchType == SkullptorScript.MATCHTYPE_TUTORIAL && skull.tutManager != null && skull.tutManager.currentTut == TutorialScript.TUT_RULES)
            {
                skull.UpdateMatchScore(killer.playerNumber, 1);
                skull.tutManager.KOPoint(killer.playerNumber);
            }
        }
        if (!killer.amDead)
        {
            killer.ScoreHealer();
        }
    }

    void DeathBurst()
    {
        SkullptorScript skull = SkullptorScript.theSkullptor;
        skull.PlaySound(skull.sfxBigsplosion);
        if (skull.theCamera != null)
        {
            skull.ShakeCamera(0.2f, 0.3f);
        }
        if (deathBurst != null)
        {
            Instantiate(deathBurst, transform.position, Quaternion.identity);
        }
        if (skull.beetCorpse != null)
        {
            GameObject corpse = Instantiate(skull.beetCorpse, transform.position, Quaternion.identity);
            CorpseScript corpseScript = corpse.GetComponent<CorpseScript>();
            if (corpseScript != null)
            {
                corpseScript.ActivateCorpse(character);
            }
            Rigidbody2D corpseBody = corpse.GetComponent<Rigidbody2D>();
            if (corpseBody != null)
            {
                corpseBody.velocity = myBody.velocity;
            }
            FFlyLightManagerScript fireflyLight = corpse.transform.GetComponentInChildren<FFlyLightManagerScript>();
            if (fireflyLight != null)
            {
                fireflyLight.DeathProtocol();
            }
        }
    }

    /// <summary>
    /// A player's beetle is gone: the slot is freed and, by match type, the player comes back,
    /// loses a life, or stays down (arena and frenzy put out a reviver).
    /// </summary>
    void PlayerDeath(bool scored)
    {
        SkullptorScript skull = SkullptorScript.theSkullptor;
        int slot = playerNumber - 1;
        if (scored)
        {
            skull.statAllDeaths++;
        }
        skull.DeathRumble(playerNumber);

        // The final lesson fails when this was the last beetle standing; it counts this one still.
        bool finalLesson = skull.matchType == SkullptorScript.MATCHTYPE_TUTORIAL && skull.tutManager != null && skull.tutManager.currentTut == TutorialScript.TUT_FINAL;
        if (finalLesson)
        {
            skull.tutManager.FinalLessonFailed();
        }

        if (skull.pBrain[slot] == this)
        {
            skull.pBrain[slot] = null;
        }
        if (myHealthBar != null)
        {
            myHealthBar.PlayerDead();
        }

        if (!skull.pActive[slot])
        {
            // Dropped from the match: nothing comes back, but the arena modes count one fewer.
            if (skull.matchType == SkullptorScript.MATCHTYPE_ARENA || skull.matchType == SkullptorScript.MATCHTYPE_FRENZY || skull.matchType == SkullptorScript.MATCHTYPE_ADVENTURE)
            {
                skull.pDead[slot] = true;
                skull.livingPlayers--;
            }
        }
        else if (skull.matchType == SkullptorScript.MATCHTYPE_PARTY)
        {
            if (partyActive)
            {
                skull.RespawnPlayer(playerNumber, skull.matchScore[playerNumber]);
            }
            else if (myHealthBar != null)
            {
                myHealthBar.PartyDisable(true);
            }
            else
            {
                skull.ReSpawnBeetBot(playerNumber, skull.matchScore[playerNumber]);
            }
        }
        else if (skull.matchType == SkullptorScript.MATCHTYPE_SURVIVAL)
        {
            skull.UpdateMatchScore(playerNumber, -1);
            if (skull.matchScore[playerNumber] > 0)
            {
                skull.RespawnPlayer(playerNumber, skull.matchScore[playerNumber]);
            }
            else
            {
                skull.pDead[slot] = true;
                skull.livingPlayers--;
            }
        }
        else if (skull.matchType == SkullptorScript.MATCHTYPE_ARENA || skull.matchType == SkullptorScript.MATCHTYPE_FRENZY || skull.matchType == SkullptorScript.MATCHTYPE_ADVENTURE)
        {
            skull.pDead[slot] = true;
            skull.livingPlayers--;
            if (skull.matchType == SkullptorScript.MATCHTYPE_FRENZY || (skull.matchType == SkullptorScript.MATCHTYPE_ARENA && !skull.ultraMode))
            {
                skull.StartReviver(playerNumber, transform.position);
            }
        }
        else if (!finalLesson)
        {
            skull.RespawnPlayer(playerNumber, skull.matchScore[playerNumber]);
        }
    }

    /// <summary>
    /// Knocked out of the arena: a blast at the edge where it left.
    /// </summary>
    public void OffscreenDeath()
    {
        if (amDead)
        {
            return;
        }
        SkullptorScript skull = SkullptorScript.theSkullptor;
        skull.PlaySound(skull.sfxBigsplosion);
        if (skull.theCamera != null)
        {
            skull.ShakeCamera(0.4f, 0.5f);
        }
        if (offscreenBurst != null)
        {
            Instantiate(offscreenBurst, transform.position, Quaternion.identity);
        }
    }

    /// <summary>
    /// A beetle just put back in play: fresh health, the player no longer counted dead, and a
    /// short blinking spell in which hits and statuses do not land.
    /// </summary>
    public void StartRespawn()
    {
        amDead = false;
        currentDamage = 0f;
        UpdateHealthAmount(false, false);
        if (playerNumber > 0 && !clone)
        {
            SkullptorScript.theSkullptor.pDead[playerNumber - 1] = false;
        }
        StopCoroutine("RespawnShield");
        StartCoroutine("RespawnShield");
    }

    IEnumerator RespawnShield()
    {
        respawnShield = true;
        SpriteRenderer body = GetComponent<SpriteRenderer>();
        float alpha = 1f;
        if (body != null)
        {
            alpha = body.color.a;
        }
        float timer = 0f;
        bool dim = false;
        while (timer < RESPAWN_SHIELD_TIME)
        {
            if (body != null)
            {
                dim = !dim;
                float shownAlpha = alpha;
                if (dim)
                {
                    shownAlpha = alpha * 0.3f;
                }
                body.color = new Color(body.color.r, body.color.g, body.color.b, shownAlpha);
            }
            yield return new WaitForSeconds(0.1f);
            timer += 0.1f;
        }
        if (body != null)
        {
            body.color = new Color(body.color.r, body.color.g, body.color.b, alpha);
        }
        respawnShield = false;
    }
    #endregion

    #region BOTS
    /// <summary>
    /// Hands the beetle to a BeetBotScript. The player's input stays on, switched off, only in a
    /// party (the bot hands back to it on any button there).
    /// </summary>
    public void SwitchToBot()
    {
        if (GetComponent<BeetBotScript>() != null)
        {
            return;
        }
        PlayerInputScript input = GetComponent<PlayerInputScript>();
        if (input != null)
        {
            input.enabled = false;
        }
        bodyHorzInput = 0f;
        bodyVertInput = 0f;
        wingHeld = false;
        if (playerNumber > 0 && !clone)
        {
            SkullptorScript.theSkullptor.pHuman[playerNumber - 1] = false;
            if (myHealthBar != null)
            {
                myHealthBar.Dropout();
            }
        }
        partyActive = false;
        gameObject.AddComponent<BeetBotScript>();
    }

    /// <summary>
    /// Gives the beetle back to its player: the bot and its sensor go, the player's input comes back.
    /// </summary>
    public void SwitchFromBot()
    {
        BeetBotScript bot = GetComponent<BeetBotScript>();
        if (bot == null)
        {
            return;
        }
        bot.enabled = false;
        Destroy(bot);
        BeetBotSensorScript sensor = GetComponentInChildren<BeetBotSensorScript>();
        if (sensor != null)
        {
            Destroy(sensor.gameObject);
        }
        beetBot = false;
        bodyHorzInput = 0f;
        bodyVertInput = 0f;
        wingHeld = false;
        partyActive = true;
        if (playerNumber > 0 && !clone)
        {
            SkullptorScript.theSkullptor.pHuman[playerNumber - 1] = true;
            if (myHealthBar != null)
            {
                myHealthBar.Joining();
            }
        }
        PlayerInputScript input = GetComponent<PlayerInputScript>();
        if (input != null)
        {
            input.enabled = true;
        }
        else
        {
            gameObject.AddComponent<PlayerInputScript>();
        }
    }
    #endregion

    #region POWERUPS
    public void PupRock()
    {
        BeginPowerup(PowerupScript.PUP_ROCK, PUP_TIME);
        if (myAnim != null)
        {
            myAnim.UpdateState();
        }
    }

    public void PupFeather()
    {
        BeginPowerup(PowerupScript.PUP_FEATHER, PUP_TIME);
    }

    /// <summary>
    /// Clones of this beetle appear on open tiles nearby, driven by the same player; they last as
    /// long as the powerup.
    /// </summary>
    public void PupClone()
    {
        EndPowerup();
        if (myLocation == null || myLocation.currentTile == null || myLocation.currentTile.adjacentTiles == null)
        {
            return;
        }
        List<Tile> tried = new List<Tile>();
        List<Tile> toTry = new List<Tile>();
        tried.Add(myLocation.currentTile);
        toTry.AddRange(myLocation.currentTile.adjacentTiles);
        int made = 0;
        for (int i = 0; i < toTry.Count && made < CLONE_COUNT; i++)
        {
            Tile tile = toTry[i];
            if (tile == null || tried.Contains(tile))
            {
                continue;
            }
            tried.Add(tile);
            if (SkullptorScript.theSkullptor.SpawnClone(this, tile))
            {
                made++;
            }
            else if (tile.adjacentTiles != null && tried.Count < 25)
            {
                toTry.AddRange(tile.adjacentTiles);
            }
        }
        if (made > 0)
        {
            BeginPowerup(PowerupScript.PUP_CLONE, PUP_TIME);
        }
    }

    /// <summary>
    /// The beetle burns, setting alight whoever touches its fire aura, without hurting itself.
    /// </summary>
    public void PupFirestorm()
    {
        BeginPowerup(PowerupScript.PUP_FIRESTORM, PUP_TIME);
        SetStatusFire(PUP_TIME, this);
    }

    /// <summary>
    /// Three counts, then a time bomb of the beetle's colour drops where it stands.
    /// </summary>
    public void PupForceBomb()
    {
        BeginPowerup(PowerupScript.PUP_FORCEBOMB, -1f);
        StopCoroutine("ForceBombCountdown");
        StartCoroutine("ForceBombCountdown");
    }

    IEnumerator ForceBombCountdown()
    {
        SkullptorScript skull = SkullptorScript.theSkullptor;
        for (int count = 0; count < 3; count++)
        {
            skull.PlaySound(skull.sfxForcebombCount);
            yield return new WaitForSeconds(1f);
        }
        if (skull.levelManager != null && skull.levelManager.timeBomb != null)
        {
            GameObject bomb = Instantiate(skull.levelManager.timeBomb, transform.position, Quaternion.identity);
            TimeBombScript bombScript = bomb.GetComponent<TimeBombScript>();
            if (bombScript != null)
            {
                bombScript.creator = this;
            }
        }
        if (currentPup == PowerupScript.PUP_FORCEBOMB)
        {
            currentPup = PowerupScript.PUP_NULL;
        }
    }

    /// <summary>
    /// While it lasts the beetle's horn attacks go out as blaster shots.
    /// </summary>
    public void PupBlaster()
    {
        BeginPowerup(PowerupScript.PUP_BLASTER, PUP_TIME);
    }

    /// <summary>
    /// Blocks hits, blasts and fireballs until its charges are spent.
    /// </summary>
    public void PupBarrier()
    {
        EndPowerup();
        barrierCharges = BARRIER_CHARGES;
        BeginPowerup(PowerupScript.PUP_BARRIER, -1f);
    }

    /// <summary>
    /// Attacks charge four times as fast while it lasts.
    /// </summary>
    public void PupHotBlood()
    {
        EndPowerup();
        hotBloodV2 = lV2AttackThresh;
        hotBloodV3 = lV3AttackThresh;
        lV2AttackThresh *= HOT_BLOOD_CHARGE;
        lV3AttackThresh *= HOT_BLOOD_CHARGE;
        BeginPowerup(PowerupScript.PUP_HOTBLOOD, PUP_TIME);
    }

    /// <summary>
    /// A negative time means the powerup ends by itself (barrier spent, bomb dropped).
    /// </summary>
    void BeginPowerup(int pup, float duration)
    {
        if (currentPup != PowerupScript.PUP_NULL)
        {
            EndPowerup();
        }
        currentPup = pup;
        pupTimeLeft = duration;
        if (gameObject.activeInHierarchy)
        {
            StopCoroutine("PupClock");
            StartCoroutine("PupClock");
        }
    }

    IEnumerator PupClock()
    {
        while (currentPup != PowerupScript.PUP_NULL)
        {
            if (pupTimeLeft >= 0f)
            {
                pupTimeLeft -= Time.deltaTime;
                if (pupTimeLeft <= 0f)
                {
                    break;
                }
            }
            if (currentPup == PowerupScript.PUP_BARRIER && barrierCharges <= 0)
            {
                break;
            }
            if (currentPup == PowerupScript.PUP_FEATHER)
            {
                wingEnergy = wingEnergyUnitMax * wingEnergyUnit;
            }
            if (currentPup == PowerupScript.PUP_CLONE && !CloneAlive())
            {
                break;
            }
            yield return null;
        }
        EndPowerup();
    }

    /// <summary>
    /// The clones go with their original; each dying clone takes itself off myClones, so the list
    /// is let go of first.
    /// </summary>
    void KillClones(bool showDeath, int deathType)
    {
        List<SteadyBeetCon> clones = new List<SteadyBeetCon>(myClones);
        myClones.Clear();
        for (int i = 0; i < clones.Count; i++)
        {
            if (clones[i] != null)
            {
                clones[i].DeathNow(false, showDeath, deathType);
            }
        }
    }

    bool CloneAlive()
    {
        for (int i = 0; i < myClones.Count; i++)
        {
            if (myClones[i] != null && !myClones[i].amDead)
            {
                return true;
            }
        }
        return false;
    }

    void EndPowerup()
    {
        int ending = currentPup;
        if (ending == PowerupScript.PUP_NULL)
        {
            return;
        }
        currentPup = PowerupScript.PUP_NULL;
        pupTimeLeft = 0f;
        if (ending == PowerupScript.PUP_ROCK)
        {
            if (myAnim != null)
            {
                myAnim.UpdateState();
            }
        }
        else if (ending == PowerupScript.PUP_CLONE)
        {
            KillClones(true, DEATH_BUBBLE);
        }
        else if (ending == PowerupScript.PUP_FIRESTORM)
        {
            EndStatus((int)STATUSSES.fire);
        }
        else if (ending == PowerupScript.PUP_FORCEBOMB)
        {
            StopCoroutine("ForceBombCountdown");
        }
        else if (ending == PowerupScript.PUP_BARRIER)
        {
            barrierCharges = 0;
        }
        else if (ending == PowerupScript.PUP_HOTBLOOD && hotBloodV2 > 0f)
        {
            lV2AttackThresh = hotBloodV2;
            lV3AttackThresh = hotBloodV3;
            hotBloodV2 = 0f;
            hotBloodV3 = 0f;
        }
    }
    #endregion

    #region BOSS TESTS
    // Each boss builder starts its test while the achievement is still unearned; the test is
    // failed by what the players do during the fight and won when the boss falls.

    /// <summary>Punchbug: beaten without a single horn, flip or body blow from a player.</summary>
    public void HadoOnlyTest()
    {
        BeginBossTest(BOSSTEST_HADO_ONLY);
    }

    /// <summary>Scarab: beaten without any player taking to the air.</summary>
    public void NoFlightTest()
    {
        BeginBossTest(BOSSTEST_NO_FLIGHT);
    }

    /// <summary>Gem: beaten without any player touching down again once airborne.</summary>
    public void NoGroundTest()
    {
        BeginBossTest(BOSSTEST_NO_GROUND);
    }

    /// <summary>Ladybug: every blow a player lands on it is a flip.</summary>
    public void StartFlipOnlyTest()
    {
        BeginBossTest(BOSSTEST_FLIP_ONLY);
    }

    /// <summary>Mechabeet: falls last, after every other enemy of the level.</summary>
    public void StartMinocideTest()
    {
        BeginBossTest(BOSSTEST_MINIONCIDE);
    }

    /// <summary>Roach: beaten without any player being poisoned.</summary>
    public void StartNoToxTest()
    {
        BeginBossTest(BOSSTEST_NO_TOX);
    }

    /// <summary>Skeleton: dies on spikes.</summary>
    public void StartVVVVVVTest()
    {
        BeginBossTest(BOSSTEST_VVVVVV);
    }

    /// <summary>
    /// Builders start the test before the boss is switched on, so the watch over the players runs
    /// on the game manager, which is always active.
    /// </summary>
    void BeginBossTest(int test)
    {
        bossTest = test;
        bossTestFailed = false;
        if (test == BOSSTEST_NO_FLIGHT || test == BOSSTEST_NO_GROUND || test == BOSSTEST_NO_TOX)
        {
            SkullptorScript.theSkullptor.StartCoroutine(WatchBossTest());
        }
    }

    IEnumerator WatchBossTest()
    {
        SteadyBeetCon[] watched = new SteadyBeetCon[4];
        bool[] leftGround = new bool[4];
        while (this != null && !amDead && !bossTestFailed)
        {
            SkullptorScript skull = SkullptorScript.theSkullptor;
            if (skull.levelStarted && !skull.levelEnded)
            {
                for (int i = 0; i < 4; i++)
                {
                    SteadyBeetCon player = skull.pBrain[i];
                    if (player == null || !skull.pHuman[i])
                    {
                        continue;
                    }
                    if (player != watched[i])
                    {
                        watched[i] = player;
                        leftGround[i] = false;
                    }
                    if (bossTest == BOSSTEST_NO_FLIGHT && player.isFlying)
                    {
                        bossTestFailed = true;
                    }
                    else if (bossTest == BOSSTEST_NO_GROUND)
                    {
                        if (!player.feetOnGround)
                        {
                            leftGround[i] = true;
                        }
                        else if (leftGround[i])
                        {
                            bossTestFailed = true;
                        }
                    }
                    else if (bossTest == BOSSTEST_NO_TOX && player.statusActive[(int)STATUSSES.acid])
                    {
                        bossTestFailed = true;
                    }
                }
            }
            yield return null;
        }
    }

    void CheckBossTestHit(SteadyBeetCon attacker, bool directHit)
    {
        if (bossTest == BOSSTEST_NONE || attacker.playerNumber <= 0 || !directHit)
        {
            return;
        }
        if (bossTest == BOSSTEST_HADO_ONLY)
        {
            bossTestFailed = true;
        }
        else if (bossTest == BOSSTEST_FLIP_ONLY && attacker.currentStance != STANCE_FLIP_UP && attacker.currentStance != STANCE_FLIP_DOWN)
        {
            bossTestFailed = true;
        }
    }

    /// <summary>
    /// The boss has fallen to the players: a test still standing earns its achievement, saved at once.
    /// </summary>
    void FinishBossTest(int deathType, SteadyBeetCon killer)
    {
        int test = bossTest;
        bossTest = BOSSTEST_NONE;
        if (bossTestFailed)
        {
            return;
        }
        if (test == BOSSTEST_VVVVVV)
        {
            if (deathType != DEATH_SPIKED)
            {
                return;
            }
        }
        else if (killer == null || killer.playerNumber <= 0)
        {
            return;
        }
        SkullptorScript skull = SkullptorScript.theSkullptor;
        if (test == BOSSTEST_MINIONCIDE && skull.levelManager != null)
        {
            foreach (SteadyBeetCon enemy in skull.levelManager.allEnemies)
            {
                if (enemy != null && enemy != this && !enemy.amDead)
                {
                    return;
                }
            }
        }
        switch (test)
        {
            case BOSSTEST_HADO_ONLY:
                skull.achShootVW = true;
                break;
            case BOSSTEST_NO_FLIGHT:
                skull.achNoFlight = true;
                break;
            case BOSSTEST_NO_GROUND:
                skull.achAllFlight = true;
                break;
            case BOSSTEST_FLIP_ONLY:
                skull.achFlip = true;
                break;
            case BOSSTEST_MINIONCIDE:
                skull.achMinioncide = true;
                break;
            case BOSSTEST_NO_TOX:
                skull.achNoTox = true;
                break;
            case BOSSTEST_VVVVVV:
                skull.achVVVVVVSkel = true;
                break;
        }
        skull.SaveData();
    }
    #endregion
}
