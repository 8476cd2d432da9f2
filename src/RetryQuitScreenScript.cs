/*
 * Runs the retry/quit menu that appears after a match. On wake it calls ClearDeaths, highlights
 * the first button, shows an endurance score tab in frenzy matches and starts slowing game time.
 * Each frame, Update adds up vertical menu input from four Rewired players and checks for confirm
 * or start. Stick input moves the highlight through ChangeSelection, which SeleCooler throttles; a
 * press goes to SelectSelection, which picks the next scene. The selectionMade flag ends
 * LoserSlowdown once a choice is made, and all match state is read from and written to the shared
 * SkullptorScript.theSkullptor instance.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

using Rewired;

public class RetryQuitScreenScript : MonoBehaviour {

    public Transform[] allButtons;
    public SpriteRenderer[] buttonSelectors;

    /// <summary>
    /// These are compared against selectedButton, which UpdateSelection uses as an index into
    /// allButtons and buttonSelectors, so they are positions in those arrays.
    /// </summary>
    const int SEL_RETRY = 0,
    SEL_QUIT = 1;

    int selectedButton = 1;
    /// <summary>
    /// buttonAmount is the highest valid index, not a count: ChangeSelection wraps past it to 0,
    /// and below 0 to it, so with the default 1 the highlight cycles between indices 0 and 1.
    /// </summary>
    public int buttonAmount = 1;
    /// <summary>
    /// Measured in real seconds through realtimeSinceStartup, so the delay keeps working while
    /// LoserSlowdown shrinks Time.timeScale.
    /// </summary>
    public float selectionCooler = 0.1f;
    /// <summary>
    /// True while a SeleCooler run is active; Update ignores stick input during that time.
    /// </summary>
    bool seleCooling;

    public GameObject highscoreTab;

    bool selectionMade;

    void Awake(){
        SkullptorScript.theSkullptor.ClearDeaths();
        // ChangeSelection(0) moves nothing and plays no sound, but it still starts the cooldown
        // and refreshes the button highlights.
        selectedButton = 0;
        ChangeSelection(0);
        GetComponent<Animator>().SetInteger("SelectedButton",selectedButton);
        UpdateSelection();
        if ( SkullptorScript.theSkullptor.matchType == SkullptorScript.MATCHTYPE_FRENZY ){
            DisplayEnduranceScore();
        }
        StartCoroutine(LoserSlowdown());
    }

    void DisplayEnduranceScore(){
        // The tab is spawned 8 units to the left of this screen's position.
        HighscoreTabScript uiTab = Instantiate(highscoreTab,transform.position + new Vector3(-8f,0.0f,0.0f),Quaternion.identity).GetComponent<HighscoreTabScript>();

        // Both branches index their tables as [currWorld][playersActive-1][0..2], so playersActive
        // must be at least 1. The "{0:0000}" format pads each kill count to four digits, so 7
        // becomes "0007".
        if ( SkullptorScript.theSkullptor.ultraMode ){
            string[] killStrings = {
            string.Format("{0:0000}",SkullptorScript.theSkullptor.enduranceKillsUltra[SkullptorScript.theSkullptor.currWorld][SkullptorScript.theSkullptor.playersActive-1][0]),
            string.Format("{0:0000}",SkullptorScript.theSkullptor.enduranceKillsUltra[SkullptorScript.theSkullptor.currWorld][SkullptorScript.theSkullptor.playersActive-1][1]),
            string.Format("{0:0000}",SkullptorScript.theSkullptor.enduranceKillsUltra[SkullptorScript.theSkullptor.currWorld][SkullptorScript.theSkullptor.playersActive-1][2])
            };
            uiTab.UpdateReadout(
                killStrings,
                SkullptorScript.theSkullptor.endurancePlayersUltra[SkullptorScript.theSkullptor.currWorld][SkullptorScript.theSkullptor.playersActive-1][0],
                SkullptorScript.theSkullptor.endurancePlayersUltra[SkullptorScript.theSkullptor.currWorld][SkullptorScript.theSkullptor.playersActive-1][1],
                SkullptorScript.theSkullptor.endurancePlayersUltra[SkullptorScript.theSkullptor.currWorld][SkullptorScript.theSkullptor.playersActive-1][2]
            );
        } else {
            string[] killStrings = {
            string.Format("{0:0000}",SkullptorScript.theSkullptor.enduranceKillsNormal[SkullptorScript.theSkullptor.currWorld][SkullptorScript.theSkullptor.playersActive-1][0]),
            string.Format("{0:0000}",SkullptorScript.theSkullptor.enduranceKillsNormal[SkullptorScript.theSkullptor.currWorld][SkullptorScript.theSkullptor.playersActive-1][1]),
            string.Format("{0:0000}",SkullptorScript.theSkullptor.enduranceKillsNormal[SkullptorScript.theSkullptor.currWorld][SkullptorScript.theSkullptor.playersActive-1][2])
            };
            uiTab.UpdateReadout(
                killStrings,
                SkullptorScript.theSkullptor.endurancePlayersNormal[SkullptorScript.theSkullptor.currWorld][SkullptorScript.theSkullptor.playersActive-1][0],
                SkullptorScript.theSkullptor.endurancePlayersNormal[SkullptorScript.theSkullptor.currWorld][SkullptorScript.theSkullptor.playersActive-1][1],
                SkullptorScript.theSkullptor.endurancePlayersNormal[SkullptorScript.theSkullptor.currWorld][SkullptorScript.theSkullptor.playersActive-1][2]
            );
        }
    }

    void Update(){
        bool wasAction = false;
		float stickReadout = 0.0f;
		// Only players 0 to 3 are polled. Their stick values are summed, so opposite pushes can
		// cancel out, and a confirm press stops the loop before later players' axes are added.
		for ( int i = 0; i < 4; i ++ ){
			
            stickReadout += ReInput.players.GetPlayer(i).GetAxis(SkullptorScript.ACTION_MENU_VERT);

			if( ReInput.players.GetPlayer(i).GetButtonDown(SkullptorScript.ACTION_MENU_CONFIRM) || ReInput.players.GetPlayer(i).GetButtonDown(SkullptorScript.ACTION_MENU_START) ){
				wasAction = true;
				break;
			}
		}
		if ( !seleCooling ){
            // A positive total above 0.3 moves the highlight to the previous index and a total
            // below -0.3 to the next; two players each pushing 0.2 sum to 0.4 and count as a push.
            if( stickReadout > 0.3f ){
                
                ChangeSelection(-1);
            } else if ( stickReadout < -0.3f ){
                
                ChangeSelection(1);
            }
        }
		// Confirm is handled even while the stick cooldown is running.
		if ( wasAction ){
			SelectSelection();
		}
    }

    /// <summary>
    /// Starts a cooldown, moves one step in the direction of the input's sign, wraps at the ends,
    /// then redraws the highlight.
    /// </summary>
    void ChangeSelection(int inputValue){
        StartCoroutine(SeleCooler());
        int newButton = selectedButton;
        if ( inputValue > 0 ){
            newButton++;
            SkullptorScript.theSkullptor.sfxAudioChannel.PlayOneShot(SkullptorScript.theSkullptor.sfxMenuMove);
        } else if ( inputValue < 0 ) {
            newButton--;
            SkullptorScript.theSkullptor.sfxAudioChannel.PlayOneShot(SkullptorScript.theSkullptor.sfxMenuMove);
        }
        // For example, with buttonAmount 1, moving down from 1 gives 2, which wraps to 0; moving
        // up from 0 gives -1, which wraps to 1.
        if ( newButton > buttonAmount ){
            newButton = 0;
        } else if ( newButton < 0 ){
            newButton = buttonAmount;
        }
        selectedButton = newButton;
        UpdateSelection();
    }

    void UpdateSelection(){
        // Loops over allButtons.Length, so buttonSelectors needs at least as many entries. Only
        // the button at selectedButton gets "On" and a visible selector.
        for ( int i = 0; i < allButtons.Length; i ++ ){
            if ( i == selectedButton ){
                allButtons[i].GetComponent<Animator>().SetBool("On",true);
                buttonSelectors[i].enabled = true;
            } else {
                allButtons[i].GetComponent<Animator>().SetBool("On",false);
                buttonSelectors[i].enabled = false;
            }
        }
    }

    void SelectSelection(){
        // Set first so that LoserSlowdown stops at its next check.
        selectionMade = true;
        if ( selectedButton == SEL_QUIT ){
			SkullptorScript.theSkullptor.sfxAudioChannel.PlayOneShot(SkullptorScript.theSkullptor.sfxMenuBack);
            // Quitting from a tutorial returns to tutorial select; every other match type returns
            // to the main scene.
            if ( SkullptorScript.theSkullptor.matchType == SkullptorScript.MATCHTYPE_TUTORIAL ){
                SkullptorScript.theSkullptor.NewScene(SkullptorScript.SCENE_TUTORIAL_SELECT);
            } else {
                SkullptorScript.theSkullptor.NewScene(SkullptorScript.SCENE_MAIN);
            }
		} else if ( selectedButton == SEL_RETRY ){
			SkullptorScript.theSkullptor.sfxAudioChannel.PlayOneShot(SkullptorScript.theSkullptor.sfxMenuSelect);
            // An ultra-mode arena retry resets deaths, camera time and total time, and loads the
            // first jungle arena when the current world is the jungle.
            if ( SkullptorScript.theSkullptor.ultraMode && SkullptorScript.theSkullptor.matchType == SkullptorScript.MATCHTYPE_ARENA ){
                SkullptorScript.theSkullptor.ClearDeaths(); //DO NOT let your advantage get in the way of a future hopeful's win.
                SkullptorScript.theSkullptor.theCamera.timeValue = 0.0f;
                SkullptorScript.theSkullptor.totalTime = 0.0f;
                //Send someone else to the last arena. No getting time bonuses off of this sucker.
                if ( SkullptorScript.theSkullptor.currWorld == SkullptorScript.WORLD_JUNGLE ){
                    SkullptorScript.theSkullptor.NewScene(SkullptorScript.SCENE_ARENA_JUNGLE_1);
                }
            } else {
                SkullptorScript.theSkullptor.sfxAudioChannel.PlayOneShot(SkullptorScript.theSkullptor.sfxMenuSelect);
                // Any other retry reloads the active scene by its build index.
                SkullptorScript.theSkullptor.NewScene(SceneManager.GetActiveScene().buildIndex);
            }
		}
    }

    /// <summary>
    /// Holds seleCooling true until selectionCooler real seconds have passed, checking once per
    /// frame.
    /// </summary>
    IEnumerator SeleCooler(){
        float startTime = Time.realtimeSinceStartup;
        seleCooling = true;
        while ( Time.realtimeSinceStartup < startTime+selectionCooler ){
            yield return null;
        }
        seleCooling = false;
    }

    IEnumerator LoserSlowdown(){
        // Divides timeScale by 1.001 each frame. After 600 frames it is about 1/1.001^600 ≈ 0.55,
        // and it takes roughly 6900 frames to fall from 1 to 0.001; the loop stops early when a
        // selection is made.
        while ( Time.timeScale > 0.001f && !selectionMade ){
            Time.timeScale /= 1.001f;
            yield return null;
        }
    }
}
