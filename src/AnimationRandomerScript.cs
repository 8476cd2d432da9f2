/*
 * On Awake, writes a random number from minVal upward to the Animator's Value parameter, as a
 * float up to maxVal + 1 or as an integer up to maxVal.
 */
using UnityEngine;

public class AnimationRandomerScript : MonoBehaviour
{
    public int minVal;
    public int maxVal;
    public bool useFloat;

	void Awake ()
    {
        if (useFloat)
        {
            GetComponent<Animator>().SetFloat("Value", Random.Range(minVal, maxVal + 1f));
        }
        else
        {
            // The integer Range excludes its upper bound, so the +1 lets maxVal itself be chosen.
            GetComponent<Animator>().SetInteger("Value", Random.Range(minVal, maxVal + 1));
        }
	}
}
