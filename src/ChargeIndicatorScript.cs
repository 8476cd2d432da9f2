/*
 * Grows the object's scale from its starting value to maxScale times that value over lifeSpan
 * seconds, then destroys it; for example, scale 1 with maxScale 1.25 reaches 1.125 halfway
 * through.
 */
using UnityEngine;
using System.Collections;

public class ChargeIndicatorScript : MonoBehaviour
{
    public float lifeSpan = 120;
    public float maxScale = 1.25f;

    void Start()
    {
        StartCoroutine("EndLove");
    }

    IEnumerator EndLove()
    {
        float theTimer = 0;
        Vector2 startScale = transform.localScale;
        Vector2 targScale = startScale * maxScale;

        while (theTimer < lifeSpan)
        {
            // Assigning a Vector2 sets the z scale to 0.
            transform.localScale = Vector2.Lerp(startScale, targScale, theTimer / lifeSpan);

            theTimer += Time.deltaTime;
            yield return null;
        }

        Destroy(gameObject);
    }
}
