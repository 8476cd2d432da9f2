/*
 * Caches the root SteadyBeetCon in myScript and sets landlubber false on wake.
 */
using UnityEngine;

public class SenseiFeeler : AISenseScript
{
	private void Awake()
	{
		myScript = base.transform.root.GetComponent<SteadyBeetCon>();
		landlubber = false;
	}
}
