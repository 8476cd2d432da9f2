/*
 * Shows the sweat sprite only while the linked beetle's wings are cooling and its stance is flying
 * or at most 4, and hides it otherwise.
 */
using UnityEngine;

public class SweatScript : MonoBehaviour
{
    public SteadyBeetCon myBeet;
    
    private SpriteRenderer myRend;

    private void Awake()
    {
        myRend = GetComponent<SpriteRenderer>();
    }

    private void Update()
    {
        if (myBeet.wingCooling && (myBeet.currentStance == SteadyBeetCon.STANCE_FLYING || myBeet.currentStance <= 4))
        {
            myRend.enabled = true;
        }
        else myRend.enabled = false;
    }
}
