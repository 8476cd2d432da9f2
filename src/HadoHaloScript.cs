/*
 * Trigger zone on a HadoScript owner that, on enter or stay, pushes corpse roots by hadoDirecto
 * times hadoPowa times 1000 and destroys the touching collider's object, and also destroys objects
 * on the atmosphere layer.
 */
using UnityEngine;

public class HadoHaloScript : MonoBehaviour {

	private HadoScript bossScript;
	
	void Awake() {
		bossScript = transform.root.GetComponent<HadoScript>();
	}

	void OnTriggerEnter2D(Collider2D col) {
		HaloZone(col);
	}

	void OnTriggerStay2D(Collider2D col) {
		HaloZone(col);
	}

	private void HaloZone(Collider2D col) {
		if(col.transform.root.GetComponent<CorpseScript>()) {
			col.transform.root.GetComponent<Rigidbody2D>().AddForce(bossScript.hadoDirecto * bossScript.hadoPowa * 1000);
			Destroy(col.gameObject);
		}
		else if(col.gameObject.layer == SkullptorScript.LAYER_ATMOSPHERE) {
			Destroy(col.gameObject);
		}
	}

}
