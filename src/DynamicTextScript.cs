/*
 * Types messages letter by letter into a chain of linked text boxes, passing characters past each
 * box's maxLength on to nextText. ToWrite cancels any writing in progress, WritingQueue clears the
 * old letters, and WriteLetters creates new ones through the shared WriterScript, one every 0.05 s
 * of unscaled time unless instant is set. The first box in a chain, the one with no previousText,
 * lists every box so that erasing it clears them all.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Rewired;

public class DynamicTextScript : MonoBehaviour {
	public string initText;
	public List<GameObject> myLetters;
	public bool typing;
	public DynamicTextScript previousText;
	public DynamicTextScript nextText;
	public int maxLength;
	public List<DynamicTextScript> allTextScripts;
	public bool instant;

	public Color myColor = Color.black;

	string mySortingLayer;

	void Awake () {
		mySortingLayer = GetComponent<SpriteRenderer>().sortingLayerName;
		Destroy(GetComponent<SpriteRenderer>());
		myLetters = new List<GameObject>();

		// Only the head of a chain walks nextText to collect every box, itself included.
		if(previousText == null){
			allTextScripts = new List<DynamicTextScript>();
			DynamicTextScript tmpDTS = this;
			while (tmpDTS != null) {
				allTextScripts.Add(tmpDTS);
				tmpDTS = tmpDTS.nextText;
			}
		}
		
	}

	public void SetAllColor (Color newColor){
		myColor = newColor;
		if(nextText != null){
			nextText.SetAllColor(newColor);
		}
	}

	void OnEnable () {
		if(initText.Length > 0) {
			ToWrite(initText);
		}
	}

	public void ToWrite (string message){
		// Both coroutines were started by name, which is what lets these string-based stops cancel
		// them; typing is cleared so the new queue does not wait on the interrupted write.
		StopCoroutine ("WritingQueue");
		StopCoroutine("WriteLetters");
		typing = false;
		StartCoroutine("WritingQueue", message);
	}

	IEnumerator WritingQueue (string message){
		while(typing){
	        yield return null;
		}
		if(myLetters.Count > 0){
			EraseLetters();
		}

		while (myLetters.Count > 0) {
			yield return null;
		}
		StartCoroutine("WriteLetters", message);
	}

	IEnumerator WriteLetters(string message){
		typing = true;

		float rlTime = 0;
        while(rlTime < 0.05f){
            rlTime += Time.unscaledDeltaTime;
            yield return null;
        }

		List<string> overflowChars = new List<string>();

		// With maxLength 10, a 25-character message keeps 10 letters here and hands 15 to
		// nextText, which keeps 10 and passes the last 5 on.
		for(int i = 0; i < message.Length; i++){
			if(i < maxLength){
                GameObject aLetter = SkullptorScript.theSkullptor.GetComponent<WriterScript>().WriteOneLetter(message[i].ToString(), transform.position, i, myColor);
				aLetter.transform.parent = gameObject.transform;
				aLetter.GetComponent<SpriteRenderer>().sortingLayerName = mySortingLayer;
                while (aLetter == null){
                    yield return null;
                }
                myLetters.Add(aLetter);
				// Letters whose animator reports letterNum 100 appear without the tap sound or the
				// pause.
				if(!instant && aLetter.GetComponent<Animator>().GetInteger("letterNum") != 100){
					SkullptorScript.theSkullptor.PlaySound(SkullptorScript.theSkullptor.sfxTextTap);

					float timer = 0;
					while(timer < 0.05f){
						timer += Time.unscaledDeltaTime;
						yield return null;
					}
				}
				
				
			}else{
				overflowChars.Add(message[i].ToString());
			}
		}
		if(overflowChars.Count > 0){
			string overflowText = string.Join("", overflowChars.ToArray());
			nextText.ToWrite(overflowText);
		}

		typing = false;


	}

    public void EraseLetters (){
        for(int i = 0; i < myLetters.Count; i++){
            Destroy(myLetters[i]);
        }
		myLetters = new List<GameObject>();
		if(previousText == null){
			foreach(DynamicTextScript dts in allTextScripts){
				if(dts != this){
					dts.EraseLetters();
				}
			}
		}
    }
}
