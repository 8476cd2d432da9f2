/*
 * Sets the Animator's PlayerColor and Counter parameters from the inspector fields once in Awake,
 * then destroys the object myLifespan seconds after each enable.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CounterEnergyScript : MonoBehaviour
{

    public float myLifespan;
    public int playerColor;
    public bool isCounter;

    void Awake()
    {
        GetComponent<Animator>().SetInteger("PlayerColor", playerColor);
        GetComponent<Animator>().SetBool("Counter", isCounter);
    }

    void OnEnable()
    {
        StartCoroutine("BeginLife");
    }

    IEnumerator BeginLife()
    {
        yield return new WaitForSeconds(myLifespan);
        Destroy(gameObject);
    }

}
