/*
 * Bomb that shifts its tint through four colours and explodes after fuse seconds. In normal mode
 * it uses the creator's energy colours, resets fuse to 0.75 and spawns splosion recoloured with
 * those colours. apocMode uses fixed reds, keeps the inspector fuse, and spawns the big or small
 * environment blast depending on ultraMode. Both modes destroy the bomb after spawning.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TimeBombScript : MonoBehaviour {

	public SteadyBeetCon creator;
	public GameObject splosion;
	public GameObject envSplosionSmall;
	public GameObject envSplosionBig;
	private SpriteRenderer myRender;
	public float fuse = 0.75f;
	public bool apocMode;

	Color c1;
	Color c2;
	Color c3;
	Color c4;

	void Start() {
		myRender = GetComponent<SpriteRenderer>();
		if(apocMode) {
			c1 = new Color(1, 0f, 0f, 1f);
			c2 = new Color(1f, 50f/255, 50f/255, 1f);
			c3 = new Color(1, 0f, 0f, 1f);
			c4 = new Color(1f, 100f/255, 100f/255, 1f);
			StartCoroutine(ApocExplode());
		}
		else {
			// The fuse is reset before either coroutine starts, so ColorShifter and Explode read
			// the same value.
			fuse = 0.75f;
			c1 = SkullptorScript.theSkullptor.nrgColorList[creator.playerColor][0];
			c2 = SkullptorScript.theSkullptor.nrgColorList[creator.playerColor][1];
			c3 = SkullptorScript.theSkullptor.nrgColorList[creator.playerColor][2];
			c4 = SkullptorScript.theSkullptor.nrgColorList[creator.playerColor][3];
			StartCoroutine(Explode());
		}
		StartCoroutine(ColorShifter());
	}

	IEnumerator ColorShifter() {
		float timer = 0;
		// Three ramps of fuse/4 each fill three quarters of the fuse, so the tint ends near c4 and
		// holds there for the last quarter; a fuse of 0.75 gives 0.1875 s per ramp.
		while(timer < fuse/4) {
			myRender.color = Vector4.Lerp(c1, c2, timer/(fuse/4));
			timer += Time.deltaTime;
			yield return null;
		}

		timer = 0;

		while(timer < fuse/4) {
			myRender.color = Vector4.Lerp(c2, c3, timer/(fuse/4));
			timer += Time.deltaTime;
			yield return null;
		}

		timer = 0;

		while(timer < fuse/4) {
			myRender.color = Vector4.Lerp(c3, c4, timer/(fuse/4));
			timer += Time.deltaTime;
			yield return null;
		}
	}

	IEnumerator Explode() {
		yield return new WaitForSeconds(fuse);
		GameObject blast = Instantiate(splosion, transform.position, Quaternion.identity);
		blast.GetComponent<SpriteRenderer>().material.SetColor("_RepleOne", c1);
		blast.GetComponent<SpriteRenderer>().material.SetColor("_RepleTwo", c2);
		blast.GetComponent<SpriteRenderer>().material.SetColor("_RepleThree", c3);
		blast.GetComponent<SpriteRenderer>().material.SetColor("_RepleFour", c4);
		Destroy(gameObject);
	}

	IEnumerator ApocExplode() {
		yield return new WaitForSeconds(fuse);
		if(SkullptorScript.theSkullptor.ultraMode) {
			Instantiate(envSplosionBig, transform.position, Quaternion.identity);
		} else {
			Instantiate(envSplosionSmall, transform.position, Quaternion.identity);
		}
		Destroy(gameObject);
	}
	
}
