/*
 * Runs the main menu. Each frame it reads four Rewired players, moves a wrapping selection index
 * with a short cooldown, and on Jump or Start confirms the choice after a brief delay. The
 * selection is mirrored into the panel Animator through the "SelectedButton" integer and the
 * "Selected" bool. Shared game state lives on SkullptorScript.theSkullptor: Awake restores the
 * last chosen entry, Start clears the per-player flags, and confirming writes match settings,
 * saves "MainMenuOption" to PlayerPrefs and loads the next scene. For the first half second after
 * Awake, confirming does nothing.
 */
using System.Collections;
using System.Collections.Generic;
using Rewired;
using UnityEngine;
using UnityEngine.UI;

public class MainMenuScript : MonoBehaviour
{
    private int selectedButton;
    /// <summary>
    /// This is the highest valid index, not a count. Start sets it to 5 and ChangeSelection wraps
    /// only after passing it, so indices 0 to 5 can all be reached, including MENU_EXIT.
    /// </summary>
    private int buttonAmount;
    public Animator panelAnimator;
    private const int MENU_PARTY = 0;
    private const int MENU_SINGLE = 1;
    private const int MENU_MULTI = 2;
    private const int MENU_HOWTO = 3;
    private const int MENU_OPTIONS = 4;
    private const int MENU_EXIT = 5;

    /// <summary>
    /// How long, in seconds, seleCooling stays true after a move or a confirm. While it is true,
    /// vertical input is ignored, so a held stick steps about once per this interval.
    /// </summary>
    public float selectionCooler = 0.1f;
    private bool seleCooling;
    /// <summary>
    /// InitDelay sets this half a second after Awake; until then SelectSelection ignores presses.
    /// </summary>
    private bool selOK;

    private void Awake()
    {
        // Brings back the entry chosen last time; Start passes it to the animator through
        // UpdateSelected.
        selectedButton = SkullptorScript.theSkullptor.mainMenuLastSelected;
        SkullptorScript.theSkullptor.ultraMode = false;

        StartCoroutine(InitDelay());
        PlayerPrefs.SetInt("AutoTutOff", 1);
        PlayerPrefs.Save();
    }

    private void Start()
    {
        buttonAmount = 5;
        UpdateSelected();

        SkullptorScript.theSkullptor.PlaySong(SkullptorScript.SONG_PEACOCKLORDS, true);
        SkullptorScript.theSkullptor.spawnCalls = 0;
        SkullptorScript.theSkullptor.ResetScores();

        // Clears all four slots; each slot's color goes back to its own index.
        for (var i = 0; i < 4; i++)
        {
            SkullptorScript.theSkullptor.pActive[i] = false;
            SkullptorScript.theSkullptor.pHuman[i] = false;
            SkullptorScript.theSkullptor.pColor[i] = i;
        }

        SkullptorScript.theSkullptor.ResetTimeSettings();
    }

    /// <summary>
    /// Marks as human every player whose first joystick is this controller. A controller that is no
    /// player's first joystick changes nothing.
    /// </summary>
    private void AddHuman(Controller acDevice)
    {
        for (var i = 0; i < 4; i++)
        {
            // The Count check avoids indexing an empty joystick list for players with no joystick.
            if (ReInput.players.GetPlayer(i).controllers.Joysticks.Count > 0 &&
                ReInput.players.GetPlayer(i).controllers.Joysticks[0] == acDevice)
            {
                SkullptorScript.theSkullptor.pHuman[i] = true;
            }
        }
    }

    // Update is called once per frame
    private void Update()
    {
        var input = false;

        var vertical = 0.0f;
        // The axes of all four players are added together, so opposite inputs cancel: 0.5 and -0.4
        // give 0.1, under the 0.3 threshold. The loop stops at the first player pressing Jump or
        // Start; that player becomes selectingPlayer, and later players' axes are skipped that
        // frame.
        for (var i = 0; i < 4; i++)
        {
            vertical += ReInput.players.GetPlayer(i).GetAxis("Move Vertical");

            if (ReInput.players.GetPlayer(i).GetButtonDown("Jump") ||
                ReInput.players.GetPlayer(i).GetButtonDown("Start"))
            {
                SkullptorScript.theSkullptor.selectingPlayer = i;
                input = true;
                break;
            }
        }


        if (ReInput.controllers.GetLastActiveController() != null)
            AddHuman(ReInput.controllers.GetLastActiveController());

        if (!seleCooling)
        {
            // Pushing up gives a positive value, which moves to a lower index.
            if (vertical >= 0.3f)
                ChangeSelection(-1);
            else if (vertical <= -0.3f) ChangeSelection(1);
        }

        if (input) StartCoroutine(SelectSelection());
    }

    /// <summary>
    /// Only the sign of inputValue is used. From 5, +1 gives 6, which is over buttonAmount, so it
    /// wraps to 0; from 0, -1 gives -1, which wraps to 5.
    /// </summary>
    private void ChangeSelection(float inputValue)
    {
        StartCoroutine(SeleCooler());
        SkullptorScript.theSkullptor.PlaySound(SkullptorScript.theSkullptor.sfxMenuMove);

        var selectionValue = selectedButton;

        if (inputValue > 0)
            selectionValue++;
        else
            selectionValue--;

        if (selectionValue > buttonAmount)
            selectionValue = 0;
        else if (selectionValue < 0) selectionValue = buttonAmount;

        selectedButton = selectionValue;

        UpdateSelected();
    }

    private IEnumerator InitDelay()
    {
        yield return new WaitForSeconds(0.5f);
        selOK = true;
    }

    private IEnumerator SelectSelection()
    {
        if (selOK)
        {
            // Saved on the shared object so Awake can restore it the next time the menu opens.
            SkullptorScript.theSkullptor.mainMenuLastSelected = selectedButton;

            StartCoroutine(SeleCooler());

            panelAnimator.SetBool("Selected", true);

            if (selectedButton == MENU_EXIT)
                SkullptorScript.theSkullptor.PlaySound(SkullptorScript.theSkullptor.sfxMenuBack);
            else
                SkullptorScript.theSkullptor.PlaySound(SkullptorScript.theSkullptor.sfxMenuSelect);

            // Waits 0.1 s after the sound and the "Selected" animation begin, then acts on the
            // choice.
            yield return new WaitForSeconds(0.1f);

            if (selectedButton == MENU_HOWTO)
            {
                SkullptorScript.theSkullptor.matchType = SkullptorScript.MATCHTYPE_TUTORIAL;
                LoadTutorial(SkullptorScript.theSkullptor.selectingPlayer);
            }
            else if (selectedButton == MENU_SINGLE)
            {
                PlayerPrefs.SetInt("MainMenuOption", 1);
                PlayerPrefs.Save();
                // matchCap is 0 for single play and the tutorial, and 3 for multiplayer and party.
                SkullptorScript.theSkullptor.matchCap = 0;
                SkullptorScript.theSkullptor.matchType = SkullptorScript.MATCHTYPE_NULL;
                SkullptorScript.theSkullptor.NewScene(SkullptorScript.SCENE_CONFIG_CHALLENGE_1);
                SkullptorScript.theSkullptor.PlaySong(SkullptorScript.SONG_PEACOCKLORDS, true);
            }
            else if (selectedButton == MENU_MULTI)
            {
                PlayerPrefs.SetInt("MainMenuOption", 2);
                PlayerPrefs.Save();
                SkullptorScript.theSkullptor.matchCap = 3;
                SkullptorScript.theSkullptor.NewScene(SkullptorScript.SCENE_CONFIG_MULTIPLAYER_1);
                SkullptorScript.theSkullptor.PlaySong(SkullptorScript.SONG_PEACOCKLORDS, true);
            }
            else if (selectedButton == MENU_PARTY)
            {
                // Party mode turns on all four slots with their default colors; only
                // selectingPlayer is marked human here, beyond any joysticks AddHuman already
                // marked.
                SkullptorScript.theSkullptor.mpStaticLevelsActive = true;
                SkullptorScript.theSkullptor.mpMovingLevelsActive = false;
                PlayerPrefs.SetInt("MainMenuOption", 0);
                PlayerPrefs.Save();
                SkullptorScript.theSkullptor.matchCap = 3;
                SkullptorScript.theSkullptor.matchType = SkullptorScript.MATCHTYPE_PARTY;
                SkullptorScript.theSkullptor.pActive[0] = true;
                SkullptorScript.theSkullptor.pActive[1] = true;
                SkullptorScript.theSkullptor.pActive[2] = true;
                SkullptorScript.theSkullptor.pActive[3] = true;
                SkullptorScript.theSkullptor.pColor[0] = 0;
                SkullptorScript.theSkullptor.pColor[1] = 1;
                SkullptorScript.theSkullptor.pColor[2] = 2;
                SkullptorScript.theSkullptor.pColor[3] = 3;
                SkullptorScript.theSkullptor.pHuman[SkullptorScript.theSkullptor.selectingPlayer] = true;
                // These calls must run before NewScene, which reads nextMPScene: build the level
                // list, reset currWorld, then choose the next level.
                SkullptorScript.theSkullptor.AddMPLevels();
                SkullptorScript.theSkullptor.currWorld = 0;
                SkullptorScript.theSkullptor.MPSetNextLevel();
                SkullptorScript.theSkullptor.NewScene(SkullptorScript.theSkullptor.nextMPScene);
            }
            else if (selectedButton == MENU_OPTIONS)
            {
                SkullptorScript.theSkullptor.NewScene(SkullptorScript.SCENE_OPTIONS);
            }
            else if (selectedButton == MENU_EXIT)
            {
                Application.Quit();
            }
        }
    }

    /// <summary>
    /// Turns on only the selecting player's slot, as a human, before loading the tutorial select
    /// scene.
    /// </summary>
    private void LoadTutorial(int selectingPlayer)
    {
        SkullptorScript.theSkullptor.matchType = SkullptorScript.MATCHTYPE_TUTORIAL;
        SkullptorScript.theSkullptor.matchCap = 0;
        PlayerPrefs.SetInt("MainMenuOption", 3);
        PlayerPrefs.Save();
        SkullptorScript.theSkullptor.pActive[selectingPlayer] = true;
        SkullptorScript.theSkullptor.pHuman[selectingPlayer] = true;
        SkullptorScript.theSkullptor.NewScene(SkullptorScript.SCENE_TUTORIAL_SELECT);
        SkullptorScript.theSkullptor.PlaySong(SkullptorScript.SONG_PEACOCKLORDS, true);
    }

    /// <summary>
    /// Started both by moves and by confirms; each call sets the flag again and clears it after
    /// selectionCooler seconds.
    /// </summary>
    private IEnumerator SeleCooler()
    {
        seleCooling = true;
        yield return new WaitForSeconds(selectionCooler);
        seleCooling = false;
    }

    private void UpdateSelected()
    {
        panelAnimator.SetInteger("SelectedButton", selectedButton);
    }
}
