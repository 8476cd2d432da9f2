/*
 * Moves the object straight down by a fixed step on each physics tick while it is not grounded;
 * with a gravity scale of 1 the step is 0.1 units per FixedUpdate, with no acceleration.
 */
using UnityEngine;

// "Small, lightweight rigidbody for skeleton organs"
public class SkeleBody : MonoBehaviour {
    public const float SB_GRAVITY = 0.1f;

    public float sbMass;
    public Vector2 sbDirection;
    public float sbGravityScale;
    public bool sbGrounded;

    void FixedUpdate () {
        
		Vector2 displacement = Vector2.zero;
        if (!sbGrounded) {
            Debug.Log("Falling");
            // Displacement starts at zero, so only its y component changes here.
            displacement = new Vector2(displacement.x, displacement.y - SB_GRAVITY * sbGravityScale);
        }
        
		transform.position = new Vector2(this.transform.position.x + displacement.x, this.transform.position.y + displacement.y);
    }
}
