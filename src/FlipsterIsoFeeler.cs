/*
 * Forwards trigger contacts from other objects to the FlipsterFeeler set in mainFeel.
 */
using UnityEngine;









public class FlipsterIsoFeeler : MonoBehaviour

{

	// disqualify self

	public FlipsterFeeler mainFeel;

	void OnTriggerStay2D (Collider2D col)

	{

		if (col.transform.root != transform.root)

		{

			mainFeel.TriggerProccesor (col);

		}

	}

}
