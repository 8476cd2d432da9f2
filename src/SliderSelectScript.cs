/*
 * Slides this object horizontally to the chosen element's listed x position, then marks that
 * element's Animator as selected and sizes the bracket to match.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SliderSelectScript : MonoBehaviour {
	public Animator myBracketAnim;
	public int[] elementSize;
	public Animator[] elementAnim;
	public float[] xPos;
	private float targX;
	private float slideTime = 0.1f;
	private int curSelection;

	public void SelectNew(int selection){
		// targX is negated: with xPos {0, 2, 4}, selecting 2 moves the object to x = -4.
		// Restarting by name cancels a slide in progress, and the new slide starts from the
		// current x.
		targX = -xPos [selection];
		curSelection = selection;
		StopCoroutine ("SlideSlider");
		StartCoroutine ("SlideSlider");
	}

	private IEnumerator SlideSlider(){
		float timer = 0;
		float startX = transform.position.x;
		while (timer < slideTime) {
			transform.position = Vector3.Lerp (new Vector3 (startX, transform.position.y, 0), new Vector3 (targX, transform.position.y, 0), timer / slideTime);
			timer += Time.deltaTime;
			yield return null;
		}
		transform.position = new Vector3(targX,transform.position.y,0);
		UpdateElementAnims ();
	}

	private void UpdateElementAnims(){
		for (int a = 0; a < elementAnim.Length; a++) {
			if (a == curSelection) {
				if (elementAnim.Length != 0) {
					elementAnim [a].SetBool ("Selected", true);
				}
				if (elementSize.Length != 0) {
					myBracketAnim.SetInteger ("Size", elementSize [a]);
				}
			} else {
				if (elementAnim.Length != 0) {
					elementAnim [a].SetBool ("Selected", false);
				}
			}
		}
	}
}
