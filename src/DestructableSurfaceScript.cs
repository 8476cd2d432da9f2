/*
 * Breaks a surface into coloured splinters when something other than the atmosphere hits it at or
 * above breakingPoint speed. Each splinter starts at a random point inside the object's scale box
 * and is pushed in a random direction. Breaking also shakes the camera, plays the branch-break
 * sound and destroys the surface.
 */
using UnityEngine;

public class DestructableSurfaceScript : MonoBehaviour {
    public float breakingPoint = 20;
    public Transform splinter;

    public Color[] myColors;
    
    void OnCollisionEnter2D(Collision2D col) {
        if (col.relativeVelocity.magnitude >= breakingPoint) {
            if (col.collider.gameObject.layer != SkullptorScript.LAYER_ATMOSPHERE) {
                Smash();
            }
        }
    }

    public void Smash() {
        // The integer Random.Range excludes its maximum, so the count is 10 to 19.
        int splinterCount = Random.Range(10, 20);
        for (int i = 0; i < splinterCount; i++) {
            Splinter();
        }
        SkullptorScript.theSkullptor.ShakeCamera(0.2f, 0.5f);
        SkullptorScript.theSkullptor.sfxAudioChannel.PlayOneShot(SkullptorScript.theSkullptor.sfxBranchBreak);
        Destroy(gameObject);
    }

    void Splinter() {
        // The local scale is treated as the surface's size around its centre, so a scale of 4
        // spreads splinters 2 units to each side.
        float randomX = Random.Range(transform.position.x - transform.localScale.x/2, transform.position.x + transform.localScale.x/2);
        float randomY = Random.Range(transform.position.y - transform.localScale.y/2, transform.position.y + transform.localScale.y/2);
        Component mySplinter = Instantiate(splinter, new Vector3(randomX, randomY, transform.position.z), Quaternion.identity);
        mySplinter.GetComponent<BitsDancerScript>().bitColors = myColors;
        // Each force component is a random integer from -1000 to 999.
        mySplinter.GetComponent<Rigidbody2D>().AddForce(new Vector2(Random.Range(-1000, 1000), Random.Range(-1000, 1000)));
    }
}
