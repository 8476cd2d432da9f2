/*
 * Destroys this object when it stops overlapping an arena-bounds collider that lacks a
 * DangerlineScript.
 */
using UnityEngine;

public class SenseiStatusScript : MonoBehaviour
{
    private void OnTriggerExit2D(Collider2D col)
    {
        if (col.gameObject.layer == SkullptorScript.LAYER_ARENABOUNDS && !col.gameObject.GetComponent<DangerlineScript>())
        {
            Destroy(gameObject);
        }
    }

}
