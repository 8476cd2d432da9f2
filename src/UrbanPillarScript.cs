/*
 * Declares an empty component with no fields or behaviour.
 */
using UnityEngine;
using Rewired;

public class UrbanPillarScript : MonoBehaviour {

}
