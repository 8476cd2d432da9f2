/*
 * Drives a computer-controlled beetle by writing the same inputs a player would into its
 * SteadyBeetCon: body direction, wing hold and horn presses. Awake spawns a sensor child and
 * starts self-restarting coroutines and InvokeRepeating timers for reflexes, threat scans,
 * line-of-sight tests and route refreshes. Each frame, Update either follows a tile path or steers
 * straight at the target. The path comes from a flood search over a mental map of TileCalc nodes,
 * and straight steering starts once a linecast finds a clear line. Attacks run as Followthrough
 * coroutines that hold horns and wings for timed spans. While they run they set attacking, and
 * often freezeInputUpdate, so Update neither starts another attack nor overwrites their inputs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using Rewired;

/// <summary>
/// Holds all decision state for one bot. The public compensation vectors are added to the movement
/// vector every frame, and replaceable lets a human player take over in party matches.
/// </summary>
public class BeetBotScript : MonoBehaviour
{
    //Script References 
    private SkullptorScript theSkullptor;
    /// <summary>
    /// Sensor instance created in Awake and parented to this bot, with its myBotScript pointing
    /// back here.
    /// </summary>
    private BeetBotSensorScript mySensor;
    /// <summary>
    /// Beetle being chased. While it is null, Update calls FindPrimaryTarget and
    /// FindDesiredLocation picks a random tile instead.
    /// </summary>
    private SteadyBeetCon primaryTarget;
    private SteadyBeetCon myBeetScript;
    /// <summary>
    /// Reports the tile under this bot and holds the arena map; pathing reads currentTile and
    /// theMap.tileMap through it.
    /// </summary>
    private MapLocatonUpdaterScript myLocator;

    //Current Orders
    private Tile desiredLocation;
    /// <summary>
    /// Set while DelayedAboutFace is waiting, so Turnaround cannot queue a second turn on top of
    /// the first.
    /// </summary>
    private bool turning;
    /// <summary>
    /// Set and cleared inside the same FindDesiredLocation call; Update checks it before requesting
    /// a new destination.
    /// </summary>
    private bool searchingTiles;
    /// <summary>
    /// While true, Update sends a zero body vector; UseFlight sets it so the wing press happens
    /// without steering.
    /// </summary>
    private bool holdStill;
    /// <summary>
    /// While true, Update leaves the SteadyBeetCon inputs untouched so a Followthrough coroutine
    /// can write them directly.
    /// </summary>
    private bool freezeInputUpdate;
    /// <summary>
    /// Result of the last CheckStationary run; only logged there.
    /// </summary>
    private bool hasntMoved;
    private Tile tileLastCheck;

    //Attack logic
    private bool attacking;
    /// <summary>
    /// Set by RayTesting when the target is in clear sight and closer than meleeRangeCheck; in
    /// direct mode it selects MeleeMode over RayMovement.
    /// </summary>
    private bool meleeRange;
    /// <summary>
    /// Armed when MeleeMode picks a style. The first time the target leaves melee range, RayTesting
    /// spends it on a one-in-three chance to reset meleeMethod.
    /// </summary>
    private bool meleeSwitchChance;
    /// <summary>
    /// Current melee style, one of the MMETHOD values below. MMETHOD_NONE makes MeleeMode choose a
    /// new one.
    /// </summary>
    private int meleeMethod;
    private const int MMETHOD_NONE = 0;
    private const int MMETHOD_FLURRY = 1;
    private const int MMETHOD_STRONG = 2;
    private const int MMETHOD_EXPERT = 3;
    private const int MMETHOD_AIR = 4;
    private const int MMETHOD_RAND = 5;
    /// <summary>
    /// Shared lock for UseFlight and UseRocket, so neither starts while the other's routine holds
    /// the wing.
    /// </summary>
    private bool usingFlight;
    private bool searchingBeetles;
    /// <summary>
    /// True while SensorReacting runs; Update then skips every decision branch but still applies
    /// and sends the body vector.
    /// </summary>
    private bool reactionOverride;


    //Movement Logic
    private TileCalc[,] mentalMap;
    /// <summary>
    /// True for three seconds after UpdateCurrentPath runs; within that window further path
    /// requests are ignored.
    /// </summary>
    private bool tileGenCooling;
    /// <summary>
    /// Tiles already visited by the current flood search, so CheckFrontier judges each tile once
    /// per search.
    /// </summary>
    private HashSet<TileCalc> checkedTiles;
    private List<TileCalc> approvedTiles;
    /// <summary>
    /// Work list of the flood search. It grows while GaugeDistance iterates over it by index, and
    /// it is cleared at the end.
    /// </summary>
    private List<TileCalc> frontierTiles;
    /// <summary>
    /// Copied into myBeetScript.wingHeld by Update unless inputs are frozen.
    /// </summary>
    private bool wingDown;
    /// <summary>
    /// True selects path following, false selects direct steering. RayTesting and ThreatDetection
    /// switch it every few tenths of a second.
    /// </summary>
    private bool travelAlongPath = true;

    /// <summary>
    /// Movement vector built by the steering methods and sent to SteadyBeetCon by Update after
    /// compensation and normalising.
    /// </summary>
    private Vector2 beetBodyCon;
    public Vector2 windCompensation;
    public Vector2 idleCompensation;
    /// <summary>
    /// Per-axis sign toward the head of currentPath. An axis is zeroed once the bot is within
    /// checkpointLocOffset on it, and (0,0) means the head tile was reached.
    /// </summary>
    private Vector2 nextTileCheckpoint;
    private List<TileCalc> currentPath;
    /// <summary>
    /// While false, FaceTarg and BoundAvoid skip turning and Update feeds theOrienter as horizontal
    /// input, keeping the beetle pushing the way it faces.
    /// </summary>
    private bool turnOK = true;
    /// <summary>
    /// Arrival tolerance for path tiles: 0.75 normally, 1.5 when the next tile holds clumps.
    /// </summary>
    private float checkpointLocOffset = 0.75f;
    /// <summary>
    /// When true, any button press from the matching Rewired player in a party match hands control
    /// back through SwitchFromBot.
    /// </summary>
    public bool replaceable = true;

    /// <summary>
    /// In the shown code only TACTIC_ATTACK (Awake) and TACTIC_BERSERK (GaugeDistance) are
    /// assigned. Update's direct-steering branch acts only under TACTIC_ATTACK.
    /// </summary>
    private int currentTactic;
    private int groundLayerCheck = 1 << SkullptorScript.LAYER_GROUND; //only 14
    private int wallLayerCheck = 1 << SkullptorScript.LAYER_WALL; //only 19
    private int enviroLayerCheck = 1 << SkullptorScript.LAYER_HAZARD; //only 17
    private int nonsolidHazardCheck = 1 << SkullptorScript.LAYER_NONSOLID_HAZARD; //18, wisps AND blockades 
    private int arenaBoundsCheck = 1 << SkullptorScript.LAYER_ARENABOUNDS;
    /// <summary>
    /// Solid layers used for line-of-sight and pathing probes; built in Awake from ground, wall,
    /// hazard and misc terrain.
    /// </summary>
    private int pathingBlockLayermask;
    /// <summary>
    /// Layers treated as danger by DangerCheck and ThreatDetection; built in Awake.
    /// </summary>
    private int hazardLayermask;
    private const int TACTIC_NONE = 0;
    private const int TACTIC_ATTACK = 1;
    private const int TACTIC_DEFEND = 2;
    private const int TACTIC_CREEP = 3;
    private const int TACTIC_BERSERK = 4;
    /// <summary>
    /// Distance under which the target counts as in melee range: 2 normally, raised to 10 by
    /// CheckStatus while the earth powerup is held.
    /// </summary>
    private float meleeRangeCheck = 2f;

    /// <summary>
    /// Seconds ClearingBlockageCooler waits before another blockage-clearing attempt may be rolled.
    /// </summary>
    private float attemptInterval = 3f;
    /// <summary>
    /// Each attack routine keeps attacking true for a random extra span in this range after
    /// releasing its inputs, so a new attack cannot start at once.
    /// </summary>
    private float attackUnsetDelayLow = 0.1f;
    private float attackUnsetDelayHigh = 0.25f;

    /// <summary>
    /// Marks that CheckStatus has already reacted to the current powerup or status, so its routine
    /// or range change is started only once.
    /// </summary>
    private bool statusMode;

    //Personality Management
    public int personality;
    /// <summary>
    /// PERSON_BOT picks weighted random melee styles; PERSON_LADYBUG always settles on
    /// MMETHOD_STRONG.
    /// </summary>
    public const int PERSON_BOT = 0;
    public const int PERSON_LADYBUG = 1;

    /// <summary>
    /// True for half a second after Reflex sees another beetle overhead. RayMovement then drives
    /// straight the way the beetle faces, and Reflex starts no new dodge.
    /// </summary>
    private bool dodgeMoveForward;

    //blockade logic
    private bool horizontalObstruction;
    /// <summary>
    /// Set by the vertical direction modules on a failed move. MoveAlongPath then picks a random
    /// horizontal input to slide around the blockage.
    /// </summary>
    private bool verticalObstruction;
    /// <summary>
    /// Cooldown flag from ClearingBlockageCooler; while set, blocked direction modules skip their
    /// slam or throw roll.
    /// </summary>
    private bool clearingBlockageDecision;

    //Sensor Interaction
    public const int SCOMAND_SLAM = 1;
    /// <summary>
    /// SensorCommand acts only on SCOMAND_RUSH and SCOMAND_STOP; other values pass through it
    /// without effect.
    /// </summary>
    public const int SCOMAND_THROW = 2;
    public const int SCOMAND_BRACE = 3;
    public const int SCOMAND_RUSH = 4;
    public const int SCOMAND_ROCKET = 5;
    public const int SCOMAND_PLUNGE = 6;
    public const int SCOMAND_EVADE = 7;
    public const int SCOMAND_STOP = 8;

    /// <summary>
    /// Set by the acid and blaster routines. While true, Update makes no steering decisions and the
    /// routine writes beetBodyCon itself.
    /// </summary>
    private bool maneuvering;

    // Use this for initialization.
    //[Server Only]
    void Awake()
    {
        // Subclasses can run their setup here, before the sensor, masks and coroutines exist.
        AwakeTasks();

        if (SkullptorScript.theSkullptor.matchType != SkullptorScript.MATCHTYPE_PARTY) {
            // Outside party matches no human can take over, so the player input component is
            // removed.
            Destroy(GetComponent<PlayerInputScript>());
        }
        GameObject theSensor;
        theSensor = Instantiate(SkullptorScript.theSkullptor.beetBotSensor, transform.position, Quaternion.identity);
        theSensor.transform.parent = transform;
        mySensor = theSensor.GetComponent<BeetBotSensorScript>();
        mySensor.myBotScript = this;
        // The masks are built before any coroutine or timer starts, because RayTesting and
        // ThreatDetection use them on their first run.
        pathingBlockLayermask = groundLayerCheck | wallLayerCheck | enviroLayerCheck | (1 << SkullptorScript.LAYER_MISC_TERRAIN);
        hazardLayermask = enviroLayerCheck | nonsolidHazardCheck | arenaBoundsCheck | (1<<SkullptorScript.LAYER_FEELER_TROUBLE);
        currentTactic = TACTIC_ATTACK;

        theSkullptor = SkullptorScript.theSkullptor;
        myBeetScript = GetComponent<SteadyBeetCon>();
        myLocator = GetComponent<MapLocatonUpdaterScript>();
        myBeetScript.beetBot = true;

        // The mental map arrives asynchronously; Update does no path work until GenerateMentalMap
        // assigns it.
        StartCoroutine(GenerateMentalMap());


        approvedTiles = new List<TileCalc>();
        checkedTiles = new HashSet<TileCalc>();
        frontierTiles = new List<TileCalc>();
        currentPath = new List<TileCalc>();
        // Started by name so it can restart itself the same way at the end of each run.
        StartCoroutine("ReFigureRoute");
        StartCoroutine(Reflex());
        StartCoroutine(DecideHado());

        // Line-of-sight tests every 0.1 s, threat scans every 0.5 s after a 1 s delay, and
        // stationary checks every 5 s after 4 s.
        InvokeRepeating("RayTesting", .1f, 0.1f);
        InvokeRepeating("ThreatDetection", 1f, 0.5f);
        InvokeRepeating("CheckStationary", 4f, 5f);

    }

    public virtual void AwakeTasks()
    {

    }

    /// <summary>
    /// Runs every 10 to 20 s. With a target it rebuilds the path toward the target's tile, and
    /// otherwise it picks a target. UpdateCurrentPath's three-second cooldown can still drop the
    /// rebuild.
    /// </summary>
    IEnumerator ReFigureRoute()
    {//under ideal conditions, a new Figure is done ~10 seconds
        yield return new WaitForSeconds(Random.Range(10f, 20f));
        if (primaryTarget != null) {
            UpdateCurrentPath(FindDesiredLocation());
        } else {
            FindPrimaryTarget();
        }
        StartCoroutine("ReFigureRoute");
    }

    /// <summary>
    /// Polls once per frame until both the locator and its map exist, then takes the map's template
    /// as this bot's grid of TileCalc nodes.
    /// </summary>
    IEnumerator GenerateMentalMap()
    {
        while (myLocator == null) {
            yield return null;
        }
        while (myLocator.theMap == null) {
            yield return null;
        }
        mentalMap = myLocator.theMap.mentalMapTemplate;
    }
    //[Server Only]
    void OverrideCheck()
    {
        // Rewired players are zero-based while playerNumber starts at 1, hence the minus one.
        if (ReInput.players.GetPlayer(myBeetScript.playerNumber - 1).GetAnyButtonDown() && SkullptorScript.theSkullptor.matchType == SkullptorScript.MATCHTYPE_PARTY) {
            myBeetScript.SwitchFromBot();
        }
    }
    //[Server Only]
    // Update is called once per frame
    void Update()
    {
        // Status is checked first so a maneuver routine can set maneuvering before this frame's
        // decisions are skipped.
        CheckStatus();

        if (replaceable) {
            OverrideCheck();
        }
        if (theSkullptor.levelStarted) {
            // Decision stage: sensor reactions and maneuvers suppress it, path mode waits for the
            // mental map, and direct mode only acts under TACTIC_ATTACK.
            if (!reactionOverride && !maneuvering) {
                if (travelAlongPath) {
                    if (mentalMap != null && mentalMap.Length > 0) {
                        if (primaryTarget == null) {
                            if (!searchingBeetles) {
                                FindPrimaryTarget();
                            }
                        } else
                        {
                            if (desiredLocation == null) {
                                if (!searchingTiles) {
                                    UpdateCurrentPath(FindDesiredLocation());
                                }
                            } else {
                                MoveAlongPath();
                            }
                        }
                    }
                } else
                {
                    if (currentTactic == TACTIC_ATTACK) {
                        if (meleeRange) {
                            MeleeMode();
                        } else {
                            RayMovement();
                        }
                    }
                }

            }
            // Compensation stage. For example, a body vector of (1,0) plus wind (0,0.5) and no
            // idle gives (1,0.5), which normalises to about (0.894,0.447). Idle compensation
            // counts a quarter in direct mode, and a zero sum stays zero after Normalize.
            if (holdStill) {
                beetBodyCon = Vector2.zero;
            } else {
                beetBodyCon = beetBodyCon + windCompensation;
                if (travelAlongPath) {
                    beetBodyCon = beetBodyCon + idleCompensation;
                } else
                {
                    beetBodyCon = beetBodyCon + idleCompensation * 0.25f;
                }
                beetBodyCon.Normalize();
            }

            // Output stage. It is skipped while a Followthrough routine owns the inputs, so the
            // routine's values are not replaced every frame.
            if (!freezeInputUpdate) {
                if (!travelAlongPath && primaryTarget == null) {
                    Debug.Log("Scatter");
                    // In direct mode without a target, a random tile is picked each frame this
                    // runs, so the destination keeps changing.
                    FindDesiredLocation();
                }
                if (!turnOK) {
                    myBeetScript.bodyHorzInput = myBeetScript.theOrienter;
                } else {
                    myBeetScript.bodyHorzInput = beetBodyCon.x;
                }
                myBeetScript.bodyVertInput = beetBodyCon.y;
                myBeetScript.wingHeld = wingDown;
            }                
        }
    }
    //[Server Only]
    void CheckStatus()
    {
        // Powerups take priority over statuses. Stop power starts the blaster routine once, earth
        // power widens melee range to 10 once, and any other powerup clears statusMode.
        if (myBeetScript.currentPup != (int)SteadyBeetCon.POWERUP_NAMES.noPowerup) {
            if (myBeetScript.currentPup == (int)SteadyBeetCon.POWERUP_NAMES.stopPower) {
                if (!statusMode) {
                    statusMode = true;
                    StartCoroutine(ManeuverBlasterMode());
                }
            } else if (myBeetScript.currentPup == (int)SteadyBeetCon.POWERUP_NAMES.earthPower) {
                if (!statusMode) {
                    statusMode = true;
                    meleeRangeCheck = 10f;
                }
            } else
            {
                statusMode = false;
            }
        } else
        {
            bool clearCheck = false;
            // The first active status ends the scan. Acid alone starts the cure routine. The reset
            // below runs after the scan, only when no status is active.
            for (int i = 0; i < myBeetScript.statusActive.Length; i++) {
                if (myBeetScript.statusActive[i]) {
                    clearCheck = true;
                    if (!statusMode) {
                        statusMode = true;
                        if (i == (int)SteadyBeetCon.STATUSSES.acid) {
                            StartCoroutine(ManeuverAcidCure());
                            break;
                        }
                    }
                    break;
                }
            }
            // The melee range returns to 2 only through this path, once the bot holds no powerup
            // and has no active status.
            if (statusMode && !clearCheck) {
                statusMode = false;
                meleeRangeCheck = 2f;
            }
        }
    }
    //[Server Only]
    IEnumerator Reflex()
    {
        // Re-runs every 0.01 to 0.1 s by starting a new copy of itself. Each run casts 4 units
        // straight up against the bug layer and dodges forward if any other beetle is there.
        yield return new WaitForSeconds(Random.Range(0.01f, 0.1f));
        RaycastHit2D[] aboveHits = Physics2D.LinecastAll(transform.position, transform.position + new Vector3(0f, 4f, 0f), 1 << SkullptorScript.LAYER_BUG);
        List<SteadyBeetCon> pickedUp = new List<SteadyBeetCon>();
        if (!attacking && !dodgeMoveForward) {
            for (int i = 0; i < aboveHits.Length; i++) {
                SteadyBeetCon temp = aboveHits[i].collider.transform.root.GetComponent<SteadyBeetCon>();
                if (temp != null && !pickedUp.Contains(temp) && (temp != myBeetScript)) {
                    StartCoroutine(DodgeMoveForward());
                }
            }
        }
        StartCoroutine(Reflex());
    }
    //[Server Only]
    IEnumerator DodgeMoveForward()
    {
        // Keeps the forward dodge active for half a second; Reflex does not start a new one while
        // it is set.
        dodgeMoveForward = true;
        yield return new WaitForSeconds(0.5f); 
        dodgeMoveForward = false;
    }
    //[Server Only]
    void MeleeMode()
    {
        // Zeroing first keeps the bot in place while it fights; only the chosen attack routines
        // move it.
        beetBodyCon = Vector2.zero;
        if (personality == PERSON_BOT) {
            if (meleeMethod == MMETHOD_NONE) {
                // Builds a weighted bag of styles. The int ranges exclude their maximum, so the
                // counts are flurry 0-2, strong 1-3, expert 1-2 (plus 1-2 when currentDamage is
                // above 1.5), air 0-2 (plus 0-1 when flying) and rand 0-2. The bag is never empty
                // because strong and expert each add at least one entry. For example, counts
                // 1,2,1,0,2 give strong a 2 in 6 chance.
                List<int> possibleActions = new List<int>();
                int moveCounter = Random.Range(0, 3);
                while (moveCounter > 0) {
                    possibleActions.Add(MMETHOD_FLURRY);
                    moveCounter -= 1;
                }
                moveCounter = Random.Range(1, 4);
                while (moveCounter > 0) {
                    possibleActions.Add(MMETHOD_STRONG);
                    moveCounter -= 1;
                }
                moveCounter = Random.Range(1, 3);

                if (myBeetScript.currentDamage > 1.5f) {
                    moveCounter += Random.Range(1, 3);
                }

                while (moveCounter > 0) {
                    possibleActions.Add(MMETHOD_EXPERT);
                    moveCounter -= 1;
                }
                moveCounter = Random.Range(0, 3);
                if (myBeetScript.isFlying) {
                    moveCounter += Random.Range(0, 2);
                }
                while (moveCounter > 0) {
                    possibleActions.Add(MMETHOD_AIR);
                    moveCounter -= 1;
                }
                moveCounter = Random.Range(0, 3);
                while (moveCounter > 0) {
                    possibleActions.Add(MMETHOD_RAND);
                    moveCounter -= 1;
                }
                meleeMethod = possibleActions[Random.Range(0, possibleActions.Count)];
                meleeSwitchChance = true;
            }
        } else if (personality == PERSON_LADYBUG) {
            if (meleeMethod == MMETHOD_NONE) {
                meleeMethod = MMETHOD_STRONG;
            }
        }
        FaceTarg();
        // Only one attack runs at a time; each Use method sets attacking, and its routine clears
        // it after the linger delay.
        if (!attacking) {
            int rndAct = 0;
            if (meleeMethod == MMETHOD_FLURRY) {
                rndAct = Random.Range(0, 3);
                if (rndAct == 0) {
                    UseSlam(0);
                    return;
                } else if (rndAct == 1) {
                    UseThrow(0);
                    return;
                } else if (rndAct == 2) {
                    rndAct = Random.Range(0, 2);
                    if (rndAct < 1) {
                        UseFlip(true);
                        return;
                    } else
                    {
                        UseFlip(false);
                        return;
                    }
                }
            } else if (meleeMethod == MMETHOD_STRONG) {
                // Values 0-10: 0-3 slam (4 in 11), 4-7 throw (4 in 11), 8-10 rush for 0.4 to 0.75
                // s (3 in 11).
                rndAct = Random.Range(0, 11);
                if (rndAct < 4) {
                    UseSlam(1);
                    return;
                } else if (rndAct >= 4 && rndAct < 8)
                {
                    UseThrow(1);
                    return;
                } else 
                {
                    UseRush(Random.Range(0.4f, 0.75f));
                    return;
                }
            } else if (meleeMethod == MMETHOD_EXPERT) {
                rndAct = Random.Range(0, 2);
                if (rndAct == 0) {
                    UseSlam(2);
                    return;
                } else if (rndAct == 1)
                {
                    UseThrow(2);
                    return;
                }
            } else if (meleeMethod == MMETHOD_AIR) {
                // Air style when flying with a target. A target below within 0.25 horizontally
                // gets a plunge. A target below but off to the side gets a one-in-three ultra
                // comet, else a slam at strength 3. A target level or above gets a one-in-three
                // hook, else a throw. When not flying it is rush or rocket at even odds.
                if (myBeetScript.isFlying && primaryTarget != null) {
                    if (primaryTarget.transform.position.y < transform.position.y) {
                        if (primaryTarget.transform.position.x < transform.position.x + .25 && primaryTarget.transform.position.x > transform.position.x - .25) {
                            UsePlunge(0.5f);
                            return;
                        } else
                        {
                            rndAct = Random.Range(0, 3);
                            if (rndAct == 0) {
                                if (primaryTarget.transform.position.y < transform.position.y) {
                                    UseComet(true);
                                    return;
                                } else {
                                    UseComet(false);
                                    return;
                                }
                            } else
                            {
                                UseSlam(3);
                                return;
                            }
                        }
                    } else
                    {
                        rndAct = Random.Range(0, 3);
                        if (rndAct == 0) {
                            // Only one in three of these hooks is the ultra variant.
                            rndAct = Random.Range(0, 3);
                            if (rndAct == 0) {
                                UseHook(true);
                                return;
                            } else
                            {
                                UseHook(false);
                                return;
                            }
                        } else
                        {
                            UseThrow(3);
                            return;
                        }
                    }
                } else
                {
                    rndAct = Random.Range(0, 2);
                    if (rndAct == 0) {
                        UseRush(0.5f);
                        return;
                    } else
                    {
                        UseRocket(0.5f);
                        return;
                    }

                }
            } else if (meleeMethod == MMETHOD_RAND) {
                // Values 0-10 each pick one move. The hado branches are subject to UseHado's
                // grounded check, and values 9 and 10 match no branch, so nothing is started this
                // frame.
                rndAct = Random.Range(0, 11);
                if (rndAct == 0) {
                    UseSlam(Random.Range(0, 3));
                    return;
                } else if (rndAct == 1) {
                    UseThrow(Random.Range(0, 3));
                    return;
                } else if (rndAct == 2) {
                    if (Random.Range(0, 2) < 1) {
                        UseComet(false);
                        return;
                    } else
                    {
                        UseComet(true);
                        return;
                    }
                } else if (rndAct == 3) {
                    if (Random.Range(0, 2) < 1) {
                        UseHook(false);
                        return;
                    } else
                    {
                        UseHook(true);
                        return;
                    }
                } else if (rndAct == 4) {
                    int newRnd = Random.Range(0, 2);
                    if (newRnd < 1) {
                        UseFlip(false);
                        return;
                    } else
                    {
                        UseFlip(true);
                        return;
                    }
                } else if (rndAct == 5) {
                    UseBrace();
                    return;
                } else if (rndAct == 6) {
                    int newRnd = Random.Range(0, 2);
                    if (newRnd < 1) {
                        UseHadoForward(1);
                        return;
                    } else
                    {
                        UseHadoForward(2);
                        return;
                    }
                } else if (rndAct == 7) {
                    int newRnd = Random.Range(0, 2);
                    if (newRnd < 1) {
                        UseHadoUp(1);
                    } else
                    {
                        UseHadoUp(2);
                    }
                } else if (rndAct == 8) {
                    UseRush(Random.Range(0.5f, 1f));
                }
            }
        }
    }

    /// <summary>
    /// Turns only when the target is on the opposite side of the facing sign in theOrienter.
    /// Turnaround adds a short delay and a turn lockout.
    /// </summary>
    void FaceTarg()
    {
        if (primaryTarget != null) {
            if (turnOK) {
                if (primaryTarget.transform.position.x < transform.position.x && myBeetScript.theOrienter > 0) {
                    Turnaround();
                } else if (primaryTarget.transform.position.x > transform.position.x && myBeetScript.theOrienter < 0) {
                    Turnaround();
                }
            }
        }
    }

    //[Server Only]
    bool AttackDetected()
    {
        return false;
    }

    //[Server Only]
    void ThreatDetection()
    {
        //if getting nailed by something, or walking into hazards; pull up!
        float[] distances = new float[4];
        // Finds the nearest other beetle with no pathing or hazard layer on the line to it, makes
        // it the target and switches to direct steering. Slots that are empty or this bot get a
        // huge distance so they never win the nearest match.
        bool foundBeetle = false;
        float closestDistance = 999999.9f;
        for (int i = 0; i < theSkullptor.pBrain.Length; i++) {
            if (theSkullptor.pBrain[i] != null && theSkullptor.pBrain[i] != myBeetScript) {
                if (!Physics2D.Linecast(transform.position, theSkullptor.pBrain[i].transform.position, pathingBlockLayermask | hazardLayermask)) {
                    foundBeetle = true;
                    distances[i] = Vector2.Distance(transform.position, theSkullptor.pBrain[i].transform.position);
                    if (distances[i] < closestDistance) {
                        closestDistance = distances[i];
                    }
                }
            } else
            {
                distances[i] = 999999.9f;
            }
        }
        if (foundBeetle) {
            for (int i = 0; i < distances.Length; i++) {
                if (distances[i] == closestDistance) {
                    primaryTarget = theSkullptor.pBrain[i];
                    break;
                }
            }
            travelAlongPath = false;
            currentPath.Clear();
            FindDesiredLocation();
        }
        // Checks a 2 by 2 box centred on the bot for listed hazards. A short rocket escapes only
        // if the space 0.5 to 2 units overhead has no hazard layer.
        if (DangerCheck(transform.position + new Vector3(-1f, 1f), transform.position + new Vector3(1f, -1f))) {
            if (!Physics2D.Linecast(transform.position + new Vector3(0f, .5f), transform.position + new Vector3(0f, 2f), hazardLayermask)) {
                UseRocket(0.1f);
            }
        }
    }
    //[Server Only]
    void CheckStationary()
    {
        // Compares the locator's current tile with tileLastCheck and only logs the outcome.
        if (myLocator.currentTile == tileLastCheck) {
            hasntMoved = true;
        } else
        {
            hasntMoved = false;
        }
        if (hasntMoved) {
            Debug.Log("Hasn't moved. What to do?");
        }
    }
    //[Server Only]
    void RayTesting()
    {
        // Aims at the target beetle if there is one, else at the destination tile. A clear line on
        // the pathing mask switches to direct steering and drops the path; a blocked line returns
        // to path following.
        if (desiredLocation != null) {
            Vector2 targLoc = desiredLocation.tilePosition;
            if (primaryTarget != null) {
                targLoc = primaryTarget.transform.position;
            }
            if (!Physics2D.Linecast(transform.position, targLoc, pathingBlockLayermask)) {
                travelAlongPath = false;
                currentPath.Clear();
                //The ray tells me to just move to my destination, so I'm going to figure that's the right destination.
                if (primaryTarget != null) {
                    if (Vector2.Distance(transform.position, primaryTarget.transform.position) < meleeRangeCheck) {
                        meleeRange = true;
                    } else {
                        meleeRange = false;
                        if (meleeSwitchChance) {
                            meleeSwitchChance = false;
                            if (Random.Range(0, 3) == 0) {
                                meleeMethod = MMETHOD_NONE;
                            }
                        }
                    }
                } else
                {
                    meleeRange = false;
                }
            } else {
                travelAlongPath = true;
            }
        }
    }
    //[Server Only]
    void RayMovement()
    {
        // Re-picks the destination within 2 units of it, takes flight when it is more than 1 unit
        // above, and tests landing while flying. Steering priority: the dodge forward, then
        // straight at the target, then straight at the tile.
        if (desiredLocation != null) {
            if (Vector2.Distance(transform.position, desiredLocation.tilePosition) < 2f) {
                FindDesiredLocation();
            }
            if (!myBeetScript.isFlying) {
                if (desiredLocation.tilePosition.y > transform.position.y + 1f) {
                    UseFlight();
                }
            } else {
                SwitchToWalkTest();
            }

            if (dodgeMoveForward) {
                beetBodyCon = new Vector2(myBeetScript.theOrienter, 0f);
            } else if (primaryTarget != null) {
                beetBodyCon = (Vector2)primaryTarget.transform.position - (Vector2)transform.position;
                beetBodyCon.Normalize();
            } else
            {
                beetBodyCon = (desiredLocation.tilePosition - (Vector2)transform.position).normalized;
            }
        }
    }

    /// <summary>
    /// The cooldown starts even when dest is null, so a null request still blocks real ones for
    /// three seconds.
    /// </summary>
    void UpdateCurrentPath(Tile dest)
    {
        if (!tileGenCooling) {
            StartCoroutine(TileGenCooler());
            if (dest != null) {
                GaugeDistance();
            }
        }
    }

    /// <summary>
    /// Limits path rebuilding to one per three seconds.
    /// </summary>
    IEnumerator TileGenCooler()
    {//double tile gen check
        tileGenCooling = true;
        yield return new WaitForSeconds(3f);
        tileGenCooling = false;
    }

    /// <summary>
    /// Lands only when attacking a grounded target in melee range. There must also be ground within
    /// 1.5 units below and a clear line to the target. The first hit below has to be on the ground
    /// layer itself, not another pathing layer.
    /// </summary>
    void SwitchToWalkTest()
    {
        if (currentTactic == TACTIC_ATTACK) {
            if (primaryTarget != null && !primaryTarget.isFlying) {
                if (meleeRange) {
                    RaycastHit2D layCheck = Physics2D.Raycast(transform.position, Vector2.down, 1.5f, pathingBlockLayermask);
                    RaycastHit2D lineCheck = Physics2D.Linecast(transform.position, primaryTarget.transform.position, pathingBlockLayermask);
                    if (layCheck && !lineCheck) {
                        if (layCheck.collider.gameObject.layer == SkullptorScript.LAYER_GROUND) {
                            StopFlight();
                        }
                    }
                }
            }
        }
    }
    //[Server Only]
    void CalcNextCheckpoint()
    {
        // Sets a -1, 0 or 1 sign per axis toward the path's head tile, with a 0.5 dead zone. For
        // example, a tile at x 3 with the bot at x 1 gives 1, and a tile 0.3 above gives 0. An
        // empty path yields (0,0).
        float tempX = 0f;
        float tempY = 0f;
        if (currentPath.Count > 0) {
            if (currentPath[0].realTile.tilePosition.x < transform.position.x - 0.5f) {
                tempX = -1f;
            } else if (currentPath[0].realTile.tilePosition.x > transform.position.x + 0.5f) {
                tempX = 1f;
            }
            if (currentPath[0].realTile.tilePosition.y < transform.position.y - 0.5f) {
                tempY = -1f;
            } else if (currentPath[0].realTile.tilePosition.y > transform.position.y + 0.5f) {
                tempY = 1f;
            }
            if (currentPath[0].realTile.clumpsHere.Count > 0) {
                checkpointLocOffset = 1.5f;
            } else {
                checkpointLocOffset = 0.75f;
            }
        }
        nextTileCheckpoint = new Vector2(tempX, tempY);
    }
    //[Server Only]
    void MoveAlongPath()
    {
        // tempX and tempY stay 0 unless a direction module approves a move, so a blocked axis
        // produces no input on that axis.
        float tempX = 0f;
        float tempY = 0f;
        //okay, "nextTileCheckpoint" being cleared out doesn't matter because after the check, it doesn't get used again, this frame.
        //so I can put this pathcount check at the top
        //also I don't want tempX and tempY to reset if there's an issue
        horizontalObstruction = false;
        // The obstruction flags are recomputed each frame by the direction modules called below.
        verticalObstruction = false;
        if (!attacking) {
            bool rangedThrow = false;
            // Short probe from half a unit ahead back to the body on the hazard layer. Fruit or a
            // car there is thrown at strength 1.
            RaycastHit2D[] frontHits = Physics2D.LinecastAll(transform.position + new Vector3(0.5f * myBeetScript.theOrienter, 0f, 0f), transform.position, (1 << SkullptorScript.LAYER_HAZARD));
            foreach (RaycastHit2D ray in frontHits) {
                if (ray.transform.gameObject.GetComponent<FruitScript>() || ray.transform.gameObject.GetComponent<CarScript>()) {
                    rangedThrow = true;
                    break;
                }
            }
            if (rangedThrow) {
                UseThrow(1);
            }
        }

        if (currentPath.Count > 0) {
            // nextTileCheckpoint starts at zero, so the first call drops the path's first entry.
            // That entry is the start tile, because CheckFrontier records the tiles leading up to
            // each tile, not the tile itself. For example, a path [start, A, B] becomes [A, B]
            // with a checkpoint toward A.
            if (nextTileCheckpoint == Vector2.zero) {//just arrived at a new loc, apparently
                currentPath.RemoveAt(0);
                CalcNextCheckpoint();
                if (currentPath.Count < 1) { //if checkpoint is reached and the path is over, create a new path.
                    UpdateCurrentPath(FindDesiredLocation());
                }
            }
            if (currentPath.Count > 0) { //this second check is because the path count may change up there, if there's nowhere to go.  so it'll skip this
                // Four short cross-probes half a unit out on each side: above, below, left and
                // right. Each direction module treats a hit as blocked.
                RaycastHit2D layCheckU = Physics2D.Linecast(transform.position + new Vector3(-0.25f, 0.5f), transform.position + new Vector3(0.25f, 0.5f), pathingBlockLayermask);
                RaycastHit2D layCheckD = Physics2D.Linecast(transform.position + new Vector3(-0.25f, -0.5f), transform.position + new Vector3(0.25f, -0.5f), pathingBlockLayermask);
                RaycastHit2D layCheckLeft = Physics2D.Linecast(transform.position + new Vector3(-0.5f, -0.25f), transform.position + new Vector3(-0.5f, 0.25f), pathingBlockLayermask);
                RaycastHit2D layCheckRight = Physics2D.Linecast(transform.position + new Vector3(0.5f, -0.25f), transform.position + new Vector3(0.5f, 0.25f), pathingBlockLayermask);

                //do the x
                if (currentPath[0].realTile.tilePosition.x - checkpointLocOffset < transform.position.x
                    && currentPath[0].realTile.tilePosition.x + checkpointLocOffset > transform.position.x) {
                    tempX = 0f;
                    nextTileCheckpoint = new Vector2(0f, nextTileCheckpoint.y);
                } else if (currentPath[0].realTile.tilePosition.x < transform.position.x) {
                    if (LeftwardModule(layCheckLeft)) {
                        tempX = -1f;
                    }
                } else if (currentPath[0].realTile.tilePosition.x > transform.position.x) {
                    if (RightwardModule(layCheckRight)) {
                        tempX = 1f;
                    }
                }

                //do the y
                if (currentPath[0].realTile.tilePosition.y - checkpointLocOffset < transform.position.y
                    && currentPath[0].realTile.tilePosition.y + checkpointLocOffset > transform.position.y) {
                    tempY = 0f;
                    if (myBeetScript.isFlying) {
                        SwitchToWalkTest();
                    }
                    nextTileCheckpoint = new Vector2(nextTileCheckpoint.x, 0f);
                } else if (currentPath[0].realTile.tilePosition.y < transform.position.y) {
                    if (DownwardModule(layCheckD)) {
                        tempY = -1f;
                    }
                } else if (currentPath[0].realTile.tilePosition.y > transform.position.y) {
                    if (UpwardModule(layCheckU)) {
                        tempY = 1f;
                    }
                }

                // A horizontal block is answered by trying to go up, else by throwing at strength
                // 1 or 2. A vertical block is answered with a random horizontal push from -1 to 1.
                if (horizontalObstruction) {
                    if (UpwardModule(layCheckU)) {
                        tempY = 1f;
                    } else
                    {
                        if (!attacking) {
                            UseThrow(Random.Range(1, 3));
                        }
                    }
                } else if (verticalObstruction) {
                    tempX = Random.Range(-1f, 1f);
                }
            } else
            {//if somehow there's no path, try not moving at all until a new path is generated
                // These writes go straight to the beetle; beetBodyCon is still set to zero below.
                myBeetScript.bodyHorzInput = 0f;
                myBeetScript.bodyVertInput = 0f;
            }
        } else
        {
            UpdateCurrentPath(FindDesiredLocation());
        }
        beetBodyCon = new Vector2(tempX,tempY);
    }

    /// <summary>
    /// Holds clearingBlockageDecision for attemptInterval seconds (3 by default).
    /// </summary>
    IEnumerator ClearingBlockageCooler()
    {
        clearingBlockageDecision = true;
        yield return new WaitForSeconds(attemptInterval);
        clearingBlockageDecision = false;
    }

    //[Server Only]
    bool RightwardModule(bool rightSearch)
    {
        // Passes when the right probe is clear and the tile at indexX + 1 holds no hazard. A
        // failure flags a horizontal obstruction even while the cooldown blocks a new clearing
        // attempt.
        bool passCheck = false;
        if (!rightSearch && myLocator.theMap.tileMap[myLocator.currentTile.indexX + 1, myLocator.currentTile.indexY].hazardHere.Count < 1) {
            passCheck = true;
        } else
        {
            horizontalObstruction = true;
            if (!clearingBlockageDecision) {
                StartCoroutine(ClearingBlockageCooler());
                // A blocked move starts a cooldown of attemptInterval seconds. Within that
                // window, half the time the bot tries a slam or throw to clear the block.
                if (Random.Range(0, 2) > 0) {
                    if (Random.Range(0, 2) > 0) {
                        UseSlam(Random.Range(1, 3));
                    } else {
                        UseThrow(Random.Range(1, 3));
                    }
                }
            }
        }
        return passCheck;
    }

    //[Server Only]
    bool LeftwardModule(bool leftSearch)
    {
        // Mirror of RightwardModule for the tile at indexX - 1, with the same half-chance slam or
        // throw when the cooldown allows.
        bool passCheck = false;
        if (!leftSearch && myLocator.theMap.tileMap[myLocator.currentTile.indexX - 1, myLocator.currentTile.indexY].hazardHere.Count < 1) {
            passCheck = true;
        } else
        {
            horizontalObstruction = true;
            if (!clearingBlockageDecision) {
                StartCoroutine(ClearingBlockageCooler());
                if (Random.Range(0, 2) > 0) {
                    if (Random.Range(0, 2) > 0) {
                        UseSlam(Random.Range(1, 3));
                    } else
                    {
                        UseThrow(Random.Range(1, 3));
                    }
                }
            }
        }
        return passCheck;
    }


    //[Server Only]
    bool UpwardModule(bool upSearch)
    {
        // Treats indexY - 1 as the row above. A pass also starts flight if the beetle is grounded.
        // A failure outside the cooldown gives a half chance of flagging a vertical obstruction
        // and throwing.
        bool passCheck = false;
        if (!upSearch && myLocator.theMap.tileMap[myLocator.currentTile.indexX, myLocator.currentTile.indexY - 1].hazardHere.Count < 1) {
            if (!myBeetScript.isFlying) {
                myBeetScript.WingTrigger();
            }
            passCheck = true;
        } else if (!clearingBlockageDecision)
        {
            StartCoroutine(ClearingBlockageCooler());
            if (Random.Range(0, 2) > 0) {
                verticalObstruction = true;
                UseThrow(Random.Range(1, 3));
            }
        }
        return passCheck;
    }

    //[Server Only]
    bool DownwardModule(bool downSearch)
    {
        // Passes only if the path tile's indexY is below the current tile's indexY, the beetle is
        // flying, the probe is clear and the tile at indexY + 1 holds no hazard. A failure outside
        // the cooldown gives a half chance to flag and slam.
        bool passCheck = false;
        if (currentPath[0].realTile.indexY < myLocator.currentTile.indexY && myBeetScript.isFlying && !downSearch && myLocator.theMap.tileMap[myLocator.currentTile.indexX, myLocator.currentTile.indexY + 1].hazardHere.Count < 1) {
            passCheck = true;
        } else if (!clearingBlockageDecision)
        {
            StartCoroutine(ClearingBlockageCooler());
            if (Random.Range(0, 2) > 0) {
                verticalObstruction = true;
                UseSlam(Random.Range(1, 3));
            }
        }
        return passCheck;
    }

    //[Server Only]
    void StartMoving()
    {
        // Re-enables path following.
        travelAlongPath = true;
    }

    //[Server Only]
    void StopMoving()
    {
        // Leaves direct mode and zeroes the beetle's body input.
        travelAlongPath = false;
        myBeetScript.bodyHorzInput = 0f;
        myBeetScript.bodyVertInput = 0f;
    }

    //[Server Only]
    void FindPrimaryTarget()
    {
        // Each rival rolls 0-5, and the last attacker adds 10-30, so it always outranks the
        // others. Among ties, each later slot replaces the current choice on a coin flip. With
        // three ties the third wins half the time and the first two a quarter each.
        searchingBeetles = true;
        SteadyBeetCon chosenTarget = null;
        int[] targetWeights = new int[4];
        int topWeight = 0;
        for (int i = 0; i < targetWeights.Length; i++) {
            if (theSkullptor.pBrain[i] != myBeetScript && theSkullptor.pBrain[i] != null) {
                targetWeights[i] = Random.Range(0, 6);
                if (myBeetScript.lastAttacker == theSkullptor.pBrain[i]) {
                    targetWeights[i] += Random.Range(10,31);
                }
            } else
            {
                // Empty slots and this bot's own slot get a large negative value, so they can
                // never equal topWeight, which starts at 0.
                targetWeights[i] = -999999;
            }
            // topWeight starts at 0, so a live rival that rolls 0 still ties. The target is null
            // only when no rival exists.
            if (targetWeights[i] > topWeight) {
                topWeight = targetWeights[i];
            }
        }
        for (int i = 0; i < targetWeights.Length; i++) {
            if (targetWeights[i] == topWeight) {
                
                if (chosenTarget == null || Random.Range(0, 2) > 0) {
                    chosenTarget = theSkullptor.pBrain[i];
                }
            }
        }
        primaryTarget = chosenTarget;
        searchingBeetles = false;
    }
    //[Server Only]
    Tile FindDesiredLocation()
    {
        // With a target, the destination is the target's current tile. A tile whose tileType is
        // not 0 is replaced by the one at indexY + 1 unless it is on the last row. Without a
        // target, a uniformly random tile anywhere on the map is chosen.
        searchingTiles = true;
        if (primaryTarget != null) {
            desiredLocation = primaryTarget.GetComponent<MapLocatonUpdaterScript>().currentTile;
            if (desiredLocation != null) {
                if (desiredLocation.tileType != 0 && desiredLocation.indexY < myLocator.theMap.mapHeight - 1) { //if ur not grounded	
                    desiredLocation = myLocator.theMap.tileMap[desiredLocation.indexX, desiredLocation.indexY + 1]; //drop down a tile as a target then
                }
            }
        } else
        {
            //pick a random tile? fine!
            desiredLocation = myLocator.theMap.tileMap[Random.Range(0, myLocator.theMap.mapWidth), Random.Range(0, myLocator.theMap.mapHeight)];
        }
        searchingTiles = false;
        return desiredLocation;
    }

    //[Server Only]
    void GaugeDistance()
    {
        // Flood search from the bot's tile. Tiles are expanded in the order they were added, so
        // each tile keeps the first route that reached it, not necessarily the cheapest. The
        // destination's pathHere then becomes currentPath.
        approvedTiles.Clear();
        if (myLocator.currentTile != null) {
            checkedTiles.Clear();

            Tile currentLoc = myLocator.currentTile;
            TileCalc currentMentalTile = mentalMap[currentLoc.indexX, currentLoc.indexY];
            checkedTiles.Add(currentMentalTile);

            // If the bot sits in a non-walkable terrain tile, it starts from the first adjacent
            // open tile with a clear line. If there is none, the tactic switches to
            // TACTIC_BERSERK.
            if (currentMentalTile.isTerrain && !currentMentalTile.realTile.walkable) {
                bool solvedIt = true;
                foreach (TileCalc tileCal in currentMentalTile.adjacentTileCalcs) {//safeguard in case they're trapped in walls
                    if (!tileCal.isTerrain && !Physics2D.Linecast(tileCal.realTile.tilePosition, transform.position, pathingBlockLayermask)) {
                        solvedIt = false;
                        currentMentalTile = tileCal;
                        break;
                    }
                }
                if (solvedIt) {
                    currentTactic = TACTIC_BERSERK;
                }
            }

            // The start tile costs 0, so every route's cost is the sum of individualCost along it.
            currentMentalTile.RefreshTileCalc();
            currentMentalTile.totalCostToReach = 0;
            frontierTiles.Add(currentMentalTile);
            for (int i = 0; i < frontierTiles.Count; i++) {
                currentMentalTile = frontierTiles[i];
                foreach (TileCalc adjTiles in currentMentalTile.adjacentTileCalcs) {
                    CheckFrontier(currentMentalTile, adjTiles);
                    // This break only leaves the loop over the current tile's neighbours; the
                    // outer loop continues with the rest of the frontier.
                    if (adjTiles.realTile == desiredLocation) {
                        break;
                    }
                }
            }
            checkedTiles.Clear();
            frontierTiles.Clear();
            // currentPath now refers to that TileCalc's own list, so the RemoveAt calls in
            // MoveAlongPath shrink that list as well.
            currentPath = mentalMap[desiredLocation.indexX, desiredLocation.indexY].pathHere;
        }
    }

    //[Server Only]
    void CheckFrontier(TileCalc fromTile, TileCalc toTile)
    {
        // A tile is judged only on its first visit. The route cost must stay under 300, and the
        // destination itself is always accepted within that limit.
        if (!checkedTiles.Contains(toTile)) {
            toTile.RefreshTileCalc();
            toTile.totalCostToReach = toTile.individualCost + fromTile.totalCostToReach;
            bool permissibleTile = false;
            if (toTile.totalCostToReach < 300) {
                if (toTile.realTile == desiredLocation) {
                    permissibleTile = true;
                } else {
                    // Terrain counts only if walkable and not at a smaller indexY than the bot's
                    // tile... more precisely, its indexY must be at most the bot's current indexY.
                    // Open tiles need no hazards, clumps or bounds.
                    if (toTile.isTerrain) {
                        if (toTile.realTile.indexY <= myLocator.currentTile.indexY) {
                            if (toTile.realTile.walkable) {
                                permissibleTile = true;
                            }
                        }
                    } else
                    {
                        if (toTile.realTile.hazardHere.Count < 1 && toTile.realTile.clumpsHere.Count < 1 && toTile.realTile.boundsHere.Count < 1) {
                            permissibleTile = true;
                        }
                    }
                    // Any step from a walkable tile into a row with a smaller indexY is refused,
                    // whatever the checks above decided.
                    if (fromTile.realTile.walkable && fromTile.realTile.indexY > toTile.realTile.indexY) {
                        permissibleTile = false;
                    }
                }
            }
            if (permissibleTile) {
                // The new route is the parent's route plus the parent, so it ends just before this
                // tile.
                toTile.pathHere.AddRange(fromTile.pathHere);
                toTile.pathHere.Add(fromTile);
                approvedTiles.Add(toTile);
                frontierTiles.Add(toTile);
            }
            // Marked checked even when refused, so a later, cheaper route cannot reopen it in this
            // search.
            checkedTiles.Add(toTile);
        }
    }

    //[Server Only]
    bool DangerCheck(Vector2 topLeft, Vector2 bottomRight)
    {
        // Only colliders on the hazard mask whose root carries one of the listed component types
        // count. Anything else on those layers is ignored.
        bool arentSafe = false;
        Collider2D[] revealedPieces = Physics2D.OverlapAreaAll(topLeft, bottomRight, hazardLayermask);
        foreach (Collider2D reveal in revealedPieces) {
            if (reveal.transform.root.GetComponent<ThornScript>() || reveal.transform.root.GetComponent<AcidPoolHolderScript>() || reveal.transform.root.GetComponent<GnarledThornScript>() || reveal.transform.root.GetComponent<GhostbeetleScript>() || reveal.transform.root.GetComponent<MovingBlockScript>() || reveal.transform.root.GetComponent<WispScript>()) {
                arentSafe = true;
                break;
            }
        }
        return arentSafe;
    }

    //[Server Only]
    public void BoundAvoid()
    {
        // Probes 1.5 units in each direction for arena bounds, in the order up, down, right, left,
        // and answers only the first hit. A side bound makes the bot face away and rush.
        if (Physics2D.Raycast(transform.position, Vector2.up, 1.5f, arenaBoundsCheck)) {
            UsePlunge(0.5f);
        } else if (Physics2D.Raycast(transform.position, Vector2.down, 1.5f, arenaBoundsCheck)) {
            UseRocket(0.5f);
        } else if (Physics2D.Raycast(transform.position, Vector2.right, 1.5f, arenaBoundsCheck)) {
            if (myBeetScript.theOrienter > 0 && turnOK) {
                Turnaround();
            }
            UseRush(0.5f);
        } else if (Physics2D.Raycast(transform.position, Vector2.left, 1.5f, arenaBoundsCheck)) {
            if (myBeetScript.theOrienter < 0 && turnOK) {
                Turnaround();
            }
            UseRush(0.5f);
        }
    }

    //[Server Only]
    public void SensorCommand(int command)
    {
        // For a rush command, any horn or air attack is cancelled first. The bot then rushes
        // forward if a 2-unit box ahead is free of listed hazards, else turns and rushes back if
        // that side is free, else does nothing.
        if (command == SCOMAND_RUSH) {
            if (attacking) {
                InterruptComet();
                InterruptHook();
                InterruptThrow();
                InterruptSlam();
            }
            if (!DangerCheck(transform.position + new Vector3(0f, .5f), transform.position + new Vector3(2 * myBeetScript.theOrienter, -.5f))) {
                SensorReaction(0.5f);
                UseRush(0.25f);
            } else if (!DangerCheck(transform.position + new Vector3(0f, .5f), transform.position + new Vector3(2 * -myBeetScript.theOrienter, -.5f))) {
                SensorReaction(0.75f);
                Turnaround();
                UseRush(0.25f);
            }
        } else if (command == SCOMAND_STOP) {
            // Stop cancels any movement attack, but only while the beetle is in one of these
            // stances.
            if (myBeetScript.currentStance == SteadyBeetCon.STANCE_PLUNGE || myBeetScript.currentStance == SteadyBeetCon.STANCE_ROCKET
                || myBeetScript.currentStance == SteadyBeetCon.STANCE_RUSH || myBeetScript.currentStance == SteadyBeetCon.STANCE_COMET
                || myBeetScript.currentStance == SteadyBeetCon.STANCE_HOOK) {
                SensorReaction(0.5f);
                InterruptRush();
                InterruptPlunge();
                InterruptRocket();
                InterruptComet();
                InterruptHook();
            }
        }
    }
    //[Server Only]
    void SensorReaction(float duration)
    {
        // Stopping by name first makes a new reaction replace the running timer, so the latest
        // duration decides when decisions resume.
        StopCoroutine("SensorReacting");
        StartCoroutine("SensorReacting", duration);
    }
    //[Server Only]
    IEnumerator SensorReacting(float duration)
    {
        // Blocks Update's decision stage for the given seconds.
        reactionOverride = true;
        yield return new WaitForSeconds(duration);
        reactionOverride = false;
    }

    //[Server Only]
    void Turnaround()
    {
        // Both coroutines start together: the turn comes after 0 to 0.05 s, while turnOK stays
        // false for 0.1 to 0.25 s.
        if (!turning) {
            StartCoroutine(DelayedAboutFace());
            StartCoroutine(TurnSpacer());
        }
    }
    //[Server/Client]
    IEnumerator DelayedAboutFace()
    {
        // The random delay staggers the turn.
        turning = true;
        yield return new WaitForSeconds(Random.Range(0f, 0.05f));
        myBeetScript.AboutFace();
        turning = false;
    }
    //[Server Only]
    IEnumerator TurnSpacer()
    {
        // While turnOK is false, Update drives along theOrienter and FaceTarg does not turn again.
        turnOK = false;
        yield return new WaitForSeconds(Random.Range(0.1f, 0.25f));
        turnOK = true;
    }
    //[Server Only]
    IEnumerator ManeuverAcidCure()
    {
        // Phase one, while airborne, lands the beetle: it drops if ground is within 4 units, moves
        // ahead if 2 units are clear, and turns otherwise. Phase two flips in place for as long as
        // the acid status lasts.
        maneuvering = true;
        while (!myBeetScript.feetOnGround && maneuvering) {
            if (Physics2D.Linecast(transform.position, transform.position + new Vector3(0f, -4f), (1 << SkullptorScript.LAYER_GROUND) | (1 << SkullptorScript.LAYER_MISC_TERRAIN))) {
                StopFlight();
                beetBodyCon = Vector2.down;
            } else if (!Physics2D.Linecast(transform.position, transform.position + new Vector3(myBeetScript.theOrienter * 2, 0f), (1 << SkullptorScript.LAYER_MISC_TERRAIN) | (1 << SkullptorScript.LAYER_GROUND) | (1 << SkullptorScript.LAYER_HAZARD) | (1 << SkullptorScript.LAYER_NONSOLID_HAZARD) | (1 << SkullptorScript.LAYER_WALL) | (1 << SkullptorScript.LAYER_ARENABOUNDS))) {
                beetBodyCon = new Vector2(myBeetScript.theOrienter, 0f);
            } else {
                Turnaround();
            }
            yield return null;
        }
        while (myBeetScript.statusActive[(int)SteadyBeetCon.STATUSSES.acid]) {
            if (!attacking) {
                if (Random.Range(0, 2) == 0) {
                    UseFlip(false);
                } else {
                    UseFlip(true);
                }
            }
            yield return null;

        }
        maneuvering = false;
    }
    //[Server Only]
    IEnumerator ManeuverBlasterMode()
    {
        // While stop power is held, the bot keeps facing the target and slams, at strength 2 one
        // time in three, else strength 1.
        maneuvering = true;
        while (myBeetScript.currentPup == (int)(SteadyBeetCon.POWERUP_NAMES.stopPower)) {
            FaceTarg();
            if (!attacking) {
                if (Random.Range(0, 3) == 2) {
                    UseSlam(2);
                } else
                {
                    UseSlam(1);
                }
            }
            yield return null;
        }
        maneuvering = false;
    }
    //[Server Only]
    IEnumerator DecideHado()
    {
        // Runs once, 2 to 4 s after Awake, and does not restart. Out of melee range it picks
        // forward or up at even odds, each at strength 1 three times in four.
        yield return new WaitForSeconds(Random.Range(2f, 4f));
        if (!meleeRange) {
            if (Random.Range(0, 2) == 0) {
                if (Random.Range(0, 4) < 3) {
                    UseHadoForward(1);
                } else
                {
                    UseHadoForward(2);
                }
            } else
            {
                if (Random.Range(0, 4) < 3) {
                    UseHadoUp(1);
                } else
                {
                    UseHadoUp(2);
                }
            }
        }
    }

    /// <summary>
    /// Only one flight press at a time; usingFlight also keeps UseRocket from starting during the
    /// press.
    /// </summary>
    void UseFlight()
    {
        if (!usingFlight) {

            usingFlight = true;
            holdStill = true;
            StartCoroutine("FollowthroughFlight");
        }
    }

    //[Server Only]
    IEnumerator FollowthroughFlight() 
    {
        // Presses the wing after up to 0.05 s and holds it 0.1 to 0.2 s with steering frozen.
        // usingFlight then stays set another 0.5 to 1 s as a cooldown.
        yield return new WaitForSeconds(Random.Range(0.0f, 0.05f));
        myBeetScript.WingTrigger();
        wingDown = true;
        yield return new WaitForSeconds(Random.Range(0.1f, .2f));
        wingDown = false;
        holdStill = false;
        yield return new WaitForSeconds(Random.Range(0.5f, 1f));
        usingFlight = false;
    }
    void StopFlight()
    {
        myBeetScript.StopFlight();
    }

    /// <summary>
    /// Skipped while a flight or rocket is still using the wing.
    /// </summary>
    void UseRocket(float duration)
    {
        if (!usingFlight) {
            attacking = true;
            usingFlight = true;
            StartCoroutine("FollowthroughRocket", duration);
        }
    }

    /// <summary>
    /// Polled every 0.05 s during a rocket. It stops the rocket within 2 units of the camera's top
    /// limit or when a hazard lies in the 1 by 3 box above, and it unschedules itself once the
    /// stance ends.
    /// </summary>
    void RocketBrakes()
    {
        if (myBeetScript.currentStance == SteadyBeetCon.STANCE_ROCKET) {
            if (transform.position.y > theSkullptor.theCamera.limitUp - 2f || DangerCheck(transform.position + new Vector3(-0.5f, 0f), transform.position + new Vector3(0.5f, 3f))) {
                InterruptRocket();
                CancelInvoke("RocketBrakes");
            }
        } else
        {
            CancelInvoke("RocketBrakes");
        }
    }
    //[Server Only]
    void InterruptRocket()
    {
        // Restores every flag the rocket routine set, so Update resumes control at once.
        StopCoroutine("FollowthroughRocket");
        freezeInputUpdate = false;
        wingDown = false;
        beetBodyCon = Vector2.zero;
        myBeetScript.wingHeld = false;
        usingFlight = false;
        attacking = false;
    }
    //[Server Only]
    IEnumerator FollowthroughRocket(float duration) 
    {
        // Holds straight-up input with the wing pressed for the duration plus or minus 0.1 s. The
        // brakes check may end it early.
        freezeInputUpdate = true;
        wingDown = true;
        myBeetScript.bodyHorzInput = 0f;
        myBeetScript.bodyVertInput = 1f;
        myBeetScript.wingHeld = true;
        myBeetScript.WingTrigger();
        InvokeRepeating("RocketBrakes", .05f, 0.05f);
        yield return new WaitForSeconds(duration + Random.Range(-0.1f, 0.1f));
        freezeInputUpdate = false;
        wingDown = false;
        beetBodyCon = Vector2.zero;
        myBeetScript.wingHeld = false;
        usingFlight = false;
        yield return new WaitForSeconds(Random.Range(attackUnsetDelayLow, attackUnsetDelayHigh));
        attacking = false;
    }

    /// <summary>
    /// Unlike UseRocket, no flight lock is checked.
    /// </summary>
    void UsePlunge(float duration)
    {
        attacking = true;
        StartCoroutine("FollowthroughPlunge", duration);
    }
    /// <summary>
    /// Plunge counterpart of RocketBrakes: it stops within 2 units of the camera's bottom limit or
    /// when a hazard is in the 3-unit box below.
    /// </summary>
    void PlungeBrakes()
    {
        if (myBeetScript.currentStance == SteadyBeetCon.STANCE_PLUNGE) {
            if (transform.position.y < theSkullptor.theCamera.limitDown + 2f || DangerCheck(transform.position + new Vector3(-0.5f, 0f), transform.position + new Vector3(0.5f, -3f))) {
                InterruptPlunge();
                CancelInvoke("PlungeBrakes");
            }
        } else
        {
            CancelInvoke("PlungeBrakes");
        }
    }
    /// <summary>
    /// Also unschedules PlungeBrakes, since the brakes would otherwise keep polling the stance.
    /// </summary>
    void InterruptPlunge()
    {
        StopCoroutine("FollowthroughPlunge");
        freezeInputUpdate = false;
        wingDown = false;
        beetBodyCon = Vector2.zero;
        myBeetScript.wingHeld = false;
        attacking = false;
        CancelInvoke("PlungeBrakes");
    }
    //[Server Only]
    IEnumerator FollowthroughPlunge(float duration)
    {
        // Holds straight-down input with the wing for the duration plus or minus 0.1 s.
        freezeInputUpdate = true;
        wingDown = true;
        myBeetScript.bodyHorzInput = 0f;
        myBeetScript.bodyVertInput = -1;
        myBeetScript.wingHeld = true;
        myBeetScript.WingTrigger();
        InvokeRepeating("PlungeBrakes", .05f, 0.05f);
        yield return new WaitForSeconds(duration + Random.Range(-0.1f, 0.1f));
        freezeInputUpdate = false;
        wingDown = false;
        beetBodyCon = Vector2.zero;
        myBeetScript.wingHeld = false;
        yield return new WaitForSeconds(Random.Range(attackUnsetDelayLow, attackUnsetDelayHigh));
        attacking = false;
        CancelInvoke("PlungeBrakes");
    }

    /// <summary>
    /// In 24 of 25 rushes turning is locked, so Update keeps pushing forward; InterruptRush or the
    /// routine's end unlocks it.
    /// </summary>
    void UseRush(float duration)
    {
        if (Random.Range(0, 25) > 0) {
            turnOK = false;
        }
        attacking = true;
        StartCoroutine("FollowthroughRush", duration);
    }
    /// <summary>
    /// Checks only the side the beetle faces. It stops within 2 units of the camera's side limit or
    /// when a hazard is in the 3-unit box ahead.
    /// </summary>
    void RushBrakes()
    {
        if (myBeetScript.currentStance == SteadyBeetCon.STANCE_RUSH) {
            if (myBeetScript.theOrienter > 0) {
                if (transform.position.x > theSkullptor.theCamera.limitRight - 2f || DangerCheck(transform.position + new Vector3(0f, 0.5f), transform.position + new Vector3(3f, -0.5f))) {
                    InterruptRush();
                    CancelInvoke("RushBrakes");
                }
            } else if (transform.position.x < theSkullptor.theCamera.limitLeft + 2f || DangerCheck(transform.position + new Vector3(0f, 0.5f), transform.position + new Vector3(-3f, -0.5f))) {
                InterruptRush();
                CancelInvoke("RushBrakes");
            }
        } else
        {
            CancelInvoke("RushBrakes");
        }
    }
    /// <summary>
    /// Restores turnOK as well, because UseRush may have locked it.
    /// </summary>
    void InterruptRush()
    {
        StopCoroutine("FollowthroughRush");
        freezeInputUpdate = false;
        wingDown = false;
        beetBodyCon = Vector2.zero;
        myBeetScript.wingHeld = false;
        attacking = false;
        turnOK = true;
    }
    //[Server Only]
    IEnumerator FollowthroughRush(float duration) 
    {
        // Horizontal input follows the facing for the duration plus or minus 0.05 s with the wing
        // held.
        freezeInputUpdate = true;
        wingDown = true;
        myBeetScript.bodyVertInput = 0f;
        myBeetScript.bodyHorzInput = myBeetScript.theOrienter;
        myBeetScript.wingHeld = true;
        myBeetScript.WingTrigger();
        InvokeRepeating("RushBrakes", .05f, 0.05f);
        yield return new WaitForSeconds(duration + Random.Range(-0.05f, 0.05f));
        freezeInputUpdate = false;
        wingDown = false;
        beetBodyCon = Vector2.zero;
        myBeetScript.wingHeld = false;
        yield return new WaitForSeconds(Random.Range(attackUnsetDelayLow, attackUnsetDelayHigh));
        attacking = false;
        turnOK = true;
    }

    /// <summary>
    /// Bracing needs the ground; in the air the same command becomes a half-second plunge.
    /// </summary>
    void UseBrace()
    {
        if (myBeetScript.feetOnGround) {
            attacking = true;
            StartCoroutine("FollowthroughBrace");
        } else {
            UsePlunge(0.5f);
        }

    }
    void InterruptBrace()
    {
        StopCoroutine("FollowthroughBrace");
        freezeInputUpdate = false;
        wingDown = false;
        beetBodyCon = Vector2.zero;
        attacking = false;
        myBeetScript.wingHeld = false;
    }
    //[Server Only]
    IEnumerator FollowthroughBrace() 
    {
        // Taps down with the wing for 0.01 to 0.1 s. attacking stays set for as long as the beetle
        // remains in the bracing stance.
        yield return new WaitForSeconds(Random.Range(0.0f, 0.01f));
        freezeInputUpdate = true;
        wingDown = true;
        myBeetScript.bodyHorzInput = 0f;
        myBeetScript.bodyVertInput = -1;
        myBeetScript.wingHeld = true;
        myBeetScript.WingTrigger();
        yield return new WaitForSeconds(Random.Range(0.01f, .1f));
        freezeInputUpdate = false;
        wingDown = false;
        beetBodyCon = Vector2.zero;
        myBeetScript.wingHeld = false;
        while (myBeetScript.currentStance == SteadyBeetCon.STANCE_BRACING) {
            yield return null;
        }
        yield return new WaitForSeconds(Random.Range(attackUnsetDelayLow, attackUnsetDelayHigh));
        attacking = false;
    }
    //[Server Only]
    float CalcChargeTime(int targetStrength)
    {
        // Hold time for a horn charge. Ice damage or strength 0 gives lV2AttackThresh/100 to /50,
        // so a threshold of 1 gives 0.01-0.02 s. Strength 1 gives /1.01 to x1.25, or /75 to /40
        // with earth power. Any higher strength, including 3, uses the lV3 band plus up to 1.1
        // times ultraWindow.
        float delay = 0f;
        // With ice damage or strength 0, the delay falls in the lV2 / 100 to lV2 / 50 range. This
        // takes precedence over the strength bands below.
        if (myBeetScript.currentPup == (int)SteadyBeetCon.POWERUP_NAMES.iceDamage || targetStrength == 0) {
            delay = Random.Range(myBeetScript.lV2AttackThresh / 100f, (myBeetScript.lV2AttackThresh / 50f));
        } else if (targetStrength == 1) {
            if (myBeetScript.currentPup == (int)SteadyBeetCon.POWERUP_NAMES.earthPower) {
                delay = Random.Range(myBeetScript.lV2AttackThresh / 75f, (myBeetScript.lV2AttackThresh / 40f));
            } else {
                delay = Random.Range((myBeetScript.lV2AttackThresh / 1.01f), ((myBeetScript.lV2AttackThresh * 1.25f)));
            }
        } else
        {
            delay = Random.Range((myBeetScript.lV3AttackThresh / 1.1f), (myBeetScript.lV3AttackThresh + myBeetScript.ultraWindow * 1.1f));
        }
        return delay;
    }

    /// <summary>
    /// Only starts on the ground; otherwise nothing happens and attacking stays unchanged.
    /// </summary>
    void UseHadoForward(int targetStrength)
    {
        if (myBeetScript.feetOnGround) {
            attacking = true;
            StartCoroutine("FollowthroughHadoForward", targetStrength);
        }
    }
    void InterruptHadoForward()
    {
        StopCoroutine("FollowthroughHadoForward");
        myBeetScript.ReleaseHornUp();
        freezeInputUpdate = false;
        attacking = false;
    }
    //[Server Only]
    IEnumerator FollowthroughHadoForward(int targetStrength)
    {
        // Releasing any held horn first keeps the new press from combining with an old one. The
        // three 0.05 s steps freeze input, hold down, press the horn and unfreeze, and the horn
        // then stays held for the charge time.
        if (myBeetScript.hornUpPressed || myBeetScript.hornDownPressed) {
            myBeetScript.ReleaseHornUp();
            myBeetScript.ReleaseHornDown();
        }
        freezeInputUpdate = true;
        yield return new WaitForSeconds(0.05f);
        beetBodyCon = new Vector2(0f, -1f);
        myBeetScript.bodyHorzInput = 0f;
        myBeetScript.bodyVertInput = -1f;
        yield return new WaitForSeconds(0.05f);
        myBeetScript.HornUpPress();
        yield return new WaitForSeconds(0.05f);
        freezeInputUpdate = false;
        float chargeTime = CalcChargeTime(targetStrength);
        yield return new WaitForSeconds(chargeTime);
        myBeetScript.ReleaseHornUp();
        yield return new WaitForSeconds(Random.Range(attackUnsetDelayLow, attackUnsetDelayHigh)); //linger in attack phase somewhat longer
        attacking = false;
    }

    /// <summary>
    /// Grounded-only, like UseHadoForward.
    /// </summary>
    void UseHadoUp(int targetStrength)
    {
        if (myBeetScript.feetOnGround) {
            attacking = true;
            StartCoroutine("FollowthroughHadoUp", targetStrength);
        }
    }
    void InterruptHadoUp()
    {
        StopCoroutine("FollowthroughHadoUp");
        myBeetScript.ReleaseHornDown();
        freezeInputUpdate = false;
        attacking = false;
    }
    //[Server Only]
    IEnumerator FollowthroughHadoUp(int targetStrength)
    {
        // Same sequence as FollowthroughHadoForward, but with the other horn.
        if (myBeetScript.hornUpPressed || myBeetScript.hornDownPressed) {
            myBeetScript.ReleaseHornUp();
            myBeetScript.ReleaseHornDown();
        }
        freezeInputUpdate = true;
        yield return new WaitForSeconds(0.05f);
        beetBodyCon = new Vector2(0f, -1f);
        myBeetScript.bodyHorzInput = 0f;
        myBeetScript.bodyVertInput = -1f;
        yield return new WaitForSeconds(0.05f);
        myBeetScript.HornDownPress();
        yield return new WaitForSeconds(0.05f);
        freezeInputUpdate = false;
        float chargeTime = CalcChargeTime(targetStrength);
        yield return new WaitForSeconds(chargeTime);
        myBeetScript.ReleaseHornDown();
        yield return new WaitForSeconds(Random.Range(attackUnsetDelayLow, attackUnsetDelayHigh)); //linger in attack phase somewhat longer
        attacking = false;
    }
    /// <summary>
    /// No ground or air check, so slams start anywhere.
    /// </summary>
    void UseSlam(int targetStrength)
    {
        attacking = true;
        StartCoroutine("FollowthroughSlam", targetStrength);
    }
    void InterruptSlam()
    {
        StopCoroutine("FollowthroughSlam");
        myBeetScript.ReleaseHornUp();
        attacking = false;
    }
    //[Server Only]
    IEnumerator FollowthroughSlam(int targetStrength)
    {
        // HornUp is held for the charge time from CalcChargeTime, then released.
        if (myBeetScript.hornUpPressed || myBeetScript.hornDownPressed) {
            myBeetScript.ReleaseHornUp();
            myBeetScript.ReleaseHornDown();
        }
        myBeetScript.HornUpPress();
        float chargeTime = CalcChargeTime(targetStrength);
        yield return new WaitForSeconds(chargeTime);
        myBeetScript.ReleaseHornUp();
        yield return new WaitForSeconds(Random.Range(attackUnsetDelayLow, attackUnsetDelayHigh)); //linger in attack phase somewhat longer
        attacking = false;
    }

    /// <summary>
    /// No ground or air check; any state can start a throw.
    /// </summary>
    void UseThrow(int targetStrength)
    {
        attacking = true;
        StartCoroutine("FollowthroughThrow", targetStrength);
    }
    void InterruptThrow()
    {
        StopCoroutine("FollowthroughThrow");
        myBeetScript.ReleaseHornDown();
        attacking = false;
    }
    //[Server Only]
    IEnumerator FollowthroughThrow(int targetStrength)
    {
        // HornDown is held for the charge time, then released.
        if (myBeetScript.hornUpPressed || myBeetScript.hornDownPressed) {
            myBeetScript.ReleaseHornUp();
            myBeetScript.ReleaseHornDown();
        }
        myBeetScript.HornDownPress();
        float chargeTime = CalcChargeTime(targetStrength);
        yield return new WaitForSeconds(chargeTime);
        myBeetScript.ReleaseHornDown();
        yield return new WaitForSeconds(Random.Range(attackUnsetDelayLow, attackUnsetDelayHigh)); //linger in attack phase somewhat longer
        attacking = false;
    }

    /// <summary>
    /// Air-only; on the ground it becomes a strength 1 slam.
    /// </summary>
    void UseComet(bool ultra)
    {
        if (!myBeetScript.feetOnGround) {
            attacking = true;
            StartCoroutine("FollowthroughComet", ultra);
        }  else
        {
            UseSlam(1);
        }
    }
    void InterruptComet()
    {
        StopCoroutine("FollowthroughComet");
        myBeetScript.ReleaseHornUp();
        attacking = false;
        freezeInputUpdate = false;
        wingDown = false;
        beetBodyCon = Vector2.zero;
        myBeetScript.wingHeld = false;
    }
    //[Server Only]
    IEnumerator FollowthroughComet(bool ultra)
    {

        // Charges HornUp while drifting up at 0.3 input. After release with a target, the wing is
        // held until the bot's tile matches the target's tile or 1.5 s pass.
        if (myBeetScript.hornUpPressed || myBeetScript.hornDownPressed) {
            myBeetScript.ReleaseHornUp();
            myBeetScript.ReleaseHornDown();
        }
        myBeetScript.HornUpPress();
        freezeInputUpdate = true;
        beetBodyCon = Vector2.zero;
        myBeetScript.bodyHorzInput = 0f;
        myBeetScript.bodyVertInput = 0.3f;
        myBeetScript.wingHeld = false;
        wingDown = false;
        float chargeTime = 0.1f;
        if (ultra) {
            chargeTime = CalcChargeTime(2);
        } else
        {
            chargeTime = CalcChargeTime(1);
        }
        yield return new WaitForSeconds(chargeTime);
        if (primaryTarget != null) {
            myBeetScript.wingHeld = true;
            wingDown = true;
            myBeetScript.ReleaseHornUp();
            float timer = 0f;
            while (myLocator.currentTile != primaryTarget.myLocation.currentTile && timer < 1.5f) {
                timer += Time.deltaTime;
                yield return null;
            }
            myBeetScript.wingHeld = false;
            wingDown = false;
        } else
        {
            myBeetScript.ReleaseHornUp();
        }
        freezeInputUpdate = false;
        myBeetScript.bodyVertInput = 0f;
        yield return new WaitForSeconds(Random.Range(attackUnsetDelayLow, attackUnsetDelayHigh));
        attacking = false;
    }

    /// <summary>
    /// Air-only; on the ground it becomes a strength 1 throw.
    /// </summary>
    void UseHook(bool ultra)
    {
        if (!myBeetScript.feetOnGround) {
            attacking = true;
            StartCoroutine("FollowthroughHook", ultra);
        } else
        {
            UseThrow(1);
        }
    }

    void InterruptHook()
    {
        StopCoroutine("FollowthroughHook");
        myBeetScript.ReleaseHornDown();
        attacking = false;
        freezeInputUpdate = false;
        wingDown = false;
        beetBodyCon = Vector2.zero;
        myBeetScript.wingHeld = false;
    }
    //[Server Only]
    IEnumerator FollowthroughHook(bool ultra)
    {

        // Mirror of the comet with HornDown and a 0.2 upward drift, including the same chase of up
        // to 1.5 s.
        if (myBeetScript.hornUpPressed || myBeetScript.hornDownPressed) {
            myBeetScript.ReleaseHornUp();
            myBeetScript.ReleaseHornDown();
        }
        myBeetScript.HornDownPress();
        freezeInputUpdate = true;
        beetBodyCon = Vector2.zero;
        myBeetScript.bodyHorzInput = 0f;
        myBeetScript.bodyVertInput = 0.2f;
        myBeetScript.wingHeld = false;
        wingDown = false;
        float chargeTime = 0.1f;
        if (ultra) {
            chargeTime = CalcChargeTime(2);
        } else
        {
            chargeTime = CalcChargeTime(1);
        }
        yield return new WaitForSeconds(chargeTime);
        if (primaryTarget != null) {
            myBeetScript.wingHeld = true;
            wingDown = true;
            myBeetScript.ReleaseHornDown();
            float timer = 0f;
            while (myLocator.currentTile != primaryTarget.myLocation.currentTile && timer < 1.5f) {
                timer += Time.deltaTime;
                yield return null;
            }
            myBeetScript.wingHeld = false;
            wingDown = false;
        } else
        {
            myBeetScript.ReleaseHornDown();
        }
        freezeInputUpdate = false;
        myBeetScript.bodyVertInput = 0f;
        yield return new WaitForSeconds(Random.Range(attackUnsetDelayLow, attackUnsetDelayHigh));
        attacking = false;
    }


    /// <summary>
    /// &amp;&amp; binds tighter than ||, so this allows a flip when grounded, or when in a flip
    /// stance with the air flip unused.
    /// </summary>
    void UseFlip(bool frontFlip)
    {
        if (myBeetScript.feetOnGround || (myBeetScript.currentStance == SteadyBeetCon.STANCE_FLIP_DOWN || myBeetScript.currentStance == SteadyBeetCon.STANCE_FLIP_UP) && !myBeetScript.airFlipUsed) {
            attacking = true;
            StartCoroutine("FollowthroughFlip", frontFlip);
        }
    }
    void InterruptFlip()
    {
        StopCoroutine("FollowthroughFlip");
        myBeetScript.ReleaseHornDown();
        myBeetScript.ReleaseHornUp();
        attacking = false;
        freezeInputUpdate = false;
        myBeetScript.bodyVertInput = 0f;
    }
    //[Server Only]
    IEnumerator FollowthroughFlip(bool frontFlip)
    {

        // Holds up input and taps one horn for 1 to 10 ms: HornUp for a front flip, HornDown
        // otherwise.
        if (myBeetScript.hornUpPressed || myBeetScript.hornDownPressed) {
            myBeetScript.ReleaseHornUp();
            myBeetScript.ReleaseHornDown();
        }
        freezeInputUpdate = true;
        myBeetScript.bodyVertInput = 1f;
        float hornPressTime = Random.Range(0.001f, 0.01f);
        if (frontFlip) {
            myBeetScript.HornUpPress();
        } else
        {
            myBeetScript.HornDownPress();
        }
        yield return new WaitForSeconds(hornPressTime);
        if (frontFlip) {
            myBeetScript.ReleaseHornUp();
        } else
        {
            myBeetScript.ReleaseHornDown();
        }
        yield return new WaitForSeconds(Random.Range(attackUnsetDelayLow, attackUnsetDelayHigh));
        attacking = false;
        freezeInputUpdate = false;
        myBeetScript.bodyVertInput = 0f;
    }

}
