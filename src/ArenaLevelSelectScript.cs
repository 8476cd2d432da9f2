/*
 * Runs the arena level picker, which shows eight level panels in two rows of four for the world
 * stored in the shared SkullptorScript singleton. Awake clears the match cap and deaths, fills
 * each panel's score tab from stored times and names, and starts the slide-in and input-delay
 * coroutines. Update adds up menu input from four Rewired players, moves the highlight around the
 * grid with a short cooldown, and on confirm or back starts a coroutine that dismisses the UI and
 * loads a scene. The flags elementsReady, selOK, selectionMade, leaving and starting set the
 * order: no input is read until the slide-in ends, confirm does nothing for the first 0.5 s, and
 * once a choice is made input stops.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Rewired;

public class ArenaLevelSelectScript : MonoBehaviour
{
    /// <summary>
    /// Index 0-7 of the highlighted panel, shared by panels, panelSelectors and scoreTabs. Indices
    /// 0-3 form the top row and 4-7 the bottom row, in the order CallInElements places them.
    /// </summary>
    private int selectedButton;
    const int SEL_1 = 0;
    const int SEL_2 = 1;
    const int SEL_3 = 2;
    const int SEL_4 = 3;
    const int SEL_5 = 4;
    const int SEL_6 = 5;
    const int SEL_7 = 6;
    const int SEL_8 = 7;
    /// <summary>
    /// One Animator per level panel; TransferRecords sets each one's "Level" integer to its index
    /// plus one.
    /// </summary>
    public Animator[] levelTitles;
    public SpriteRenderer[] panelSelectors;
    /// <summary>
    /// True while SeleCooler runs; Update ignores navigation input until it clears.
    /// </summary>
    bool seleCooling;
    /// <summary>
    /// Cooldown in seconds between highlight moves, so a held stick steps about five times a
    /// second.
    /// </summary>
    private float selectionCooler = 0.2F;

    /// <summary>
    /// Indexed by currWorld. Only the current world's title slides in, but DismissElements slides
    /// all of them out.
    /// </summary>
    public UISliderScript[] titles = new UISliderScript[9];//one title per world
    public UISliderScript[] panels = new UISliderScript[8];//eight panels to display level/high score
    public DynamicTextScript title;
    public HighscoreTabScript[] scoreTabs;//one tab per level: three times and names each
    /// <summary>
    /// Delay in seconds between successive slide-in or slide-out steps.
    /// </summary>
    float spacer = 0.1F;
    /// <summary>
    /// Field, not a local: CallInElements adds xChange to it after each column, so the four columns
    /// land at x = -10, -3, 4 and 11. A second run would start at 18.
    /// </summary>
    float xPos = -10;
    /// <summary>
    /// Target y of the top row; bottY is the bottom row.
    /// </summary>
    float topY = 2;
    float bottY = -7;
    float xChange = 7;
    /// <summary>
    /// Set only by LoadLevel once it passes selOK; stops Update from starting another scene change.
    /// </summary>
    bool starting;
    /// <summary>
    /// Set when the last panel stops sliding in; until then Update reads no input.
    /// </summary>
    bool elementsReady;
    /// <summary>
    /// Once set, Update stops reading input, so confirm, back and movement are all zero from then
    /// on.
    /// </summary>
    bool selectionMade;
    /// <summary>
    /// Blocks highlight movement while the screen is leaving.
    /// </summary>
    bool leaving;
    /// <summary>
    /// Set by InitDelay after 0.5 s; LoadLevel does nothing before then.
    /// </summary>
    bool selOK;

	
	/// <summary>
	/// The records are written before the slide-in starts, so panels show their times as they
	/// appear. The two coroutines run side by side: the 0.5 s input delay does not wait for the
	/// slide-in.
	/// </summary>
	void Awake ()
    {
        SkullptorScript.theSkullptor.matchCap = 0;
        SkullptorScript.theSkullptor.ClearDeaths();
        TransferRecords();
        StartCoroutine(CallInElements());
        StartCoroutine(InitDelay());
    }

    /// <summary>
    /// selectedButton starts at 0, so this lights only the first panel's selector.
    /// </summary>
    void Start()
    {
        UpdateSelected();
        SkullptorScript.theSkullptor.PlaySong(SkullptorScript.SONG_PEACOCKLORDS, true);
    }

    /// <summary>
    /// Timeline with spacer 0.1: title at 0.1 s, then columns at 0.2, 0.3, 0.4 and 0.5 s, each
    /// moving top panel v and bottom panel v+4 together. The bool differs between the rows and is
    /// passed on to UISliderScript.
    /// </summary>
    IEnumerator CallInElements()
    {
        yield return new WaitForSeconds(spacer);
        titles[SkullptorScript.theSkullptor.currWorld].CallSlideIn(new Vector3(0, 9.25F, 0), true);
        yield return new WaitForSeconds(spacer);
        for (int v = 0; v < 4; v++)
        {
            panels[v].CallSlideIn(new Vector3(xPos, topY, 0), true);
            panels[v + 4].CallSlideIn(new Vector3(xPos, bottY, 0), false);
            xPos += xChange;
            yield return new WaitForSeconds(spacer);

        }
        // Panel 7 is the last one started, so once it stops sliding every element is in place and
        // input can open.
        while (panels[panels.Length - 1].sliding) { yield return null; }
        elementsReady = true;
    }
    /// <summary>
    /// All nine titles leave at once. The panels then leave column by column, 0.1 s apart, which
    /// takes about 0.5 s in total.
    /// </summary>
    IEnumerator DismissElements()
    {
        for (int a = 0; a < titles.Length; a++)
        {
            titles[a].CallSlideOut(true, true);
        }
        yield return new WaitForSeconds(spacer);
        for (int v = 0; v < 4; v++)
        {
            panels[v].CallSlideOut(true, true);
            panels[v + 4].CallSlideOut(false, true);
            yield return new WaitForSeconds(spacer);

        }
    }

    /// <summary>
    /// The loop runs a fixed 8 times, so levelTitles and scoreTabs need at least eight entries.
    /// Records are read as [currWorld][playersActive - 1][level][rank 0-2], so playersActive must
    /// be at least 1. Each level's three times are formatted, then passed with the three names in
    /// the same rank order.
    /// </summary>
    void TransferRecords()
    {
        for  (int w = 0; w < 8; w++)
        {
            levelTitles[w].SetInteger("Level", w + 1);
            string[] timeStrings = new string[3];
            timeStrings[0] = TimeToString(SkullptorScript.theSkullptor.arenaTimesNormal[SkullptorScript.theSkullptor.currWorld][(SkullptorScript.theSkullptor.playersActive - 1)][w][0]);
            timeStrings[1] = TimeToString(SkullptorScript.theSkullptor.arenaTimesNormal[SkullptorScript.theSkullptor.currWorld][(SkullptorScript.theSkullptor.playersActive - 1)][w][1]);
            timeStrings[2] = TimeToString(SkullptorScript.theSkullptor.arenaTimesNormal[SkullptorScript.theSkullptor.currWorld][(SkullptorScript.theSkullptor.playersActive - 1)][w][2]);
            scoreTabs[w].UpdateReadout(timeStrings,
                SkullptorScript.theSkullptor.arenaPlayersNormal[SkullptorScript.theSkullptor.currWorld][(SkullptorScript.theSkullptor.playersActive - 1)][w][0],
                SkullptorScript.theSkullptor.arenaPlayersNormal[SkullptorScript.theSkullptor.currWorld][(SkullptorScript.theSkullptor.playersActive - 1)][w][1],
                SkullptorScript.theSkullptor.arenaPlayersNormal[SkullptorScript.theSkullptor.currWorld][(SkullptorScript.theSkullptor.playersActive - 1)][w][2]);
        }
    }

    /// <summary>
    /// Rounds up to whole units and pads to three digits: 42.1 gives "043" and 7.0 gives "007".
    /// 999.5 passes the check but rounds to 1000, giving "1000". Any value of 1000 or more returns
    /// an empty string, so that slot shows no time.
    /// </summary>
    string TimeToString(float timeIn)
    {
        string toBeReturned = "";
        if (timeIn < 1000)
        {
            toBeReturned = string.Format("{0:000}", Mathf.CeilToInt(timeIn));
        }
        return toBeReturned;
    }
	
	/// <summary>
	/// Axes from players 0-3 are added together, so two players pushing opposite ways cancel out.
	/// The loop stops at the first player who presses confirm or back, so later players' axes are
	/// not counted that frame. Before elementsReady or after selectionMade, everything stays zero
	/// or false.
	/// </summary>
	void Update ()
    {
        bool confirmPressed = false;
        bool backPressed = false;
        float vertInput = 0;
        float horzInput = 0;
        for (int w = 0; w < 4; w++)
        {
            if ((elementsReady) && (!selectionMade))
            {
                vertInput += ReInput.players.GetPlayer(w).GetAxis(SkullptorScript.ACTION_MENU_VERT);
                horzInput += ReInput.players.GetPlayer(w).GetAxis(SkullptorScript.ACTION_MENU_HORZ);
                if ((ReInput.players.GetPlayer(w).GetButtonDown(SkullptorScript.ACTION_MENU_CONFIRM)) || (ReInput.players.GetPlayer(w).GetButtonDown(SkullptorScript.ACTION_MENU_START)))
                {
                    confirmPressed = true;
                    break;
                }
                else if (ReInput.players.GetPlayer(w).GetButtonDown(SkullptorScript.ACTION_MENU_BACK))
                {
                    backPressed = true;
                    break;
                }
            }
        }
        // Vertical input is checked before horizontal, so a diagonal push changes rows only. The
        // threshold on the summed axis is 0.3 either way.
        if (!seleCooling)
        {
            if (!leaving)
            {
                // Up and down switch between the rows. From either row, adding or subtracting 4
                // lands on the panel in the same column of the other row.
                if (vertInput >= 0.3F)
                {
                    if (selectedButton > 3)
                    {
                        ChangeSelection(-4);
                    }
                    else
                    {
                        ChangeSelection(4);
                    }
                }
                else if (vertInput <= -0.3F)
                {
                    if (selectedButton < 4)
                    {
                        ChangeSelection(4);
                    }
                    else
                    {
                        ChangeSelection(-4);
                    }
                }
                else if (horzInput >= 0.3F)
                {
                    // Right steps through the panels in reading order: from 3 it goes to 4 at the
                    // start of the bottom row, and from 7 it goes back to 0.
                    if (selectedButton == 7)
                    {
                        ChangeSelection(-7);
                    }
                    else
                    {
                        ChangeSelection(1);
                    }
                }
                else if (horzInput <= -0.3F)
                {
                    // Left is the mirror of right: from 0 it goes to 7, and from 4 it goes to 3.
                    if (selectedButton == 0)
                    {
                        ChangeSelection(7);
                    }
                    else
                    {
                        ChangeSelection(-1);
                    }
                }
            }
        }

        // If confirm comes before selOK, LoadLevel returns at once and starting stays false, so a
        // later press can try again. BackToWorldSelect has no selOK check.
        if (!starting)
        {
            if (confirmPressed)//player chooses a level
            {
                StartCoroutine(LoadLevel());
            }
            else if (backPressed)
            {
                StartCoroutine(BackToWorldSelect());
            }
        }

        
	}

    /// <summary>
    /// Adds the offset, then clamps to the ends instead of wrapping: past the end gives 0, below
    /// zero gives 7. With the offsets Update sends (±1, ±4, ±7) from 0-7, the result is already in
    /// range. An offset like +4 from 6 would give 0, not 2. The cooldown and the sound start before
    /// the move.
    /// </summary>
    void ChangeSelection(int inputValue)
    {
        StartCoroutine(SeleCooler());
        SkullptorScript.theSkullptor.PlaySound(SkullptorScript.theSkullptor.sfxMenuMove);
        int temp = selectedButton;
        temp += inputValue;
        if (temp >= panels.Length)
        {
            temp = 0;
        }
        else if (temp < 0)
        {
            temp = panels.Length - 1;
        }
        selectedButton = temp;
        UpdateSelected();
    }

    IEnumerator InitDelay()
    {
        yield return new WaitForSeconds(0.5F);
        selOK = true;
    }

    /// <summary>
    /// A press before selOK starts and ends this coroutine with no effect. Otherwise it sets all
    /// three exit flags first, so no other input is taken while it waits. From the press, the UI
    /// starts leaving after 0.1 s and the scene loads 0.5 s later, which matches how long
    /// DismissElements takes.
    /// </summary>
    IEnumerator LoadLevel()
    {
        if (selOK)
        {
            selectionMade = true;
            leaving = true;
            starting = true;
            SkullptorScript.theSkullptor.PlaySound(SkullptorScript.theSkullptor.sfxMenuSelect);
            yield return new WaitForSeconds(0.1F);
            StartCoroutine(DismissElements());
            SkullptorScript.theSkullptor.matchType = SkullptorScript.MATCHTYPE_ARENA;
            SkullptorScript.theSkullptor.matchCap = 0;
            // The panel index, 0-7, is stored as the challenge level, so the next scene can tell
            // which level was picked.
            SkullptorScript.theSkullptor.challengeLevel = selectedButton;
            // Stays 0 if currWorld matches none of the nine world constants below, and then scene
            // 0 is loaded.
            int level = 0;
            // Panel n picks the scene constant ending in n+1 for the current world. For example,
            // panel 5 in WORLD_DESERT gives SCENE_ARENA_DESERT_6, and WORLD_DEEPFOREST uses the
            // DEEPWOOD constants.
            if (selectedButton == 0)
            {
                if (SkullptorScript.theSkullptor.currWorld == SkullptorScript.WORLD_JUNGLE)
                {
                    level = SkullptorScript.SCENE_ARENA_JUNGLE_1;
                }
                else if (SkullptorScript.theSkullptor.currWorld == SkullptorScript.WORLD_DEEPFOREST)
                {
                    level = SkullptorScript.SCENE_ARENA_DEEPWOOD_1;
                }
                else if (SkullptorScript.theSkullptor.currWorld == SkullptorScript.WORLD_URBAN)
                {
                    level = SkullptorScript.SCENE_ARENA_URBAN_1;
                }
                else if (SkullptorScript.theSkullptor.currWorld == SkullptorScript.WORLD_GHOSTLANDS)
                {
                    level = SkullptorScript.SCENE_ARENA_GHOSTLANDS_1;
                }
                else if (SkullptorScript.theSkullptor.currWorld == SkullptorScript.WORLD_DESERT)
                {
                    level = SkullptorScript.SCENE_ARENA_DESERT_1;
                }
                else if (SkullptorScript.theSkullptor.currWorld == SkullptorScript.WORLD_SLATE)
                {
                    level = SkullptorScript.SCENE_ARENA_SLATE_1;
                }
                else if (SkullptorScript.theSkullptor.currWorld == SkullptorScript.WORLD_SKY)
                {
                    level = SkullptorScript.SCENE_ARENA_SKY_1;
                }
                else if (SkullptorScript.theSkullptor.currWorld == SkullptorScript.WORLD_MAW)
                {
                    level = SkullptorScript.SCENE_ARENA_MAW_1;
                }
                else if (SkullptorScript.theSkullptor.currWorld == SkullptorScript.WORLD_FACTORY)
                {
                    level = SkullptorScript.SCENE_ARENA_FACTORY_1;
                }
            }
            else if (selectedButton == 1)
            {
                if (SkullptorScript.theSkullptor.currWorld == SkullptorScript.WORLD_JUNGLE)
                {
                    level = SkullptorScript.SCENE_ARENA_JUNGLE_2;
                }
                else if (SkullptorScript.theSkullptor.currWorld == SkullptorScript.WORLD_DEEPFOREST)
                {
                    level = SkullptorScript.SCENE_ARENA_DEEPWOOD_2;
                }
                else if (SkullptorScript.theSkullptor.currWorld == SkullptorScript.WORLD_URBAN)
                {
                    level = SkullptorScript.SCENE_ARENA_URBAN_2;
                }
                else if (SkullptorScript.theSkullptor.currWorld == SkullptorScript.WORLD_GHOSTLANDS)
                {
                    level = SkullptorScript.SCENE_ARENA_GHOSTLANDS_2;
                }
                else if (SkullptorScript.theSkullptor.currWorld == SkullptorScript.WORLD_DESERT)
                {
                    level = SkullptorScript.SCENE_ARENA_DESERT_2;
                }
                else if (SkullptorScript.theSkullptor.currWorld == SkullptorScript.WORLD_SLATE)
                {
                    level = SkullptorScript.SCENE_ARENA_SLATE_2;
                }
                else if (SkullptorScript.theSkullptor.currWorld == SkullptorScript.WORLD_SKY)
                {
                    level = SkullptorScript.SCENE_ARENA_SKY_2;
                }
                else if (SkullptorScript.theSkullptor.currWorld == SkullptorScript.WORLD_MAW)
                {
                    level = SkullptorScript.SCENE_ARENA_MAW_2;
                }
                else if (SkullptorScript.theSkullptor.currWorld == SkullptorScript.WORLD_FACTORY)
                {
                    level = SkullptorScript.SCENE_ARENA_FACTORY_2;
                }
            }
            else if (selectedButton == 2)
            {
                if (SkullptorScript.theSkullptor.currWorld == SkullptorScript.WORLD_JUNGLE)
                {
                    level = SkullptorScript.SCENE_ARENA_JUNGLE_3;
                }
                else if (SkullptorScript.theSkullptor.currWorld == SkullptorScript.WORLD_DEEPFOREST)
                {
                    level = SkullptorScript.SCENE_ARENA_DEEPWOOD_3;
                }
                else if (SkullptorScript.theSkullptor.currWorld == SkullptorScript.WORLD_URBAN)
                {
                    level = SkullptorScript.SCENE_ARENA_URBAN_3;
                }
                else if (SkullptorScript.theSkullptor.currWorld == SkullptorScript.WORLD_GHOSTLANDS)
                {
                    level = SkullptorScript.SCENE_ARENA_GHOSTLANDS_3;
                }
                else if (SkullptorScript.theSkullptor.currWorld == SkullptorScript.WORLD_DESERT)
                {
                    level = SkullptorScript.SCENE_ARENA_DESERT_3;
                }
                else if (SkullptorScript.theSkullptor.currWorld == SkullptorScript.WORLD_SLATE)
                {
                    level = SkullptorScript.SCENE_ARENA_SLATE_3;
                }
                else if (SkullptorScript.theSkullptor.currWorld == SkullptorScript.WORLD_SKY)
                {
                    level = SkullptorScript.SCENE_ARENA_SKY_3;
                }
                else if (SkullptorScript.theSkullptor.currWorld == SkullptorScript.WORLD_MAW)
                {
                    level = SkullptorScript.SCENE_ARENA_MAW_3;
                }
                else if (SkullptorScript.theSkullptor.currWorld == SkullptorScript.WORLD_FACTORY)
                {
                    level = SkullptorScript.SCENE_ARENA_FACTORY_3;
                }
            }
            else if (selectedButton == 3)
            {
                if (SkullptorScript.theSkullptor.currWorld == SkullptorScript.WORLD_JUNGLE)
                {
                    level = SkullptorScript.SCENE_ARENA_JUNGLE_4;
                }
                else if (SkullptorScript.theSkullptor.currWorld == SkullptorScript.WORLD_DEEPFOREST)
                {
                    level = SkullptorScript.SCENE_ARENA_DEEPWOOD_4;
                }
                else if (SkullptorScript.theSkullptor.currWorld == SkullptorScript.WORLD_URBAN)
                {
                    level = SkullptorScript.SCENE_ARENA_URBAN_4;
                }
                else if (SkullptorScript.theSkullptor.currWorld == SkullptorScript.WORLD_GHOSTLANDS)
                {
                    level = SkullptorScript.SCENE_ARENA_GHOSTLANDS_4;
                }
                else if (SkullptorScript.theSkullptor.currWorld == SkullptorScript.WORLD_DESERT)
                {
                    level = SkullptorScript.SCENE_ARENA_DESERT_4;
                }
                else if (SkullptorScript.theSkullptor.currWorld == SkullptorScript.WORLD_SLATE)
                {
                    level = SkullptorScript.SCENE_ARENA_SLATE_4;
                }
                else if (SkullptorScript.theSkullptor.currWorld == SkullptorScript.WORLD_SKY)
                {
                    level = SkullptorScript.SCENE_ARENA_SKY_4;
                }
                else if (SkullptorScript.theSkullptor.currWorld == SkullptorScript.WORLD_MAW)
                {
                    level = SkullptorScript.SCENE_ARENA_MAW_4;
                }
                else if (SkullptorScript.theSkullptor.currWorld == SkullptorScript.WORLD_FACTORY)
                {
                    level = SkullptorScript.SCENE_ARENA_FACTORY_4;
                }
            }
            else if (selectedButton == 4)
            {
                if (SkullptorScript.theSkullptor.currWorld == SkullptorScript.WORLD_JUNGLE)
                {
                    level = SkullptorScript.SCENE_ARENA_JUNGLE_5;
                }
                else if (SkullptorScript.theSkullptor.currWorld == SkullptorScript.WORLD_DEEPFOREST)
                {
                    level = SkullptorScript.SCENE_ARENA_DEEPWOOD_5;
                }
                else if (SkullptorScript.theSkullptor.currWorld == SkullptorScript.WORLD_URBAN)
                {
                    level = SkullptorScript.SCENE_ARENA_URBAN_5;
                }
                else if (SkullptorScript.theSkullptor.currWorld == SkullptorScript.WORLD_GHOSTLANDS)
                {
                    level = SkullptorScript.SCENE_ARENA_GHOSTLANDS_5;
                }
                else if (SkullptorScript.theSkullptor.currWorld == SkullptorScript.WORLD_DESERT)
                {
                    level = SkullptorScript.SCENE_ARENA_DESERT_5;
                }
                else if (SkullptorScript.theSkullptor.currWorld == SkullptorScript.WORLD_SLATE)
                {
                    level = SkullptorScript.SCENE_ARENA_SLATE_5;
                }
                else if (SkullptorScript.theSkullptor.currWorld == SkullptorScript.WORLD_SKY)
                {
                    level = SkullptorScript.SCENE_ARENA_SKY_5;
                }
                else if (SkullptorScript.theSkullptor.currWorld == SkullptorScript.WORLD_MAW)
                {
                    level = SkullptorScript.SCENE_ARENA_MAW_5;
                }
                else if (SkullptorScript.theSkullptor.currWorld == SkullptorScript.WORLD_FACTORY)
                {
                    level = SkullptorScript.SCENE_ARENA_FACTORY_5;
                }
            }
            else if (selectedButton == 5)
            {
                if (SkullptorScript.theSkullptor.currWorld == SkullptorScript.WORLD_JUNGLE)
                {
                    level = SkullptorScript.SCENE_ARENA_JUNGLE_6;
                }
                else if (SkullptorScript.theSkullptor.currWorld == SkullptorScript.WORLD_DEEPFOREST)
                {
                    level = SkullptorScript.SCENE_ARENA_DEEPWOOD_6;
                }
                else if (SkullptorScript.theSkullptor.currWorld == SkullptorScript.WORLD_URBAN)
                {
                    level = SkullptorScript.SCENE_ARENA_URBAN_6;
                }
                else if (SkullptorScript.theSkullptor.currWorld == SkullptorScript.WORLD_GHOSTLANDS)
                {
                    level = SkullptorScript.SCENE_ARENA_GHOSTLANDS_6;
                }
                else if (SkullptorScript.theSkullptor.currWorld == SkullptorScript.WORLD_DESERT)
                {
                    level = SkullptorScript.SCENE_ARENA_DESERT_6;
                }
                else if (SkullptorScript.theSkullptor.currWorld == SkullptorScript.WORLD_SLATE)
                {
                    level = SkullptorScript.SCENE_ARENA_SLATE_6;
                }
                else if (SkullptorScript.theSkullptor.currWorld == SkullptorScript.WORLD_SKY)
                {
                    level = SkullptorScript.SCENE_ARENA_SKY_6;
                }
                else if (SkullptorScript.theSkullptor.currWorld == SkullptorScript.WORLD_MAW)
                {
                    level = SkullptorScript.SCENE_ARENA_MAW_6;
                }
                else if (SkullptorScript.theSkullptor.currWorld == SkullptorScript.WORLD_FACTORY)
                {
                    level = SkullptorScript.SCENE_ARENA_FACTORY_6;
                }
            }
            else if (selectedButton == 6)
            {
                if (SkullptorScript.theSkullptor.currWorld == SkullptorScript.WORLD_JUNGLE)
                {
                    level = SkullptorScript.SCENE_ARENA_JUNGLE_7;
                }
                else if (SkullptorScript.theSkullptor.currWorld == SkullptorScript.WORLD_DEEPFOREST)
                {
                    level = SkullptorScript.SCENE_ARENA_DEEPWOOD_7;
                }
                else if (SkullptorScript.theSkullptor.currWorld == SkullptorScript.WORLD_URBAN)
                {
                    level = SkullptorScript.SCENE_ARENA_URBAN_7;
                }
                else if (SkullptorScript.theSkullptor.currWorld == SkullptorScript.WORLD_GHOSTLANDS)
                {
                    level = SkullptorScript.SCENE_ARENA_GHOSTLANDS_7;
                }
                else if (SkullptorScript.theSkullptor.currWorld == SkullptorScript.WORLD_DESERT)
                {
                    level = SkullptorScript.SCENE_ARENA_DESERT_7;
                }
                else if (SkullptorScript.theSkullptor.currWorld == SkullptorScript.WORLD_SLATE)
                {
                    level = SkullptorScript.SCENE_ARENA_SLATE_7;
                }
                else if (SkullptorScript.theSkullptor.currWorld == SkullptorScript.WORLD_SKY)
                {
                    level = SkullptorScript.SCENE_ARENA_SKY_7;
                }
                else if (SkullptorScript.theSkullptor.currWorld == SkullptorScript.WORLD_MAW)
                {
                    level = SkullptorScript.SCENE_ARENA_MAW_7;
                }
                else if (SkullptorScript.theSkullptor.currWorld == SkullptorScript.WORLD_FACTORY)
                {
                    level = SkullptorScript.SCENE_ARENA_FACTORY_7;
                }
            }
            else if (selectedButton == 7)
            {
                if (SkullptorScript.theSkullptor.currWorld == SkullptorScript.WORLD_JUNGLE)
                {
                    level = SkullptorScript.SCENE_ARENA_JUNGLE_8;
                }
                else if (SkullptorScript.theSkullptor.currWorld == SkullptorScript.WORLD_DEEPFOREST)
                {
                    level = SkullptorScript.SCENE_ARENA_DEEPWOOD_8;
                }
                else if (SkullptorScript.theSkullptor.currWorld == SkullptorScript.WORLD_URBAN)
                {
                    level = SkullptorScript.SCENE_ARENA_URBAN_8;
                }
                else if (SkullptorScript.theSkullptor.currWorld == SkullptorScript.WORLD_GHOSTLANDS)
                {
                    level = SkullptorScript.SCENE_ARENA_GHOSTLANDS_8;
                }
                else if (SkullptorScript.theSkullptor.currWorld == SkullptorScript.WORLD_DESERT)
                {
                    level = SkullptorScript.SCENE_ARENA_DESERT_8;
                }
                else if (SkullptorScript.theSkullptor.currWorld == SkullptorScript.WORLD_SLATE)
                {
                    level = SkullptorScript.SCENE_ARENA_SLATE_8;
                }
                else if (SkullptorScript.theSkullptor.currWorld == SkullptorScript.WORLD_SKY)
                {
                    level = SkullptorScript.SCENE_ARENA_SKY_8;
                }
                else if (SkullptorScript.theSkullptor.currWorld == SkullptorScript.WORLD_MAW)
                {
                    level = SkullptorScript.SCENE_ARENA_MAW_8;
                }
                else if (SkullptorScript.theSkullptor.currWorld == SkullptorScript.WORLD_FACTORY)
                {
                    level = SkullptorScript.SCENE_ARENA_FACTORY_8;
                }
            }
            yield return new WaitForSeconds(0.5F);
            SkullptorScript.theSkullptor.NewScene(level);
        }
    }

    /// <summary>
    /// Sets selectionMade and leaving but not starting. Input stops being read, so this runs once
    /// per scene. It is the same scene that ChallengeConfigScript loads after choosing arena or
    /// frenzy.
    /// </summary>
    IEnumerator BackToWorldSelect()
    {
        selectionMade = true;
        leaving = true;
        StartCoroutine(DismissElements());
        SkullptorScript.theSkullptor.PlaySound(SkullptorScript.theSkullptor.sfxMenuBack);
        yield return new WaitForSeconds(0.5F);
        SkullptorScript.theSkullptor.NewScene(SkullptorScript.SCENE_CONFIG_CHALLENGE_3);
    }

    /// <summary>
    /// Update only moves the highlight while this flag is clear, so two of these never overlap
    /// here.
    /// </summary>
    IEnumerator SeleCooler()
    {
        seleCooling = true;
        yield return new WaitForSeconds(selectionCooler);
        seleCooling = false;
    }

    /// <summary>
    /// Turns on only the selector whose index matches selectedButton and turns all the others off.
    /// </summary>
    void UpdateSelected()
    {
        for (int i = 0; i < panelSelectors.Length; i++)
        {
            if (i != selectedButton)
            {
                panelSelectors[i].enabled = false;
            }
            else
            {
                panelSelectors[i].enabled = true;
            }
        }
    }

}
