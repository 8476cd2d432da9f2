/*
 * Drives the tutorial instructor beetle. While the tutorial is not a real fight and no demo is
 * running, Update resets the beetle's stance and starts the demo coroutine for tutMan.tutPhase.
 * Each demo feeds inputs into myScript and sets the tutScreen animator's Pressed value while it
 * holds its button. At the end a demo restarts itself if the phase is unchanged, or resets the
 * stance if it changed. curCo holds the latest demo so that RelevanceCheck can stop it mid-demo.
 */
using UnityEngine;
using System.Collections;


public class SenseiScript : AIControlScript
{
    
    /// <summary>
    /// Supplies tutPhase, realFight and the dummy spawner position that the brace demo uses.
    /// </summary>
    public TutorialManagerScript tutMan;
    /// <summary>
    /// The demo started most recently; each demo overwrites it when it restarts, so RelevanceCheck
    /// stops the live one.
    /// </summary>
    private IEnumerator curCo;

    /// <summary>
    /// Its Pressed float is set to 1 while a demo holds a button and to 0 otherwise.
    /// </summary>
    public Animator tutScreen;
    /// <summary>
    /// Set on each demo's first step and cleared by ResetStance; while it is set, Update starts
    /// nothing.
    /// </summary>
    private bool demoActive;
    
    void Awake()
    {
        // Binds the inherited controller reference to this object's SteadyBeetCon and starts
        // facing right.
        myScript = GetComponent<SteadyBeetCon>();
        myScript.facingRight = true;
    }


    public override void StartingTasks()
    {

    }

    void OnTriggerExit2D(Collider2D col)
    {
        // Leaving the arena bounds destroys the sensei during the tutorial, but not in a real
        // fight.
        if(col.gameObject.layer == SkullptorScript.LAYER_ARENABOUNDS && !tutMan.realFight) Destroy(gameObject);
    }

    public void GetReal()
    {
        // Only damage is reset; the stance and any running demo are left as they are.
        myScript.currentDamage = 0f;
    }
    
        /// <summary>
        /// Scans dist tiles from the current tile in the facing direction (theOrienter) and returns
        /// false at the first tile that has a hazard or is not walkable; the current tile is
        /// included at i = 0. Reaching the map edge ends the scan with true, and a dist of 0 or
        /// less checks nothing and returns true. For example, with theOrienter 1, indexX 4 and dist
        /// 2, the scan checks x = 4 and x = 5.
        /// </summary>
        bool CheckHorzPath(int dist)
    {
        bool result = true;
        for (int i = 0; i < dist; i++)
        {
            if (myLoc.currentTile.indexX + i * myScript.theOrienter < 0 || myLoc.currentTile.indexX + i * myScript.theOrienter >= theMap.mapWidth) break;
            Tile curTile = theMap.tileMap[myLoc.currentTile.indexX + i * myScript.theOrienter, myLoc.currentTile.indexY];
            if (curTile.hazardHere.Count > 0 || curTile.walkable == false) { result = false; break; }
        }
        return result;
    }


    /// <summary>
    /// Uses the same scan along the current column, stepping y by theOrienter, but only hazards
    /// fail it; walkability is ignored.
    /// </summary>
    bool CheckVertPath(int dist)
    {
        bool result = true;
        for (int i = 0; i < dist; i++)
        {
            if (myLoc.currentTile.indexY + i * myScript.theOrienter < 0 || myLoc.currentTile.indexY + i * myScript.theOrienter >= theMap.mapHeight) break;
            if (theMap.tileMap[myLoc.currentTile.indexX, myLoc.currentTile.indexY + i * myScript.theOrienter].hazardHere.Count > 0) { result = false; break; }
        }
        return result;
    }

    /// <summary>
    /// A layer mask for arena-bounds colliders only, used by the rocket demo's upward raycast.
    /// </summary>
    int barrierMask = 1 << SkullptorScript.LAYER_ARENABOUNDS;
    
    public void Update()
    {
        // StartCoroutine runs a demo up to its first yield, and each demo sets demoActive before
        // yielding. So the next frame already sees demoActive and does not start a second demo.
        if(tutMan.realFight == false && !demoActive)
        {
            ResetStance();
            
            if (tutMan.tutPhase == 1)
            {
                curCo = WalkExpo(tutMan.tutPhase);
               
            }

            else if (tutMan.tutPhase == 2)
            {
                curCo = PoseExpo(tutMan.tutPhase);
            }

            else if (tutMan.tutPhase == 3)
            {
                curCo = RushExpo(tutMan.tutPhase);
            }

            else if (tutMan.tutPhase == 4)
            {
                curCo = RocketExpo(tutMan.tutPhase);
            }
            else if (tutMan.tutPhase == 5)
            {
                curCo = PlungeExpo(tutMan.tutPhase);
            }
            else if (tutMan.tutPhase == 6)
            {
                curCo = CancelFlightExpo(tutMan.tutPhase);
            }

            else if (tutMan.tutPhase == 7)
            {
                curCo = SlamExpo(tutMan.tutPhase);
            }
            else if (tutMan.tutPhase == 8)
            {
                curCo = ThrowExpo(tutMan.tutPhase);
            }
            else if (tutMan.tutPhase == 9)
            {
                curCo = CancelAttackExpo(tutMan.tutPhase);
            }
            else if (tutMan.tutPhase == 10)
            {
                curCo = FrontFlipExpo(tutMan.tutPhase);
            }
            else if (tutMan.tutPhase == 11)
            {
                curCo = BackFlipExpo(tutMan.tutPhase);
            }
            else if (tutMan.tutPhase == 12)
            {
                curCo = CometExpo(tutMan.tutPhase);
            }
            else if (tutMan.tutPhase == 13)
            {
                curCo = HookExpo(tutMan.tutPhase);
            }
            else if (tutMan.tutPhase == 14)
            {
                curCo = BraceExpo(tutMan.tutPhase);
            }

            if (curCo != null)
            {
                StartCoroutine(curCo);
            }
        }
    }

    /// <summary>
    /// Returns the beetle to neutral. It cancels any attack, starts a plunge when the beetle is
    /// flying or airborne, clears the horn lockouts and releases both horns, zeroes vertical input,
    /// sets headRot to 1 and clears demoActive. Horizontal input is not touched.
    /// </summary>
    void ResetStance()
    {
        myScript.CancelAttack();

        if (myScript.isFlying || myScript.currentStance == SteadyBeetCon.STANCE_AIRBORNE) StartCoroutine(myScript.Plunge());

        myScript.hornEngaged = false;
        myScript.lockoutHeadUp = false;
        myScript.lockoutHeadDown = false;

        myScript.ReleaseHornUp();
        myScript.ReleaseHornDown();

        myScript.bodyVertInput = 0f;
        myScript.headRot = 1;

        demoActive = false;

    }

    /// <summary>
    /// Called between demo steps. If the tutorial phase has moved on, it stops curCo, which is
    /// normally the calling demo, and resets the stance.
    /// </summary>
    void RelevanceCheck(int curPhase)
    {
        if(tutMan.tutPhase != curPhase)
        {
            StopCoroutine(curCo);
            ResetStance();

        }
    }

    /// <summary>
    /// Walks forward while the feet are grounded, the phase is unchanged and the next two tiles
    /// pass CheckHorzPath. A blocked path ends the walk with a turn, so the next cycle walks the
    /// other way. The beetle then pauses two seconds before restarting.
    /// </summary>
    IEnumerator WalkExpo(int curPhase)
    {
        demoActive = true;
        bool groundOK = true;
        tutScreen.SetFloat("Pressed", 1);

        while (myScript.feetOnGround && groundOK == true && curPhase == tutMan.tutPhase) 
        {
            if (CheckHorzPath(2) == true)
            {
                myScript.bodyHorzInput = myScript.theOrienter;
            }
            else
            {
                groundOK = false;
                myScript.AboutFace();
            }
            yield return null;
        }

        // Input is zeroed whichever condition ended the loop, including the feet leaving the
        // ground.
        myScript.bodyHorzInput = 0;
        
        tutScreen.SetFloat("Pressed", 0);
        yield return new WaitForSeconds(2f);
        tutScreen.SetFloat("Pressed", 1);
        
        if(curPhase == tutMan.tutPhase)
        {
            curCo = WalkExpo(curPhase);
            StartCoroutine(curCo);
        }

        else
        {
            ResetStance();
        }
    }

    /// <summary>
    /// Holds down for one second, pauses a quarter second, holds up for one second, then pauses
    /// again and repeats. Each hold only applies input when the feet are grounded, but its wait and
    /// the Pressed reset still run.
    /// </summary>
    IEnumerator PoseExpo(int curPhase)
    {
        demoActive = true;
        if (myScript.feetOnGround)
        {
            tutScreen.SetFloat("Pressed", 1);
            myScript.bodyVertInput = -1;
        }

        yield return new WaitForSeconds(1f);
        RelevanceCheck(curPhase);
        tutScreen.SetFloat("Pressed", 0f);

        myScript.bodyVertInput = 0;

        yield return new WaitForSeconds(0.25f);
        RelevanceCheck(curPhase);
        

        if (myScript.feetOnGround)
        {
            tutScreen.SetFloat("Pressed", 1);
            myScript.bodyVertInput = 1;
        }

        yield return new WaitForSeconds(1f);
        RelevanceCheck(curPhase);
        tutScreen.SetFloat("Pressed", 0f);
        myScript.bodyVertInput = 0;

        yield return new WaitForSeconds(0.25f);

        if (curPhase == tutMan.tutPhase)
        {
            curCo = PoseExpo(curPhase);
            StartCoroutine(curCo);
        }

        else
        {
            ResetStance();
        }
    }

    /// <summary>
    /// Turns around at the start of each cycle. If the next three tiles are clear it rushes;
    /// otherwise it calls the inherited Turning. A cycle lasts 1.5 seconds.
    /// </summary>
    IEnumerator RushExpo(int curPhase)
    {
        demoActive = true;
        myScript.AboutFace();

        if(CheckHorzPath(3))
        {
            tutScreen.SetFloat("Pressed", 1);
            StartCoroutine(myScript.Rush());
        }

        else
        {
            Turning();
        }

        yield return new WaitForSeconds(0.5f);
        tutScreen.SetFloat("Pressed", 0f);

        yield return new WaitForSeconds(1f);

        if (curPhase == tutMan.tutPhase)
        {
            curCo = RushExpo(curPhase);
            StartCoroutine(curCo);
        }

        else
        {
            ResetStance();
        }
    }


    IEnumerator RocketExpo(int curPhase)
    {
        demoActive = true;

        // RaycastAll with barrierMask returns every arena-bounds hit within 5 units straight up,
        // not only the first; the rocket fires only if none of them carries
        // InstantDeathBarrierScript.
        RaycastHit2D[] upRadar = Physics2D.RaycastAll(transform.root.position, Vector2.up, 5f, barrierMask);
        bool skySafe = true;

        foreach(RaycastHit2D hitRay in upRadar)
        {
            if (hitRay.transform.GetComponent<InstantDeathBarrierScript>())
            {
                skySafe = false;
                break;
            }
        }

        if (skySafe)
        {
            tutScreen.SetFloat("Pressed", 1);
            StartCoroutine(myScript.Rocket());
        }

        
        yield return new WaitForSeconds(0.5f);
        tutScreen.SetFloat("Pressed", 0f);

        // Down input is held every frame until the feet touch ground; the phase is not checked
        // during this wait.
        while (!myScript.feetOnGround)
        {
            myScript.bodyVertInput = -1f;
            yield return null;
        }

        myScript.bodyVertInput = 0f;

        yield return new WaitForSeconds(0.1f);
        if (curPhase == tutMan.tutPhase)
        {
            curCo = RocketExpo(curPhase);
            StartCoroutine(curCo);
        }

        else
        {
            ResetStance();
        }
    }

    /// <summary>
    /// Flies upward for up to three seconds, stopping early if the phase changes or a death barrier
    /// is found 3 units above. It then presses down, plunges, waits to be grounded and repeats.
    /// </summary>
    IEnumerator PlungeExpo(int curPhase)
    {
       demoActive = true;

        tutScreen.SetFloat("Pressed", 0f);

        myScript.bodyVertInput = 0f;
        // Fly(true) is called with vertical input at 0, and up input is applied only after it.
        myScript.Fly(true);
        myScript.bodyVertInput = 1f;

        Vector2 myPos = transform.root.position;

        Physics2D.OverlapPointAll(new Vector2(myPos.x, myPos.y + 3));

        bool safeSky = true;
        float timer = 0f;


        while (safeSky && timer < 3f && curPhase == tutMan.tutPhase)
        {
            myPos = transform.root.position;
            // OverlapPointAll only finds colliders that contain that exact point, so the check
            // looks at one spot 3 units above the root position each frame.
            Collider2D[] upRadar = Physics2D.OverlapPointAll(new Vector2(myPos.x, myPos.y + 3));

            foreach (Collider2D overhead in upRadar)
            {
                if (overhead.transform.GetComponent<InstantDeathBarrierScript>())
                {
                    safeSky = false;
                    break;
                }
            }
            // Frame time is summed, so at 60 frames per second the climb ends after about 180
            // frames if nothing is found overhead.
            timer += Time.deltaTime;
            yield return null;
        }

        myScript.bodyVertInput = -1f;
        tutScreen.SetFloat("Pressed", 1);
        StartCoroutine(myScript.Plunge());

        yield return new WaitForSeconds(0.5f);

        while (!myScript.feetOnGround)
        {
            myScript.bodyVertInput = -1f;
            yield return null;
        }

        tutScreen.SetFloat("Pressed", 0f);

        myScript.bodyVertInput = 0f;

        yield return new WaitForSeconds(0.1f);

        if (curPhase == tutMan.tutPhase)
        {
            curCo = PlungeExpo(curPhase);
            StartCoroutine(curCo);
        }

        else
        {
            ResetStance();
        }
    }


    /// <summary>
    /// Runs the same climb as the plunge demo, but ends it with StopFlight and then waits for the
    /// ground without pressing down.
    /// </summary>
    IEnumerator CancelFlightExpo(int curPhase)
    {
        demoActive = true;

        tutScreen.SetFloat("Pressed", 0f);

        myScript.bodyVertInput = 0f;
        myScript.Fly(true);
        myScript.bodyVertInput = 1f;

        Vector2 myPos = transform.root.position;

        Physics2D.OverlapPointAll(new Vector2(myPos.x, myPos.y + 3));

        bool safeSky = true;
        float timer = 0f;

        while (safeSky && timer < 3f && curPhase == tutMan.tutPhase)
        {
            myPos = transform.root.position;
            Collider2D[] upRadar = Physics2D.OverlapPointAll(new Vector2(myPos.x, myPos.y + 3));

            foreach (Collider2D overhead in upRadar)
            {
                if (overhead.transform.GetComponent<InstantDeathBarrierScript>())
                {
                    safeSky = false;
                    break;
                }
            }
            timer += Time.deltaTime;
            yield return null;
        }

        tutScreen.SetFloat("Pressed", 1f);
        myScript.StopFlight();

        yield return new WaitForSeconds(0.5f);

        while (!myScript.feetOnGround)
        {
            yield return null;
        }

        tutScreen.SetFloat("Pressed", 0f);
         
        // Vertical input stays at 1 from the climb until here.
        myScript.bodyVertInput = 0f;

        yield return new WaitForSeconds(0.1f);

        if (curPhase == tutMan.tutPhase)
        {
            curCo = CancelFlightExpo(curPhase);
            StartCoroutine(curCo);
        }

        else
        {
            ResetStance();
        }
    }

    /// <summary>
    /// Turns around, then shows three up-horn presses held for lV2AttackThresh / 10, then
    /// lV2AttackThresh, then lV3AttackThresh, with 1.5-second gaps. With lV2AttackThresh 0.5, the
    /// first two holds last 0.05 and 0.5 seconds.
    /// </summary>
    IEnumerator SlamExpo(int curPhase)
    {
        demoActive = true;

        myScript.AboutFace();

        myScript.HornUpPress();
        tutScreen.SetFloat("Pressed", 1);

        yield return new WaitForSeconds(myScript.lV2AttackThresh / 10f);
        myScript.ReleaseHornUp();
        tutScreen.SetFloat("Pressed", 0f);

        yield return new WaitForSeconds(1.5f);
        RelevanceCheck(curPhase); 

        myScript.HornUpPress();
        tutScreen.SetFloat("Pressed", 1);
        yield return new WaitForSeconds(myScript.lV2AttackThresh);
        myScript.ReleaseHornUp();
        tutScreen.SetFloat("Pressed", 0f);

        yield return new WaitForSeconds(1.5f);
        RelevanceCheck(curPhase);
        
        myScript.HornUpPress();
        tutScreen.SetFloat("Pressed", 1);
        yield return new WaitForSeconds(myScript.lV3AttackThresh);
        myScript.ReleaseHornUp();
        tutScreen.SetFloat("Pressed", 0f);
    
        yield return new WaitForSeconds(1.5f);

        if (tutMan.tutPhase == curPhase)
        {
            curCo = SlamExpo(curPhase);
            StartCoroutine(curCo);
        }

        else
        {
            ResetStance();
        }
    }
    
    /// <summary>
    /// Repeats the slam demo's three timed presses and gaps on the down horn.
    /// </summary>
    IEnumerator ThrowExpo(int curPhase)
    {
        demoActive = true;
        myScript.AboutFace();

        myScript.HornDownPress();
        tutScreen.SetFloat("Pressed", 1);

        yield return new WaitForSeconds(myScript.lV2AttackThresh / 10f);
        myScript.ReleaseHornDown();
        tutScreen.SetFloat("Pressed", 0f);
        
        yield return new WaitForSeconds(1.5f);
        RelevanceCheck(curPhase);

        myScript.HornDownPress();
        tutScreen.SetFloat("Pressed", 1);
        yield return new WaitForSeconds(myScript.lV2AttackThresh);
        myScript.ReleaseHornDown();
        tutScreen.SetFloat("Pressed", 0f);
        
        yield return new WaitForSeconds(1.5f);
        RelevanceCheck(curPhase);

        myScript.HornDownPress();
        tutScreen.SetFloat("Pressed", 1);
        yield return new WaitForSeconds(myScript.lV3AttackThresh);
        myScript.ReleaseHornDown();
        tutScreen.SetFloat("Pressed", 0f);
        
        yield return new WaitForSeconds(1.5f);

        if (tutMan.tutPhase == curPhase)
        {
            curCo = ThrowExpo(curPhase);
            StartCoroutine(curCo);
        }

        else
        {
            ResetStance();
        }
    }


    /// <summary>
    /// Holds each horn for twice lV2AttackThresh, then calls CancelAttack before releasing. Pressed
    /// is shown at the cancel, not at the press. With lV2AttackThresh 0.5, each cancel comes 1
    /// second after its press.
    /// </summary>
    IEnumerator CancelAttackExpo(int curPhase)
    {
        demoActive = true;

        tutScreen.SetFloat("Pressed", 0f);

        myScript.AboutFace();
       
        myScript.HornUpPress();
        yield return new WaitForSeconds(myScript.lV2AttackThresh * 2f);
        tutScreen.SetFloat("Pressed", 1);
        myScript.CancelAttack();
        // headRot is set back to 1 after the cancel and before the release, matching the neutral
        // value that ResetStance uses.
        myScript.headRot = 1;
        myScript.ReleaseHornUp();
        yield return new WaitForSeconds(0.25f);
        tutScreen.SetFloat("Pressed", 0f);

        yield return new WaitForSeconds(0.75f);
       
        RelevanceCheck(curPhase);

        myScript.HornDownPress();
        yield return new WaitForSeconds(myScript.lV2AttackThresh * 2f);
        tutScreen.SetFloat("Pressed", 1);
        myScript.CancelAttack();
        myScript.headRot = 1;
        myScript.ReleaseHornDown();
        yield return new WaitForSeconds(0.25f);
        tutScreen.SetFloat("Pressed", 0f);

        yield return new WaitForSeconds(0.75f);

        if (tutMan.tutPhase == curPhase)
        {
            curCo = CancelAttackExpo(curPhase);
            StartCoroutine(curCo);
        }

        else
        {
            ResetStance();
        }
    }

    /// <summary>
    /// Waits to be grounded, turns around and sets up input. If four tiles ahead are clear, it
    /// presses the up horn for half a second. Up input is left at 1 when the demo restarts.
    /// </summary>
    IEnumerator FrontFlipExpo(int curPhase)
    {
        demoActive = true;

        while (!myScript.feetOnGround)
        {
            yield return null;
        }

        myScript.AboutFace();
        myScript.bodyVertInput = 1;

        if (CheckHorzPath(4))
        {
            tutScreen.SetFloat("Pressed", 1);
            myScript.HornUpPress();

            yield return new WaitForSeconds(0.5f);
            tutScreen.SetFloat("Pressed", 0f);

            myScript.ReleaseHornUp();
        }

        yield return new WaitForSeconds(0.5f);
        if (curPhase == tutMan.tutPhase)
        {
            curCo = FrontFlipExpo(curPhase);
            StartCoroutine(curCo);
        }

        else
        {
            ResetStance();
        }
    }
    
    /// <summary>
    /// Follows the front-flip sequence, but uses the down horn and waits one second afterwards.
    /// </summary>
    IEnumerator BackFlipExpo(int curPhase)
    {
        demoActive = true;

        while (!myScript.feetOnGround)
        {
            yield return null;
        }

        myScript.AboutFace();
        myScript.bodyVertInput = 1;

        if (CheckHorzPath(-5))
        {
            tutScreen.SetFloat("Pressed", 1);
            myScript.HornDownPress();
            yield return new WaitForSeconds(0.5f);
            tutScreen.SetFloat("Pressed", 0f);
            myScript.ReleaseHornDown();
        }

        yield return new WaitForSeconds(1f);
        if (curPhase == tutMan.tutPhase)
        {
            curCo = BackFlipExpo(curPhase);
            StartCoroutine(curCo);
        }

        else
        {
            ResetStance();
        }
    }
    
    /// <summary>
    /// If five tiles ahead are clear, takes flight, climbs and holds the up horn for four times
    /// lV2AttackThresh. It then holds down input until grounded.
    /// </summary>
    IEnumerator CometExpo(int curPhase)
    {
        demoActive = true;

        tutScreen.SetFloat("Pressed", 0f);

        while (!myScript.feetOnGround)
        {
            yield return null;
        }

        myScript.AboutFace();
     
        if (CheckHorzPath(5))
        {
            tutScreen.SetFloat("Pressed", 1);

            myScript.bodyVertInput = 0f;
            myScript.Fly(true);
            myScript.bodyVertInput = 1f;

            myScript.HornUpPress();
            yield return new WaitForSeconds(myScript.lV2AttackThresh * 4f);

            myScript.ReleaseHornUp();
            tutScreen.SetFloat("Pressed", 0f);
        }

        while (!myScript.feetOnGround)
        {
            myScript.bodyVertInput = -1f;
            yield return null;
        }

        myScript.bodyVertInput = 0f;

        yield return new WaitForSeconds(0.5f);

        if (curPhase == tutMan.tutPhase)
        {
            curCo = CometExpo(curPhase);
            StartCoroutine(curCo);
        }

        else
        {
            ResetStance();
        }
    }

    /// <summary>
    /// After grounding and turning, it flies and holds the down horn while climbing. The hold ends
    /// when the hook stance begins, when it has lasted twice lV2AttackThresh (capped at six
    /// seconds), or when the phase changes. The demo then waits out the hook and descends.
    /// </summary>
    IEnumerator HookExpo(int curPhase)
    {
        demoActive = true;
        tutScreen.SetFloat("Pressed", 0f);

        while (!myScript.feetOnGround)
        {
            yield return null;
        }

        myScript.AboutFace();

        // The start height is captured after grounding and serves as the base for the 1.5-unit
        // climb limit.
        Vector2 myPos = transform.root.position;

        if (CheckHorzPath(5))
        {
            tutScreen.SetFloat("Pressed", 1);

            myScript.bodyVertInput = 0f;
            myScript.Fly(true);
            myScript.HornDownPress();

            float timer = 0f;

            while(myScript.currentStance != SteadyBeetCon.STANCE_HOOK && timer < 6f)
            {
                if (curPhase == tutMan.tutPhase)
                {
                    if (transform.position.y < myPos.y + 1.5f) myScript.bodyVertInput = 1f;

                    // With lV2AttackThresh 0.5, the horn is released after about 1 second unless
                    // the hook starts first.
                    if (timer >= myScript.lV2AttackThresh * 2f)
                    {
                        tutScreen.SetFloat("Pressed", 0f);
                        myScript.ReleaseHornDown();
                        myScript.bodyVertInput = 0f;
                        break;
                    }
                    timer += Time.deltaTime;
                    
                }
                else break;
                
                yield return null;
            }

            // Waits for the whole hook to finish before steering down.
            while(myScript.currentStance == SteadyBeetCon.STANCE_HOOK)
            {
                yield return null;
            }


           // Down input is set only if the beetle is still flying; the next wait applies no input
           // of its own.
           if(myScript.isFlying) myScript.bodyVertInput = -1f;

            while (!myScript.feetOnGround)
            {
                yield return null;
            }

            myScript.bodyVertInput = 0f;
        }

        // This second wait also runs when the path was blocked and no flight started.
        tutScreen.SetFloat("Pressed", 0f);

        while (!myScript.feetOnGround)
        {
            myScript.bodyVertInput = -1f;
            yield return null;
        }

        myScript.bodyVertInput = 0f;

        yield return new WaitForSeconds(0.5f);

        if (curPhase == tutMan.tutPhase)
        {
            curCo = HookExpo(curPhase);
            StartCoroutine(curCo);
        }

        else
        {
            ResetStance();
        }
    }
    
    /// <summary>
    /// Walks left until no more than 1 unit right of the dummy spawner, then edges right at half
    /// input until at least 0.75 units right of it. For example, with the spawner at x 0 and the
    /// beetle at 3, it stops near 0.98 and the second loop is skipped. After brace cooldown it
    /// braces if grounded and the wings are not cooling.
    /// </summary>
    IEnumerator BraceExpo(int curPhase)
    {
        demoActive = true;

        while(transform.position.x > tutMan.tutDummySpawner.position.x + 1f)
        {
            myScript.bodyHorzInput = -1f;
            yield return null;
        }

        while (transform.position.x < tutMan.tutDummySpawner.position.x + 0.75f)
        {
            myScript.bodyHorzInput = 0.5f;
            yield return null;
        }

        myScript.bodyHorzInput = 0f;

        while (myScript.braceCooling) yield return null;

        RelevanceCheck(curPhase);

        if (myScript.feetOnGround && !myScript.wingCooling)
        {
            tutScreen.SetFloat("Pressed", 1);
            myScript.bodyVertInput = -1f;
            myScript.WingTrigger();
        }

        // Down input is cleared right after WingTrigger, in the same frame.
        myScript.bodyVertInput = 0f;
        yield return new WaitForSeconds(0.5f);

        tutScreen.SetFloat("Pressed", 0f);

        while (myScript.braceCooling) yield return null;

        myScript.AboutFace();

        if (curPhase == tutMan.tutPhase)
        {
            curCo = BraceExpo(curPhase);
            StartCoroutine(curCo);
        }

        else
        {
            ResetStance();
        }
    }

    /// <summary>
    /// Clears the Pressed indicator when the sensei is destroyed during play in the tutorial, for
    /// example after leaving the arena bounds, as long as tutScreen still exists.
    /// </summary>
    void OnDestroy()
    {
        if (Application.isPlaying && !tutMan.realFight && tutScreen != null)
        {
            tutScreen.SetFloat("Pressed", 0f);
        }
    }
}
