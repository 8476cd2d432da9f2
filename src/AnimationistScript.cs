/*
 * Declares an empty MonoBehaviour with no fields, callbacks or behaviour.
 */
using Rewired;
using UnityEngine;

public class AnimationistScript : MonoBehaviour
{
}
