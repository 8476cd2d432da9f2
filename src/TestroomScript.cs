/*
 * On load, marks player slot 0 active and gives it the testerColor set in the Inspector, through
 * the shared SkullptorScript instance.
 */
using UnityEngine;

public class TestroomScript : MonoBehaviour
{
    private SkullptorScript theSkullptor;
    public int testerColor = 0;
    void Awake()
    {
        theSkullptor = SkullptorScript.theSkullptor;
        theSkullptor.pActive[0] = true;
        theSkullptor.pColor[0] = testerColor;
    }
}
