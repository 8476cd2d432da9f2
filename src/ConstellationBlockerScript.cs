/*
 * Empty marker component. A constellation star counts as blocked when a collider's root carries
 * it.
 */
using UnityEngine;

public class ConstellationBlockerScript : MonoBehaviour {

    
}
