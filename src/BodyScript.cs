/*
 * Stopping the shape tells each active EnergyFormBase on this object and its children to
 * dissipate, then deactivates this object.
 */
using UnityEngine;

public class BodyScript : MonoBehaviour
{
    public Transform[] myAttackFormArray = new Transform[3];

    void Awake()
    {
    }

    public void StopShape()
    {
        EnergyFormBase[] form = GetComponentsInChildren<EnergyFormBase>();

        foreach(EnergyFormBase mine in form)
        {
            mine.Dissipate();
        }

        gameObject.SetActive(false);
    }
}
