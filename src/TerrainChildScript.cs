/*
 * Forwards collisions, and triggers from energy forms or falling acid, to the ColliderMapScript in
 * parentScript.
 */
using UnityEngine;
using Rewired;

public class TerrainChildScript : MonoBehaviour
{
	public ColliderMapScript parentScript;
	
	void OnCollisionEnter2D(Collision2D col)
	{
		parentScript.FindHit(col);
	}
	
	void OnTriggerEnter2D(Collider2D col)
	{
		if(col.gameObject.GetComponent<EnergyFormBase>())
		{
			parentScript.FindTriggerHit(col);
		}
		else if(col.gameObject.GetComponent<FallingAcidScript>())
		{
			parentScript.FindTriggerHit(col);
			// Acid is splatted after the parent has handled the hit.
			col.gameObject.GetComponent<FallingAcidScript>().Splat(null);
		}
	}
}
