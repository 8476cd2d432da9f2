using UnityEngine;

/// <summary>
/// Braces against fighters that come in running, swimming or rolling.
/// </summary>
public class BlockRush : BarrierReflex {

    private void OnTriggerEnter2D(Collider2D col)
    {
        SteadyBeetCon targetComponent = col.transform.root.GetComponent<SteadyBeetCon>();
        if (targetComponent != null)
        {
            if (targetComponent.currentStance == SteadyBeetCon.STANCE_RUNNING || targetComponent.currentStance == SteadyBeetCon.STANCE_SWIMMING || targetComponent.currentStance == SteadyBeetCon.STANCE_ROLLING)
            {
                Block();
            }
        }
    }
}
