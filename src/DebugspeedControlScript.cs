/*
 * A level-select screen for jumping straight into any multiplayer stage. The vertical menu axis
 * picks one of nine worlds, the horizontal axis picks one of ten levels, and confirm or start from
 * any of four Rewired players launches the choice. Every accepted move starts a 0.2-second
 * cooldown (conCooling), which Update checks before reading input, so a held stick produces
 * repeated steps. Apply sets all four player slots active as humans, maps the world and level pair
 * to a scene constant, and starts a kill-count match there. A backslash key also unlocks
 * characters and worlds, saves, and returns to the main scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Rewired;

public class DebugspeedControlScript : MonoBehaviour
{
    private SkullptorScript theSkullptor;
    public DynamicTextScript txtWorld;
    public DynamicTextScript txtLevel;
    /// <summary>
    /// True for 0.2 seconds after any world or level change, including the start-up calls in Awake.
    /// Update ignores menu input while it is set.
    /// </summary>
    private bool conCooling;
    /// <summary>
    /// Ranges from 1 to 9 and is wrapped in SetWorld. It must use the same numbering as the WORLD_
    /// constants that Apply compares it against.
    /// </summary>
    private int selectedWorld = 1;
    /// <summary>
    /// Ranges from 1 to 10 and is wrapped in SetLevel. It stays 0 until Awake sets it.
    /// </summary>
    private int selectedLevel;
    void Awake()
    {
        theSkullptor = SkullptorScript.theSkullptor;
        // Slots 0 to 3 get colours 0 to 3, so each slot has a distinct colour once Apply activates
        // all four.
        theSkullptor.pColor[0] = 0;
        theSkullptor.pColor[1] = 1;
        theSkullptor.pColor[2] = 2;
        theSkullptor.pColor[3] = 3;
        selectedWorld = 1;
        selectedLevel = 1;
        // Calling with 0 leaves each selection at 1 but writes its label and starts the cooldown,
        // so input is ignored for the first 0.2 seconds.
        SetWorld(0);
        SetLevel(0);
    }
    void Update()
    {
        if(!conCooling)
        {
            bool confirmPressed = false;
            float worldInput = 0;
            float levelInput = 0;
            // Axis values from all four players are summed, so players pushing the same way add
            // together. Two players at 0.3 each give 0.6, which passes the 0.5 threshold.
            for(int i = 0; i < 4; i++)
            {
                worldInput += ReInput.players.GetPlayer(i).GetAxis(SkullptorScript.ACTION_MENU_VERT);
                levelInput += ReInput.players.GetPlayer(i).GetAxis(SkullptorScript.ACTION_MENU_HORZ);

                if(ReInput.players.GetPlayer(i).GetButtonDown(SkullptorScript.ACTION_MENU_CONFIRM) || ReInput.players.GetPlayer(i).GetButtonDown(SkullptorScript.ACTION_MENU_START))
                {
                    confirmPressed = true;
                    // Breaking here means later players' axes are not summed this frame. A move
                    // built from the axes read so far can still apply on the same frame, before
                    // Apply reads the selection.
                    break;
                }
            }
            if(!conCooling)
            {
                // Only one change happens per frame, with world checked before level. With both
                // axes pushed, only the world moves.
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
            // Confirm is acted on even if a move was made this frame, and Apply then reads the
            // updated selection.
            if(confirmPressed)
            {
                Apply();
            }
        }
        // Backslash is read outside the cooldown check, so it works at any time. It sets character
        // slots 4 through 12 to unlocked, unlocks every world, saves, and leaves for the main
        // scene.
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
            // The loop runs over the full worldUnlocks array, so it covers however many entries
            // the array holds.
            for(int i = 0; i < SkullptorScript.theSkullptor.worldUnlocks.Length; i++)
            {
                SkullptorScript.theSkullptor.worldUnlocks[i] = true;
            }
            SkullptorScript.theSkullptor.SaveData();
            SkullptorScript.theSkullptor.NewScene(SkullptorScript.SCENE_MAIN);
        }
    }
    /// <summary>
    /// Steps the world by dir and wraps within 1 to 9: stepping -1 from 1 gives 9, and +1 from 9
    /// gives 1. The label is then rewritten. The branches are not in numeric order, but each number
    /// from 1 to 9 has exactly one label.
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
    /// Uses the same wrapping over 1 to 10: -1 from 1 gives 10, and +1 from 10 gives 1. The label
    /// is just the number.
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
    /// Sets conCooling for 0.2 seconds. During play, Update only calls SetWorld or SetLevel when
    /// the flag is clear, so cooldowns do not overlap.
    /// </summary>
    IEnumerator ConCooler()
    {
        conCooling = true;
        yield return new WaitForSeconds(0.2f);
        conCooling = false;
    }
    private void Apply()
    {
        // All four slots become active human players, whatever they were set to before.
        for(int i = 0; i < 4; i++)
        {
            theSkullptor.pActive[i] = true;
            theSkullptor.pHuman[i] = true;
        }

        // Stays 0 if selectedWorld matches no WORLD_ constant or the level is outside 1 to 10;
        // NewScene is then called with 0.
        int targetScene = 0;

        // Each world branch maps levels 1 to 10 directly onto that world's ten multiplayer scene
        // constants, in order. The first world constant that matches wins, so two worlds must not
        // share a value.
        if(selectedWorld == SkullptorScript.WORLD_JUNGLE)
        {
            if(selectedLevel == 1)
            {
                targetScene = SkullptorScript.SCENE_MP_JUNGLE_01;
            }
            else if(selectedLevel == 2)
            {
                targetScene = SkullptorScript.SCENE_MP_JUNGLE_02;
            }
            else if(selectedLevel == 3)
            {
                targetScene = SkullptorScript.SCENE_MP_JUNGLE_03;
            }
            else if(selectedLevel == 4)
            {
                targetScene = SkullptorScript.SCENE_MP_JUNGLE_04;
            }
            else if(selectedLevel == 5)
            {
                targetScene = SkullptorScript.SCENE_MP_JUNGLE_05;
            }
            else if(selectedLevel == 6)
            {
                targetScene = SkullptorScript.SCENE_MP_JUNGLE_06;
            }
            else if(selectedLevel == 7)
            {
                targetScene = SkullptorScript.SCENE_MP_JUNGLE_07;
            }
            else if(selectedLevel == 8)
            {
                targetScene = SkullptorScript.SCENE_MP_JUNGLE_08;
            }
            else if(selectedLevel == 9)
            {
                targetScene = SkullptorScript.SCENE_MP_JUNGLE_09;
            }
            else if(selectedLevel == 10)
            {
                targetScene = SkullptorScript.SCENE_MP_JUNGLE_10;
            }
        }
        else if(selectedWorld == SkullptorScript.WORLD_DEEPFOREST)
        {
            // The level-to-scene mapping here and in every branch below follows the same pattern
            // as the first world, so adding a level means adding one case to each world.
            if(selectedLevel == 1)
            {
                targetScene = SkullptorScript.SCENE_MP_DEEPFOREST_01;
            }
            else if(selectedLevel == 2)
            {
                targetScene = SkullptorScript.SCENE_MP_DEEPFOREST_02;
            }
            else if(selectedLevel == 3)
            {
                targetScene = SkullptorScript.SCENE_MP_DEEPFOREST_03;
            }
            else if(selectedLevel == 4)
            {
                targetScene = SkullptorScript.SCENE_MP_DEEPFOREST_04;
            }
            else if(selectedLevel == 5)
            {
                targetScene = SkullptorScript.SCENE_MP_DEEPFOREST_05;
            }
            else if(selectedLevel == 6)
            {
                targetScene = SkullptorScript.SCENE_MP_DEEPFOREST_06;
            }
            else if(selectedLevel == 7)
            {
                targetScene = SkullptorScript.SCENE_MP_DEEPFOREST_07;
            }
            else if(selectedLevel == 8)
            {
                targetScene = SkullptorScript.SCENE_MP_DEEPFOREST_08;
            }
            else if(selectedLevel == 9)
            {
                targetScene = SkullptorScript.SCENE_MP_DEEPFOREST_09;
            }
            else if(selectedLevel == 10)
            {
                targetScene = SkullptorScript.SCENE_MP_DEEPFOREST_10;
            }
        }
        else if(selectedWorld == SkullptorScript.WORLD_URBAN)
        {
            if(selectedLevel == 1)
            {
                targetScene = SkullptorScript.SCENE_MP_URBAN_01;
            }
            else if(selectedLevel == 2)
            {
                targetScene = SkullptorScript.SCENE_MP_URBAN_02;
            }
            else if(selectedLevel == 3)
            {
                targetScene = SkullptorScript.SCENE_MP_URBAN_03;
            }
            else if(selectedLevel == 4)
            {
                targetScene = SkullptorScript.SCENE_MP_URBAN_04;
            }
            else if(selectedLevel == 5)
            {
                targetScene = SkullptorScript.SCENE_MP_URBAN_05;
            }
            else if(selectedLevel == 6)
            {
                targetScene = SkullptorScript.SCENE_MP_URBAN_06;
            }
            else if(selectedLevel == 7)
            {
                targetScene = SkullptorScript.SCENE_MP_URBAN_07;
            }
            else if(selectedLevel == 8)
            {
                targetScene = SkullptorScript.SCENE_MP_URBAN_08;
            }
            else if(selectedLevel == 9)
            {
                targetScene = SkullptorScript.SCENE_MP_URBAN_09;
            }
            else if(selectedLevel == 10)
            {
                targetScene = SkullptorScript.SCENE_MP_URBAN_10;
            }
        }
        else if(selectedWorld == SkullptorScript.WORLD_GHOSTLANDS)
        {
            if(selectedLevel == 1)
            {
                targetScene = SkullptorScript.SCENE_MP_GHOSTLANDS_01;
            }
            else if(selectedLevel == 2)
            {
                targetScene = SkullptorScript.SCENE_MP_GHOSTLANDS_02;
            }
            else if(selectedLevel == 3)
            {
                targetScene = SkullptorScript.SCENE_MP_GHOSTLANDS_03;
            }
            else if(selectedLevel == 4)
            {
                targetScene = SkullptorScript.SCENE_MP_GHOSTLANDS_04;
            }
            else if(selectedLevel == 5)
            {
                targetScene = SkullptorScript.SCENE_MP_GHOSTLANDS_05;
            }
            else if(selectedLevel == 6)
            {
                targetScene = SkullptorScript.SCENE_MP_GHOSTLANDS_06;
            }
            else if(selectedLevel == 7)
            {
                targetScene = SkullptorScript.SCENE_MP_GHOSTLANDS_07;
            }
            else if(selectedLevel == 8)
            {
                targetScene = SkullptorScript.SCENE_MP_GHOSTLANDS_08;
            }
            else if(selectedLevel == 9)
            {
                targetScene = SkullptorScript.SCENE_MP_GHOSTLANDS_09;
            }
            else if(selectedLevel == 10)
            {
                targetScene = SkullptorScript.SCENE_MP_GHOSTLANDS_10;
            }
        }
        else if(selectedWorld == SkullptorScript.WORLD_DESERT)
        {
            if(selectedLevel == 1)
            {
                targetScene = SkullptorScript.SCENE_MP_DESERT_01;
            }
            else if(selectedLevel == 2)
            {
                targetScene = SkullptorScript.SCENE_MP_DESERT_02;
            }
            else if(selectedLevel == 3)
            {
                targetScene = SkullptorScript.SCENE_MP_DESERT_03;
            }
            else if(selectedLevel == 4)
            {
                targetScene = SkullptorScript.SCENE_MP_DESERT_04;
            }
            else if(selectedLevel == 5)
            {
                targetScene = SkullptorScript.SCENE_MP_DESERT_05;
            }
            else if(selectedLevel == 6)
            {
                targetScene = SkullptorScript.SCENE_MP_DESERT_06;
            }
            else if(selectedLevel == 7)
            {
                targetScene = SkullptorScript.SCENE_MP_DESERT_07;
            }
            else if(selectedLevel == 8)
            {
                targetScene = SkullptorScript.SCENE_MP_DESERT_08;
            }
            else if(selectedLevel == 9)
            {
                targetScene = SkullptorScript.SCENE_MP_DESERT_09;
            }
            else if(selectedLevel == 10)
            {
                targetScene = SkullptorScript.SCENE_MP_DESERT_10;
            }
        }
        else if(selectedWorld == SkullptorScript.WORLD_MAW)
        {
            if(selectedLevel == 1)
            {
                targetScene = SkullptorScript.SCENE_MP_MAW_01;
            }
            else if(selectedLevel == 2)
            {
                targetScene = SkullptorScript.SCENE_MP_MAW_02;
            }
            else if(selectedLevel == 3)
            {
                targetScene = SkullptorScript.SCENE_MP_MAW_03;
            }
            else if(selectedLevel == 4)
            {
                targetScene = SkullptorScript.SCENE_MP_MAW_04;
            }
            else if(selectedLevel == 5)
            {
                targetScene = SkullptorScript.SCENE_MP_MAW_05;
            }
            else if(selectedLevel == 6)
            {
                targetScene = SkullptorScript.SCENE_MP_MAW_06;
            }
            else if(selectedLevel == 7)
            {
                targetScene = SkullptorScript.SCENE_MP_MAW_07;
            }
            else if(selectedLevel == 8)
            {
                targetScene = SkullptorScript.SCENE_MP_MAW_08;
            }
            else if(selectedLevel == 9)
            {
                targetScene = SkullptorScript.SCENE_MP_MAW_09;
            }
            else if(selectedLevel == 10)
            {
                targetScene = SkullptorScript.SCENE_MP_MAW_10;
            }
        }
        else if(selectedWorld == SkullptorScript.WORLD_SKY)
        {
            if(selectedLevel == 1)
            {
                targetScene = SkullptorScript.SCENE_MP_SKY_01;
            }
            else if(selectedLevel == 2)
            {
                targetScene = SkullptorScript.SCENE_MP_SKY_02;
            }
            else if(selectedLevel == 3)
            {
                targetScene = SkullptorScript.SCENE_MP_SKY_03;
            }
            else if(selectedLevel == 4)
            {
                targetScene = SkullptorScript.SCENE_MP_SKY_04;
            }
            else if(selectedLevel == 5)
            {
                targetScene = SkullptorScript.SCENE_MP_SKY_05;
            }
            else if(selectedLevel == 6)
            {
                targetScene = SkullptorScript.SCENE_MP_SKY_06;
            }
            else if(selectedLevel == 7)
            {
                targetScene = SkullptorScript.SCENE_MP_SKY_07;
            }
            else if(selectedLevel == 8)
            {
                targetScene = SkullptorScript.SCENE_MP_SKY_08;
            }
            else if(selectedLevel == 9)
            {
                targetScene = SkullptorScript.SCENE_MP_SKY_09;
            }
            else if(selectedLevel == 10)
            {
                targetScene = SkullptorScript.SCENE_MP_SKY_10;
            }
        }
        else if(selectedWorld == SkullptorScript.WORLD_FACTORY)
        {
            if(selectedLevel == 1)
            {
                targetScene = SkullptorScript.SCENE_MP_FACTORY_01;
            }
            else if(selectedLevel == 2)
            {
                targetScene = SkullptorScript.SCENE_MP_FACTORY_02;
            }
            else if(selectedLevel == 3)
            {
                targetScene = SkullptorScript.SCENE_MP_FACTORY_03;
            }
            else if(selectedLevel == 4)
            {
                targetScene = SkullptorScript.SCENE_MP_FACTORY_04;
            }
            else if(selectedLevel == 5)
            {
                targetScene = SkullptorScript.SCENE_MP_FACTORY_05;
            }
            else if(selectedLevel == 6)
            {
                targetScene = SkullptorScript.SCENE_MP_FACTORY_06;
            }
            else if(selectedLevel == 7)
            {
                targetScene = SkullptorScript.SCENE_MP_FACTORY_07;
            }
            else if(selectedLevel == 8)
            {
                targetScene = SkullptorScript.SCENE_MP_FACTORY_08;
            }
            else if(selectedLevel == 9)
            {
                targetScene = SkullptorScript.SCENE_MP_FACTORY_09;
            }
            else if(selectedLevel == 10)
            {
                targetScene = SkullptorScript.SCENE_MP_FACTORY_10;
            }
        }
        else if(selectedWorld == SkullptorScript.WORLD_SLATE)
        {
            if(selectedLevel == 1)
            {
                targetScene = SkullptorScript.SCENE_MP_SLATE_01;
            }
            else if(selectedLevel == 2)
            {
                targetScene = SkullptorScript.SCENE_MP_SLATE_02;
            }
            else if(selectedLevel == 3)
            {
                targetScene = SkullptorScript.SCENE_MP_SLATE_03;
            }
            else if(selectedLevel == 4)
            {
                targetScene = SkullptorScript.SCENE_MP_SLATE_04;
            }
            else if(selectedLevel == 5)
            {
                targetScene = SkullptorScript.SCENE_MP_SLATE_05;
            }
            else if(selectedLevel == 6)
            {
                targetScene = SkullptorScript.SCENE_MP_SLATE_06;
            }
            else if(selectedLevel == 7)
            {
                targetScene = SkullptorScript.SCENE_MP_SLATE_07;
            }
            else if(selectedLevel == 8)
            {
                targetScene = SkullptorScript.SCENE_MP_SLATE_08;
            }
            else if(selectedLevel == 9)
            {
                targetScene = SkullptorScript.SCENE_MP_SLATE_09;
            }
            else if(selectedLevel == 10)
            {
                targetScene = SkullptorScript.SCENE_MP_SLATE_10;
            }
        }
        // The match type is set before NewScene is called, so it is already in place when the
        // scene switch begins.
        SkullptorScript.theSkullptor.matchType = SkullptorScript.MATCHTYPE_KILLCOUNT;
        SkullptorScript.theSkullptor.NewScene(targetScene);
    }
}
