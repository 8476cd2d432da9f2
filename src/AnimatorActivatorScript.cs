/*
 * Every checkRate seconds, starting one interval after Awake, fires the Animator's Activate
 * trigger with a chanceOfTrigger percent chance.
 */
using UnityEngine;

public class AnimatorActivatorScript : MonoBehaviour
{
    public float checkRate = 10f;
    public int chanceOfTrigger = 75;
    Animator myAnim;

    void Awake()
    {
        myAnim = GetComponent<Animator>();
        InvokeRepeating("TryAnimation", checkRate, checkRate);
    }

    void TryAnimation()
    {
        // Range(0, 101) yields 0 to 100, so 75 passes on 76 of the 101 values.
        if (Random.Range(0, 101) <= chanceOfTrigger)
        {
            myAnim.SetTrigger("Activate");
        }
    }
}
