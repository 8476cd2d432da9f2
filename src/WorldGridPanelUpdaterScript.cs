/*
 * Optionally detaches the panel from its parent on wake and sets its animator's world value. Each
 * frame it marks the panel locked while that world's unlock entry is false.
 */
using UnityEngine;

public class WorldGridPanelUpdaterScript : MonoBehaviour
{
    public float myWorld;
    public bool unchild = true;
    private void Awake()
    {
        if (unchild)
        {
            transform.parent = null;
        }
        GetComponent<Animator>().SetFloat("World", myWorld);
    }

    private void Update()
    {
        GetComponent<Animator>().SetBool("Locked", !SkullptorScript.theSkullptor.worldUnlocks[(int)myWorld]);
    }
}
