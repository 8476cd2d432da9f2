/*
 * Throws an object and tracks it until it rests on ground. GetThrown picks a force from the damage
 * grade, scales it by forceMod over weight, applies it and sets thrown; PreThrow waits up to ten
 * frames for motion, then CheckThrown waits for a stop and checks for ground below, handing back
 * to PreThrow if there is none. Falling while not thrown starts the same tracking.
 */
using System.Collections;
using UnityEngine;

public class ThrowableScript : MonoBehaviour
{
    public int launcherLayer;

    public float weight = 1f;

    public SteadyBeetCon thrower;

    public bool thrown;

    // Color functions
    public Color[] myColors;
    public Transform speedBit;

    // Sprite size
    private float halfSpriteX;
    private float halfSpriteY;

    public MapLocatonUpdaterScript myLocation;

    public void GetSpriteSize(SpriteRenderer renderer)
    {
        // Pixel size over 32, so a 64 pixel wide sprite gives 2; until this is called both stay 0
        // and the ground check spans one point.
        halfSpriteX = renderer.sprite.rect.width / 32f;
        halfSpriteY = renderer.sprite.rect.height / 32f;
    }

    private void Update()
    {
        if (thrown == false)
        {
            // A grade-3 throw with zero direction adds no force and only starts tracking.
            if (GetComponent<Rigidbody2D>().velocity.y <= -0.25f)
            {
                GetThrown(0, 3, 2f, 1f, Vector2.zero, thrower);
            }
        }
    }

    public void GetThrown(int attackType, int damageGrade, float forceMod, float bsMagnitude, Vector2 forceDirection, SteadyBeetCon attackerScript)
    {
        thrower = attackerScript;
        float forceLevel = SkullptorScript.theSkullptor.normalForce;
        // Grade 1 is strong, 2 ultra, 3 four times bsMagnitude, any other normal; grade 3 with
        // bsMagnitude 1, forceMod 2 and weight 2 gives 4 * 2 / 2 = 4.
        if (damageGrade == 1)
        {
            forceLevel = SkullptorScript.theSkullptor.strongForce;
        }
        else
        {
            if (damageGrade == 2)
            {
                forceLevel = SkullptorScript.theSkullptor.ultraForce;
            }
            else
            {
                if (damageGrade == 3)
                {
                    forceLevel = bsMagnitude * 4;
                }
            }
        }

        forceLevel *= forceMod;
        float finalForce = forceLevel / weight;

        GetComponent<Rigidbody2D>().AddForce(forceDirection * finalForce);

        thrown = true;
        // Velocity can still read zero right after AddForce, so PreThrow gives motion time to
        // appear.
        if (Mathf.Abs(GetComponent<Rigidbody2D>().velocity.x) + Mathf.Abs(GetComponent<Rigidbody2D>().velocity.y) == 0)
        {
            StartCoroutine(PreThrow());
        }
        else
        {
            StartCoroutine(CheckThrown());
        }

        // Restarting by name gives each throw a fresh 0.1 seconds before launcherLayer returns to
        // 0.
        StopCoroutine("ResetLauncherLayer");
        StartCoroutine("ResetLauncherLayer");
    }

    IEnumerator ResetLauncherLayer()
    {
        yield return new WaitForSeconds(0.1f);
        launcherLayer = 0;
    }

    private IEnumerator PreThrow()
    {
        int readyCheck = 0;
        while (Mathf.Abs(GetComponent<Rigidbody2D>().velocity.x) + Mathf.Abs(GetComponent<Rigidbody2D>().velocity.y) == 0 && readyCheck < 10)
        {
            readyCheck++;
            yield return null;
        }

        if (readyCheck < 10)
        {
            StartCoroutine(CheckThrown());
        }
        else
        {
            // No motion after ten frames ends the throw.
            thrown = false;
        }
    }

    private IEnumerator CheckThrown()
    {
        while (Mathf.Abs(GetComponent<Rigidbody2D>().velocity.x) + Mathf.Abs(GetComponent<Rigidbody2D>().velocity.y) > 0)
        {
            yield return null;
        }

        // Linecasts across the sprite width 0.05 below its bottom edge against the ground layer.
        Vector2 spot1 = new Vector2(transform.position.x - halfSpriteX, transform.position.y - halfSpriteY - .05f);
        Vector2 spot2 = new Vector2(transform.position.x + halfSpriteX, transform.position.y - halfSpriteY - .05f);
        RaycastHit2D botCheck = Physics2D.Linecast(spot1, spot2, 1 << SkullptorScript.LAYER_GROUND);

        if (botCheck.collider != null)
        {
            thrown = false;
        }
        else
        {
            StartCoroutine(PreThrow());
        }
    }
}
