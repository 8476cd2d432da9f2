/*
 * Detaches all children in Awake, leaving them without a parent in the scene.
 */
using UnityEngine;

public class UnchildingForEditor : MonoBehaviour
{
	void Awake ()
    {
        // Runs backward because each detach shrinks childCount and shifts the later indices.
        for (int i = transform.childCount - 1; i >= 0; i--)
        {
            transform.GetChild(i).parent = null;
        }
	}
}
