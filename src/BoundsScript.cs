/*
 * Destroys the root object of anything tagged Player_1, Player_2 or ENEMY that leaves this trigger
 * area, and logs which kind it was; roots with any other tag are left alone.
 */
using System;
using UnityEngine;

public class BoundsScript : MonoBehaviour
{
    private void OnTriggerExit2D(Collider2D col)
    {
        if (col.transform.root.CompareTag("Player_1"))
        {
            Debug.Log("Player 1 defeated!");
            // Destroying the root removes the whole hierarchy, not just the collider that exited.
            UnityEngine.Object.Destroy(col.transform.root.gameObject);
        }
        else if (col.transform.root.CompareTag("Player_2"))
        {
            Debug.Log("Player 2 defeated!");
            UnityEngine.Object.Destroy(col.transform.root.gameObject);
        }
        else if (col.transform.root.CompareTag("ENEMY"))
        {
            Debug.Log("You got one!");
            UnityEngine.Object.Destroy(col.transform.root.gameObject);
        }
    }
}
