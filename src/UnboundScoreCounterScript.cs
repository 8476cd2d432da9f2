/*
 * Shows a player's match score on two digit animators. Once the score passes 99, both digits
 * switch to an over-cap state and stop updating. matchScore is indexed by myPlayerNum directly,
 * while pColor uses myPlayerNum-1.
 */
using UnityEngine;

public class UnboundScoreCounterScript : MonoBehaviour {

    bool overBounds;
    public int myPlayerNum;

    public Animator[] digitAnims;

    public void ActivateDigits(){
        for ( int i = 0; i < digitAnims.Length; i ++ ){
            // Tints every digit with the first color in the player's color-list entry, then shows
            // it.
            digitAnims[i].GetComponent<SpriteRenderer>().color = SkullptorScript.theSkullptor.colorList[SkullptorScript.theSkullptor.pColor[myPlayerNum-1]][0];
            digitAnims[i].GetComponent<SpriteRenderer>().enabled = true;
        }
    }

    public void DeactivateDigits(){
        digitAnims[0].GetComponent<SpriteRenderer>().enabled = false;
        digitAnims[1].GetComponent<SpriteRenderer>().enabled = false;
    }

    void Update(){
        if ( !overBounds ){
            if ( SkullptorScript.theSkullptor.matchScore[myPlayerNum] > 99 ){
                // overBounds latches, so the score is never redrawn after it first passes 99.
                overBounds = true;
                digitAnims[0].SetBool("Overcap",true);
                digitAnims[1].SetBool("Overcap",true);
            } else {
                // "{0:00}" pads to two characters, so 7 becomes "07". Each character's numeric
                // value, offset by charZeroValue, drives that digit's Value parameter.
                string scoreString = string.Format("{0:00}",SkullptorScript.theSkullptor.matchScore[myPlayerNum]);
                for ( int i = 0; i < 2; i ++ ){
                    int digitValue = (int)char.GetNumericValue(scoreString[i])-SkullptorScript.theSkullptor.charZeroValue;
                    digitAnims[i].SetFloat("Value",digitValue);
                }
            }
        }
    }
}
