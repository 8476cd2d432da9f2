/*
 * Keeps at most one balloon from this spawner alive. It removes its own sprite, waits until the
 * last balloon is gone, waits balloonSpawnRate seconds, spawns another and repeats.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BalloonSpawnerScript : MonoBehaviour
{
    public GameObject balloonObject;
    private GameObject myBalloon;
    public float balloonSpawnRate = 12f;
    void Awake()
    {
        Destroy(GetComponent<SpriteRenderer>());
        StartCoroutine(SpawnBalloon());
    }

    IEnumerator SpawnBalloon()
    {
        while (myBalloon != null)
        {
            yield return null;
        }
        yield return new WaitForSeconds(balloonSpawnRate);
        myBalloon = Instantiate(balloonObject, transform.position, Quaternion.identity);
        StartCoroutine(SpawnBalloon());
    }
}
