/*
 * Moves the object by a fixed offset every physics step, so the speeds are per FixedUpdate, not
 * per second.
 */
using UnityEngine;

public class MindlessMoverScript : MonoBehaviour {


	public float xSpeed = 0.01f;
	public float ySpeed;

	void FixedUpdate () {
		
		transform.position = transform.position + new Vector3 (xSpeed, ySpeed, 0);

	}

}
