/*
 * Runs one tutorial stage: it picks the lesson from currentTut, spawns a computer-controlled
 * sensei and, in some lessons, translucent practice enemies, lets any of four controller slots
 * join with a button press, and rotates hint text in tutTex. Each active player starts with a
 * quota in pointsLeft. KOPoint lowers that quota, either from this class's polling of cancel and
 * counter flags or from other callers, since it is public. A player who reaches zero is swapped
 * for a dancing figure. CheckProceed, polled every 0.1 s, ends the stage once the quotas of all
 * active players are spent, records the clear in the SkullptorScript singleton, saves, and opens
 * the progress pause menu through TutOverDialogue. The final lesson ends through FinalVictory or
 * FinalLessonFailed instead, and taunts replace the hint cycle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// SkullptorScript.theSkullptor must already exist when Awake runs, because Awake writes to it
/// straight away.
/// </summary>
public class TutorialScript : MonoBehaviour
{

    // Tutorial Identifiers:
    public const int TUT_MOVEMENT = 1;
    /// <summary>
    /// Lesson ids run from 1 to 16 and are stored in currentTut. tutClears is indexed by id minus
    /// one, so TUT_MOVEMENT uses slot 0 and TUT_FINAL uses slot 15.
    /// </summary>
    public const int TUT_DASH = 2;
    public const int TUT_THROWSLAM = 3;
    public const int TUT_TURBO = 4;
    public const int TUT_COMETHOOK = 5;
    public const int TUT_FLIP = 6;
    public const int TUT_HADO = 7;
    public const int TUT_RULES = 8;
    public const int TUT_DESTRUCTION = 9;
    public const int TUT_CANCEL = 10;
    public const int TUT_BOUNCE = 11;
    public const int TUT_QUICKTURN = 12;
    public const int TUT_COUNTER = 13;
    public const int TUT_REFLECT = 14;
    public const int TUT_ULTRA = 15;
    public const int TUT_FINAL = 16;


    //Necessary Objects:

    public DynamicTextScript tutTex;
    /// <summary>
    /// Index of the next line to write. It is shared by CycleText for hint lines and by TutTaunts
    /// for the taunt list. The two never run in the same lesson, because Start skips the hint cycle
    /// in TUT_FINAL.
    /// </summary>
    int textPosition;
    string[] tutText;
    /// <summary>
    /// Taunts not yet shown in the current round. Each taunt is removed once written, and
    /// FillTutTaunts rebuilds the list when it is empty.
    /// </summary>
    List<string> tutTaunts;
    public GameObject spawnerFlash;
    public GameObject beetleObject;
    /// <summary>
    /// Instantiated once per practice enemy and parented to it in SpawnTutEnemy.
    /// </summary>
    public GameObject enemyFeeler;

    public GameObject danceMec;
    public GameObject tutProgObject;

    public Transform senseiSpawnpoint;
    /// <summary>
    /// Current sensei instance. Update respawns it whenever it has been destroyed, except in the
    /// final lesson, where senseiSpent blocks a second spawn.
    /// </summary>
    GameObject sensei;
    GameObject senseiBox;
    /// <summary>
    /// Prevents a double spawn: it is set true before SpawnSensei is called and cleared at the end
    /// of that method.
    /// </summary>
    bool senseiSpawning;

    /// <summary>
    /// Remaining quota per controller slot, indexed 0 to 3, while player numbers passed to KOPoint
    /// run 1 to 4. Awake fills it with the lesson default, and KOPoint and CheckProceed clamp it at
    /// zero.
    /// </summary>
    public int[] pointsLeft = new int[4]; 
    /// <summary>
    /// Awake sets this to PROG_OP_NULL; no other PROG_OP value is assigned in this class.
    /// </summary>
    public int progOp;

    public int currentTut;
    /// <summary>
    /// Scene id of the following lesson. CheckFinal compares it with SCENE_TUTORIAL_16 to recognise
    /// the Ultra lesson.
    /// </summary>
    int nextTut;

    public Transform[] enemySpawnpoints;
    /// <summary>
    /// One slot per spawnpoint. Start allocates it only in the rules, counter, reflect and final
    /// lessons.
    /// </summary>
    GameObject[] tutEnemies;
    /// <summary>
    /// True for a slot only while SpawnTutEnemy is running for it.
    /// </summary>
    bool[] spawningEnemy;
    /// <summary>
    /// Per spawnpoint. Every enemy spawns facing right, and a false entry makes it turn around
    /// right after spawning.
    /// </summary>
    public bool[] enemyFacing;
    /// <summary>
    /// Set in the final lesson for every active human slot. TutAddPlayer refuses spent slots, so
    /// those players cannot rejoin with a button press.
    /// </summary>
    bool[] playerSpent = new bool[4];

    /// <summary>
    /// Enemies spawned during the final lesson, so FinalVictory can kill the survivors together.
    /// Entries may already be destroyed.
    /// </summary>
    List<GameObject> finalMinions = new List<GameObject>();
    /// <summary>
    /// Per slot. It stays true while a cancel or counter that has already scored is still flagged,
    /// so one action scores only once.
    /// </summary>
    bool[] scoreCooling = new bool[4];
    bool senseiSpent;

    // Progressive Options
    const int PROG_OP_NULL = 0;
    /// <summary>
    /// Possible values for progOp.
    /// </summary>
    const int PROG_OP_NEXT = 1;
    const int PROG_OP_REDO = 2;
    const int PROG_OP_MENU = 3;

    /// <summary>
    /// Configures the lesson before Start runs. It registers this object as the singleton's
    /// tutManager, hides the sprites of the spawnpoint markers, and chooses the match cap, the
    /// quota, the next scene and the hint lines for currentTut.
    /// </summary>
    void Awake() {
        tutTex.SetAllColor(Color.white);

        SkullptorScript.theSkullptor.tutManager = this;

        senseiSpawnpoint.gameObject.GetComponent<SpriteRenderer>().enabled = false;

        foreach (Transform i in enemySpawnpoints) {
            i.gameObject.GetComponent<SpriteRenderer>().enabled = false;
        }

        progOp = PROG_OP_NULL;


        // Quota given to every slot. If currentTut matches no case, the quota stays 0, and
        // CheckProceed then clears the stage as soon as any player is active.
        int defaultPoints = 0;

        switch (currentTut) {
            case TUT_MOVEMENT:
                // matchCap is 3 only in the rules, cancel and counter lessons, and 0 in all the
                // others.
                SkullptorScript.theSkullptor.matchCap = 0;

                defaultPoints = 1;
                nextTut = SkullptorScript.SCENE_TUTORIAL_02;
                // Phrases are padded with spaces into 17-character blocks, with the [n/m] page
                // marker at the end. Keep the padding intact when editing any of these lines.
                tutText = new string[5]
                {
                    "Walk with WASD,  Left Stick, or   D-Pad.                                        [1/5]",
                    "Start flying withLeft Shoulder or Space Bar.                                    [2/5]",
                    "Flying is fast,  but you can get  knocked around   more.                        [3/5]",
                    "Cancel Flight    with Alt or B    Button. Or just  land!                        [4/5]",
                    "OBJECTIVE: Simplytouch your       matching target.                              [5/5]"
                };
                break;
            case TUT_DASH:
                SkullptorScript.theSkullptor.matchCap = 0;

                defaultPoints = 4;
                nextTut = SkullptorScript.SCENE_TUTORIAL_03;
                tutText = new string[5]
                {
                    "Dash by pressing a Direction +    Left Shoulder/   Space.                       [1/5]",
                    "You can Dash up, down, left, and  right.                                        [2/5]",
                    "Keep holding the button to Dash   farther.                                      [3/5]",
                    "Dashing into     opponents can be an effective     attack.                      [4/5]",
                    "OBJECTIVE: Dash  into the targets in the direction shown.                       [5/5]"
                };
                break;
            case TUT_THROWSLAM:
                SkullptorScript.theSkullptor.matchCap = 0;

                defaultPoints = 4;
                nextTut = SkullptorScript.SCENE_TUTORIAL_04;
                tutText = new string[6]
                {
                    "Your primary     attacks apply    diagonal forces.                              [1/6]",
                    "Strike downward  with X Button,   and upward with  A Button.                    [2/6]",
                    "On a keyboard,   use the Up and   Down Arrows.                                  [3/6]",
                    "Tap to Quick     Attack. Hold to  charge a         powerful attack.             [4/6]",
                    "While charging,  you'll stay      facing the same  direction. Line  it up!      [5/6]",
                    "OBJECTIVE: Attackeach target with the correct      direction and    strength.   [6/6]"
                };
                break;
            case TUT_TURBO:
                SkullptorScript.theSkullptor.matchCap = 0;

                // The turbo quota is 13, the value of TUT_COUNTER, so each player must score 13
                // points here.
                defaultPoints = TUT_COUNTER;
                nextTut = SkullptorScript.SCENE_TUTORIAL_05;
                tutText = new string[4] {
                    "Zoom around in   Turbo mode by    holding Left     Shoulder/        Spacebar.   [1/4]",
                    "You are much morevulnerable to    attacks while in Turbo.                       [2/4]",
                    "Turbo deals      damage over time.Push it to the   limit!                       [3/4]",
                    "OBJECTIVE: Hold  Turbo and pass   through each     target.                      [4/4]"
                };
                break;
            case TUT_COMETHOOK:
                SkullptorScript.theSkullptor.matchCap = 0;

                defaultPoints = 8;
                nextTut = SkullptorScript.SCENE_TUTORIAL_06;
                tutText = new string[4] {
                    "Charged attacks  from the air     result in        diagonal strikes.            [1/4]",
                    "Strike up or     down, using the  same buttons as  you would on the ground.     [2/4]",
                    "Hold Left        Shoulder/Space tokeep going.      Careful now!                 [3/4]",
                    "OBJECTIVE: Use   normal and Turbo air attacks to   clear the        targets.    [4/4]"
                };
                break;
            case TUT_FLIP:
                SkullptorScript.theSkullptor.matchCap = 0;

                defaultPoints = 5;
                nextTut = SkullptorScript.SCENE_TUTORIAL_07;
                tutText = new string[6] {
                    "Backflip!        Frontflip! Hold  Up on the Left   Stick/WASD, and  attack!     [1/6]",
                    "Use the downward attack to        frontflip,       upward attack to backflip.   [2/6]",
                    "Front flips hit  harder, while    back flips jump  higher.                      [3/6]",
                    "Attack again in  mid-flip to      double flip.                                  [4/6]",
                    "Flips look       great, but you   can only flip    from the ground.             [5/6]",
                    "OBJECTIVE: Flip  those targets!                                                 [6/6]"
                };
                break;
            case TUT_HADO:
                SkullptorScript.theSkullptor.matchCap = 0;

                defaultPoints = 8;
                nextTut = SkullptorScript.SCENE_TUTORIAL_08;
                tutText = new string[5] {
                    "Throw a fireball by charging an   attack while     crouching.                   [1/5]",
                    "Once you've beguncharging, you canwalk and even flybefore releasing.            [2/5]",
                    "Use your         directional      attack knowledge to discover theirpaths.      [3/5]",
                    "Bounce enemy     fireballs back   with a quick     attack.                      [4/5]",
                    "OBJECTIVE: Hit   each target with a fireball.                                   [5/5]"
                };
                break;
            case TUT_RULES:
                // A quota of 3 matches the three-destroy objective. TutEnemyCheckup keeps the
                // practice enemies respawning for this lesson.
                SkullptorScript.theSkullptor.matchCap = 3;

                defaultPoints = 3;
                nextTut = SkullptorScript.SCENE_TUTORIAL_09;
                tutText = new string[5] {
                    "Win fights by    knocking enemies off the screen orsmashing them to bits.       [1/5]",
                    "As enemies take  damage, attacks  will knock them  farther.                     [2/5]",
                    "Charged attacks  deal more damage and throw        farther.                     [3/5]",
                    "Recover all of   your health by   destroying an    enemy.                       [4/5]",
                    "OBJECTIVE:       Destroy three    opponents.                                    [5/5]"
                };
                break;
            case TUT_DESTRUCTION:
                SkullptorScript.theSkullptor.matchCap = 0;

                defaultPoints = 1;
                nextTut = SkullptorScript.SCENE_TUTORIAL_10;
                tutText = new string[4] {
                    "Almost everythingcan be destroyed.                                              [1/4]",
                    "If it flashes    white when you   hit it: it's     going to break   eventually. [2/4]",
                    "Each terrain typecan take a       different amount of damage.                   [3/4]",
                    "OBJECTIVE: Break on through to thetarget side.                                  [4/4]"
                };
                break;
            case TUT_CANCEL:
                SkullptorScript.theSkullptor.matchCap = 3;

                defaultPoints = 3;
                nextTut = SkullptorScript.SCENE_TUTORIAL_11;
                tutText = new string[4] {
                    "While charging anattack, press theother attack     button to cancel charge.     [1/4]",
                    "If charging with the Right Stick, rotate the stick to the side.                 [2/4]",
                    "On a keyboard,   you can also     press Left/Right Arrow to cancel acharge.     [3/4]",
                    "OBJECTIVE: Cancelthree charges to proceed.                                      [4/4]"
                };

                // CheckCancelAttack polls every 0.01 s for the whole lesson. It scores whenever a
                // player's cancelingAttack flag is on and that player still has quota.
                InvokeRepeating("CheckCancelAttack", 0.01f, 0.01f);
                break;
            case TUT_BOUNCE:
                SkullptorScript.theSkullptor.matchCap = 0;

                defaultPoints = 6;
                nextTut = SkullptorScript.SCENE_TUTORIAL_12;
                tutText = new string[6] {
                    "When you flip    onto an enemy,   you will bounce  off.                         [1/6]",
                    "Each successive  bounce will be   more powerful    than the last.               [2/6]",
                    "You can steer in midair with Left Stick/WASD.                                   [3/6]",
                    "OBJECTIVE: Bounceoff all targets  in a single flip!                             [4/6]",
                    "Land on a        platform or end  your life to try again.                       [5/6]",
                    "Recall that you  can flip from theground with Up + Attack.                      [6/6]"
                };
                break;
            case TUT_QUICKTURN:
                SkullptorScript.theSkullptor.matchCap = 0;

                defaultPoints = 6;
                nextTut = SkullptorScript.SCENE_TUTORIAL_13;
                tutText = new string[5] {
                    "Quickturn at any time by pressing Right Shoulder,  Q, or E.                     [1/5]",
                    "This is useful   for turning whilecharging an      attack.                      [2/5]",
                    "Launch an        Afterimage Attackby Quickturning  while Dashing.               [3/5]",
                    "Afterimages do a small amount of  damage, and may  disorient foes.              [4/5]",
                    "OBJECTIVE: Hit   each target with an Afterimage.                                [5/5]"
                };
                break;
            case TUT_COUNTER:
                SkullptorScript.theSkullptor.matchCap = 3;

                defaultPoints = 3;
                nextTut = SkullptorScript.SCENE_TUTORIAL_14;
                tutText = new string[5] {
                    "Counter attacks  from the ground  by pressing Down + Left Shoulder/ Space Bar.  [1/5]",
                    "This briefly     reflects damage  back onto your   attacker.                    [2/5]",
                    "There is a brief cooldown before  you can Counter  again.                       [3/5]",
                    "Counter is more  effective againstuncharged        attacks.                     [4/5]",
                    "OBJECTIVE:       Counter three    enemy attacks.                                [5/5]"
                };
                // CheckCounter polls every 0.01 s in the same way, driven by counterSuccess.
                InvokeRepeating("CheckCounter", 0.01f, 0.01f);
                break;
            case TUT_REFLECT:
                SkullptorScript.theSkullptor.matchCap = 0;

                defaultPoints = 4;
                nextTut = SkullptorScript.SCENE_TUTORIAL_15;
                tutText = new string[5] {
                    "Deflect incoming fireballs with   your basic       attacks.                     [1/5]",
                    "Upward and       Downward Attacks will do what you expect.                      [2/5]",
                    "Crouch + DownwardAttack deflect   fireballs        horizontally.                [3/5]",
                    "Flips and Counteralso deflect     fireballs.                                    [4/5]",
                    "OBJECTIVE:       Deflect enemy    fireballs into   the targets.                 [5/5]"
                };
                break;
            case TUT_ULTRA:
                SkullptorScript.theSkullptor.matchCap = 0;

                defaultPoints = 6;
                nextTut = SkullptorScript.SCENE_TUTORIAL_16;
                tutText = new string[5] {
                    "Unleash an Ultra Attack with      perfect timing.                               [1/5]",
                    "Observe the      stages of        charging for a   brief moment of  peak power. [2/5]",
                    "Release the      Attack button    when you see the peak.                        [3/5]",
                    "Ultra Attacks    can destroy an   enemy when they  are Near Death.              [4/5]",
                    "OBJECTIVE:       Destroy these    targets with     Ultra Attacks.               [5/5]"
                };
                break;
            case TUT_FINAL:
                SkullptorScript.theSkullptor.matchCap = 0;

                defaultPoints = 1;
                // The final lesson sets no hint lines, and Start skips the hint cycle for it.
                // StartTutTaunts begins here, and its 4.5 s wait covers the first Update, which
                // spawns the sensei that the coroutine later modifies.
                nextTut = SkullptorScript.SCENE_TUTORIAL_SELECT;

                StartCoroutine(StartTutTaunts());
                break;
        }


        // Every slot gets the same quota, including slots that never join. CheckProceed sums only
        // the active ones.
        for (int i = 0; i < pointsLeft.Length; i++) {
            pointsLeft[i] = defaultPoints;
        }
    }

    /// <summary>
    /// Starts the lesson's polling loops once Awake has picked the settings. CheckProceed first
    /// runs 2 s after Start and then every 0.1 s.
    /// </summary>
    void Start()
    {
        // repeatedly check to proceed to the next level or tutorial.
        InvokeRepeating("CheckProceed", 2f, 0.1f);

        // Begin tutorial explanation cycler.
        if (currentTut != TUT_FINAL) {
            StartCoroutine(WaitToWrite());
        }

        // Enemy arrays exist only in these four lessons. TutEnemyCheckup refills the slots in the
        // first three, while in TUT_FINAL slots fill only through SpawnEnemyRandom.
        if (currentTut == TUT_RULES || currentTut == TUT_COUNTER || currentTut == TUT_REFLECT || currentTut == TUT_FINAL) {
            tutEnemies = new GameObject[enemySpawnpoints.Length];
            spawningEnemy = new bool[enemySpawnpoints.Length];
            InvokeRepeating("TutEnemyCheckup", 3f, 1f);
        }

    }

    /// <summary>
    /// Each frame keeps a sensei present and lets idle slots join. A button press on Rewired player
    /// i spawns slot i, unless that slot is already active or the game is paused.
    /// </summary>
    void Update () {
        // Unity's overloaded null check makes sensei compare equal to null once it is destroyed,
        // so the sensei respawns. senseiSpawning blocks a second spawn, and senseiSpent ends
        // respawning in the final lesson.
        if (sensei == null && Application.isPlaying && !senseiSpawning && !senseiSpent) {
            senseiSpawning = true;
            SpawnSensei();
        }

        for (int i = 0; i < 4; i++) {
            if (Rewired.ReInput.players.GetPlayer(i).GetAnyButtonDown()) {
                if (!SkullptorScript.theSkullptor.pActive[i] && !SkullptorScript.theSkullptor.gamePaused) {
                    TutAddPlayer(i);
                }
            }

            // Once an active human slot is marked spent, TutAddPlayer will not spawn it again
            // after it stops being active.
            if (currentTut == TUT_FINAL) {
                if (SkullptorScript.theSkullptor.pActive[i] && SkullptorScript.theSkullptor.pHuman[i]) {
                    playerSpent[i] = true;
                }
            }
        }
    }


    /// <summary>
    /// Holds scoreCooling for the slot until the brain's cancelingAttack flag clears. A cancel that
    /// stays flagged across several 0.01 s polls therefore scores only once.
    /// </summary>
    IEnumerator CoolScoreAttackCancel(int playerNum) {
        scoreCooling[playerNum] = true;
        while (SkullptorScript.theSkullptor.pBrain[playerNum].cancelingAttack) {
            yield return null;
        }
        scoreCooling[playerNum] = false;
    }

    /// <summary>
    /// Same cooldown as CoolScoreAttackCancel, released when counterSuccess turns off.
    /// </summary>
    IEnumerator CoolScoreCounter(int playerNum) {
        scoreCooling[playerNum] = true;
        while (SkullptorScript.theSkullptor.pBrain[playerNum].counterSuccess) {
            yield return null;
        }
        scoreCooling[playerNum] = false;
    }

    /// <summary>
    /// Scoring needs a live brain, no active cooldown and quota left. It then plays the checklist
    /// sound, adds 1 to the match score of player i+1, and passes the brain's own playerNumber to
    /// KOPoint, which lowers the quota.
    /// </summary>
    void CheckCancelAttack() {
        for (int i = 0; i < 4; i++) {
            if (!scoreCooling[i] && SkullptorScript.theSkullptor.pBrain[i] != null) {
                if (SkullptorScript.theSkullptor.pBrain[i].cancelingAttack && pointsLeft[i] > 0) {
                    StartCoroutine(CoolScoreAttackCancel(i));
                    SkullptorScript.theSkullptor.sfxAudioChannel.PlayOneShot(SkullptorScript.theSkullptor.sfxTutorialChecklist);
                    SkullptorScript.theSkullptor.UpdateMatchScore(i+1, 1);
                    KOPoint(SkullptorScript.theSkullptor.pBrain[i].playerNumber);
                }
            }
        }
    }

    /// <summary>
    /// Same pattern as CheckCancelAttack, but triggered by counterSuccess and cooled by
    /// CoolScoreCounter.
    /// </summary>
    void CheckCounter() {
        for (int i = 0; i < 4; i++) {
            if (!scoreCooling[i] && SkullptorScript.theSkullptor.pBrain[i] != null) {
                if (SkullptorScript.theSkullptor.pBrain[i].counterSuccess && pointsLeft[i] > 0) {
                    StartCoroutine(CoolScoreCounter(i));
                    SkullptorScript.theSkullptor.sfxAudioChannel.PlayOneShot(SkullptorScript.theSkullptor.sfxTutorialChecklist);
                    SkullptorScript.theSkullptor.UpdateMatchScore(i + 1, 1);
                    KOPoint(SkullptorScript.theSkullptor.pBrain[i].playerNumber);
                }
            }
        }

    }

    /// <summary>
    /// Passes the 0-based slot plus one to MidfightSpawn, using that slot's fixedSpawn.
    /// TutOverDialogue clears fixedSpawn when the stage ends.
    /// </summary>
    void TutAddPlayer(int playerNumber) {
        if (!playerSpent[playerNumber]) {
            SkullptorScript.theSkullptor.pActive[playerNumber] = true;
            SkullptorScript.theSkullptor.MidfightSpawn(playerNumber + 1, 0, SkullptorScript.theSkullptor.fixedSpawn[playerNumber]);
        }
    }

    /// <summary>
    /// Writes one hint line, advances the index with wraparound and, after 6 s, starts a fresh copy
    /// of itself. With five lines, each line comes back every 30 s. The chain has no stop condition
    /// and ends only when the coroutine host is disabled or destroyed.
    /// </summary>
    IEnumerator CycleText() {
        tutTex.ToWrite(tutText[textPosition]);
        
        textPosition++;
        if (textPosition >= tutText.Length) {
            textPosition = 0;
        }

        yield return new WaitForSeconds(6f);
        StartCoroutine(CycleText());
    }

    /// <summary>
    /// Used in the final lesson only. It announces the challenge and, after 4.5 s, turns the
    /// spawned sensei into the boss by adding SenseiTutorialBossScript with a back-reference. It
    /// then calls ScoreHealer on the sensei's controller and starts the taunts.
    /// </summary>
    IEnumerator StartTutTaunts() { //Misc Tutorial taunts.
        tutTex.ToWrite("You've done well so far, now show me what you've   learned!");
        yield return new WaitForSeconds(4.5f);
        SenseiTutorialBossScript newSenseiScri = sensei.AddComponent<SenseiTutorialBossScript>();
        newSenseiScri.tutScri = this;

        sensei.GetComponent<SteadyBeetCon>().ScoreHealer();

        FillTutTaunts();
    }

    /// <summary>
    /// Refills the pool with all six taunts and restarts TutTaunts. It runs once at the start and
    /// again whenever the pool runs dry.
    /// </summary>
    void FillTutTaunts() {//Misc Tutorial taunts.
        tutTaunts = new List<string>();
        tutTaunts.Add("Press 'ESC' to   give up now.");
        tutTaunts.Add("Do you think I   taught you       everything?");
        tutTaunts.Add("Sweep the leg!");
        tutTaunts.Add("I hope you're nottoo jealous of mybeard.");
        tutTaunts.Add("Eyes on the      fight, buddy.");
        tutTaunts.Add("If at first you  don't succeed,   die, die again.");
        
        StartCoroutine(TutTaunts());
    }



    /// <summary>
    /// Draws a taunt at random without repeats. Random.Range with int bounds excludes the upper
    /// bound, and the pool is never empty when drawn from, so the index is always valid. After 10 s
    /// the cycle continues only while the sensei exists, which gives one round of six taunts per 60
    /// s before the refill.
    /// </summary>
    IEnumerator TutTaunts() { //Misc Tutorial taunts.
        textPosition = Random.Range(0, tutTaunts.Count);
        tutTex.ToWrite(tutTaunts[textPosition]);
        tutTaunts.RemoveAt(textPosition);

        yield return new WaitForSeconds(10f);
        if (sensei != null) {
            if (tutTaunts.Count > 0) {
                StartCoroutine(TutTaunts());
            } else {
                FillTutTaunts();
            }
        }
    }
    

    /// <summary>
    /// Builds the sensei from beetleObject and removes its PlayerInputScript so no controller
    /// drives it. It then adds the lesson's behaviour script and sets the sensei up as a CPU enemy
    /// with playerNumber 0, a number that KOPoint ignores.
    /// </summary>
    public void SpawnSensei() {
        SkullptorScript.theSkullptor.sfxAudioChannel.PlayOneShot(SkullptorScript.theSkullptor.sfxRespawn);


        // The flash appears 0.5 units below the spawnpoint, while the sensei itself spawns exactly
        // on the spawnpoint.
        Instantiate(spawnerFlash, senseiSpawnpoint.position + new Vector3(0, -0.5f), Quaternion.identity);

        sensei = Instantiate(beetleObject, senseiSpawnpoint.position, Quaternion.identity);

        Destroy(sensei.GetComponent<PlayerInputScript>());


        // TUT_RULES has no case here, so in that lesson the sensei gets only the shared components
        // added below.
        switch (currentTut) {
            case TUT_MOVEMENT:
                sensei.AddComponent<MovementSenseiScript>();
                break;
            case TUT_DASH:
                sensei.AddComponent<RushSenseiScript>();
                break;
            case TUT_THROWSLAM:
                sensei.AddComponent<AttackSenseiScript>();
                break;
            case TUT_TURBO:
                sensei.AddComponent<TurboSenseiScript>();
                break;
            case TUT_COMETHOOK:
                sensei.AddComponent<CometSenseiScript>();
                break;
            case TUT_FLIP:
                sensei.AddComponent<FlipSenseiScript>();
                break;
            case TUT_HADO:
                sensei.AddComponent<HadoSenseiScript>();
                break;
            case TUT_DESTRUCTION:
                sensei.AddComponent<DestructionSenseiScript>();
                break;
            case TUT_CANCEL:
                sensei.AddComponent<CancelAttackSenseiScript>();
                break;
            case TUT_BOUNCE:
                sensei.AddComponent<BounceSenseiScript>();
                break;
            case TUT_QUICKTURN:
                sensei.AddComponent<QuickturnSenseiScript>();
                break;
            case TUT_COUNTER:
                sensei.AddComponent<CounterSenseiScript>();
                break;
            case TUT_REFLECT:
                sensei.AddComponent<ReflectSenseiScript>();
                break;
            case TUT_ULTRA:
                sensei.AddComponent<UltraSenseiScript>();
                break;
            case TUT_FINAL:
                senseiSpent = true;
                break;
        }
        
        // Every sensei except the final one gets SenseiStatusScript. The final sensei receives
        // SenseiTutorialBossScript from StartTutTaunts instead.
        if (currentTut != TUT_FINAL) {
            sensei.AddComponent<SenseiStatusScript>();
        }

        sensei.AddComponent<BlockComet>();
        SteadyBeetCon senseiScri = sensei.GetComponent<SteadyBeetCon>();
        senseiScri.character = 4;
        senseiScri.facingRight = true;
        senseiScri.playerNumber = 0;
        senseiScri.cpuEnemy = true;

        // The sensei is activated only after every component and field has been set.
        sensei.SetActive(true);

        // Cleared last, so Update can spawn a new sensei once this one is gone.
        senseiSpawning = false;
    }

    /// <summary>
    /// Spawns at a spawnpoint index picked uniformly from [0, Length). This requires tutEnemies and
    /// spawningEnemy, which Start allocates only in the rules, counter, reflect and final lessons.
    /// </summary>
    public void SpawnEnemyRandom() {
        SpawnTutEnemy(Random.Range(0, enemySpawnpoints.Length));
    }

    /// <summary>
    /// Spawns a practice enemy at the given spawnpoint from the same prefab as the sensei. The
    /// enemy moves at half speed, is tinted, gets a TutEnemyControl that points back here and a
    /// feeler child, and is registered as a final minion when needed.
    /// </summary>
    void SpawnTutEnemy(int enemyNumber) {
        spawningEnemy[enemyNumber] = true;

        SkullptorScript.theSkullptor.sfxAudioChannel.PlayOneShot(SkullptorScript.theSkullptor.sfxRespawn);


        Instantiate(spawnerFlash, enemySpawnpoints[enemyNumber].position + new Vector3(0, -0.5f), Quaternion.identity);
        
        tutEnemies[enemyNumber] = Instantiate(beetleObject, enemySpawnpoints[enemyNumber].position + new Vector3(0, -0.5f), Quaternion.identity);
        Destroy(tutEnemies[enemyNumber].GetComponent<PlayerInputScript>());

        // Halves the speed copied from the prefab, so a value of 8 becomes 4. This makes practice
        // enemies slower than the sensei, whose speed is left unchanged.
        tutEnemies[enemyNumber].GetComponent<SteadyBeetCon>().playerSpeed /= 2;


        // As with the sensei, playerNumber 0 means that KOing this enemy never touches any quota.
        SteadyBeetCon tutEnemyScri =  tutEnemies[enemyNumber].GetComponent<SteadyBeetCon>();

        tutEnemyScri.character = 4;
        tutEnemyScri.facingRight = true;
        tutEnemyScri.playerNumber = 0;
        tutEnemyScri.cpuEnemy = true;

        // The translucent tint (alpha about 0.59) visually separates practice enemies from the
        // sensei.
        tutEnemies[enemyNumber].GetComponent<SpriteRenderer>().color = new Color(0, 0.9019608f, 1, 0.5882353f);

        TutEnemyControl control = tutEnemies[enemyNumber].AddComponent<TutEnemyControl>();
        control.directorScript = this;

        // Parenting makes the feeler move with the enemy and be destroyed along with it.
        GameObject feeler = Instantiate(enemyFeeler, tutEnemies[enemyNumber].transform.position, Quaternion.identity);
        feeler.transform.parent = tutEnemies[enemyNumber].transform;

        tutEnemies[enemyNumber].SetActive(true);

        // AboutFace runs after activation, and only for spawnpoints whose enemyFacing entry is
        // false.
        if (!enemyFacing[enemyNumber]){
            tutEnemyScri.AboutFace();
        }

        // Only final-lesson enemies are tracked, so that FinalVictory can kill the survivors.
        if (currentTut == TUT_FINAL) {
            finalMinions.Add(tutEnemies[enemyNumber]);
        }

        // The flag covers only this synchronous call, so TutEnemyCheckup sees it as false again on
        // its next tick.
        spawningEnemy[enemyNumber] = false;
    }

    /// <summary>
    /// Runs every second, starting 3 s after Start. Any slot whose enemy has been destroyed is
    /// refilled, so the rules, counter and reflect lessons keep one enemy per spawnpoint. In
    /// TUT_FINAL it does nothing.
    /// </summary>
    void TutEnemyCheckup() {
        if (currentTut == TUT_RULES || currentTut == TUT_COUNTER || currentTut == TUT_REFLECT) {
            for (int i = 0; i < tutEnemies.Length; i++) {
                if (tutEnemies[i] == null && !spawningEnemy[i]) {
                    SpawnTutEnemy(i);
                }
            }
        }
    }

    /// <summary>
    /// Takes a 1-based player number. Example: with a quota of 3, calls for player 2 take
    /// pointsLeft[1] through 2, 1 and 0, and the call that reaches 0 starts KOClear(1).
    /// </summary>
    public void KOPoint(int playerNumber) {
        if (playerNumber > 0) {// this is check. KOing a player 0 should do nothing.
            pointsLeft[playerNumber - 1]--; // pointsLeft uses an indexing 0,1,2,3
            if (pointsLeft[playerNumber - 1] < 0) {
                pointsLeft[playerNumber - 1] = 0;
            }
            if (pointsLeft[playerNumber - 1] < 1) {
                StartCoroutine(KOClear(playerNumber - 1));
            }
        }
    }

    /// <summary>
    /// Takes a 0-based slot and waits while that slot has no brain, so the clear happens once the
    /// player is present. The beetle is then replaced by a danceMec instance at the same spot, and
    /// its WinningColor is set to the 0-based player index.
    /// </summary>
    IEnumerator KOClear(int playerNum) {
        while (SkullptorScript.theSkullptor.pBrain[playerNum] == null) {
            yield return null;
        }
        SteadyBeetCon playerScri = SkullptorScript.theSkullptor.pBrain[playerNum];
        Vector3 pos = playerScri.transform.position;
        GameObject dancer = Instantiate(danceMec, pos, Quaternion.identity);
        Destroy(playerScri.gameObject);
        // Destroy takes effect only at the end of the frame, so playerScri can still be read on
        // this line.
        dancer.GetComponent<Animator>().SetInteger("WinningColor", playerScri.playerNumber-1);
    }

    /// <summary>
    /// Ends the final lesson as a win. It kills the surviving minions and turns every present
    /// player into a dancer. It grants achSoloSensei when exactly one slot is active, records
    /// tutClears[15], saves, and then continues in ExtendVictoryDance.
    /// </summary>
    public void FinalVictory() {
        for (int i = 0; i < finalMinions.Count; i++) {
            if (finalMinions[i] != null) {
                finalMinions[i].GetComponent<SteadyBeetCon>().DeathNow(false, true, 1);
            }
        }
        // Counts slots flagged active, even those that currently have no brain.
        int activePlayers = 0;
        for (int i = 0; i < 4; i++) {
            if (SkullptorScript.theSkullptor.pActive[i]) {
                activePlayers++;
            }
            if (SkullptorScript.theSkullptor.pBrain[i] != null) {
                StartCoroutine(KOClear(SkullptorScript.theSkullptor.pBrain[i].playerNumber - 1));
            }
            
        }
        if (activePlayers == 1) {
            SkullptorScript.theSkullptor.achSoloSensei = true;
        }
        SkullptorScript.theSkullptor.levelEnded = true;
        SkullptorScript.theSkullptor.tutClears[currentTut-1] = true;
        SkullptorScript.theSkullptor.SaveData();

        StartCoroutine(ExtendVictoryDance());
    }
    
    /// <summary>
    /// Lets the dance play for 2 s and unlocks character slot 4 once, with an announcement. It then
    /// waits while ulScreenUp is set before opening the same end dialogue that normal lessons use.
    /// </summary>
    IEnumerator ExtendVictoryDance() {
        yield return new WaitForSeconds(2f);
        if (!SkullptorScript.theSkullptor.charUnlocks[4]) {
            SkullptorScript.theSkullptor.charUnlocks[4] = true;
            SkullptorScript.theSkullptor.AnnounceUnlock(1);
        }
        while (SkullptorScript.theSkullptor.ulScreenUp) {
            yield return null;
        }
        StartCoroutine(TutOverDialogue());
    }

    /// <summary>
    /// The count starts at -1, so game over triggers when at most one slot still has a brain. One
    /// brain gives 0 and ends the lesson; two brains give 1, and play continues.
    /// </summary>
    public void FinalLessonFailed() {
        int activePlayers = -1;
        for (int i = 0; i < 4; i++) {
            if (SkullptorScript.theSkullptor.pBrain[i] != null) {
                activePlayers++;
            }
        }
        if (activePlayers < 1) {
            StartCoroutine(TutGameOver());
        }
    }

    /// <summary>
    /// Marks the level as ended at once. After 2 s it removes the banner and opens the pause menu
    /// in game-over mode for the lowest-numbered active slot, falling back to slot 0.
    /// </summary>
    IEnumerator TutGameOver() {
        SkullptorScript.theSkullptor.levelEnded = true;

        yield return new WaitForSeconds(2f);
        int playerPauser = 0;
        for (int i = 0; i < 4; i++) {
            if (SkullptorScript.theSkullptor.pActive[i]) {
                playerPauser = i;
                break;
            }
        }


        SkullptorScript.theSkullptor.CleanUpWinBanner();

        SkullptorScript.theSkullptor.progPause = true;
        SkullptorScript.theSkullptor.gamoverPause = true;
        SkullptorScript.theSkullptor.openControlPause = true;
        StartCoroutine(SkullptorScript.theSkullptor.PauseGame(Rewired.ReInput.players.GetPlayer(playerPauser), playerPauser));        
    }

    /// <summary>
    /// Checks every frame and holds the hint cycle until the singleton reports levelStarted.
    /// </summary>
    IEnumerator WaitToWrite() {
        while (!SkullptorScript.theSkullptor.levelStarted) {
            yield return null;
        }
        StartCoroutine(CycleText());
    }



    /// <summary>
    /// Sums the remaining quota over active slots only, clamping negatives to 0 first. The stage
    /// clears when the sum is 0 and at least one slot is active. Two active players with 0 and 2
    /// points left give a sum of 2, so the check keeps waiting; with no active players there is
    /// never a clear.
    /// </summary>
    void CheckProceed() { // checks if the tutorial is what we needed.
        int checkPoints = 0;
        int checkActives = 0;
        for (int i = 0; i < 4; i++) {
            if (SkullptorScript.theSkullptor.pActive[i]) {
                checkActives += 1;
                if (pointsLeft[i] < 0) {
                    pointsLeft[i] = 0;
                }
                checkPoints += pointsLeft[i];// this should be 0.
            }
        }
        
        if (checkPoints < 1 && checkActives > 0) { // Start the process for tutorial courses completed.
            // Cancelled first, so the clear is recorded and TutOverDialogue starts only once.
            CancelInvoke("CheckProceed");
            SkullptorScript.theSkullptor.levelEnded = true;

            // currentTut is 1-based, so the movement lesson writes slot 0.
            SkullptorScript.theSkullptor.tutClears[currentTut-1] = true; // record tutorial completion.
            SkullptorScript.theSkullptor.SaveData();

            // CheckFinal runs after the clear is written, so its count includes this lesson.
            CheckFinal();
            StartCoroutine(TutOverDialogue());
        }
    }

    /// <summary>
    /// Acts only when leaving the Ultra lesson, where nextTut is SCENE_TUTORIAL_16. It counts the
    /// cleared slots 0 to 15 and sets levelManager.nextLevel to 103 when at least 15 are set, and
    /// to 95 otherwise. For example, clearing all fifteen lessons before the final gives a count of
    /// 15, which picks 103.
    /// </summary>
    void CheckFinal() {
        if (nextTut == SkullptorScript.SCENE_TUTORIAL_16) {
            int clearCount = 0;
            for (int i = 0; i < TUT_FINAL; i++) {
                if (SkullptorScript.theSkullptor.tutClears[i]) {
                    clearCount += 1;
                }
            }

            Debug.Log(clearCount);

            if (clearCount >= TUT_ULTRA) {
                SkullptorScript.theSkullptor.levelManager.nextLevel = 103;
            } else {
                SkullptorScript.theSkullptor.levelManager.nextLevel = 95;
            }
        }
    }


    /// <summary>
    /// End sequence shared by all lessons. It slides in the win banner, plays the success sound and
    /// clears every fixedSpawn. After 1.5 s it stops rumble on every joystick of Rewired players 0
    /// to 3. It then waits for all buttons to be released before removing the banner and opening
    /// the progress pause menu for the first active slot.
    /// </summary>
    IEnumerator TutOverDialogue() {
        SkullptorScript.theSkullptor.activeWinBanner.GetComponent<UISliderScript>().CallSlideIn(new Vector3(0, 0), true);
        SkullptorScript.theSkullptor.PlaySound(SkullptorScript.theSkullptor.sfxTutSucess);

        for (int i = 0; i < 4; i++) {
            SkullptorScript.theSkullptor.fixedSpawn[i] = null;
        }

        yield return new WaitForSeconds(1.5f);
        
        for (int i = 0; i < 4; i++) {
            for (int j = 0; j < Rewired.ReInput.players.Players[i].controllers.Joysticks.Count; j++) {
                Rewired.ReInput.players.Players[i].controllers.Joysticks[j].StopVibration();
            }
        }

        SkullptorScript.theSkullptor.escapeOverride = true;

        // Checked each frame, so the menu opens only on a frame where all four players have
        // released every button.
        while (Rewired.ReInput.players.GetPlayer(0).GetAnyButton() || Rewired.ReInput.players.GetPlayer(1).GetAnyButton() || Rewired.ReInput.players.GetPlayer(2).GetAnyButton() || Rewired.ReInput.players.GetPlayer(3).GetAnyButton()) {
            yield return null;
        }
        SkullptorScript.theSkullptor.CleanUpWinBanner();

        // Falls back to slot 0 when no slot is active.
        int playerPauser = 0;
        for (int i = 0; i < 4; i++) {
            if (SkullptorScript.theSkullptor.pActive[i]) {
                playerPauser = i;
                break;
            }
        }
        SkullptorScript.theSkullptor.progPause = true;
        SkullptorScript.theSkullptor.openControlPause = true;
        StartCoroutine(SkullptorScript.theSkullptor.PauseGame(Rewired.ReInput.players.GetPlayer(playerPauser), playerPauser));  
    }

}
