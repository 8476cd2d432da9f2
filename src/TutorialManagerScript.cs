/*
 * Runs the tutorial scene. PhaseTrain steps tutPhase through fourteen lessons; each shows an
 * Action clip on the screen Animator, writes an instruction through senVox, and waits until a
 * public flag such as movedLeft or usedHook becomes true. Other components set those flags.
 * Meanwhile, ActorCheckup runs every 0.25 s and respawns the player, the sensei and the lesson
 * enemies when they are gone, while GenerateEnemy uses tutPhase to decide which enemies may exist.
 * Destroying the tvBox terrain switches to realFight: GetReal is called on the sensei, and a dead
 * player ends the game instead of respawning.
 */
using UnityEngine;
using System.Collections;

public class TutorialManagerScript : MonoBehaviour {
    /// <summary>
    /// Tutorial screen. Its Action integer selects each lesson's clip, and its Gamepad float is set
    /// in Awake from the input mode.
    /// </summary>
    Animator myAnimator;

    /// <summary>
    /// Child terrain piece; when its hitPoints reach 0, realFight begins.
    /// </summary>
    SpecialTerrainScript tvBox;

    public DynamicTextScript senVox;

    public Transform tutSenseiSpawner;
    public Transform tutPlayerSpawner;
    public Transform tutEnemySpawner;
    public Transform tutDummySpawner;

    public GameObject beetleObject;
    public GameObject senseiFeeler;

    public GameObject spawnerFlash;

    GameObject sensei;
    GameObject player;
    
    /// <summary>
    /// Each of these is null when gone, and ActorCheckup respawns whichever is null. Unity's
    /// overloaded == makes destroyed objects compare equal to null.
    /// </summary>
    GameObject enemyForPlayer;
    GameObject enemyForSensei;

    /// <summary>
    /// Base pause in seconds between lessons. The intro waits 1.25 times this value and the ending
    /// waits twice it.
    /// </summary>
    public float lessonSpacer = 2f;

    /// <summary>
    /// Once true it stays true: the player's death ends the game, and no lesson enemies respawn.
    /// </summary>
    public bool realFight;

    /// <summary>
    /// 0 during the intro, 1 to 14 for the lessons and 15 after the last one. GenerateEnemy and
    /// TutorialEnemyScript both read it.
    /// </summary>
    public int tutPhase;

    /// <summary>
    /// Lesson flags. They start false and are set by other components; each PhaseTrain step waits
    /// on one or two of them.
    /// </summary>
    public bool movedLeft;
    public bool movedRight;

    public bool movedUp;
    public bool movedDown;

    public bool usedRush;
    public bool usedRocket;
    public bool usedPlunge;

    public bool canceledFlight;

    public bool hitWithSlam;
    public bool hitWithThrow;

    public bool canceledAttack;

    public bool usedFrontflip;
    public bool usedBackflip;
    public bool usedComet;

    public bool usedHook;

    public bool hitWithBrace;

    void Awake()
    {
        myAnimator = GetComponent<Animator>();
        tvBox = GetComponentInChildren<SpecialTerrainScript>();
        // Gamepad is 0 in keyboard mode and 1 otherwise.
        if (SkullptorScript.theSkullptor.keyboardMode == true)
        {
            myAnimator.SetFloat("Gamepad", 0);
        } else
        {
            myAnimator.SetFloat("Gamepad", 1);
        }
    }

    void Start()
    {
        tutPhase = 0;

        senVox.ToWrite("WELCOME. DO AS I DO.");

        // PhaseTrain starts before the beetles exist, but its first wait lasts lessonSpacer × 1.25
        // (2.5 s by default). ActorCheckup begins only after 2 s.
        StartCoroutine(PhaseTrain());

        GeneratePlayer();
        GenerateSensei();

        InvokeRepeating("ActorCheckup", 2f, 0.25f);
    }

    public void GeneratePlayer()
    {
        // Nothing is spawned unless Application.isPlaying is true.
        if (Application.isPlaying)
        {
            Instantiate(spawnerFlash, tutPlayerSpawner.position, Quaternion.identity);

            GameObject newbie;
            SteadyBeetCon newbieScript;

            newbie = Instantiate(beetleObject, tutPlayerSpawner.position, Quaternion.identity);
            // The player beetle keeps its own input script and is given a TutorialPlayerScript
            // that refers back to this manager.
            newbie.AddComponent<TutorialPlayerScript>();
            newbie.GetComponent<TutorialPlayerScript>().tutMan = this;

            newbieScript = newbie.GetComponent<SteadyBeetCon>();
            newbieScript.character = 0;
            newbieScript.playerNumber = 1;
            player = newbie;
            newbieScript.gameObject.SetActive(true);
            // Registered as the first entry of pBrain.
            SkullptorScript.theSkullptor.pBrain[0] = newbieScript;

            // The first spawn starts the level; every respawn after that plays the respawn sound
            // instead.
            if (SkullptorScript.theSkullptor.levelStarted == true)
            {
                SkullptorScript.theSkullptor.sfxAudioChannel.PlayOneShot(SkullptorScript.theSkullptor.sfxRespawn);
            }
            else
            {
                StartCoroutine(SkullptorScript.theSkullptor.StartLevel());
            }
        }
    }

    public void GenerateSensei()
    {
        if (Application.isPlaying)
        {
            if (tutEnemySpawner != null)
            {
                SkullptorScript.theSkullptor.sfxAudioChannel.PlayOneShot(SkullptorScript.theSkullptor.sfxRespawn);

                Instantiate(spawnerFlash, tutSenseiSpawner.position, Quaternion.identity);

                sensei = Instantiate(beetleObject, tutSenseiSpawner.position, Quaternion.identity);
                // The sensei loses its player input script and is driven by SenseiScript, which
                // receives this manager and the screen Animator.
                Destroy(sensei.GetComponent<PlayerInputScript>());
                sensei.AddComponent<SenseiScript>();
                sensei.AddComponent<BlockComet>();

                GameObject senseiRange = Instantiate(senseiFeeler, sensei.transform.position, Quaternion.identity);
                senseiRange.GetComponent<SenseiFeeler>().myScript = sensei.GetComponent<SteadyBeetCon>();

                // The feeler is parented to the sensei, so it follows it.
                senseiRange.transform.parent = sensei.transform;

                sensei.GetComponent<SteadyBeetCon>().character = 4;
                sensei.GetComponent<SteadyBeetCon>().facingRight = false;

                sensei.GetComponent<SenseiScript>().tutMan = this;
                sensei.GetComponent<SenseiScript>().tutScreen = myAnimator;

                sensei.GetComponent<SteadyBeetCon>().playerNumber = 0;
                sensei.GetComponent<SteadyBeetCon>().cpuEnemy = true;

                sensei.SetActive(true);
                senseiRange.SetActive(true);
            }
        }
    }

    public void GenerateEnemy(bool isDummy)
    {
        // && binds tighter than ||, so the condition means phase 7 or later, and either a player's
        // enemy before phase 15 or a dummy in phase 14 only. For example, phase 10 allows the
        // enemy but not the dummy, phase 14 allows both, and phase 15 allows neither.
        if (tutPhase >= 7 && (tutPhase < 15 && isDummy == false || tutPhase == 14 && isDummy == true))
        {
            SkullptorScript.theSkullptor.sfxAudioChannel.PlayOneShot(SkullptorScript.theSkullptor.sfxRespawn);

            Vector2 spawnPos = Vector2.zero;

            if (isDummy == true)
            {
                spawnPos = tutDummySpawner.position;
            } else
            {
                spawnPos = tutEnemySpawner.position;
            }

            Instantiate(spawnerFlash, spawnPos, Quaternion.identity);

            GameObject newbie;
            newbie = Instantiate(beetleObject, spawnPos, Quaternion.identity);
            Destroy(newbie.GetComponent<PlayerInputScript>());
            newbie.AddComponent<TutorialEnemyScript>().tutMan = this;
            SteadyBeetCon newbieScript = newbie.GetComponent<SteadyBeetCon>();
            Rigidbody2D newbieRB = newbie.GetComponent<Rigidbody2D>();

            // Every tutorial enemy gets a fixed speed and fixed Rigidbody2D settings here,
            // whatever the prefab holds.
            newbieScript.playerSpeed = 30;
            newbieScript.character = 13;
            newbieScript.facingRight = false;

            newbieRB.mass = 1f;
            newbieRB.drag = 10f;
            newbieRB.angularDrag = 0.05f;
            newbieRB.gravityScale = 5f;

            sensei.GetComponent<SteadyBeetCon>().playerNumber = 0;
            sensei.GetComponent<SteadyBeetCon>().cpuEnemy = true;

            // The dummy is tinted bluish, faces right and is flagged as a dummy; the other enemy
            // is tinted green and named Meeker.
            if (isDummy)
            {
                newbie.name = "Dummy";
                newbie.GetComponent<SpriteRenderer>().color = new Color(0.8f, 0.8f, 1, 1);
                newbie.GetComponent<SteadyBeetCon>().facingRight = true;
                newbie.GetComponent<TutorialEnemyScript>().dummy = true;
                enemyForSensei = newbie;
            } else
            {
                newbie.GetComponent<SpriteRenderer>().color = new Color(0.8f, 1, 0.8f, 1);
                newbie.name = "Meeker";
                enemyForPlayer = newbie;
            }
            newbie.SetActive(true);
        }
    }

    void ActorCheckup()
    {
        // The else-if chain respawns at most one actor per tick, in this order: player, sensei,
        // player's enemy, dummy. With ticks every 0.25 s, restocking all four takes up to a
        // second.
        if (player == null)
        {
            if (realFight == true)
            {
                SkullptorScript.theSkullptor.GameOver();
            } else
            {
                GeneratePlayer();
            }
        } else if (sensei == null)
        {
            GenerateSensei();
        } else if (enemyForPlayer == null)
        {
            // During realFight the enemies are not replaced, although the sensei still is.
            if (realFight == false)
            {
                GenerateEnemy(false);
            }
        } else if (enemyForSensei == null)
        {
            if (realFight == false)
            {
                GenerateEnemy(true);
            }
        }
        // This check runs every tick after the respawns. The realFight guard makes it fire only
        // once, and the return skips the dummy correction for that tick.
        if (tvBox.hitPoints <= 0 && realFight == false)
        {
            realFight = true;
            Debug.Log("Now you've done it!");
            senVox.ToWrite("WHAT?! YOU DIE!");
            sensei.GetComponent<SenseiScript>().GetReal();
            return;
        }
        // During the deflect lesson the dummy is moved back to its spawner if it is pushed more
        // than 0.5 units to the left of it.
        if (tutPhase == 14 && enemyForSensei.transform.position.x < tutDummySpawner.transform.position.x - 0.5f)
        {
            enemyForSensei.transform.position = tutDummySpawner.transform.position;
        }
    }

    IEnumerator PhaseTrain()
    {
        // Every lesson follows the same order: set tutPhase, show its Action clip, write the
        // instruction, check each frame until its flag is set, praise, play the checklist sound,
        // reset Action to 0 and pause for lessonSpacer.
        myAnimator.SetInteger("Action", 0);
        yield return new WaitForSeconds(lessonSpacer * 1.25f);

        tutPhase = 1;
        myAnimator.SetInteger("Action", 1);
        senVox.ToWrite("MOVE LEFT AND RIGHT.");
        while (movedLeft == false || movedRight == false)
        {
            yield return null;
        }
        ConfirmLesson();
        SkullptorScript.theSkullptor.sfxAudioChannel.PlayOneShot(SkullptorScript.theSkullptor.sfxTutorialChecklist);
        // GotIt is set here once and stays true until EndTut clears it.
        myAnimator.SetBool("GotIt", true);

        myAnimator.SetInteger("Action", 0);
        yield return new WaitForSeconds(lessonSpacer);


        tutPhase = 2;
        myAnimator.SetInteger("Action", 2);
        senVox.ToWrite("POSITION YOUR BODY.");
        while (movedUp == false || movedDown == false)
        {
            yield return null;
        }
        ConfirmLesson();
        SkullptorScript.theSkullptor.sfxAudioChannel.PlayOneShot(SkullptorScript.theSkullptor.sfxTutorialChecklist);
        myAnimator.SetInteger("Action", 0);
        yield return new WaitForSeconds(lessonSpacer);

        tutPhase = 3;
        myAnimator.SetInteger("Action", 3);
        senVox.ToWrite("RUSH FORWARD.");
        while (usedRush == false)
        {
            yield return null;
        }
        ConfirmLesson();
        SkullptorScript.theSkullptor.sfxAudioChannel.PlayOneShot(SkullptorScript.theSkullptor.sfxTutorialChecklist);
        myAnimator.SetInteger("Action", 0);
        yield return new WaitForSeconds(lessonSpacer);

        tutPhase = 4;
        myAnimator.SetInteger("Action", 4);
        senVox.ToWrite("ROCKET UPWARD.");
        while (usedRocket == false)
        {
            yield return null;
        }
        ConfirmLesson();
        SkullptorScript.theSkullptor.sfxAudioChannel.PlayOneShot(SkullptorScript.theSkullptor.sfxTutorialChecklist);
        myAnimator.SetInteger("Action", 0);
        yield return new WaitForSeconds(lessonSpacer);

        tutPhase = 5;
        myAnimator.SetInteger("Action", 5);
        senVox.ToWrite("PLUNGE DOWNWARD.");
        while (usedPlunge == false)
        {
            yield return null;
        }
        ConfirmLesson();
        SkullptorScript.theSkullptor.sfxAudioChannel.PlayOneShot(SkullptorScript.theSkullptor.sfxTutorialChecklist);
        myAnimator.SetInteger("Action", 0);
        yield return new WaitForSeconds(lessonSpacer);

        tutPhase = 6;
        myAnimator.SetInteger("Action", 6);
        senVox.ToWrite("LET YOURSELF FREEFALL.");
        while (canceledFlight == false)
        {
            yield return null;
        }
        ConfirmLesson();
        SkullptorScript.theSkullptor.sfxAudioChannel.PlayOneShot(SkullptorScript.theSkullptor.sfxTutorialChecklist);
        myAnimator.SetInteger("Action", 0);
        yield return new WaitForSeconds(lessonSpacer);

        tutPhase = 7;
        myAnimator.SetInteger("Action", 7);
        // The player's enemy is first spawned for the slam lesson, and ActorCheckup keeps
        // respawning it through phase 14.
        GenerateEnemy(false);
        senVox.ToWrite("SLAM TOWARD THE GROUND.");
        while (hitWithSlam == false)
        {
            yield return null;
        }
        ConfirmLesson();
        SkullptorScript.theSkullptor.sfxAudioChannel.PlayOneShot(SkullptorScript.theSkullptor.sfxTutorialChecklist);
        myAnimator.SetInteger("Action", 0);
        yield return new WaitForSeconds(lessonSpacer);

        tutPhase = 8;
        myAnimator.SetInteger("Action", 8);
        senVox.ToWrite("THROW YOUR HORN UPWARD.");
        while (hitWithThrow == false)
        {
            yield return null;
        }
        ConfirmLesson();
        SkullptorScript.theSkullptor.sfxAudioChannel.PlayOneShot(SkullptorScript.theSkullptor.sfxTutorialChecklist);
        myAnimator.SetInteger("Action", 0);
        yield return new WaitForSeconds(lessonSpacer);

        tutPhase = 9;
        myAnimator.SetInteger("Action", 9);
        senVox.ToWrite("CANCEL AN ATTACK.");
        while (canceledAttack == false)
        {
            yield return null;
        }
        ConfirmLesson();
        SkullptorScript.theSkullptor.sfxAudioChannel.PlayOneShot(SkullptorScript.theSkullptor.sfxTutorialChecklist);
        myAnimator.SetInteger("Action", 0);
        yield return new WaitForSeconds(lessonSpacer);

        tutPhase = 10;
        myAnimator.SetInteger("Action", 10);
        senVox.ToWrite("FRONT FLIP.");
        while (usedFrontflip == false)
        {
            yield return null;
        }
        ConfirmLesson();
        SkullptorScript.theSkullptor.sfxAudioChannel.PlayOneShot(SkullptorScript.theSkullptor.sfxTutorialChecklist);
        myAnimator.SetInteger("Action", 0);
        yield return new WaitForSeconds(lessonSpacer);

        tutPhase = 11;
        myAnimator.SetInteger("Action", 11);
        senVox.ToWrite("BACK FLIP.");
        while (usedBackflip == false)
        {
            yield return null;
        }
        ConfirmLesson();
        SkullptorScript.theSkullptor.sfxAudioChannel.PlayOneShot(SkullptorScript.theSkullptor.sfxTutorialChecklist);
        myAnimator.SetInteger("Action", 0);
        yield return new WaitForSeconds(lessonSpacer);

        tutPhase = 12;
        // Phases 12 to 14 reuse the clips of lessons 7, 8 and 5.
        myAnimator.SetInteger("Action", 7);
        senVox.ToWrite("FALL AS A COMET.");
        while (usedComet == false)
        {
            yield return null;
        }
        ConfirmLesson();
        SkullptorScript.theSkullptor.sfxAudioChannel.PlayOneShot(SkullptorScript.theSkullptor.sfxTutorialChecklist);
        myAnimator.SetInteger("Action", 0);
        yield return new WaitForSeconds(lessonSpacer);

        tutPhase = 13;
        myAnimator.SetInteger("Action", 8);
        senVox.ToWrite("HOOK UPWARD.");
        while (usedHook == false)
        {
            yield return null;
        }
        ConfirmLesson();
        SkullptorScript.theSkullptor.sfxAudioChannel.PlayOneShot(SkullptorScript.theSkullptor.sfxTutorialChecklist);
        myAnimator.SetInteger("Action", 0);
        yield return new WaitForSeconds(lessonSpacer);

        tutPhase = 14;
        myAnimator.SetInteger("Action", 5);
        // The dummy appears only now, and TimedSwing in TutorialEnemyScript attacks only in this
        // phase.
        GenerateEnemy(true);
        senVox.ToWrite("DEFLECT AN ATTACK.");
        while (hitWithBrace == false)
        {
            yield return null;
        }
        ConfirmLesson();
        SkullptorScript.theSkullptor.sfxAudioChannel.PlayOneShot(SkullptorScript.theSkullptor.sfxTutorialChecklist);
        myAnimator.SetInteger("Action", 0);
        yield return new WaitForSeconds(lessonSpacer);

        // Runs in a new coroutine, so PhaseTrain itself ends here.
        StartCoroutine(EndTut());
    }

    void ConfirmLesson()
    {
        // Int Random.Range excludes the max, so the result is 0 to 6 and each of the seven lines
        // has a 1 in 7 chance. For example, 6 writes GREAT! and 0 writes WELL DONE!.
        int confirmLine = Random.Range(0, 7);
        if (confirmLine > 5)
        {
            senVox.ToWrite("GREAT!");
        } else if (confirmLine > 4)
        {
            senVox.ToWrite("GOT IT!");
        } else if (confirmLine > 3)
        {
            senVox.ToWrite("GOOD JOB!");
        } else if (confirmLine > 2)
        {
            senVox.ToWrite("OK!");
        } else if (confirmLine > 1)
        {
            senVox.ToWrite("YES!");
        } else if (confirmLine > 0)
        {
            senVox.ToWrite("CORRECT!");
        } else
        {
            senVox.ToWrite("WELL DONE!");
        }

    }

    IEnumerator EndTut()
    {
        senVox.ToWrite("YOU ARE READY!");
        // Phase 15 stops GenerateEnemy from spawning anything.
        tutPhase = 15;
        myAnimator.SetBool("GotIt", false);

        // Waits twice lessonSpacer (4 s by default) before the main scene loads.
        yield return new WaitForSeconds(lessonSpacer * 2f);

        SkullptorScript.theSkullptor.NewScene(SkullptorScript.SCENE_MAIN);
    }
}
