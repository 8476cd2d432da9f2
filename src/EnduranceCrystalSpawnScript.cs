/*
 * Marker that adds its position to the level manager's allEndCrysSpawns list on load and then
 * removes itself.
 */
using UnityEngine;

public class EnduranceCrystalSpawnScript : MonoBehaviour
{
    void Awake()
    {
        SkullptorScript.theSkullptor.levelManager.allEndCrysSpawns.Add(transform.position);
        Destroy(gameObject);
    }
}
