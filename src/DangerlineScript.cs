/*
 * Flags any beetle whose collider enters this trigger so that it interrupts its current command
 * hook.
 */
using UnityEngine;

public class DangerlineScript : MonoBehaviour
{
    public bool dangerLeft;

    public bool dangerRight;

    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.transform.root.GetComponent<SteadyBeetCon>() != null)
        {
            col.transform.root.GetComponent<SteadyBeetCon>().interruptComHook = true;
        }
    }
}
