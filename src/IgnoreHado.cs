/*
 * Marker component: hado projectiles pass through any collider carrying it.
 */
using UnityEngine;

public class IgnoreHado : MonoBehaviour
{
}
