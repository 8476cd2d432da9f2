/*
 * Shows an unlock popup whenever unlockKey changes. Update compares the key with the last one
 * seen; on a change, DisplayUL looks up the display name, writes it, sets the image animator's
 * Anim integer to the raw key, shows the sprite and calls SaveData.
 */
using UnityEngine;

public class UnlockPopupScript : MonoBehaviour {

    public DynamicTextScript unlockedReadout; //The name of the unlocked char.
    public Animator unlockedImage; //The specific character unlocked.

    public int unlockKey; //Indicated what character was unlocked and an unlock is incoming. 0 is reserved for off.

    string unlockText; //Display name of unlocked character.

    /// <summary>
    /// The keys are not declared in numeric order; DisplayUL gives each of 1 to 13 a name.
    /// </summary>
    public const int UL_NULL=0;
    public const int UL_SENSEI=1;
    public const int UL_LADYBUG=3;
    public const int UL_FIREFLY=4;
    public const int UL_VW=5;
    public const int UL_ROACH=6;
    public const int UL_SCARAB=7;

    public const int UL_SKYBEET=11;
    public const int UL_SKELETON=12;
    public const int UL_MECHA=13;

    public const int UL_SLATE=2;
    public const int UL_SKY=8;
    public const int UL_MAW=9;

    public const int UL_FACTORY=10;


    /// <summary>
    /// Starts at 0, so a key of 0 never triggers a display, while any other starting key triggers
    /// one on the first Update.
    /// </summary>
    private int oldULKey;

    void Update(){
        if ( unlockKey != oldULKey ){
            oldULKey = unlockKey;
            DisplayUL();
        }
    }

    void DisplayUL(){
        // A key with no branch leaves unlockText unchanged, so the previous name (or null the
        // first time) is written.
        if ( unlockKey == UL_SENSEI ){
            unlockText = "Wax";
        } else if ( unlockKey == UL_SLATE ){
            unlockText = "Slate";
        } else if ( unlockKey == UL_FACTORY ){
            unlockText = "Corp";
        } else if ( unlockKey == UL_SKY ){
            unlockText = "Strato";
        } else if ( unlockKey == UL_MAW ){
            unlockText = "Maw";
        } else if ( unlockKey == UL_LADYBUG ){
            unlockText = "Chaa";
        } else if ( unlockKey == UL_FIREFLY ){
            unlockText = "Ekko";
        } else if ( unlockKey == UL_VW ){
            unlockText = "Clar";
        } else if ( unlockKey == UL_ROACH ){
            unlockText = "Russ";
        } else if ( unlockKey == UL_SCARAB ){
            unlockText = "Eight";
        } else if ( unlockKey == UL_SKYBEET ){
            unlockText = "Sunn";
        } else if ( unlockKey == UL_SKELETON ){
            unlockText = "Boon";
        } else if ( unlockKey == UL_MECHA ){
            unlockText = "D-RM4";
        }

        unlockedReadout.ToWrite( unlockText );

        // The raw key drives the image animation, not the display name.
        unlockedImage.SetInteger("Anim",unlockKey);
        unlockedImage.GetComponent<SpriteRenderer>().enabled = true;

        // Data is saved every time a new key is displayed.
        SkullptorScript.theSkullptor.SaveData();
    }
}
