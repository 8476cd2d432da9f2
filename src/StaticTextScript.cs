/*
 * Shows a fixed text all at once while the object is enabled and destroys its letters when it is
 * disabled, using the sorting layer of the placeholder sprite removed in Awake.
 */
using System.Collections.Generic;
using UnityEngine;
using Rewired;

public class StaticTextScript : MonoBehaviour {
	public string myText;
	public List<GameObject> myLetters;
	public Color myColor = Color.black;
	string mySortingLayerName;

	void Awake () {
		mySortingLayerName = GetComponent<SpriteRenderer>().sortingLayerName;
		Destroy(GetComponent<SpriteRenderer>());
	}


	void OnEnable () {
		WriteLetters();
	}

	 void OnDisable () {
		EraseLetters();
	}

	void WriteLetters (){
		myLetters = SkullptorScript.theSkullptor.GetComponent<WriterScript>().Write(myText, transform.position, myColor);
		foreach(GameObject myLetter in myLetters){
			myLetter.transform.parent = gameObject.transform;
			myLetter.GetComponent<SpriteRenderer>().sortingLayerName = mySortingLayerName;
		}
	}

    /// <summary>
    /// The list is not cleared here; the next WriteLetters replaces it.
    /// </summary>
    void EraseLetters (){
        for(int i = 0; i < myLetters.Count; i++){
            Destroy(myLetters[i]);
        }
    }
}
