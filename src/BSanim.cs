/*
 * Drives a character's sprite animation. At startup it picks a frame layout and three sprite
 * sheets (normal, danger, rock) by character number, then slices them into 93 frame arrays, 31 per
 * sheet. The Anim* setters record head position, stance, walking, flinching and flying. Each
 * Update compares these with the last routed values, and on any change RouteAnim maps them to one
 * of the 31 animation keys. SetAnim then shifts that key into the danger or rock block, based on
 * the beetle script's power-up and health. A self-restarting PlayAnim coroutine shows one frame,
 * waits the animation's speed and holds while frozen; RouteAnim stops and restarts it by its
 * string name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Needs a SteadyBeetCon and a SpriteRenderer on the same GameObject. Awake reads both, and SetAnim
/// reads currentPup and healthPercent from the SteadyBeetCon on every route.
/// </summary>
public class BSanim : MonoBehaviour {

    //Which character  the animation links to
    public int myCharacter;

    //The script that creates the beetle
    SteadyBeetCon myBeetScript;

    public Texture2D baseTex;

    //Sprite array containing this beetles animations
    Sprite[] mySprites;
    /// <summary>
    /// Indexed with the same start and end tables as mySprites, so a danger sheet needs at least as
    /// many sprites as the layout's highest end index plus one.
    /// </summary>
    Sprite[] myDangerZoneSprites;
    /// <summary>
    /// Same indexing rule as the danger sheet; boss and enemy characters point this at the normal
    /// sheet instead.
    /// </summary>
    Sprite[] myRockSprites;
    //An array of the arrays of each animation sprite
    Sprite[][] myAnims;
    //Array of ints indicating where each animation begins
    int[] animStarts;
    //Array of ints indicating where each animation ends
    int[] animEnds;
    //Array storing the animation speed of each animation
    float[] animSpeed;
    //Array holding the frames of the current animation
    Sprite[] curAnim;
    //int representing the current animation frame
    int curFrame;
    //Animation speed
    float curAnimSpeed = 0.1f;

    //Sprite renderer attached to the GameObject that carries and displays the sprites
    SpriteRenderer mySpri;

    //Animation key constants
    public const int ANIM_STAND_NEUT = 0;
    public const int ANIM_WALK_NEUT = 1;
    public const int ANIM_STAND_DOWN = 2;
    public const int ANIM_WALK_DOWN = 3;
    public const int ANIM_STAND_UP = 4;
    public const int ANIM_WALK_UP = 5;
    public const int ANIM_CROUCH_NEUT = 6;
    public const int ANIM_CROUCH_DOWN = 7;
    public const int ANIM_CROUCH_UP = 8;
    public const int ANIM_BRACED = 9;
    public const int ANIM_MATE_NEUT = 10;
    public const int ANIM_MATE_DOWN = 11;
    public const int ANIM_MATE_UP = 12;
    public const int ANIM_FLIGHT_NEUT = 13;
    public const int ANIM_FLIGHT_DOWN = 14;
    public const int ANIM_FLIGHT_UP = 15;
    public const int ANIM_FLIP_BACK = 16;
    public const int ANIM_FLIP_FRONT = 17;
    public const int ANIM_RUSH_NEUT = 18;
    public const int ANIM_RUSH_DOWN = 19;
    public const int ANIM_RUSH_UP = 20;
    public const int ANIM_COMET = 21;
    public const int ANIM_HOOK = 22;
    public const int ANIM_PLUNGE = 23;
    public const int ANIM_ROCKET = 24;
    public const int ANIM_FALLING_NEUT = 25;
    public const int ANIM_FALLING_DOWN = 26;
    public const int ANIM_FALLING_UP = 27;
    public const int ANIM_THROWN = 28;
    public const int ANIM_FLINCH_GROUND = 29;
    public const int ANIM_FLINCH_FLIGHT = 30;

    //Values representing the different aspects of the current state
    int stance;
    /// <summary>
    /// The prev fields start at their defaults (0 and false), so the first Update routes only if
    /// some current value differs from those defaults.
    /// </summary>
    int headPos = SteadyBeetCon.HEAD_AHEAD;
    bool walking;
    bool flinching;
    bool flying;

    //Values representing the different aspects of the previously updated state
    int prevHeadPos;
    int prevStance;
    bool prevWalking;
    bool prevFlinching;
    bool prevFlying;

    /// <summary>
    /// Set through SetFreeze; PlayAnim keeps showing the current frame for as long as this is true.
    /// </summary>
    bool frozen;

    /// <summary>
    /// Offset that SetAnim adds to a base key to reach the danger or rock copy of an animation in
    /// myAnims.
    /// </summary>
    int stateMod;

    /// <summary>
    /// 31 is the number of base animation keys (0 to 30), so myAnims holds normal keys in 0–30,
    /// danger in 31–61 and rock in 62–92. STATEMOD_DANGER also serves as the length of the per-key
    /// tables.
    /// </summary>
    const int STATEMOD_NORMAL = 0;
    const int STATEMOD_DANGER = 31;
    const int STATEMOD_ROCK = 62;

    //Set up the anim handler
    void Awake()
    {
        // Read from the controller at Awake, which overwrites any value set on this public field.
        myCharacter = GetComponent<SteadyBeetCon>().character;
        mySpri = GetComponent<SpriteRenderer>();
        // 93 slots = 3 sheets × 31 base animations; InitChar fills every slot.
        myAnims = new Sprite[93][];
        InitChar();
    }

    //Tell the handler which sprites and animations belong to the character its dealing with
    void InitChar()
    {
        // Cached here for SetAnim; the boss and enemy flags read below also come from this script.
        myBeetScript = GetComponent<SteadyBeetCon>();
        // Start and end tables are indexed only by base key 0–30; danger and rock keys are mapped
        // back into this range by CreateAnim.
        animStarts = new int[STATEMOD_DANGER];
        animEnds = new int[STATEMOD_DANGER];

        //Define the starts and ends of the animations from the appropriate sprite sheet
        if (myCharacter == 4 || myCharacter == 6 || myCharacter == 5 || myCharacter == 7) {
            SetSenseiFrames();
        }
        else if (myCharacter == 12 || myCharacter == 10) {
            SetMechaFrames();
        }
        else {
            // Default layout: ends are inclusive, and each walk starts on its stand frame. For
            // example, stand neutral is frame 0 and walk neutral is 0–2, so walking begins from
            // the standing pose. The highest index is 50, so each sheet needs at least 51 sprites.
            animStarts[0] = 0;
            animEnds[0] = 0;
            animStarts[1] = 0;
            animEnds[1] = 2;
            animStarts[2] = 3;
            animEnds[2] = 3;
            animStarts[3] = 3;
            animEnds[3] = 5;
            animStarts[4] = 6;
            animEnds[4] = 6;
            animStarts[5] = 6;
            animEnds[5] = 8;
            animStarts[6] = 9;
            animEnds[6] = 9;
            animStarts[7] = 10;
            animEnds[7] = 10;
            animStarts[8] = 11;
            animEnds[8] = 11;
            animStarts[9] = 12;
            animEnds[9] = 12;
            animStarts[10] = 13;
            animEnds[10] = 13;
            animStarts[11] = 14;
            animEnds[11] = 14;
            animStarts[12] = 15;
            animEnds[12] = 15;
            animStarts[13] = 16;
            animEnds[13] = 17;
            animStarts[14] = 18;
            animEnds[14] = 19;
            animStarts[15] = 20;
            animEnds[15] = 21;
            animStarts[16] = 22;
            animEnds[16] = 24;
            animStarts[17] = 25;
            animEnds[17] = 28;
            animStarts[18] = 29;
            animEnds[18] = 30;
            animStarts[19] = 31;
            animEnds[19] = 32;
            animStarts[20] = 33;
            animEnds[20] = 34;
            animStarts[21] = 35;
            animEnds[21] = 35;
            animStarts[22] = 36;
            animEnds[22] = 36;
            animStarts[23] = 37;
            animEnds[23] = 37;
            animStarts[24] = 38;
            animEnds[24] = 39;
            animStarts[25] = 40;
            animEnds[25] = 41;
            animStarts[26] = 42;
            animEnds[26] = 43;
            animStarts[27] = 44;
            animEnds[27] = 45;
            animStarts[28] = 46;
            animEnds[28] = 48;
            animStarts[29] = 49;
            animEnds[29] = 49;
            animStarts[30] = 50;
            animEnds[30] = 50;
        }

        // Speeds are seconds per frame, kept per base key only; danger and rock variants reuse
        // them through SetAnim.
        animSpeed = new float[STATEMOD_DANGER];

        for (int z = 0; z < animSpeed.Length; z++) {
            // Keys 13–17 are the three flight and two flip animations, which step twice as fast as
            // the rest.
            if (z == 16 || z == 17 || z == 15 || z == 14 || z == 13) {
                animSpeed[z] = 0.05f;
            }
            else {
                animSpeed[z] = 0.1f;
            }
        }

        bool isHalloween = false;

        // Reads the local system clock for one fixed calendar day plus the early hours of the
        // next. Characters 0–12 all match earlier branches, so this flag only affects characters
        // above 12.
        if ((System.DateTime.Now.Month == 10 && System.DateTime.Now.Day == 31) ||
            (System.DateTime.Now.Month == 11 && System.DateTime.Now.Day == 1 && System.DateTime.Now.Hour < 7)) {
            isHalloween = true;
        }

        if (myCharacter == 0) {
            mySprites = Resources.LoadAll<Sprite>("Sprites/Beetles/beetleBlueCurrent");
            myDangerZoneSprites = Resources.LoadAll<Sprite>("Sprites/Beetles/Danger/blueDangerReady");
            myRockSprites = Resources.LoadAll<Sprite>("Sprites/Beetles/Rock/blueRock");
        }
        else if (myCharacter == 1) {
            mySprites = Resources.LoadAll<Sprite>("Sprites/Beetles/beetleRedCurrent");
            myDangerZoneSprites = Resources.LoadAll<Sprite>("Sprites/Beetles/Danger/redDangerReady");
            myRockSprites = Resources.LoadAll<Sprite>("Sprites/Beetles/Rock/redRock");
        }
        else if (myCharacter == 2) {
            mySprites = Resources.LoadAll<Sprite>("Sprites/Beetles/beetleYellowCurrent");
            myDangerZoneSprites = Resources.LoadAll<Sprite>("Sprites/Beetles/Danger/yellowDangerReady");
            myRockSprites = Resources.LoadAll<Sprite>("Sprites/Beetles/Rock/yellowRock");
        }
        else if (myCharacter == 3) {
            mySprites = Resources.LoadAll<Sprite>("Sprites/Beetles/beetlePurpleCurrent");
            myDangerZoneSprites = Resources.LoadAll<Sprite>("Sprites/Beetles/Danger/purpleDangerReady");
            myRockSprites = Resources.LoadAll<Sprite>("Sprites/Beetles/Rock/purpleRock");
        }
        else if (myCharacter == 4) {
            // A boss uses one sheet for all three states, so its danger and rock keys resolve to
            // the same frames as normal.
            if (myBeetScript.cpuBoss) {
                mySprites = Resources.LoadAll<Sprite>("Sprites/Beetles/Enemies/Bosses/senseiBoss");
                myDangerZoneSprites = mySprites;
                myRockSprites = mySprites;
            }
            else {
                mySprites = Resources.LoadAll<Sprite>("Sprites/Beetles/beetleSenseiCurrent");
                myDangerZoneSprites = Resources.LoadAll<Sprite>("Sprites/Beetles/Danger/senseiDangerReady");
                myRockSprites = Resources.LoadAll<Sprite>("Sprites/Beetles/Rock/senseiRock");
            }
        }
        else if (myCharacter == 9) {
            if (myBeetScript.cpuBoss) {
                mySprites = Resources.LoadAll<Sprite>("Sprites/Beetles/Enemies/Bosses/scarabBoss");
                myDangerZoneSprites = mySprites;
                myRockSprites = mySprites;
            }
            else {
                mySprites = Resources.LoadAll<Sprite>("Sprites/Beetles/beetleScarabCurrent");
                myDangerZoneSprites = Resources.LoadAll<Sprite>("Sprites/Beetles/Danger/scarabDangerReady");
                myRockSprites = Resources.LoadAll<Sprite>("Sprites/Beetles/Rock/scarabRock");
            }
        }
        else if (myCharacter == 5) {
            if (myBeetScript.cpuBoss) {
                mySprites = Resources.LoadAll<Sprite>("Sprites/Beetles/Enemies/Bosses/ladybugBoss");
                myDangerZoneSprites = mySprites;
                myRockSprites = mySprites;
            }
            else {
                mySprites = Resources.LoadAll<Sprite>("Sprites/Beetles/beetleLadybugCurrent");
                myDangerZoneSprites = Resources.LoadAll<Sprite>("Sprites/Beetles/Danger/ladybugDangerReady");
                myRockSprites = Resources.LoadAll<Sprite>("Sprites/Beetles/Rock/ladybugRock");
            }
        }
        else if (myCharacter == 6) {
            if (myBeetScript.cpuBoss) {
                mySprites = Resources.LoadAll<Sprite>("Sprites/Beetles/Enemies/Bosses/fireflyBoss");
                myDangerZoneSprites = mySprites;
                myRockSprites = mySprites;
            }
            else {
                mySprites = Resources.LoadAll<Sprite>("Sprites/Beetles/beetleFireflyCurrent");
                myDangerZoneSprites = Resources.LoadAll<Sprite>("Sprites/Beetles/Danger/fireflyDangerReady");
                myRockSprites = Resources.LoadAll<Sprite>("Sprites/Beetles/Rock/fireflyRock");
            }
        }
        else if (myCharacter == 8) {
            if (myBeetScript.cpuBoss) {
                mySprites = Resources.LoadAll<Sprite>("Sprites/Beetles/Enemies/Bosses/roachBoss");
                myDangerZoneSprites = mySprites;
                myRockSprites = mySprites;
            }
            else {
                mySprites = Resources.LoadAll<Sprite>("Sprites/Beetles/beetleRoachCurrent");
                myDangerZoneSprites = Resources.LoadAll<Sprite>("Sprites/Beetles/Danger/roachDangerReady");
                myRockSprites = Resources.LoadAll<Sprite>("Sprites/Beetles/Rock/roachRock");
            }
        }
        else if (myCharacter == 7) {
            if (myBeetScript.cpuBoss) {
                mySprites = Resources.LoadAll<Sprite>("Sprites/Beetles/Enemies/Bosses/punchBoss");
                myDangerZoneSprites = mySprites;
                myRockSprites = mySprites;
            }
            else {
                mySprites = Resources.LoadAll<Sprite>("Sprites/Beetles/beetlePunchCurrent");
                myDangerZoneSprites = Resources.LoadAll<Sprite>("Sprites/Beetles/Danger/punchDangerReady");
                myRockSprites = Resources.LoadAll<Sprite>("Sprites/Beetles/Rock/punchRock");
            }
        }
        else if (myCharacter == 12) {
            if (myBeetScript.cpuBoss) {
                mySprites = Resources.LoadAll<Sprite>("Sprites/Beetles/Enemies/Bosses/mechabeetBoss");
                myDangerZoneSprites = mySprites;
                myRockSprites = mySprites;
            }
            else {
                mySprites = Resources.LoadAll<Sprite>("Sprites/Beetles/beetleMechabeetCurrent");
                myDangerZoneSprites = Resources.LoadAll<Sprite>("Sprites/Beetles/Danger/mechabeetDangerReady");
                myRockSprites = Resources.LoadAll<Sprite>("Sprites/Beetles/Rock/mechabeetRock");
            }
        }
        else if (myCharacter == 10) {
            if (myBeetScript.cpuBoss) {
                mySprites = Resources.LoadAll<Sprite>("Sprites/Beetles/Enemies/Bosses/gemBoss");
                myDangerZoneSprites = mySprites;
                myRockSprites = mySprites;
            }
            else {
                mySprites = Resources.LoadAll<Sprite>("Sprites/Beetles/beetleGemCurrent");
                myDangerZoneSprites = Resources.LoadAll<Sprite>("Sprites/Beetles/Danger/gemDangerReady");
                myRockSprites = Resources.LoadAll<Sprite>("Sprites/Beetles/Rock/gemRock");
            }
        }
        else if (myCharacter == 11) {
            // Unlike the other characters, 11 also takes the boss sheet when it is a CPU enemy.
            if (myBeetScript.cpuBoss || myBeetScript.cpuEnemy) {
                mySprites = Resources.LoadAll<Sprite>("Sprites/Beetles/Enemies/Bosses/skeletonBoss");
                myDangerZoneSprites = mySprites;
                myRockSprites = mySprites;
            }
            else {
                mySprites = Resources.LoadAll<Sprite>("Sprites/Beetles/beetleSkeletonCurrent");
                myDangerZoneSprites = Resources.LoadAll<Sprite>("Sprites/Beetles/Danger/skeletonDangerReady");
                myRockSprites = Resources.LoadAll<Sprite>("Sprites/Beetles/Rock/skeletonRock");
            }
        }
        else if (isHalloween) {
            mySprites = Resources.LoadAll<Sprite>("Sprites/Beetles/Enemies/Bosses/skeletonBoss");
            myDangerZoneSprites = mySprites;
            myRockSprites = mySprites;
        }
        else if (myCharacter == 13) {
            // Characters 13–20 load one folder for all three states, so health and power-up
            // changes do not alter their look.
            mySprites = Resources.LoadAll<Sprite>("Sprites/Beetles/Enemies/Banger");
            myDangerZoneSprites = Resources.LoadAll<Sprite>("Sprites/Beetles/Enemies/Banger");
            myRockSprites = Resources.LoadAll<Sprite>("Sprites/Beetles/Enemies/Banger");
        }
        else if (myCharacter == 14) {
            mySprites = Resources.LoadAll<Sprite>("Sprites/Beetles/Enemies/Flapper");
            myDangerZoneSprites = Resources.LoadAll<Sprite>("Sprites/Beetles/Enemies/Flapper");
            myRockSprites = Resources.LoadAll<Sprite>("Sprites/Beetles/Enemies/Flapper");
        }
        else if (myCharacter == 15) {
            mySprites = Resources.LoadAll<Sprite>("Sprites/Beetles/Enemies/Boomer");
            myDangerZoneSprites = Resources.LoadAll<Sprite>("Sprites/Beetles/Enemies/Boomer");
            myRockSprites = Resources.LoadAll<Sprite>("Sprites/Beetles/Enemies/Boomer");
        }
        else if (myCharacter == 16) {
            mySprites = Resources.LoadAll<Sprite>("Sprites/Beetles/Enemies/Roamer");
            myDangerZoneSprites = Resources.LoadAll<Sprite>("Sprites/Beetles/Enemies/Roamer");
            myRockSprites = Resources.LoadAll<Sprite>("Sprites/Beetles/Enemies/Roamer");
        }
        else if (myCharacter == 17) {
            mySprites = Resources.LoadAll<Sprite>("Sprites/Beetles/Enemies/Flipster");
            myDangerZoneSprites = Resources.LoadAll<Sprite>("Sprites/Beetles/Enemies/Flipster");
            myRockSprites = Resources.LoadAll<Sprite>("Sprites/Beetles/Enemies/Flipster");
        }
        else if (myCharacter == 18) {
            mySprites = Resources.LoadAll<Sprite>("Sprites/Beetles/Enemies/Dragon");
            myDangerZoneSprites = Resources.LoadAll<Sprite>("Sprites/Beetles/Enemies/Dragon");
            myRockSprites = Resources.LoadAll<Sprite>("Sprites/Beetles/Enemies/Dragon");
        }
        else if (myCharacter == 19) {
            mySprites = Resources.LoadAll<Sprite>("Sprites/Beetles/Enemies/Blaster");
            myDangerZoneSprites = Resources.LoadAll<Sprite>("Sprites/Beetles/Enemies/Blaster");
            myRockSprites = Resources.LoadAll<Sprite>("Sprites/Beetles/Enemies/Blaster");
        }
        else if (myCharacter == 20) {
            mySprites = Resources.LoadAll<Sprite>("Sprites/Beetles/Enemies/Hunter");
            myDangerZoneSprites = Resources.LoadAll<Sprite>("Sprites/Beetles/Enemies/Hunter");
            myRockSprites = Resources.LoadAll<Sprite>("Sprites/Beetles/Enemies/Hunter");
        }

        // Builds all 93 frame arrays up front, so switching animation later is just an array
        // lookup with no loading.
        for (int i = 0; i < myAnims.Length; i++) {
            CreateAnim(i);
        }

        gameObject.GetComponent<SpriteRenderer>().sprite = mySprites[Random.Range(0, mySprites.Length)];

        // PlayAnim runs synchronously up to its first yield, so the first standing frame is
        // already on the renderer when this method returns.
        curAnim = myAnims[ANIM_STAND_NEUT];
        StartCoroutine("PlayAnim");
    }

    /// <summary>
    /// Copies one inclusive frame range from the right sheet into myAnims[animKey]. The key's block
    /// picks the sheet, and subtracting the block offset gives the base key for the tables.
    /// Example: key 63 is in the rock block, base key 1 (walk neutral). In the default layout that
    /// is frames 0–2, so it gets 3 rock sprites.
    /// </summary>
    void CreateAnim(int animKey)
    {
        // Local variable that hides the stateMod field; it holds a negative offset from a block
        // key back to its base key.
        int stateMod = 0;

        if (animKey > 61) {
            stateMod = -STATEMOD_ROCK;
        }
        else if (animKey > 30) {
            stateMod = -STATEMOD_DANGER;
        }

        // Length is end − start + 1 because ends are inclusive; a single-frame animation has start
        // equal to end and length 1.
        Sprite[] theAnim = new Sprite[animEnds[animKey + stateMod] - animStarts[animKey + stateMod] + 1];
        int extraCounter = 0;
        // These thresholds match the offsets chosen above: below 31 normal, below 62 danger,
        // otherwise rock.
        if (animKey < STATEMOD_DANGER) {
            for (int i = animStarts[animKey + stateMod]; i < animEnds[animKey + stateMod] + 1; i++) {
                theAnim[extraCounter] = mySprites[i];
                extraCounter++;
            }
        }
        else if (animKey < STATEMOD_ROCK) {
            for (int i = animStarts[animKey + stateMod]; i < animEnds[animKey + stateMod] + 1; i++) {
                theAnim[extraCounter] = myDangerZoneSprites[i];
                extraCounter++;
            }
        }
        else {
            for (int i = animStarts[animKey + stateMod]; i < animEnds[animKey + stateMod] + 1; i++) {
                theAnim[extraCounter] = myRockSprites[i];
                extraCounter++;
            }
        }

        myAnims[animKey] = theAnim;

    }

    public void AnimHead(int incHead)
    {
        // The prev values hold the last routed state and are set only in DetectAnimChange, so
        // setting the same new value twice before the next Update still shows the change.
        headPos = incHead;
    }

    /// <summary>
    /// Stance is compared with the SteadyBeetCon stance constants in RouteAnim; a value matching
    /// none of them leaves the current animation playing.
    /// </summary>
    public void AnimStance(int incStance)
    {
        stance = incStance;
    }

    public void AnimWalking(bool incWalking)
    {
        walking = incWalking;
    }

    public void AnimFlinch(bool incFlinch)
    {
        flinching = incFlinch;
    }

    public void AnimFlight(bool incFlight)
    {
        flying = incFlight;
    }

    /// <summary>
    /// Polling every frame means several setter calls within one frame produce at most one reroute.
    /// </summary>
    void Update()
    {
        DetectAnimChange();
    }

    void DetectAnimChange()
    {
        // Only these five values are compared. A power-up or health change by itself does not
        // trigger a reroute here, even though SetAnim reads both.
        if (prevHeadPos != headPos ||
        prevStance != stance ||
        prevWalking != walking ||
        prevFlinching != flinching ||
        prevFlying != flying) {
            prevHeadPos = headPos;
            prevStance = stance;
            prevWalking = walking;
            prevFlinching = flinching;
            prevFlying = flying;
            RouteAnim();
        }
    }

    /// <summary>
    /// Reroutes without the change check, so callers can refresh after power-up or health changes
    /// that DetectAnimChange does not watch. It leaves the prev values untouched.
    /// </summary>
    public void UpdateState()
    {
        RouteAnim();
    }

    void RouteAnim()
    {
        // Stops the running frame loop by name so it can restart on the new animation at once,
        // instead of finishing the old delay first.
        StopCoroutine("PlayAnim");

        //This section is a glorious mess
        //Edit at own peril
        //Harharharhar get it?
        //Some depressing saps just can't take a little humor

        if (flinching) {
            // Flinching outranks every stance; only flight decides which flinch is shown.
            if (flying) {
                SetAnim(ANIM_FLINCH_FLIGHT);
            }
            else {
                SetAnim(ANIM_FLINCH_GROUND);
            }
        }
        else if (stance == SteadyBeetCon.STANCE_STANDING) { //Running Stance
            // In each head-aware branch, HEAD_AHEAD gives neutral, HEAD_UP gives up, and any other
            // value falls through to down.
            if (walking) {      //If Running
                if (headPos == SteadyBeetCon.HEAD_AHEAD) { //If Head is neutral
                    SetAnim(ANIM_WALK_NEUT);
                }
                else if (headPos == SteadyBeetCon.HEAD_UP) {    //If Head is up
                    SetAnim(ANIM_WALK_UP);
                }
                else {                      //If Head is down
                    SetAnim(ANIM_WALK_DOWN);
                }
            }
            else {               //If Still
                if (headPos == SteadyBeetCon.HEAD_AHEAD) { //If Head is neutral
                    SetAnim(ANIM_STAND_NEUT);
                }
                else if (headPos == SteadyBeetCon.HEAD_UP) {    //If Head is up
                    SetAnim(ANIM_STAND_UP);
                }
                else {                      //If Head is down
                    SetAnim(ANIM_STAND_DOWN);
                }
            }
        }
        else if (stance == SteadyBeetCon.STANCE_FLYING) {   //Flight Stance
            if (headPos == SteadyBeetCon.HEAD_AHEAD) { //If Head is neutral
                SetAnim(ANIM_FLIGHT_NEUT);
            }
            else if (headPos == SteadyBeetCon.HEAD_UP) {    //If Head is up
                SetAnim(ANIM_FLIGHT_UP);
            }
            else {                      //If Head is down
                SetAnim(ANIM_FLIGHT_DOWN);
            }
        }
        else if (stance == SteadyBeetCon.STANCE_REARING) {   //Mating Press Stance
            if (headPos == SteadyBeetCon.HEAD_AHEAD) { //If Head is neutral
                SetAnim(ANIM_MATE_NEUT);
            }
            else if (headPos == SteadyBeetCon.HEAD_UP) {    //If Head is up
                SetAnim(ANIM_MATE_UP);
            }
            else {                      //If Head is down
                SetAnim(ANIM_MATE_DOWN);
            }
        }
        else if (stance == SteadyBeetCon.STANCE_CROUCHING) {   //Grapple Stance
            if (headPos == SteadyBeetCon.HEAD_AHEAD) { //If Head is neutral
                SetAnim(ANIM_CROUCH_NEUT);
            }
            else if (headPos == SteadyBeetCon.HEAD_UP) {    //If Head is up
                SetAnim(ANIM_CROUCH_UP);
            }
            else {                      //If Head is down
                SetAnim(ANIM_CROUCH_DOWN);
            }
        }
        else if (stance == SteadyBeetCon.STANCE_AIRBORNE) {
            if (headPos == SteadyBeetCon.HEAD_AHEAD) { //If Head is neutral
                SetAnim(ANIM_FALLING_NEUT);
            }
            else if (headPos == SteadyBeetCon.HEAD_UP) {    //If Head is up
                SetAnim(ANIM_FALLING_UP);
            }
            else {                      //If Head is down
                SetAnim(ANIM_FALLING_DOWN);
            }
        }
        else if (stance == SteadyBeetCon.STANCE_RUSH) {   //Tackle Stance
            if (headPos == SteadyBeetCon.HEAD_AHEAD) { //If Head is neutral
                SetAnim(ANIM_RUSH_NEUT);
            }
            else if (headPos == SteadyBeetCon.HEAD_UP) {    //If Head is up
                SetAnim(ANIM_RUSH_UP);
            }
            else {                      //If Head is down
                SetAnim(ANIM_RUSH_DOWN);
            }
        }
        else if (stance == SteadyBeetCon.STANCE_PLUNGE) {   //Ground Pound Stance
            // From here on, each stance has a single animation and ignores head position.
            SetAnim(ANIM_PLUNGE);
        }
        else if (stance == SteadyBeetCon.STANCE_FLIP_UP) {  //Buggerflip Backward Stance
            SetAnim(ANIM_FLIP_FRONT);
        }
        else if (stance == SteadyBeetCon.STANCE_FLIP_DOWN) {  //Buggerflip Forward Stance
            SetAnim(ANIM_FLIP_BACK);
        }
        else if (stance == SteadyBeetCon.STANCE_BRACING) {   //Braced Stance
            SetAnim(ANIM_BRACED);
        }
        else if (stance == SteadyBeetCon.STANCE_HOOK) {   //Hook Stance
            SetAnim(ANIM_HOOK);
        }
        else if (stance == SteadyBeetCon.STANCE_COMET) {   //Comet Stance
            SetAnim(ANIM_COMET);
        }
        else if (stance == SteadyBeetCon.STANCE_ROCKET) {   //Rocket Stance
            SetAnim(ANIM_ROCKET);
        }
        else if (stance == SteadyBeetCon.STANCE_THROWN) {   //Fly Stance
            SetAnim(ANIM_THROWN);
        }

        // Runs even when no branch matched, so the previous animation resumes. curFrame is not
        // reset: moving from a 1-frame to a 3-frame animation with curFrame at 1 starts on the new
        // animation's second frame.
        StartCoroutine("PlayAnim");
    }

    /// <summary>
    /// Turns a base key (0–30) into the key for the current state and stores its speed. Example:
    /// ANIM_WALK_UP (5) while earthPower is active becomes 5 + 62 = 67, the rock walk-up frames.
    /// </summary>
    void SetAnim(int animKey)
    {
        // Rock takes precedence over danger, so a beetle at zero health with earthPower shows rock
        // frames.
        if (myBeetScript.currentPup == (int)SteadyBeetCon.POWERUP_NAMES.earthPower) {
            stateMod = STATEMOD_ROCK;
        }
        else if (myBeetScript.healthPercent <= 0) {
            stateMod = STATEMOD_DANGER;
        }
        else {
            stateMod = STATEMOD_NORMAL;
        }

        curAnim = myAnims[animKey + stateMod];
        // Indexed by the base key because animSpeed has only 31 entries; the offset key would run
        // past its end.
        curAnimSpeed = animSpeed[animKey];
    }

    //Cycle through the animations and display them
    IEnumerator PlayAnim()
    {
        // Wraps at the end of the animation and also catches a curFrame left too high by a switch
        // to a shorter animation. Example: curFrame 4 after a 5-frame walk, then a 1-frame stand,
        // resets to 0.
        if (curFrame >= curAnim.Length) {
            curFrame = 0;
        }
        mySpri.sprite = curAnim[curFrame];
        curFrame++;

        // WaitForSeconds uses scaled game time, so the frame rate follows Time.timeScale. At 0.1 a
        // 3-frame walk loops every 0.3 seconds.
        yield return new WaitForSeconds(curAnimSpeed);
        // Freezing is checked only after the wait, so one more frame may still appear once freeze
        // is set. A reroute during a freeze also shows one frame of the new animation before
        // holding.
        while (frozen) {
           yield return null;
        }
        StartCoroutine("PlayAnim");
    }

    /// <summary>
    /// Only pauses frame stepping; routing and SetAnim still run while frozen.
    /// </summary>
    public void SetFreeze(bool freeze) {
        frozen = freeze;
    }

    /// <summary>
    /// Layout for characters 4–7: the three single-frame stands sit first at 0–2, and the
    /// five-frame walks follow. The highest index is 59, so each sheet needs at least 60 sprites.
    /// </summary>
    void SetSenseiFrames()
    {
        animStarts[0] = 0;
        animEnds[0] = 0;
        animStarts[1] = 3;
        animEnds[1] = 7;
        animStarts[2] = 1;
        animEnds[2] = 1;
        animStarts[3] = 8;
        animEnds[3] = 12;
        animStarts[4] = 2;
        animEnds[4] = 2;
        animStarts[5] = 13;
        animEnds[5] = 17;
        animStarts[6] = 18;
        animEnds[6] = 18;
        animStarts[7] = 19;
        animEnds[7] = 19;
        animStarts[8] = 20;
        animEnds[8] = 20;
        animStarts[9] = 21;
        animEnds[9] = 21;
        animStarts[10] = 22;
        animEnds[10] = 22;
        animStarts[11] = 23;
        animEnds[11] = 23;
        animStarts[12] = 24;
        animEnds[12] = 24;
        animStarts[13] = 25;
        animEnds[13] = 26;
        animStarts[14] = 27;
        animEnds[14] = 28;
        animStarts[15] = 29;
        animEnds[15] = 30;
        animStarts[16] = 31;
        animEnds[16] = 33;
        animStarts[17] = 34;
        animEnds[17] = 37;
        animStarts[18] = 38;
        animEnds[18] = 39;
        animStarts[19] = 40;
        animEnds[19] = 41;
        animStarts[20] = 42;
        animEnds[20] = 43;
        animStarts[21] = 44;
        animEnds[21] = 44;
        animStarts[22] = 45;
        animEnds[22] = 45;
        animStarts[23] = 46;
        animEnds[23] = 46;
        animStarts[24] = 47;
        animEnds[24] = 48;
        animStarts[25] = 49;
        animEnds[25] = 50;
        animStarts[26] = 51;
        animEnds[26] = 52;
        animStarts[27] = 53;
        animEnds[27] = 54;
        animStarts[28] = 55;
        animEnds[28] = 57;
        animStarts[29] = 58;
        animEnds[29] = 58;
        animStarts[30] = 59;
        animEnds[30] = 59;
    }

    /// <summary>
    /// Layout for characters 10 and 12: stand up has four frames (2–5), and all three rush keys
    /// share frames 54–57. The highest index is 87, so each sheet needs at least 88 sprites.
    /// </summary>
    void SetMechaFrames()
    {
        animStarts[0] = 0;
        animEnds[0] = 0;
        animStarts[1] = 6;
        animEnds[1] = 10;
        animStarts[2] = 1;
        animEnds[2] = 1;
        animStarts[3] = 11;
        animEnds[3] = 15;
        animStarts[4] = 2;
        animEnds[4] = 5;
        animStarts[5] = 16;
        animEnds[5] = 20;
        animStarts[6] = 21;
        animEnds[6] = 21;
        animStarts[7] = 22;
        animEnds[7] = 22;
        animStarts[8] = 23;
        animEnds[8] = 23;
        animStarts[9] = 24;
        animEnds[9] = 27;
        animStarts[10] = 28;
        animEnds[10] = 29;
        animStarts[11] = 30;
        animEnds[11] = 31;
        animStarts[12] = 32;
        animEnds[12] = 33;
        animStarts[13] = 34;
        animEnds[13] = 37;
        animStarts[14] = 38;
        animEnds[14] = 41;
        animStarts[15] = 42;
        animEnds[15] = 45;
        animStarts[16] = 46;
        animEnds[16] = 49;
        animStarts[17] = 50;
        animEnds[17] = 53;
        animStarts[18] = 54;
        animEnds[18] = 57;
        animStarts[19] = 54;
        animEnds[19] = 57;
        animStarts[20] = 54;
        animEnds[20] = 57;
        animStarts[21] = 58;
        animEnds[21] = 59;
        animStarts[22] = 60;
        animEnds[22] = 61;
        animStarts[23] = 62;
        animEnds[23] = 65;
        animStarts[24] = 66;
        animEnds[24] = 69;
        animStarts[25] = 70;
        animEnds[25] = 73;
        animStarts[26] = 74;
        animEnds[26] = 77;
        animStarts[27] = 78;
        animEnds[27] = 81;
        animStarts[28] = 82;
        animEnds[28] = 85;
        animStarts[29] = 86;
        animEnds[29] = 86;
        animStarts[30] = 87;
        animEnds[30] = 87;
    }

}
