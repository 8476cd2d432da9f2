/*
 * Controls a breakable thorn hazard that points in one of four directions, exists in a big or
 * small state, and registers itself with the terrain piece under it. Impacts are graded by squared
 * relative speed. Light impacts only throw splinters and prick beetles. Hard impacts also shatter
 * the thorn, which shrinks a big thorn first and destroys a small one. Splinters are offset toward
 * the visible body by spriteSizeAdjX/Y, which Awake sets from pointDirection and Shrink pulls
 * halfway back. Destruction advances the global maw unlock counter and clears the tile's hazard
 * flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GnarledThornScript : MonoBehaviour
{
	public GameObject debugBug;

    bool immunity;

    public Color[] myColors;

    public bool big = false;

    public Vector2 pointDirection;

    public Transform deathShard;

    /// <summary>
    /// Offset from the transform to the sprite's center, used when placing splinters; it defaults
    /// to one unit up.
    /// </summary>
    float spriteSizeAdjY = 1f;
    float spriteSizeAdjX;

    Animator myAnim;

    public BoxCollider2D bigBox;
    public BoxCollider2D smallBox;

    MapLocatonUpdaterScript myLocation;

    public SteadyBeetCon lastHitter;

    /// <summary>
    /// Squared-speed threshold; 800 corresponds to a relative speed of about 28.3.
    /// </summary>
    float shatterPoint = 800f;
    

    private void Awake()
    {
        myAnim = GetComponent<Animator>();
        myLocation = GetComponent<MapLocatonUpdaterScript>();

        // Directions are compared exactly, so any other vector keeps the default upward offset and
        // sets no direction trigger.
        if (pointDirection == Vector2.up)
        {
            myAnim.SetTrigger("Up");
        }
        else
        {
            if (pointDirection == Vector2.down)
            {
                spriteSizeAdjY = spriteSizeAdjY * -1;
                myAnim.SetTrigger("Down");
            }
            else
            {
                if (pointDirection == Vector2.left)
                {
                    spriteSizeAdjY = 0;
                    spriteSizeAdjX = -1;
                    myAnim.SetTrigger("Left");
                }
                else
                {
                    if (pointDirection == Vector2.right)
                    {
                        spriteSizeAdjY = 0;
                        spriteSizeAdjX = 1;
                        myAnim.SetTrigger("Right");
                    }
                }
            }
        }


        myAnim.SetBool("Big", big);

        if (big == false)
        {
            Shrink();
        }

        // Attaches to the first collider at this position whose root has a TerrainScript; the
        // break keeps the thorn from joining more than one.
        Collider2D[] overlaps = Physics2D.OverlapPointAll(transform.root.position);

        foreach (Collider2D col in overlaps)
        {
            if (col.transform.root.gameObject.GetComponent<TerrainScript>())
            {
                col.transform.root.gameObject.GetComponent<TerrainScript>().attGnarlThorns.Add(this);
                break;
            }
        }

    }



    /// <summary>
    /// Swaps to the small collider and moves the splinter offset half a unit back toward the base;
    /// for example, pointing up 1 becomes 0.5, and pointing left -1 becomes -0.5.
    /// </summary>
    void Shrink()
    {
        big = false;
        bigBox.enabled = false;
        smallBox.enabled = true;
        myAnim.SetBool("Big", big);
        if (pointDirection == Vector2.up)
        {
            spriteSizeAdjY = spriteSizeAdjY - 0.5f;
        }
        else
        {
            if (pointDirection == Vector2.down)
            {
                spriteSizeAdjY = spriteSizeAdjY + 0.5f;
            }
            else
            {
                if (pointDirection == Vector2.left)
                {
                    spriteSizeAdjX = spriteSizeAdjX + 0.5f;
                }
                else
                {
                    if (pointDirection == Vector2.right)
                    {
                        spriteSizeAdjX = spriteSizeAdjX - 0.5f;
                    }
                }
            }
        }
    }

    /// <summary>
    /// With totally false, a 0.25 s immunity window absorbs repeated calls, and a big thorn shrinks
    /// while a small one dies. Setting totally bypasses immunity and destroys the thorn regardless
    /// of size.
    /// </summary>
    public void Shatter(bool totally)
    {
        if (!immunity || totally)
        {
            StartCoroutine(ImmunityCooldown());
            if (totally || big == false)
            {
                ThornDeath();
            }
            else
            {
                Shrink();
				SkullptorScript.theSkullptor.sfxAudioChannel.PlayOneShot(SkullptorScript.theSkullptor.sfxBranchBreak);
                ThrowSplinters(5, 16);
            }
        }
    }

    IEnumerator ImmunityCooldown()
    {
        immunity = true;
        yield return new WaitForSeconds(0.25f);
        immunity = false;
    }

    void ThornDeath()
    {
		SkullptorScript.theSkullptor.mawUnlockProg++;
        ThrowSplinters(10, 16);
		SkullptorScript.theSkullptor.ShakeCamera(0.2f, 0.5f);
		SkullptorScript.theSkullptor.sfxAudioChannel.PlayOneShot(SkullptorScript.theSkullptor.sfxBranchBreak);
        myLocation.amHazard = false;
        Destroy(gameObject);
    }

    void ThrowSplinters(int min, int max)
    {
        // Integer Random.Range excludes its upper bound, so max + 1 makes the count inclusive; for
        // example, 5 to 16 splinters.
        int total = Random.Range(min, max + 1);
        for (int i = 0; i < total; i++)
        {
            Splinter();
        }
    }

    void Splinter()
    {
        // Picks a point inside a box the size of localScale, centered on the offset sprite center.
        float spawnX = Random.Range(transform.position.x + spriteSizeAdjX - (transform.localScale.x / 2), transform.position.x + spriteSizeAdjX + (transform.localScale.x / 2));
        float spawnY = Random.Range(transform.position.y + spriteSizeAdjY - (transform.localScale.y / 2), transform.position.y + spriteSizeAdjY + (transform.localScale.y / 2));
        Component splinter = Instantiate(deathShard, new Vector3(spawnX, spawnY, transform.position.z), Quaternion.identity);
        splinter.gameObject.GetComponent<SpriteRenderer>().sortingLayerName = "Splinters";
        splinter.GetComponent<BitsDancerScript>().bitColors = myColors;
        splinter.GetComponent<Rigidbody2D>().AddForce(new Vector2(Random.Range(-100, 100), Random.Range(-100, 100)));
    }

    void StabBeetle(SteadyBeetCon beet, Collision2D col)
    {
        // Beetles with the rock powerup take no stab. The push averages the normalized impact
        // direction with the thorn's pointing direction.
        if (beet.currentPup != PowerupScript.PUP_ROCK)
        {
            Vector2 useForce = (col.relativeVelocity.normalized + pointDirection) / 2;
            if (big)
            {
				beet.ApplyAttack(1, 1, 1f, 1f, useForce, beet.lastAttacker, false);
            }
            else
            {
				beet.ApplyAttack(1, 0, 1f, 1f, useForce, beet.lastAttacker, false);
            }
        }
    }

	private void OnCollisionEnter2D(Collision2D col)
    {
        // On a hard impact only a big thorn stabs, and it does so before Shatter can shrink it.
        if (col.relativeVelocity.sqrMagnitude >= shatterPoint)
        {
            if (big && col.collider.transform.root.GetComponent<SteadyBeetCon>())
            {
                StabBeetle(col.collider.transform.root.GetComponent<SteadyBeetCon>(), col);
            }
            Shatter(false);
        }
        else if(col.relativeVelocity.sqrMagnitude >= shatterPoint/150f)
        {
			// Between a squared speed of 800/150 ≈ 5.33 (speed about 2.31) and 800, the thorn
			// stabs any beetle at its current size and throws 4 to 9 splinters but stays intact.
			if (col.collider.transform.root.GetComponent<SteadyBeetCon>())
            {
                StabBeetle(col.collider.transform.root.GetComponent<SteadyBeetCon>(), col);
            }
            ThrowSplinters(4, 9);
        }
    }


}
