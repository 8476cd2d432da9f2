/*
 * Picks and plays terrain sprites that change with hit points. Awake reads the theme, branch type
 * and health from the root TerrainScript, except for the ecto-branch override. InitTerra loads a
 * sprite sheet and fills one single-frame animation for each health value from 1 to 3. UpdateAnim
 * switches to the animation for a new health value and restarts the PlayAnim loop. A rune-damage
 * overlay registers itself on the root TRanim so that runestone terrain can pass health changes to
 * it.
 */
using UnityEngine;
using System.Collections;

public class TRanim : MonoBehaviour {
    
    public int myType;
    private int myTheme;
    public int ovrideTheme;
    public Texture2D baseTex;
    public Sprite[] mySprites;
    /// <summary>
    /// The array is indexed by health. Only entries 1 to 3 are filled by InitTerra.
    /// </summary>
    private Sprite[][] myAnims;
    private int[] animStarts;
    private int[] animEnds;
    private float[] animSpeed;
    private float curAnimSpeed = 0.1f;
    private Sprite[] curAnim;
    private int curFrame;
    private SpriteRenderer mySpri;
    private TerrainScript myTerra;
    public TRanim childTerAnim;
    public int healthAmount;

    public const int OVRIDE_NONE = 0;
    public const int OVRIDE_RUNEDAMAGE = 1;
    public const int OVRIDE_ECTOBRANCH = 2;

    void Awake() {
        mySpri = GetComponent<SpriteRenderer>();
        if (ovrideTheme != OVRIDE_ECTOBRANCH) {
            myTerra = transform.root.GetComponent<TerrainScript>();
            healthAmount = myTerra.hitPoints;
            myTheme = myTerra.curTheme;
            // branchType is one-based, while myType is a zero-based column in the sprite sheet.
            myType = myTerra.branchType - 1;
        }
        animSpeed = new float[4];
        myAnims = new Sprite[4][];
        InitTerra();
    }

    void InitTerra() {
        bool mainTerrain = true;
        if (ovrideTheme == OVRIDE_NONE) {
            if (myTheme == TerrainScript.TTHEME_PAINWOOD) {
                mySprites = Resources.LoadAll<Sprite>("Sprites/Environment/Jungle/JungleEnviroReady");
            }else if (myTheme == TerrainScript.TTHEME_DEEPWOOD) {
                mySprites = Resources.LoadAll<Sprite>("Sprites/Environment/DeepForest/DeepForestBranchesReady"); 
            }else if (myTheme == TerrainScript.TTHEME_GIRDER) {
                mySprites = Resources.LoadAll<Sprite>("Sprites/Environment/Urban/UrbanBranchReady"); 
            }else if (myTheme == TerrainScript.TTHEME_GHOSTWOOD) {
                mySprites = Resources.LoadAll<Sprite>("Sprites/Environment/Ghostlands/GhostwoodBranchReady");
            }else if (myTheme == TerrainScript.TTHEME_RUNESTONE) {
                mySprites = Resources.LoadAll<Sprite>("Sprites/Environment/Desert/DesertRunestoneREADY");
            }else if (myTheme == TerrainScript.TTHEME_GREY) {
                mySprites = Resources.LoadAll<Sprite>("Sprites/Environment/Menuland/MenuBranchReady");
            }else if (myTheme == TerrainScript.TTHEME_MACHINE) {
                mySprites = Resources.LoadAll<Sprite>("Sprites/Environment/Factory/MachineTerrain");
            }else if (myTheme == TerrainScript.TTHEME_CHEMWIRE) {
                mySprites = Resources.LoadAll<Sprite>("Sprites/Environment/Factory/ChemWireTerrain");
            }else if (myTheme == TerrainScript.TTHEME_BONE) {
                mySprites = Resources.LoadAll<Sprite>("Sprites/Environment/Maw/BoneTerrain");
            }
        }else if (ovrideTheme == OVRIDE_RUNEDAMAGE) {
            // The root's TRanim has to exist for this line, since it is dereferenced without a
            // check.
            transform.root.GetComponent<TRanim>().childTerAnim = this;
            mainTerrain = false;
            mySprites = Resources.LoadAll<Sprite>("Sprites/Environment/Desert/RunestoneDmgREADY");
            myAnims[3] = new Sprite[1];
            // The overlay uses the plain frame for health 3 and 2 and the damaged frame, one row
            // of 19 further on, for health 1.
            myAnims[3][0] = mySprites[(myType)];
            myAnims[2] = new Sprite[1];
            myAnims[2][0] = mySprites[(myType)];
            myAnims[1] = new Sprite[1];
            myAnims[1][0] = mySprites[(myType+(19*1))];
        }else if (ovrideTheme == OVRIDE_ECTOBRANCH) {
            mainTerrain = false;
            mySprites = Resources.LoadAll<Sprite>("Sprites/Environment/Ghostlands/EctoBranchReady");
            myAnims[3] = new Sprite[1];
            myAnims[3][0] = mySprites[(myType)];
            myAnims[2] = new Sprite[1];
            myAnims[2][0] = mySprites[(myType)];
            myAnims[1] = new Sprite[1];
            myAnims[1][0] = mySprites[(myType)];
        }
        // Rows of 19 sprites hold the health states. With myType 4, health 3 shows sprite 4,
        // health 2 shows 23 and health 1 shows 42.
        if (mainTerrain) {
            myAnims[3] = new Sprite[1];
            myAnims[3][0] = mySprites[(myType)];
            myAnims[2] = new Sprite[1];
            myAnims[2][0] = mySprites[(myType+(19*1))];
            myAnims[1] = new Sprite[1];
            myAnims[1][0] = mySprites[(myType+(19*2))];
        }

        for (int i = 0; i < animSpeed.Length; i++) {
            animSpeed[i] = 0.5f;
        }
        curAnim = myAnims[3];
        curAnimSpeed = animSpeed[3];

        // Without a TerrainScript on the root, the starting health is assumed to be 1.
        if (transform.root.GetComponent<TerrainScript>()) {
            UpdateAnim(transform.root.GetComponent<TerrainScript>().hitPoints);
        }else {
            UpdateAnim(1);
        }
    }

    public void UpdateAnim(int incHealth) {
        // A call that arrives before Awake has allocated myAnims is retried each frame until the
        // animations exist.
        if (myAnims == null) {
            StartCoroutine(UpdateDelay(incHealth));
            return;
        }

        int offset = 0;

        if (ovrideTheme > OVRIDE_NONE) {
            if (ovrideTheme == OVRIDE_RUNEDAMAGE) {
                // At full health the overlay's pulse is paused and its alpha set to 0, which hides
                // the damage. Lower health lets the pulse resume.
                if (incHealth >= 3) {
                    GetComponent<AlphaPulseScript>().pausePulse = true;
                    mySpri.color = new Color(mySpri.color.r, mySpri.color.g, mySpri.color.b, 0);
                }else {
                    GetComponent<AlphaPulseScript>().pausePulse = false;
                }
            }
        }else if (myTheme == TerrainScript.TTHEME_RUNESTONE) {
            // Runestone terrain passes the same health to its overlay so that the two stay in
            // step.
            if (childTerAnim) {
                childTerAnim.UpdateAnim(incHealth);
            }
        }

        // incHealth must be a filled index, 1 to 3. Other values have no animation set up.
        curAnim = myAnims[incHealth + offset];
        curAnimSpeed = animSpeed[incHealth];
        healthAmount = incHealth;
        // The string form is used because StopCoroutine with a name only stops coroutines started
        // by that name, so the old loop ends before the new one begins.
        StopCoroutine("PlayAnim");
        StartCoroutine("PlayAnim");
    }

    IEnumerator UpdateDelay(int incHealth) {
        while (myAnims == null) {
            yield return null;
        }
        UpdateAnim(incHealth);
    }

    /// <summary>
    /// Each pass shows one frame, waits curAnimSpeed and then starts itself again by name. curFrame
    /// wraps to 0 when it passes the end of the current animation.
    /// </summary>
    IEnumerator PlayAnim() {
        if (curFrame >= curAnim.Length) {
            curFrame = 0;
        }
        mySpri.sprite = curAnim[curFrame];
        curFrame++;
        yield return new WaitForSeconds(curAnimSpeed);
        StartCoroutine("PlayAnim");
    }
    

}
