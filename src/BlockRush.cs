using UnityEngine;

/// <summary>
/// Braces against fighters that come in rushing, in a rocket or in a plunge.
/// </summary>
public class BlockRush : BarrierReflex {

    private void OnTriggerEnter2D(Collider2D col)
    {
        SteadyBeetCon targetComponent = col.transform.root.GetComponent<SteadyBeetCon>();
        if (targetComponent != null)
        {
            if (targetComponent.currentStance == SteadyBeetCon.STANCE_RUSH || targetComponent.currentStance == SteadyBeetCon.STANCE_ROCKET || targetComponent.currentStance == SteadyBeetCon.STANCE_PLUNGE)
            {
                Block();
            }
        }
    }
}
