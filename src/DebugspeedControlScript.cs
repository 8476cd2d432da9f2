using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Rewired;

/// <summary>
/// Level-select menu. Players pick a world (1 to 9) and a level (1 to 10) and load the matching
/// scene with all four players active.
/// </summary>
public class DebugspeedControlScript : MonoBehaviour
{
    private SkullptorScript theSkullptor;
    public DynamicTextScript txtWorld;
    public DynamicTextScript txtLevel;
    private bool conCooling;
    private int selectedWorld = 1;
    private int selectedLevel;
    /// <summary>
    /// Gives the four player slots distinct colours 0 to 3.
    /// </summary>
    void Awake()
    {
        theSkullptor = SkullptorScript.theSkullptor;
        theSkullptor.pColor[0] = 0;
        theSkullptor.pColor[1] = 1;
        theSkullptor.pColor[2] = 2;
        theSkullptor.pColor[3] = 3;
        selectedWorld = 1;
        selectedLevel = 1;
        // Calling with 0 leaves the selection unchanged but writes both labels and starts the
        // input cooldown.
        SetWorld(0);
        SetLevel(0);
    }
    void Update()
    {
        // Menu input is ignored during the 0.2 s cooldown, so a held stick moves one step per
        // cooldown instead of one step per frame.
        if(!conCooling)
        {
            bool confirmPressed = false;
            float worldInput = 0;
            float levelInput = 0;
            // Stick axes from all four Rewired players are summed, so any player can steer the
            // menu.
            for(int i = 0; i < 4; i++)
            {
                worldInput += ReInput.players.GetPlayer(i).GetAxis(SkullptorScript.ACTION_MENU_VERT);
                levelInput += ReInput.players.GetPlayer(i).GetAxis(SkullptorScript.ACTION_MENU_HORZ);

                // A confirm press ends the loop early, so later players' axes are not added that
                // frame.
                if(ReInput.players.GetPlayer(i).GetButtonDown(SkullptorScript.ACTION_MENU_CONFIRM) || ReInput.players.GetPlayer(i).GetButtonDown(SkullptorScript.ACTION_MENU_START))
                {
                    confirmPressed = true;
                    break;
                }
            }
            if(!conCooling)
            {
                // Only one change happens per cooldown, and horizontal (world) takes priority over
                // vertical (level).
                if(worldInput > 0.5f)
                {
                    SetWorld(1);
                }
                else if(worldInput < -0.5f)
                {
                    SetWorld(-1);
                }
                else if(levelInput > 0.5f)
                {
                    SetLevel(1);
                }
                else if(levelInput < -0.5f)
                {
                    SetLevel(-1);
                }
            }
            if(confirmPressed)
            {
                Apply();
            }
        }
        // Backslash unlocks the listed characters and every world, saves, and loads scene 2.
        if(Input.GetKeyDown(KeyCode.Backslash))
        {
            SkullptorScript.theSkullptor.charUnlocks[4] = true;
            SkullptorScript.theSkullptor.charUnlocks[6] = true;
            SkullptorScript.theSkullptor.charUnlocks[8] = true;
            SkullptorScript.theSkullptor.charUnlocks[7] = true;
            SkullptorScript.theSkullptor.charUnlocks[5] = true;
            SkullptorScript.theSkullptor.charUnlocks[9] = true;
            SkullptorScript.theSkullptor.charUnlocks[10] = true;
            SkullptorScript.theSkullptor.charUnlocks[11] = true;
            SkullptorScript.theSkullptor.charUnlocks[12] = true;
            for(int i = 0; i < SkullptorScript.theSkullptor.worldUnlocks.Length; i++)
            {
                SkullptorScript.theSkullptor.worldUnlocks[i] = true;
            }
            SkullptorScript.theSkullptor.SaveData();
            SkullptorScript.theSkullptor.NewScene(2);
        }
    }
    /// <summary>
    /// Wraps within 1 to 9: going below 1 gives 9, going above 9 gives 1. The label is rewritten on
    /// every call.
    /// </summary>
    private void SetWorld(int dir)
    {
        StartCoroutine(ConCooler());
        selectedWorld += dir;
        if(selectedWorld < 1)
        {
            selectedWorld = 9;
        }
        else if(selectedWorld > 9)
        {
            selectedWorld = 1;
        }
        if(selectedWorld == 1)
        {
            txtWorld.ToWrite("PAINFOREST");
        }
        else if(selectedWorld == 5)
        {
            txtWorld.ToWrite("HOME");
        }
        else if(selectedWorld == 2)
        {
            txtWorld.ToWrite("DEEPWOOD");
        }
        else if(selectedWorld == 3)
        {
            txtWorld.ToWrite("CRASH");
        }
        else if(selectedWorld == 4)
        {
            txtWorld.ToWrite("GHOSTLANDS");
        }
        else if(selectedWorld == 8)
        {
            txtWorld.ToWrite("SKY");
        }
        else if(selectedWorld == 7)
        {
            txtWorld.ToWrite("MAW");
        }
        else if(selectedWorld == 6)
        {
            txtWorld.ToWrite("SCIENCE FACTORY");
        }
        else if(selectedWorld == 9)
        {
            txtWorld.ToWrite("SLATE");
        }
    }
    /// <summary>
    /// Wraps within 1 to 10, for example 0 becomes 10 and 11 becomes 1.
    /// </summary>
    private void SetLevel(int dir)
    {        
        StartCoroutine(ConCooler());
        selectedLevel += dir;
        if(selectedLevel < 1)
        {
            selectedLevel = 10;
        }
        else if(selectedLevel > 10)
        {
            selectedLevel = 1;
        }
        txtLevel.ToWrite(selectedLevel.ToString());
    }
    /// <summary>
    /// Each SetWorld or SetLevel call starts its own cooldown timer.
    /// </summary>
    IEnumerator ConCooler()
    {
        conCooling = true;
        yield return new WaitForSeconds(0.2f);
        conCooling = false;
    }
    /// <summary>
    /// Marks all four slots as active humans, maps the selection to a build scene index, and loads
    /// it.
    /// </summary>
    private void Apply()
    {
        for(int i = 0; i < 4; i++)
        {
            theSkullptor.pActive[i] = true;
            theSkullptor.pHuman[i] = true;
        }

        // Every reachable world and level pair assigns a value below, because both selections are
        // kept inside their wrap ranges.
        int targetScene = 0;

        // In each world, level 1 has its own scene index, and levels 2 to 10 use a run of
        // consecutive indices. For example, world 2 level 3 gives 50.
        if(selectedWorld == 1)
        {
            if(selectedLevel == 1)
            {
                targetScene = 6;
            }
            else if(selectedLevel == 2)
            {
                targetScene = 8;
            }
            else if(selectedLevel == 3)
            {
                targetScene = 9;
            }
            else if(selectedLevel == 4)
            {
                targetScene = 10;
            }
            else if(selectedLevel == 5)
            {
                targetScene = 23;
            }
            else if(selectedLevel == 6)
            {
                targetScene = 24;
            }
            else if(selectedLevel == 7)
            {
                targetScene = 26;
            }
            else if(selectedLevel == 8)
            {
                targetScene = 27;
            }
            else if(selectedLevel == 9)
            {
                targetScene = 28;
            }
            else if(selectedLevel == 10)
            {
                targetScene = 29;
            }
        }
        else if(selectedWorld == 2)
        {
            if(selectedLevel == 1)
            {
                targetScene = 31;
            }
            else if(selectedLevel == 2)
            {
                targetScene = 49;
            }
            else if(selectedLevel == 3)
            {
                targetScene = 50;
            }
            else if(selectedLevel == 4)
            {
                targetScene = 51;
            }
            else if(selectedLevel == 5)
            {
                targetScene = 52;
            }
            else if(selectedLevel == 6)
            {
                targetScene = 53;
            }
            else if(selectedLevel == 7)
            {
                targetScene = 54;
            }
            else if(selectedLevel == 8)
            {
                targetScene = 55;
            }
            else if(selectedLevel == 9)
            {
                targetScene = 56;
            }
            else if(selectedLevel == 10)
            {
                targetScene = 57;
            }
        }
        else if(selectedWorld == 3)
        {
            if(selectedLevel == 1)
            {
                targetScene = 36;
            }
            else if(selectedLevel == 2)
            {
                targetScene = 67;
            }
            else if(selectedLevel == 3)
            {
                targetScene = 68;
            }
            else if(selectedLevel == 4)
            {
                targetScene = 69;
            }
            else if(selectedLevel == 5)
            {
                targetScene = 70;
            }
            else if(selectedLevel == 6)
            {
                targetScene = 71;
            }
            else if(selectedLevel == 7)
            {
                targetScene = 72;
            }
            else if(selectedLevel == 8)
            {
                targetScene = 73;
            }
            else if(selectedLevel == 9)
            {
                targetScene = 74;
            }
            else if(selectedLevel == 10)
            {
                targetScene = 75;
            }
        }
        else if(selectedWorld == 4)
        {
            if(selectedLevel == 1)
            {
                targetScene = 34;
            }
            else if(selectedLevel == 2)
            {
                targetScene = 58;
            }
            else if(selectedLevel == 3)
            {
                targetScene = 59;
            }
            else if(selectedLevel == 4)
            {
                targetScene = 60;
            }
            else if(selectedLevel == 5)
            {
                targetScene = 61;
            }
            else if(selectedLevel == 6)
            {
                targetScene = 62;
            }
            else if(selectedLevel == 7)
            {
                targetScene = 63;
            }
            else if(selectedLevel == 8)
            {
                targetScene = 64;
            }
            else if(selectedLevel == 9)
            {
                targetScene = 65;
            }
            else if(selectedLevel == 10)
            {
                targetScene = 66;
            }
        }
        else if(selectedWorld == 5)
        {
            if(selectedLevel == 1)
            {
                targetScene = 4;
            }
            else if(selectedLevel == 2)
            {
                targetScene = 40;
            }
            else if(selectedLevel == 3)
            {
                targetScene = 41;
            }
            else if(selectedLevel == 4)
            {
                targetScene = 42;
            }
            else if(selectedLevel == 5)
            {
                targetScene = 43;
            }
            else if(selectedLevel == 6)
            {
                targetScene = 44;
            }
            else if(selectedLevel == 7)
            {
                targetScene = 45;
            }
            else if(selectedLevel == 8)
            {
                targetScene = 46;
            }
            else if(selectedLevel == 9)
            {
                targetScene = 47;
            }
            else if(selectedLevel == 10)
            {
                targetScene = 48;
            }
        }
        else if(selectedWorld == 7)
        {
            if(selectedLevel == 1)
            {
                targetScene = 38;
            }
            else if(selectedLevel == 2)
            {
                targetScene = 198;
            }
            else if(selectedLevel == 3)
            {
                targetScene = 199;
            }
            else if(selectedLevel == 4)
            {
                targetScene = 200;
            }
            else if(selectedLevel == 5)
            {
                targetScene = 201;
            }
            else if(selectedLevel == 6)
            {
                targetScene = 202;
            }
            else if(selectedLevel == 7)
            {
                targetScene = 203;
            }
            else if(selectedLevel == 8)
            {
                targetScene = 204;
            }
            else if(selectedLevel == 9)
            {
                targetScene = 205;
            }
            else if(selectedLevel == 10)
            {
                targetScene = 206;
            }
        }
        else if(selectedWorld == 8)
        {
            if(selectedLevel == 1)
            {
                targetScene = 37;
            }
            else if(selectedLevel == 2)
            {
                targetScene = 189;
            }
            else if(selectedLevel == 3)
            {
                targetScene = 190;
            }
            else if(selectedLevel == 4)
            {
                targetScene = 191;
            }
            else if(selectedLevel == 5)
            {
                targetScene = 192;
            }
            else if(selectedLevel == 6)
            {
                targetScene = 193;
            }
            else if(selectedLevel == 7)
            {
                targetScene = 194;
            }
            else if(selectedLevel == 8)
            {
                targetScene = 195;
            }
            else if(selectedLevel == 9)
            {
                targetScene = 196;
            }
            else if(selectedLevel == 10)
            {
                targetScene = 197;
            }
        }
        else if(selectedWorld == 6)
        {
            if(selectedLevel == 1)
            {
                targetScene = 39;
            }
            else if(selectedLevel == 2)
            {
                targetScene = 207;
            }
            else if(selectedLevel == 3)
            {
                targetScene = 208;
            }
            else if(selectedLevel == 4)
            {
                targetScene = 209;
            }
            else if(selectedLevel == 5)
            {
                targetScene = 210;
            }
            else if(selectedLevel == 6)
            {
                targetScene = 211;
            }
            else if(selectedLevel == 7)
            {
                targetScene = 212;
            }
            else if(selectedLevel == 8)
            {
                targetScene = 213;
            }
            else if(selectedLevel == 9)
            {
                targetScene = 214;
            }
            else if(selectedLevel == 10)
            {
                targetScene = 215;
            }
        }
        else if(selectedWorld == 9)
        {
            if(selectedLevel == 1)
            {
                targetScene = 32;
            }
            else if(selectedLevel == 2)
            {
                targetScene = 76;
            }
            else if(selectedLevel == 3)
            {
                targetScene = 77;
            }
            else if(selectedLevel == 4)
            {
                targetScene = 78;
            }
            else if(selectedLevel == 5)
            {
                targetScene = 79;
            }
            else if(selectedLevel == 6)
            {
                targetScene = 80;
            }
            else if(selectedLevel == 7)
            {
                targetScene = 81;
            }
            else if(selectedLevel == 8)
            {
                targetScene = 82;
            }
            else if(selectedLevel == 9)
            {
                targetScene = 83;
            }
            else if(selectedLevel == 10)
            {
                targetScene = 84;
            }
        }
        // The match type is set before the scene load so the new scene starts in this mode.
        SkullptorScript.theSkullptor.matchType = SkullptorScript.MATCHTYPE_KILLCOUNT;
        SkullptorScript.theSkullptor.NewScene(targetScene);
    }
}
