using UnityEngine;
using Rewired;

//This is for the challenge screen where players choose which characters to play as before proceeding
public class ChallengePlayerSelectMenuScript : MonoBehaviour
{
    public CharacterSelectMenuManagerScript menuManager;
    bool displayingReady;
    public Animator readyText;

	// Use this for initialization
	void Awake ()
    {
        // Polls every 0.01 s rather than every frame. The animator is only touched when the ready
        // state changes.
        InvokeRepeating("CheckAdvanceable", 0.01F, 0.01F);
    }

    void Start()
    {
        SkullptorScript.theSkullptor.PlaySong(SkullptorScript.SONG_PEACOCKLORDS, true);
    }

    void CheckAdvanceable()
    {
        if (menuManager.readyToGo)
        {
            if (!displayingReady)
            {
                displayingReady = true;
                readyText.SetBool("Ready",true);
            }
        }
        else
        {
            if (displayingReady)
            {
                displayingReady = false;
                readyText.SetBool("Ready",false);
            }
        }
    }
}
