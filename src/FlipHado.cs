using UnityEngine;

/// <summary>
/// Flips away from hados that this fighter did not hit last.
/// </summary>
public class FlipHado : FlipReflex {

    private void OnTriggerEnter2D(Collider2D col)
    {
        if(col.transform.root.GetComponent<HadoScript>() != null)
        {
            if(col.transform.root.GetComponent<HadoScript>().lastHitter != transform.root.GetComponent<SteadyBeetCon>()){
                RfFlip();
            }
            
        }
    }
}
