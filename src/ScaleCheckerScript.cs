/*
 * Logs the object's local scale in Awake, in Start, and then on every frame.
 */
using UnityEngine;

public class ScaleCheckerScript : MonoBehaviour
{
    void Awake()
    {
        Debug.Log(transform.localScale);

    }
    void Start()
    {
        Debug.Log(transform.localScale);

    }
    void Update()
    {
        Debug.Log(transform.localScale);
    }
}
