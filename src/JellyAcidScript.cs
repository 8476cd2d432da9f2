/*
 * A hopping acid jelly that moves left or right, turns back at walls, hazards and terrain, and
 * bursts into an acidSplash when it touches a beetle. Start pushes it down, starts the Hop loop,
 * picks a random facing and polls the ground every 0.1 seconds to drive the animator's Grounded
 * flag. Splat passes the blame on to the splash it creates.
 */
using System.Collections;
using UnityEngine;

public class JellyAcidScript : MonoBehaviour
{
	public GameObject acidSplash;

	/// <summary>
	/// Always +1 or -1. It sets the horizontal sign of the hop force and mirrors the sprite through
	/// the x scale.
	/// </summary>
	private float heading = 1f;

	public SteadyBeetCon causer;

	private bool grounded;

	/// <summary>
	/// The ground probe is a horizontal segment 0.3 below the pivot, running from x-0.2 to x+0.2.
	/// </summary>
	private float checkDepth = -0.3f;

	private float checkLength = 0.2f;

	private Animator myAnim;

	private bool jumping;

	private void Start()
	{
		myAnim = GetComponent<Animator>();
		GetComponent<Rigidbody2D>().velocity = new Vector2(0f, -9f);
		StartCoroutine("Hop");
		if (Random.Range(0, 2) == 0)
		{
			TurnAround();
		}
		InvokeRepeating("CheckGrounded", 0.1f, 0.1f);
	}

	private void CheckGrounded()
	{
		RaycastHit2D[] hits = Physics2D.LinecastAll((Vector2)base.transform.position + new Vector2(0f - checkLength, checkDepth), (Vector2)base.transform.position + new Vector2(checkLength, checkDepth), 147469);
		bool touchingGround = false;
		for (int i = 0; i < hits.Length; i++)
		{
			// Hits on the jelly's own hierarchy are skipped so it does not count itself as ground.
			if (hits[i].transform.root != base.transform.root)
			{
				touchingGround = true;
				break;
			}
		}
		// Grounded stays false for the whole jump window, even while the probe still touches the
		// floor.
		if (touchingGround && !jumping)
		{
			myAnim.SetBool("Grounded", true);
		}
		else
		{
			myAnim.SetBool("Grounded", false);
		}
	}

	private void Update()
	{
		Debug.DrawLine((Vector2)base.transform.position + new Vector2(0f - checkLength, checkDepth), (Vector2)base.transform.position + new Vector2(checkLength, checkDepth));
	}

	private void OnCollisionEnter2D(Collision2D col)
	{
		SteadyBeetCon steadyBeetCon = null;
		if (col.transform.root.GetComponent<SteadyBeetCon>() != null)
		{
			steadyBeetCon = col.transform.root.GetComponent<SteadyBeetCon>();
			// A beetle in control is blamed for the splat; a beetle out of control passes the
			// blame to its last attacker.
			if (steadyBeetCon.inControl)
			{
				Splat(steadyBeetCon);
			}
			else
			{
				Splat(steadyBeetCon.lastAttacker);
			}
		}
		else if (col.collider.gameObject.layer == SkullptorScript.LAYER_WALL || col.collider.gameObject.layer == SkullptorScript.LAYER_HAZARD || col.collider.gameObject.layer == SkullptorScript.LAYER_MISC_TERRAIN)
		{
			TurnAround();
		}
	}

	private IEnumerator Hop()
	{
		Rigidbody2D body = GetComponent<Rigidbody2D>();
		// Looks half a unit ahead along the heading and turns around before hopping if something
		// is there.
		if (Physics2D.Linecast(base.transform.position, base.transform.position + new Vector3(heading / 2f, 0f, 0f), 548864))
		{
			TurnAround();
		}
		// It hops only when vertical speed is exactly zero. The wind-up is 0.4 seconds, then a
		// force of (100*heading, 300), then 0.2 more seconds before jumping clears.
		if (body.velocity.y == 0f)
		{
			myAnim.SetTrigger("Jump");
			jumping = true;
			yield return new WaitForSeconds(0.4f);
			GetComponent<Rigidbody2D>().AddForce(new Vector2(heading, 3f) * 100f);
			yield return new WaitForSeconds(0.2f);
			jumping = false;
		}
		yield return new WaitForSeconds(1.25f);
		// Each cycle starts a fresh Hop, so cycles repeat every 1.25 seconds, or 1.85 when a hop
		// happened.
		StartCoroutine(Hop());
	}

	private void TurnAround()
	{
		myAnim.SetTrigger("Turn");
		heading *= -1f;
		base.transform.localScale = new Vector3(heading, 1f, 1f);
	}

	public void Vanish()
	{
		Object.Destroy(base.gameObject);
	}

	public void Splat(SteadyBeetCon causer)
	{
		GameObject splash = Object.Instantiate(acidSplash, base.transform.position, Quaternion.identity);
		// With a null causer, the splash keeps whatever causer its instantiated copy already has.
		if (causer != null)
		{
			splash.GetComponent<AcidSplashScript>().causer = causer;
		}
		splash.SetActive(true);
		Object.Destroy(base.gameObject);
	}
}
