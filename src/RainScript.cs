/*
 * Scrolls a chain of rain sheets down and left on each fixed step while the game is neither paused
 * nor frozen. The first sheet spawns a copy one sprite height above itself. When a sheet falls
 * below minus its height (height 10 gives y < -10), its successor spawns the next copy and the
 * sheet destroys itself.
 */
using UnityEngine;

public class RainScript : MonoBehaviour
{
    public float rainX = 0.01f;
    public float rainY = 1f;
    public bool firstOne = true;
    private GameObject nextSheet;
    private int elapsedUpdates;
    
    void Start()
    {
        if(firstOne)
            GenerateNext();
    }

    private void FixedUpdate()
    {
        if(SkullptorScript.theSkullptor.gamePaused || SkullptorScript.theSkullptor.gameFroze)
            return;
        
        if (transform.position.y < -GetComponent<SpriteRenderer>().bounds.extents.y * 2f)
        {
            //Make the next one
            nextSheet.GetComponent<RainScript>().GenerateNext();
            //Destroy myself
            Destroy(gameObject);
        }
        else transform.position = new Vector3(transform.position.x - rainX, transform.position.y - rainY, transform.position.z);
        
        elapsedUpdates++;
    }

    public void GenerateNext()
    {
        // Adding back the drift so far puts the copy at the x this sheet started from.
        float newX = transform.position.x + (elapsedUpdates * rainX);
        float newY = transform.position.y + (GetComponent<SpriteRenderer>().bounds.extents.y * 2f);
        
        nextSheet = Instantiate(gameObject, new Vector3(newX, newY, transform.position.z), Quaternion.identity);
        // This is cleared before the copy's Start runs, so only the original starts a chain.
        nextSheet.GetComponent<RainScript>().firstOne = false;
    }
}
