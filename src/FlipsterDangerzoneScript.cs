/*
 * Watches the area around a flipping enemy. If it is neither in flying stance nor on the ground,
 * and nothing on layers 13 or 14 lies within 20 units below, it starts flying. Players touching it
 * while it stands, or hado objects, make it call a flip when no flip or cooldown is running.
 */
using UnityEngine;









public class FlipsterDangerzoneScript : MonoBehaviour

{

	FlipsterControl myBrain;

	// Use this for initialization



	void Start ()

	{

		myBrain = transform.root.GetComponent<FlipsterControl>();

		InvokeRepeating ("CheckDeathFall", 2f, 0.5f);



	}



	void CheckDeathFall()

	{

		if (myBrain.myScript.currentStance != SteadyBeetCon.STANCE_FLYING)

		{

			if (myBrain.myScript.feetOnGround == false)

			{

				if (Physics2D.Linecast (transform.position, transform.position + new Vector3 (0, -20, 0), (1 << 13) + (1 << 14)) == false)

				{

					myBrain.myScript.Fly (true);

				}

			}

		}

	}



	void OnTriggerStay2D (Collider2D col)

	{

		if (myBrain.flipping == false && myBrain.flipCooling == false)

		{

			SteadyBeetCon hitPlayer = col.transform.root.GetComponent<SteadyBeetCon>();

			if (hitPlayer != null && myBrain.myScript.feetOnGround == true)

			{

				if (hitPlayer.playerNumber > 0)

				{

					myBrain.CallFlip ();

				}

			}

			else if (col.GetComponent<HadoScript>())

			{

				if (col.GetComponent<HadoScript>())

				{

					myBrain.CallFlip ();

				}

			}



		}

	}



}
