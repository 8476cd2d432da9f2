/*
 * Copies the flight direction and player colour fields into the animator's integer parameters when
 * the object wakes.
 */
using UnityEngine;

public class WingParticleScript : DecorationLifespanScript
{
    public int flightDirection;
    public int playerColor;
    private void Awake()
    {
        GetComponent<Animator>().SetInteger("FlightDirection", flightDirection);
        GetComponent<Animator>().SetInteger("PlayerColor", playerColor);
    }
}
