/*
 * Acts as one player's target in a tutorial lesson. FindTutBoss first picks up the tutorial
 * manager from the shared SkullptorScript instance. The trigger and collision callbacks then test
 * whether the matching player's move suits the current lesson and requiredDirection: a correct hit
 * goes to ClearTarg, and a wrong one goes to WrongMove, which plays a sound and blinks the sprite.
 * ClearTarg lowers that player's pointsLeft and then destroys the target, hides it for the bounce
 * lesson, or, at zero, ends the player's lesson through ClearPlayer. Polling started in Start and
 * FindTutBoss adds particles, bounce tracking and ultra-readiness shading.
 */
using UnityEngine;
using System.Collections;

public class TutTargetScript : MonoBehaviour
{
    /// <summary>
    /// Null until FindTutBoss finds the manager; every lesson check reads currentTut and pointsLeft
    /// through it.
    /// </summary>
    TutorialScript tutBoss;

    /// <summary>
    /// Zero-based index into pBrain, pointsLeft, burstObject and nrgColorList. A SteadyBeetCon's
    /// playerNumber is one higher, so beetle 1 matches target 0.
    /// </summary>
    public int playerNumber;

    public GameObject danceMachine;
    public GameObject chargeParticle;

    public bool requireTurbo;
    public bool requireStrong;
    /// <summary>
    /// Only the signs are read: negative y asks for slam, comet or plunge moves, positive y asks
    /// for launch, hook or rocket, and zero y asks for a rush facing the way the sign of x gives.
    /// </summary>
    public Vector2 requiredDirection;

    public GameObject[] burstObject;

    SpriteRenderer myRender;
    /// <summary>
    /// Set while BounceProcess runs, so BounceCheck does not start it again.
    /// </summary>
    bool checkingBounce;



    public GameObject ultraClearSpload;
    /// <summary>
    /// Set while WrongMove is blinking, so wrong hits that overlap don't restart the blink.
    /// </summary>
    bool admonishing;

    /// <summary>
    /// True while TempClear has hidden the target in the bounce lesson and ReverseClear can still
    /// restore it.
    /// </summary>
    bool tempCleared;

    void Start()
    {
        myRender = GetComponent<SpriteRenderer>();
        StartCoroutine("FindTutBoss");

        if (requireStrong)
        {
            // Spawns charge particles every 0.1 s on targets that need a strong hit.
            InvokeRepeating("NeedStrong", 0.1f, 0.1f);
        }
    }

    IEnumerator FindTutBoss()
    {
        // Checked every frame until the manager is registered on the shared SkullptorScript
        // instance.
        while (SkullptorScript.theSkullptor.tutManager == null)
        {
            yield return null;
        }

        tutBoss = SkullptorScript.theSkullptor.tutManager;

        if (tutBoss.currentTut == TutorialScript.TUT_BOUNCE)
        {
            // The bounce lesson adds FlipBounceScript with flipBonus 0 and starts watching for
            // this player's flip every 0.01 s.
            gameObject.AddComponent<FlipBounceScript>().flipBonus = 0f;
            InvokeRepeating("BounceCheck", 0.01f, 0.01f);
        }

        else if (tutBoss.currentTut == TutorialScript.TUT_ULTRA)
        {
            // The ultra lesson polls the player's ultraReady flag to shade the target.
            InvokeRepeating("NeedUltra", 0.01f, 0.01f);
        }
    }

    void BounceCheck()
    {
        // Starts one BounceProcess when this player's beetle enters either flip stance. Nothing
        // happens while one is already running or when the beetle is missing.
        if (!checkingBounce)
        {
            if (SkullptorScript.theSkullptor.pBrain[playerNumber] != null)
            {
                if (SkullptorScript.theSkullptor.pBrain[playerNumber].currentStance == SteadyBeetCon.STANCE_FLIP_DOWN ||
                    SkullptorScript.theSkullptor.pBrain[playerNumber].currentStance == SteadyBeetCon.STANCE_FLIP_UP)
                {
                    checkingBounce = true;
                    StartCoroutine("BounceProcess");
                }
            }
        }
    }

    IEnumerator BounceProcess()
    {
        bool bounceOver = false;

        // Waits one frame at a time until the beetle lands or is gone.
        while (!bounceOver)
        {
            if (SkullptorScript.theSkullptor.pBrain[playerNumber] == null)
            {
                bounceOver = true;
            }
            else if (SkullptorScript.theSkullptor.pBrain[playerNumber].feetOnGround)
            {
                bounceOver = true;
            }

            yield return null;
        }

        // If points remain when the player lands, ReverseClear brings this target back and returns
        // its point. Each target watches on its own, so every target hit during that bounce
        // reappears.
        if (tutBoss.pointsLeft[playerNumber] > 0)
        {
            ReverseClear();
        }

        checkingBounce = false;
    }

    void NeedStrong()
    {
        // Half-width of the spread in units, found as the sprite's width in pixels divided by 64;
        // a 128-pixel sprite spreads particles 2 units either side on x. z is random between -1
        // and 2.
        float rangeSize = GetComponent<SpriteRenderer>().sprite.rect.size.x/64;
        Instantiate(chargeParticle, new Vector3(Random.Range(transform.position.x - rangeSize, transform.position.x + rangeSize),
            Random.Range(transform.position.y - rangeSize, transform.position.y - rangeSize), Random.Range(-1f, 2f)), Quaternion.identity);
    }

    /// <summary>
    /// Runs every 0.01 s in the ultra lesson. The material's _Fade is 1 while this player's ultra
    /// is ready, and 0.25 when it is not or when the beetle is missing.
    /// </summary>
    void NeedUltra()
    {
        if (SkullptorScript.theSkullptor.pBrain[playerNumber] != null)
        {
            if (SkullptorScript.theSkullptor.pBrain[playerNumber].ultraReady)
            {
                TargetsUltraReady();
            }
            else
            {
                TargetsUltraNot();
            }
        }
        else
        {
            TargetsUltraNot();
        }
    }

    void TargetsUltraReady()
    {
        myRender.material.SetFloat("_Fade", 1f);
    }

    void TargetsUltraNot()
    {
        myRender.material.SetFloat("_Fade", 0.25f);
    }

    void SpawnUltraSpload()
    {
        GameObject ringsplode = Instantiate(ultraClearSpload, transform.position, Quaternion.identity);
        // The effect's four _Reple colors come from the first four entries of this player's
        // nrgColorList row, so that row needs at least four colors.
        ringsplode.GetComponent<SpriteRenderer>().material.SetColor("_RepleOne", SkullptorScript.theSkullptor.nrgColorList[playerNumber][0]);
        ringsplode.GetComponent<SpriteRenderer>().material.SetColor("_RepleTwo", SkullptorScript.theSkullptor.nrgColorList[playerNumber][1]);
        ringsplode.GetComponent<SpriteRenderer>().material.SetColor("_RepleThree", SkullptorScript.theSkullptor.nrgColorList[playerNumber][2]);
        ringsplode.GetComponent<SpriteRenderer>().material.SetColor("_RepleFour", SkullptorScript.theSkullptor.nrgColorList[playerNumber][3]);
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        // Handles colliders under a beetle's root. Only this target's own player counts; other
        // players' beetles are ignored.
        if (col.transform.root.GetComponent<SteadyBeetCon>())
        {
            if (col.transform.root.GetComponent<SteadyBeetCon>().playerNumber - 1 == playerNumber)
            {
                SteadyBeetCon colBeetScript = col.transform.root.GetComponent<SteadyBeetCon>();

                // In the movement and destruction lessons, any contact by the player clears the
                // target, except colliders on the bugsplosion layer.
                if (tutBoss.currentTut == TutorialScript.TUT_MOVEMENT || tutBoss.currentTut == TutorialScript.TUT_DESTRUCTION)
                {
                    if (col.gameObject.layer != SkullptorScript.LAYER_BUGSPLOSION)
                    {
                        ClearTarg(col.transform.root.GetComponent<SteadyBeetCon>());
                    }
                    
                }
                else if (tutBoss.currentTut == TutorialScript.TUT_THROWSLAM) 
                {
                    // && binds tighter than ||, so a slam must meet a downward target or a launch
                    // an upward one; anything else from this player is a wrong move.
                    if (col.GetComponent<SlamEnergyScript>() && requiredDirection.y < 0 ||
                        col.GetComponent<LaunchEnergyScript>() && requiredDirection.y > 0)
                    {
                        // Strong targets need a forceGrade above 0 from the slam or launch; a
                        // weaker one is a wrong move.
                        if (requireStrong)
                        {
                            if (col.GetComponent<SlamEnergyScript>())
                            {
                                if (col.GetComponent<SlamEnergyScript>().forceGrade > 0)
                                {
                                    ClearTarg(col.transform.root.GetComponent<SteadyBeetCon>());
                                }
                                else
                                {
                                    StartCoroutine("WrongMove");
                                }
                            }

                            if (col.GetComponent<LaunchEnergyScript>())
                            {
                                if (col.GetComponent<LaunchEnergyScript>().forceGrade > 0)
                                {
                                    ClearTarg(col.transform.root.GetComponent<SteadyBeetCon>());
                                }
                                else
                                {
                                    StartCoroutine("WrongMove");
                                }
                            }
                        }
                        else
                        {
                            ClearTarg(col.transform.root.GetComponent<SteadyBeetCon>());
                        }
                    }
                    else
                    {
                        StartCoroutine("WrongMove");
                    }
                }

                else if (tutBoss.currentTut == TutorialScript.TUT_FLIP || tutBoss.currentTut == TutorialScript.TUT_BOUNCE)
                {
                    // The flip and bounce lessons accept any contact made while the beetle is in
                    // either flip stance.
                    if (colBeetScript.currentStance == SteadyBeetCon.STANCE_FLIP_DOWN || colBeetScript.currentStance == SteadyBeetCon.STANCE_FLIP_UP)
                    {
                        ClearTarg(col.transform.root.GetComponent<SteadyBeetCon>());
                    }
                    else
                    {
                        StartCoroutine("WrongMove");
                    }
                }
                else if (tutBoss.currentTut == TutorialScript.TUT_ULTRA)
                {
                    // Uses the same pairing as the throw-slam lesson, plus comet with downward
                    // targets and hook with upward ones.
                    if (col.GetComponent<SlamEnergyScript>() && requiredDirection.y < 0 ||
                        col.GetComponent<LaunchEnergyScript>() && requiredDirection.y > 0 ||
                        col.GetComponent<CometEnergyScript>() && requiredDirection.y < 0 ||
                        col.GetComponent<HookEnergyScript>() && requiredDirection.y > 0)
                    {
                        // Only forceGrade 2 clears, and it spawns the ultra effect first; lower
                        // grades are wrong moves. A collider that fits none of the four pairings
                        // leaves the target untouched.
                        if (col.GetComponent<SlamEnergyScript>())
                        {
                            if (col.GetComponent<SlamEnergyScript>().forceGrade == 2)
                            {
                                SpawnUltraSpload();
                                ClearTarg(col.transform.root.GetComponent<SteadyBeetCon>());
                            }
                            else
                            {
                                StartCoroutine("WrongMove");
                            }
                        }

                        else if (col.GetComponent<LaunchEnergyScript>())
                        {
                            if (col.GetComponent<LaunchEnergyScript>().forceGrade == 2)
                            {
                                SpawnUltraSpload();
                                ClearTarg(col.transform.root.GetComponent<SteadyBeetCon>());
                            }
                            else
                            {
                                StartCoroutine("WrongMove");
                            }
                        }

                        else if (col.GetComponent<CometEnergyScript>())
                        {
                            if (col.GetComponent<CometEnergyScript>().forceGrade == 2)
                            {
                                SpawnUltraSpload();
                                ClearTarg(col.transform.root.GetComponent<SteadyBeetCon>());
                            }
                            else
                            {
                                StartCoroutine("WrongMove");
                            }
                        }

                        else if (col.GetComponent<HookEnergyScript>())
                        {
                            if (col.GetComponent<HookEnergyScript>().forceGrade == 2)
                            {
                                SpawnUltraSpload();
                                ClearTarg(col.transform.root.GetComponent<SteadyBeetCon>());
                            }
                            else
                            {
                                StartCoroutine("WrongMove");
                            }
                        }
                    }
                }
            }
        }
        else if (tutBoss.currentTut == TutorialScript.TUT_QUICKTURN)
        {
            // From here the collider's root has no SteadyBeetCon, and the lesson decides what
            // counts. In quick-turn, a whiplash made by this player's beetle clears, one made by
            // another beetle does nothing, and any other such collider is a wrong move.
            if (col.transform.root.GetComponent<WhiplashScript>())
            {
                if (col.transform.root.GetComponent<WhiplashScript>().creator == SkullptorScript.theSkullptor.pBrain[playerNumber])
                {
                    ClearTarg(SkullptorScript.theSkullptor.pBrain[playerNumber]);
                }
            }
            else
            {
                StartCoroutine("WrongMove");
            }
        }
        else if (tutBoss.currentTut == TutorialScript.TUT_REFLECT)
        {
            if (col.transform.root.GetComponent<HadoScript>())
            {
                // Clears only when this player is the Hado's lastHitter and that differs from its
                // originalThrower; any other Hado is a wrong move.
                if (col.transform.root.GetComponent<HadoScript>().lastHitter != col.transform.root.GetComponent<HadoScript>().originalThrower &&
                    col.transform.root.GetComponent<HadoScript>().lastHitter == SkullptorScript.theSkullptor.pBrain[playerNumber])
                {
                    ClearTarg(SkullptorScript.theSkullptor.pBrain[playerNumber]);
                }
                else
                {
                    StartCoroutine("WrongMove");
                }
            }
        }
        else if (tutBoss.currentTut == TutorialScript.TUT_HADO)
        {
            // Here the HadoScript must be on the collider's own object, not its root. Credit goes
            // to its lastHitter, so a Hado last hit by another player is a wrong move.
            if (col.gameObject.GetComponent<HadoScript>())
            {
                HadoScript hado = col.gameObject.GetComponent<HadoScript>();
                if (hado.lastHitter.playerNumber-1 == playerNumber)
                {
                    ClearTarg(hado.lastHitter);
                }
                else
                {
                    StartCoroutine("WrongMove");
                }
            }
        }
    }

    void OnCollisionEnter2D(Collision2D col)
    {
        // Solid contact with this player's beetle, where stance and facing are checked against
        // requiredDirection.
        if (col.transform.root.GetComponent<SteadyBeetCon>())
        {
            if (col.transform.root.GetComponent<SteadyBeetCon>().playerNumber - 1 == playerNumber)
            {
                SteadyBeetCon colBeetScript = col.transform.root.GetComponent<SteadyBeetCon>();
                
                if (tutBoss.currentTut == TutorialScript.TUT_DASH)
                {
                    // Horizontal dash targets need the rush stance and a theOrienter whose sign
                    // matches requiredDirection.x; rushing the wrong way is a wrong move. Upward
                    // targets need the rocket stance and downward ones the plunge stance, with
                    // facing unchecked. Other stances are ignored.
                    if (requiredDirection.y == 0 && colBeetScript.currentStance == SteadyBeetCon.STANCE_RUSH)
                    {
                        if (colBeetScript.theOrienter > 0 && requiredDirection.x > 0 ||
                            colBeetScript.theOrienter < 0 && requiredDirection.x < 0)
                        {
                            ClearTarg(col.transform.root.GetComponent<SteadyBeetCon>());
                        }
                        else
                        {
                            StartCoroutine("WrongMove");
                        }
                    }
                    else if (requiredDirection.y > 0 && colBeetScript.currentStance == SteadyBeetCon.STANCE_ROCKET)
                    {
                        ClearTarg(col.transform.root.GetComponent<SteadyBeetCon>());
                    }
                    else if (requiredDirection.y < 0 && colBeetScript.currentStance == SteadyBeetCon.STANCE_PLUNGE)
                    {
                        ClearTarg(col.transform.root.GetComponent<SteadyBeetCon>());
                    }
                }
                else if (tutBoss.currentTut == TutorialScript.TUT_COMETHOOK)
                {
                    // Each quadrant of requiredDirection picks a move: positive y needs hook,
                    // negative y needs comet, and theOrienter must share the sign of x. For
                    // example, (1, -1) needs a positive theOrienter in the comet stance. With
                    // requireTurbo, wingHeld must also be set, or the hit is a wrong move. A wrong
                    // stance or facing is ignored.
                    if (requiredDirection.x > 0 && requiredDirection.y > 0)
                    {
                        if (colBeetScript.theOrienter > 0 && colBeetScript.currentStance == SteadyBeetCon.STANCE_HOOK)
                        {
                            if (colBeetScript.wingHeld || !requireTurbo)
                            {
                                ClearTarg(col.transform.root.GetComponent<SteadyBeetCon>());
                            }
                            else
                            {
                                StartCoroutine("WrongMove");
                            }
                        }
                    }
                    else if (requiredDirection.x > 0 && requiredDirection.y < 0)
                    {
                        if (colBeetScript.theOrienter > 0 && colBeetScript.currentStance == SteadyBeetCon.STANCE_COMET)
                        {
                            if (colBeetScript.wingHeld || !requireTurbo)
                            {
                                ClearTarg(col.transform.root.GetComponent<SteadyBeetCon>());
                            }
                            else
                            {
                                StartCoroutine("WrongMove");
                            }
                        }
                    }
                    else if (requiredDirection.x < 0 && requiredDirection.y > 0)
                    {
                        if (colBeetScript.theOrienter < 0 && colBeetScript.currentStance == SteadyBeetCon.STANCE_HOOK)
                        {
                            if (colBeetScript.wingHeld || !requireTurbo)
                            {
                                ClearTarg(col.transform.root.GetComponent<SteadyBeetCon>());
                            }
                            else
                            {
                                StartCoroutine("WrongMove");
                            }
                        }
                    }
                    else if (requiredDirection.x < 0 && requiredDirection.y < 0)
                    {
                        if (colBeetScript.theOrienter < 0 && colBeetScript.currentStance == SteadyBeetCon.STANCE_COMET)
                        {
                            if (colBeetScript.wingHeld || !requireTurbo)
                            {
                                ClearTarg(col.transform.root.GetComponent<SteadyBeetCon>());
                            }
                            else
                            {
                                StartCoroutine("WrongMove");
                            }
                        }
                    }
                }
                else if (tutBoss.currentTut == TutorialScript.TUT_TURBO)
                {
                    // Turbo targets need wingHeld while the beetle is in none of the rush, rocket,
                    // plunge, comet, hook or bracing stances; anything else is a wrong move.
                    if (colBeetScript.wingHeld &&
                        colBeetScript.currentStance != SteadyBeetCon.STANCE_ROCKET && colBeetScript.currentStance != SteadyBeetCon.STANCE_RUSH &&
                        colBeetScript.currentStance != SteadyBeetCon.STANCE_PLUNGE && colBeetScript.currentStance != SteadyBeetCon.STANCE_COMET &&
                        colBeetScript.currentStance != SteadyBeetCon.STANCE_HOOK && colBeetScript.currentStance != SteadyBeetCon.STANCE_BRACING)
                    {
                        ClearTarg(col.transform.root.GetComponent<SteadyBeetCon>());
                    }
                    else
                    {
                        StartCoroutine("WrongMove");
                    }
                }
            }
        }
    }

    IEnumerator WrongMove()
    {
        // The guard makes any WrongMove started during a blink end at once, so there is one sound
        // and one 0.3 s blink at a time.
        if (!admonishing)
        {
            admonishing = true;
            SkullptorScript.theSkullptor.PlaySound(SkullptorScript.theSkullptor.sfxCantDash);

            myRender.enabled = false;
            yield return new WaitForSeconds(0.1f);
            myRender.enabled = true;
            yield return new WaitForSeconds(0.1f);
            myRender.enabled = false;
            yield return new WaitForSeconds(0.1f);
            myRender.enabled = true;

            admonishing = false;
        }
    }

    void ClearTarg(SteadyBeetCon clearingBeet)
    {
        // A hidden bounce target can't score twice, and pointsLeft is clamped at 0 so extra clears
        // can't push it negative.
        if (!tempCleared)
        {
            tutBoss.pointsLeft[playerNumber]--;

            if (tutBoss.pointsLeft[playerNumber] < 0)
            {
                tutBoss.pointsLeft[playerNumber] = 0;
            }

            Instantiate(burstObject[playerNumber], transform.position, Quaternion.identity);
            SkullptorScript.theSkullptor.sfxAudioChannel.PlayOneShot(SkullptorScript.theSkullptor.sfxTutorialChecklist);

            // For example, 1 point left drops to 0 and ends the player's lesson; 3 drops to 2, and
            // the target hides in the bounce lesson or is destroyed otherwise.
            if (tutBoss.pointsLeft[playerNumber] < 1)
            {
                ClearPlayer(clearingBeet);
            }
            else if (tutBoss.currentTut == TutorialScript.TUT_BOUNCE)
            {
                TempClear();
            }
            else
            {
                Destroy(gameObject);
            }
        }
    }

    void TempClear()
    {
        // Disables every CircleCollider2D and the sprite without destroying the object, so
        // ReverseClear can undo it.
        CircleCollider2D[] theColliders = GetComponents<CircleCollider2D>();
        foreach (CircleCollider2D col in theColliders)
        {
            col.enabled = false;
        }
        GetComponent<SpriteRenderer>().enabled = false;

        tempCleared = true;
    }

    void ReverseClear()
    {
        if (tempCleared)
        {
            // Gives back the point this target took when it was hidden.
            tutBoss.pointsLeft[playerNumber]++;

            CircleCollider2D[] theColliders = gameObject.GetComponents<CircleCollider2D>();
            foreach (CircleCollider2D col in theColliders)
            {
                col.enabled = true;
            }
            GetComponent<SpriteRenderer>().enabled = true;

            tempCleared = false;
        }
    }

    void ClearPlayer(SteadyBeetCon clearingBeet)
    {
        Vector3 spawnPos = transform.position;

        // The finishing effect appears at the beetle in the hado, quick-turn, reflect and
        // throw-slam lessons, a quarter unit below the target in movement and dash, and at the
        // target otherwise.
        if (tutBoss.currentTut == TutorialScript.TUT_HADO || tutBoss.currentTut == TutorialScript.TUT_QUICKTURN || tutBoss.currentTut == TutorialScript.TUT_REFLECT)
        {
            spawnPos = clearingBeet.transform.position;
        }

        if (tutBoss.currentTut == TutorialScript.TUT_MOVEMENT || tutBoss.currentTut == TutorialScript.TUT_DASH)
        {
            spawnPos = transform.position + new Vector3(0, -0.25f, 0);
        }

        else if (tutBoss.currentTut == TutorialScript.TUT_THROWSLAM)
        {
            spawnPos = clearingBeet.transform.position;
        }

        GameObject theMachine = Instantiate(danceMachine, spawnPos, Quaternion.identity);

        // Removes the clearing beetle's object, and then the effect's Animator receives
        // playerNumber as WinningColor.
        Destroy(clearingBeet.gameObject);

        theMachine.GetComponent<Animator>().SetInteger("WinningColor", playerNumber);

        Destroy(gameObject);
    }
}
