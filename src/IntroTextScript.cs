/*
 * Fills nine text boxes with the intro message when the scene starts, then waits for the player to
 * move on. WaitToProceed first waits until no button is held, so a press carried over from the
 * previous scene cannot skip the screen. It then shows a prompt and loads the main scene on a new
 * button press or after 45 s of unscaled time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Rewired;

public class IntroTextScript : MonoBehaviour {
	public DynamicTextScript t1, t2, t3, t4, t5, t6, t7, t8, t9;

	void Awake (){
		
		t1.ToWrite("Welcome to the");
		t2.ToWrite("BUGSPEED COLLIDER open beta!");
		t3.ToWrite("There will be bugs! Yep, we like that joke, too.       Please send us your feedback, suggestions, and bug     reports. If you love fighting and breaking things, we  want your voice in this game. Bring it on!");
		t4.ToWrite("You can talk to us on Bugspeed's Itch community        [ideal], on Twitter @Miteria [or @Alex_Morgan], or just email alex@studio.example.");
		t5.ToWrite("Thanks for playing!");
		t6.ToWrite("-Miteria");
		t7.ToWrite("Alex [@Alex_Morgan]");
		t8.ToWrite("Sam [@sam_pixelworks]");
		t9.ToWrite("Jordan [@jordan_tunes]");
		StartCoroutine(WaitToProceed());
	}

	IEnumerator WaitToProceed () {
		while(ReInput.controllers.GetAnyButton()){
	        yield return null;
		}
		SkullptorScript.theSkullptor.CallAPrompt();
		float waitTimer = 0;
		while(!ReInput.controllers.GetAnyButtonDown() && waitTimer < 45f){
			waitTimer += Time.unscaledDeltaTime;
	        yield return null;
		}
		SkullptorScript.theSkullptor.DismissAPrompt();
		SkullptorScript.theSkullptor.NewScene(SkullptorScript.SCENE_MAIN);
	}
}
