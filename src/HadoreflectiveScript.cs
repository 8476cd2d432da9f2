/*
 * Holds one reflective boost value and defines no behavior.
 */
using UnityEngine;

public class HadoreflectiveScript : MonoBehaviour
{

    public float reflectiveBoost;
}
