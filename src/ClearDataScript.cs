/*
 * Clears saved data through the global SkullptorScript on Start.
 */
using UnityEngine;

public class ClearDataScript : MonoBehaviour
{
    private void Start()
    {
        SkullptorScript.theSkullptor.ClearData();
    }
}
