/*
 * Shows one player's row of score emblems between rounds. Awake decides, slot by slot, which
 * emblems lose their sprite, using whether the player is active, the party match type and the game
 * cap; it also sets the character animation. CallFadeIn and CallFadeOut cancel and restart one
 * named Fade coroutine that fades the children, the row's own sprite and the title. After a
 * fade-in, Fade works out whether this player leads or trails, ticks emblems on one by one, and
 * starts PointGainProtocol for the last round's winner. Scores come from the shared
 * SkullptorScript instance.
 */
using UnityEngine;
using System.Collections;

using Rewired;

public class ScoreObjectManager : MonoBehaviour {

    public GameObject[] emblems;
    /// <summary>
    /// Zero-based here: pActive and pColor are indexed by playerNum, while playerScore and
    /// lastWinner use playerNum+1.
    /// </summary>
    public int playerNum;

    public Animator charAnim;

    /// <summary>
    /// Counted in unscaled seconds by Fade, so fades still run while timeScale is slowed.
    /// </summary>
    float fadeTime = 0.3f;

    public SpriteRenderer scoreColumn;
    float fromAlpha;
    float toAlpha;

    public SpriteRenderer scoreTitle;

    /// <summary>
    /// Set only in Fade and read in SetEmbGotten; once true it stays true.
    /// </summary>
    bool playTallySound;

    void Awake(){
        // Ten slots are checked, and an inactive player's row disables all ten, so emblems needs
        // at least ten entries.
        for ( int v = 0; v < 10; v++ ){
            if ( !SkullptorScript.theSkullptor.pActive[playerNum] ){
                SetEmbDisabled(v);
            } else if ( SkullptorScript.theSkullptor.matchType == SkullptorScript.MATCHTYPE_PARTY ){
                if ( v < 3 ){
                    SetEmbNotten(v);
                } else {
                    SetEmbDisabled(v);
                }
            } else if ( SkullptorScript.theSkullptor.mpGameCap < (v + 1) ){
                SetEmbDisabled(v);
            } else {
                SetEmbNotten(v);
            }
        }
        charAnim.SetFloat("Character",SkullptorScript.theSkullptor.pColor[playerNum]);
    }

    public void CallFadeIn(){
        // Fade is started by name so that StopCoroutine("Fade") can cancel a running fade before
        // the direction is reversed.
        StopCoroutine("Fade");
        fromAlpha = 0.0f; toAlpha = 1.0f;
        StartCoroutine("Fade");
    }

    public void CallFadeOut(){
        StopCoroutine("Fade");
        fromAlpha = 1.0f; toAlpha = 0.0f;
        StartCoroutine("Fade");
    }

    IEnumerator Fade(){
        float timer = 0.0f;
        while ( timer < fadeTime ){
            // Walks direct children only; children without a SpriteRenderer are skipped, and an
            // EmblemScript child also fades its chilSpri.
            foreach ( Transform embl in transform ){
                SpriteRenderer fader = embl.GetComponent<SpriteRenderer>();
                if ( fader != null ){
                    fader.color = Vector4.Lerp(new Vector4(fader.color.r,fader.color.g,fader.color.b,fromAlpha),new Vector4(fader.color.r,fader.color.g,fader.color.b,toAlpha),timer/fadeTime);
                    if ( embl.GetComponent<EmblemScript>() ){
                        SpriteRenderer facialFader = embl.GetComponent<EmblemScript>().chilSpri;
                        facialFader.color = Vector4.Lerp(new Vector4(facialFader.color.r,facialFader.color.g,facialFader.color.b,fromAlpha),new Vector4(facialFader.color.r,facialFader.color.g,facialFader.color.b,toAlpha),timer/fadeTime);
                    }
                }
            }
            SpriteRenderer mainFade = GetComponent<SpriteRenderer>();
            mainFade.color = Vector4.Lerp(new Vector4(mainFade.color.r,mainFade.color.g,mainFade.color.b,fromAlpha),new Vector4(mainFade.color.r,mainFade.color.g,mainFade.color.b,toAlpha),timer/fadeTime);
            if ( scoreTitle != null ){
                scoreTitle.color = Vector4.Lerp(new Vector4(mainFade.color.r,mainFade.color.g,mainFade.color.b,fromAlpha),new Vector4(mainFade.color.r,mainFade.color.g,mainFade.color.b,toAlpha),timer/fadeTime);
            }
            timer += Time.unscaledDeltaTime;
            yield return null;
        }
        // Party matches use partyCap instead of mpGameCap as the number of emblem slots to tick.
        int gameCap = SkullptorScript.theSkullptor.mpGameCap;
        if ( SkullptorScript.theSkullptor.matchType == SkullptorScript.MATCHTYPE_PARTY ){
            gameCap = SkullptorScript.theSkullptor.partyCap;
        }
        // Scoring, emblem ticking and the win/lose triggers run only after a fade-in.
        if ( toAlpha > 0.0f ){
            bool isLosing = true;
            bool isWinning = true;
            // playerScore is indexed from 1, so this player's entry is playerNum+1. A tie with
            // anyone clears both isLosing and isWinning.
            for ( int b = 1; b < SkullptorScript.theSkullptor.playerScore.Length; b ++ ){
                if ( b != playerNum+1 ){
                    if ( SkullptorScript.theSkullptor.playerScore[b] <= SkullptorScript.theSkullptor.playerScore[playerNum+1] ){
                        isLosing = false;
                    } if ( SkullptorScript.theSkullptor.playerScore[b] >= SkullptorScript.theSkullptor.playerScore[playerNum+1] ){
                        isWinning = false;
                    }
                }
            }
            if ( isWinning ){
                playTallySound = true;
            } else {
                // The second loop clears allAreSame whenever any entry reaches higherScore, which
                // the holder always does. So when scores exist past index 0, the tally plays if
                // this player is the first index holding the top score. For example, scores
                // [_,3,3,1] give higherScoreI 1: playerNum 0 gets the sound, playerNum 1 does not.
                bool allAreSame = true;
                int higherScore = 0;
                int higherScoreI = 1;
                for ( int b = 1; b < SkullptorScript.theSkullptor.playerScore.Length; b ++ ){
                    if ( SkullptorScript.theSkullptor.playerScore[b] > higherScore ){
                        higherScore = SkullptorScript.theSkullptor.playerScore[b];
                        higherScoreI = b;
                    }
                }
                for ( int b = 1; b < SkullptorScript.theSkullptor.playerScore.Length; b ++ ){
                    if ( SkullptorScript.theSkullptor.playerScore[b] >= higherScore ){
                        allAreSame = false;
                    }
                }
                if ( !allAreSame ){
                    if ( (higherScoreI-1) == playerNum ){
                        playTallySound = true;
                    }
                }
            }

            // Each slot waits 0.15 scaled seconds, then is ticked if the score reaches it. A score
            // of 3 with a cap of 5 ticks slots 0 to 2 across 0.75 seconds of waiting.
            for ( int i = 0; i < gameCap; i ++ ){
                yield return new WaitForSeconds(0.15f);
                if ( SkullptorScript.theSkullptor.playerScore[playerNum+1] >= (i+1) ){
                    SetEmbGotten(i);
                }
            }
            // The column darkening starts only after every slot has been processed.
            if ( SkullptorScript.theSkullptor.lastWinner == (playerNum+1) ){
                StartCoroutine(PointGainProtocol());
            }
            // Losing is checked first, and a tie with anyone sets neither trigger.
            if ( isLosing ){
                charAnim.SetTrigger("Losing");
            } else if ( isWinning ){
                charAnim.SetTrigger("Winning");
            }
        }
    }

    /// <summary>
    /// Blends scoreColumn from its current color toward dark grey over 0.5 unscaled seconds.
    /// </summary>
    IEnumerator PointGainProtocol(){
        float timer = 0.0f;
        Color startCol = scoreColumn.color;
        while ( timer < 0.5f ){
            scoreColumn.color = (Color)(Vector4.Lerp(startCol,new Color(0.1f,0.1f,0.1f,1.0f),timer/0.5f));
            timer += Time.unscaledDeltaTime;
            yield return null;
        }
    }

    /// <summary>
    /// For the last round's winner, the newest point (index score-1) plays GainPoint and earlier
    /// points play HadPoint. A winner with score 3 gets GainPoint on slot 2 and HadPoint on slots 0
    /// and 1.
    /// </summary>
    public void SetEmbGotten( int embNumb ){
        if ( SkullptorScript.theSkullptor.lastWinner == (playerNum+1) ){
            if ( embNumb == (SkullptorScript.theSkullptor.playerScore[playerNum+1]-1) ){
                emblems[embNumb].GetComponent<Animator>().SetTrigger("GainPoint");
            } else {
                emblems[embNumb].GetComponent<Animator>().SetTrigger("HadPoint");
            }
        } else {
            emblems[embNumb].GetComponent<Animator>().SetTrigger("HadPoint");
        }
        if ( playTallySound ){
            SkullptorScript.theSkullptor.PlaySound(SkullptorScript.theSkullptor.sfxPointTally);
        }
    }

    public void SetEmbNotten( int embNumb ){
    }

    public void SetEmbDisabled( int embNumb ){
        // Removes only the SpriteRenderer component; the emblem object itself remains.
        Destroy(emblems[embNumb].GetComponent<SpriteRenderer>());
    }
}
