/*
 * Runs the challenge setup menu, where players choose the match mode (arena or frenzy) and the
 * difficulty (normal or ultra). Awake builds the option tables, resets both choices and pushes the
 * defaults to the slider widgets; Start begins a slide-in timed in unscaled time and a 0.5 s input
 * lock. Update adds up input from four Rewired players, moves the row highlight or flips the
 * highlighted option under a cooldown, and on confirm or back runs Proceed. Proceed copies the
 * difficulty to SkullptorScript, waits until no menu element is sliding, then loads the earlier
 * config scene or runs the setup for the chosen mode. selectedButton indexes sliderSelectors,
 * slider, sliderOption and currentSliderOption together.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Rewired;

public class ChallengeConfigScript : MonoBehaviour
{
    /// <summary>
    /// Row 0 is mode (SEL_MODE) and row 1 is difficulty (SEL_DIFFICULTY). ChangeSelection wraps it
    /// over menuElements.Length.
    /// </summary>
    private int selectedButton;
    bool seleCooling;
    /// <summary>
    /// The source for difficulty: UpdateDifficulty sets currentSliderOption from it, Proceed copies
    /// it to ultraMode, and ArenaConfig uses it for timerMultiLevel.
    /// </summary>
    bool hardcoreSelect;
    public float selectionCooler = 0.2F;
    const int SEL_MODE = 0;
    const int MODE_ARENA = 0;
    const int MODE_FRENZY = 1;
    const int SEL_DIFFICULTY = 1;
    const int DIFFICULTY_NORMAL = 0;
    const int DIFFICULTY_ULTRA = 1;
    public DynamicTextScript descriptorText;
    public UISliderScript descriptorBox;
    public SpriteRenderer[] sliderSelectors;
    public UISliderScript[] menuElements;
    public SliderSelectScript[] slider;//item 0: mode item 1: difficulty


    /// <summary>
    /// Seconds between element slides, counted with unscaled time so timeScale does not stretch it.
    /// </summary>
    float elementSpace = 0.1F;
    public int[][] sliderOption;//all option values for each slider
    public int[] currentSliderOption;//currently selected option index for each slider

    bool selectionMade;
    bool elementsReady;
    bool selOK;//cannot advance early

    /// <summary>
    /// The tables must exist before UpdateMode and UpdateDifficulty, which write
    /// currentSliderOption. Called with 0, they only sync values and start a cooldown.
    /// ChangeSelection(0, false) keeps row 0 and lights its selector without a sound. The loop uses
    /// sliderSelectors.Length to index slider and sliderOption, so those lengths must match.
    /// </summary>
    void Awake()
    {
        SkullptorScript.theSkullptor.CallAPrompt();
        SkullptorScript.theSkullptor.CallBPrompt();
        sliderOption = new int[2][];
        sliderOption[SEL_MODE] = new int[] { 0, 1 };//match types
        sliderOption[SEL_DIFFICULTY] = new int[] { 0, 1};//ultra mode
        currentSliderOption = new int[2];
        currentSliderOption[SEL_MODE] = 0;//mode
        currentSliderOption[SEL_DIFFICULTY] = 0;//difficulty

        UpdateMode(0);
        UpdateDifficulty(0);

        ChangeSelection(0, false); 
        for (int o = 0; o < sliderSelectors.Length; o++)
        {
            slider[o].SelectNew(sliderOption[o][currentSliderOption[o]]);//important - set to defaults
        }
    }

    void Start ()
    {
        StartCoroutine(InitDelay());
        SkullptorScript.theSkullptor.PlaySong(SkullptorScript.SONG_PEACOCKLORDS, true);
        SkullptorScript.theSkullptor.ResetTimeSettings();
        CallElements();
    }

    /// <summary>
    /// Stopping by name first keeps at most one EnterElements running; the string form of
    /// StopCoroutine only stops coroutines started by name.
    /// </summary>
    void CallElements()
    {
        StopCoroutine("EnterElements");
        StartCoroutine("EnterElements");
    }

    void DismissElements()
    {
        StopCoroutine("PutAwayElements");
        StartCoroutine("PutAwayElements");
    }

    /// <summary>
    /// After a first delay, each element slides in 5 units lower than the one before, so three
    /// elements land at y = 5, 0 and -5. Input opens only when the last element stops sliding.
    /// </summary>
    IEnumerator EnterElements()//elements slide in one after another
    {
        float timer = 0;
        float targY = 5;
        float yDecrement = 5;
        timer = 0;
        while (timer < elementSpace)
        {
            timer += Time.unscaledDeltaTime;
            yield return null;
        }
            for (int a = 0; a < menuElements.Length; a++)
            {
                menuElements[a].CallSlideIn(new Vector3(0, targY, 0), true);
                targY -= yDecrement;
                timer = 0;
                while (timer < elementSpace)
                {
                    timer += Time.unscaledDeltaTime;
                    yield return null;
                }
            }
        while (menuElements[menuElements.Length - 1].sliding) { yield return null; }
        elementsReady = true;
    }

    /// <summary>
    /// Slides every element out in order, elementSpace apart. Proceed watches their sliding flags
    /// to know when this has finished.
    /// </summary>
    IEnumerator PutAwayElements()
    {
        float timer = 0;
        timer = 0;
        while (timer < elementSpace)
        {
            timer += Time.unscaledDeltaTime;
            yield return null;
        }
            for (int a = 0; a < menuElements.Length; a++)
            {
                menuElements[a].CallSlideOut(true, true);
                timer = 0;
                while (timer < elementSpace)
                {
                    timer += Time.unscaledDeltaTime;
                    yield return null;
                }
            }
    }

    // Update is called once per frame
    void Update ()
    {
        // Same input gathering as the level picker: axes from players 0-3 are added together, and
        // the loop stops at the first confirm or back. Back also stores which player pressed it in
        // selectingPlayer.
        bool confirmPressed = false;
        bool backPressed = false;
        float vertInput = 0;
        float horzInput = 0;
        for (int w = 0; w < 4; w++)
        {
            if ((!selectionMade) && (elementsReady))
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
                    SkullptorScript.theSkullptor.selectingPlayer = w;
                    backPressed = true;
                    break;
                }
            }
        }
        // Up (positive vertical) moves to the row above, and horizontal input changes the option
        // on the current row. Vertical is checked first.
        if (!seleCooling)
        {
            if (vertInput >= 0.3F)
            {
                ChangeSelection(-1, true);
            }
            else if (vertInput <= -0.3F)
            {
                ChangeSelection(1, true);
            }
            else if (horzInput >= 0.3F)
            {
                ChangeOption(1);
            }
            else if (horzInput <= -0.3F)
            {
                ChangeOption(-1);
            }
        }

        // Runs on every press, but Proceed does nothing before selOK. After it sets selectionMade,
        // no more input is read.
        if (confirmPressed)
        {
            StartCoroutine(Proceed(false));
        }
        else if (backPressed)
        {
            StartCoroutine(Proceed(true));
        }
    }

    /// <summary>
    /// Both settings have only two values, so any nonzero dir flips them and its sign does not
    /// matter. The slider widget is then told the new value.
    /// </summary>
    void ChangeOption(int dir)//point right or left for each selection; update the according choices
    {
        SkullptorScript.theSkullptor.PlaySound(SkullptorScript.theSkullptor.sfxMenuMove);
        if (selectedButton == SEL_MODE)
        {
            UpdateMode(dir);
        }
        else
        {
            UpdateDifficulty(dir);
        }
        slider[selectedButton].SelectNew(sliderOption[selectedButton][currentSliderOption[selectedButton]]);
    }

    /// <summary>
    /// Swaps arena and frenzy; a direction of 0 only starts the cooldown.
    /// </summary>
    void UpdateMode(int direction)
    {
        StartCoroutine(SeleCooler());
        if (direction != 0)
        {
            if (currentSliderOption[SEL_MODE] == MODE_ARENA)
            {
                currentSliderOption[SEL_MODE] = MODE_FRENZY;
            }
            else if (currentSliderOption[SEL_MODE] == MODE_FRENZY)
            {
                currentSliderOption[SEL_MODE] = MODE_ARENA;
            }
        }
    }

    /// <summary>
    /// With direction 0 it only re-syncs currentSliderOption from hardcoreSelect, which is how
    /// Awake resets it.
    /// </summary>
    void UpdateDifficulty(int direction)
    {
        StartCoroutine(SeleCooler());
        if (direction != 0)
        {
            hardcoreSelect = !hardcoreSelect;
        }
        if (hardcoreSelect)
        {
            currentSliderOption[SEL_DIFFICULTY] = DIFFICULTY_ULTRA;
        }
        else
        {
            currentSliderOption[SEL_DIFFICULTY] = DIFFICULTY_NORMAL;
        }
    }

    /// <summary>
    /// Only the sign of direction counts. Stepping past either end wraps around: with two rows,
    /// down from 1 goes to 0.
    /// </summary>
    void ChangeSelection(int direction, bool playSound)//-1 = up, 1 = down
    {
        StartCoroutine(SeleCooler());
        if (playSound)
        {
            SkullptorScript.theSkullptor.PlaySound(SkullptorScript.theSkullptor.sfxMenuMove);
        }
        int temp = selectedButton;
        if (direction > 0)
        {
            temp++;
        }
        else if (direction < 0)
        {
            temp--;
        }
        if (temp >= menuElements.Length)
        {
            temp = 0;
        }
        else if (temp < 0)
        {
            temp = menuElements.Length - 1;
        }
        selectedButton = temp;
        UpdateSelected();
    }

    void UpdateSelected()
    {
        for (int i = 0; i < sliderSelectors.Length; i++)
        {
            if (i != selectedButton)
            {
                sliderSelectors[i].enabled = false;
            }
            else
            {
                sliderSelectors[i].enabled = true;
            }
        }
    }

    IEnumerator InitDelay()
    {
        yield return new WaitForSeconds(0.5F);
        selOK = true;
    }

    /// <summary>
    /// ultraMode is written even when backing out. After 0.25 s, it checks every element each frame
    /// and goes on only once none are sliding. Backing out resets the active players and returns to
    /// SCENE_CONFIG_CHALLENGE_1.
    /// </summary>
    IEnumerator Proceed(bool backOut)
    {
        if (selOK)
        {
            selectionMade = true;
            if (backOut)
            {
                SkullptorScript.theSkullptor.PlaySound(SkullptorScript.theSkullptor.sfxMenuBack);
            }
            else
            {
                SkullptorScript.theSkullptor.PlaySound(SkullptorScript.theSkullptor.sfxMenuSelect);
            }
            DismissElements();
            SkullptorScript.theSkullptor.ultraMode = hardcoreSelect;
            yield return new WaitForSeconds(0.25F);
            bool readyToGo = false;
            while (!readyToGo)
            {
                bool sliding = false;
                for (int a = 0; a < menuElements.Length; a++)
                {
                    if (menuElements[a].sliding)
                    {
                        sliding = true;
                        break;
                    }
                }
                readyToGo = !sliding;
                yield return null;
            }
            if (backOut)
            {
                SkullptorScript.theSkullptor.ResetActivePlayers();
                SkullptorScript.theSkullptor.NewScene(SkullptorScript.SCENE_CONFIG_CHALLENGE_1);
            }
            else
            {
                if (currentSliderOption[SEL_MODE] == MODE_ARENA)
                {
                    ArenaConfig();
                }
                else if (currentSliderOption[SEL_MODE] == MODE_FRENZY)
                {
                    FrenzyConfig();
                }
            }
        }
    }

    void DescriptionRouter()
    {
        if (hardcoreSelect)
        {
            if (currentSliderOption[SEL_MODE] == MODE_ARENA)
            {
                DescArenaUlt();
            }
            else if (currentSliderOption[SEL_MODE] == MODE_FRENZY)
            {
                DescFrenzyUlt();
            }
        }
        else
        {
            if (currentSliderOption[SEL_MODE] == MODE_ARENA)
            {
                DescArenaNorm();
            }
            else if (currentSliderOption[SEL_MODE] == MODE_FRENZY)
            {
                DescFrenzyNorm();
            }
        }
    }

    void DescArenaNorm()
    {
        descriptorText.myColor = Color.white;
        descriptorText.ToWrite("Normal Arena: Clear each stage of enemies to move on. Fallen teammates can be revived via power-up. Work fast and get the best times. A fearsome boss awaits at the end of each world.");
    }

    void DescArenaUlt()
    {
        descriptorText.myColor = Color.red;
        descriptorText.ToWrite("Ultra Arena: You must clear each stage in order from the beginning. Work fast and get the best times. A fearsome boss awaits at the end of each world. More enemies than normal, and death is perminant.");
    }

    void DescFrenzyNorm()
    {
        descriptorText.myColor = Color.white;
        descriptorText.ToWrite("Normal Frenzy: Destroy as many enemies as you can before your whole team gets whiped out. A healing power-up appears periodically to restore the life and health of you and your teammates. When time's up, the world starts exploding. Keep going!");
    }

    void DescFrenzyUlt()
    {
        descriptorText.myColor = Color.red;
        descriptorText.ToWrite("Ultra Frenzy: Destroy as many enemies as you can before your whole team gets whiped out. Death is perminant, and their's more enemies than normal. When time's up, the world starts exploding. Keep going!");
    }

    /// <summary>
    /// Ultra arena sets timerMultiLevel, normal arena clears it, and multiplayerWinner is reset.
    /// FrenzyConfig changes neither, so they keep their earlier values.
    /// </summary>
    void ArenaConfig()
    {
        SkullptorScript.theSkullptor.timerActive = true;
        SkullptorScript.theSkullptor.matchType = SkullptorScript.MATCHTYPE_ARENA;
        SkullptorScript.theSkullptor.multiplayerWinner = 0;
        if (hardcoreSelect)
        {
            SkullptorScript.theSkullptor.timerMultiLevel = true;
        }
        else
        {
            SkullptorScript.theSkullptor.timerMultiLevel = false;
        }
        SkullptorScript.theSkullptor.NewScene(SkullptorScript.SCENE_CONFIG_CHALLENGE_3);//go to world select
    }

    void FrenzyConfig()
    {
        SkullptorScript.theSkullptor.timerActive = true;
        SkullptorScript.theSkullptor.matchType = SkullptorScript.MATCHTYPE_FRENZY;
        SkullptorScript.theSkullptor.NewScene(SkullptorScript.SCENE_CONFIG_CHALLENGE_3);//go to world select
    }

    
    /// <summary>
    /// Update skips all navigation while seleCooling is true. Awake starts three of these at once,
    /// and they all end together.
    /// </summary>
    IEnumerator SeleCooler()
    {
        seleCooling = true;
        yield return new WaitForSeconds(selectionCooler);
        seleCooling = false;
    }

}
