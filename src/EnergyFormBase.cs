/*
 * Base component for an attack's energy shape: Awake takes the owner and its basicAttackLifespan
 * from a root SteadyBeetCon, if one exists, and passes shape and power to the Animator. Every
 * trigger contact goes through CheckHit, which ignores feeler colliders and anything with ground
 * or a wall on the line from the owner to it. Ground and wall contacts call HitVictem each time,
 * energy forms of another owner clash once each, and any other root is hit once. HitVictem is
 * virtual and empty here, and Dissipate clears both once-only lists before deactivating.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnergyFormBase : MonoBehaviour {

	public SteadyBeetCon bossScript;
	public float lifespan;
	private int attackBlockLayermask;
	private int groundLayerCheck = 1 << SkullptorScript.LAYER_GROUND; //Just the ground layer
	private int wallLayerCheck = 1 << SkullptorScript.LAYER_WALL; //Just the walls layer

	public int forceGrade;
	public int forceShape;
	public int finalType;
	public Vector2 finalDrection = Vector2.zero;
    
	public void Awake() {
		if(transform.root.GetComponent<SteadyBeetCon>() != null) {
			bossScript = transform.root.GetComponent<SteadyBeetCon>();
			lifespan = bossScript.basicAttackLifespan;
		}
		GetComponent<Animator>().SetInteger("AttackShape", forceShape);
		GetComponent<Animator>().SetInteger("AttackPower", forceGrade);
		attackBlockLayermask = groundLayerCheck | wallLayerCheck;
	}

	void OnTriggerEnter2D(Collider2D col){
		CheckHit(col);
	}

	void OnTriggerStay2D(Collider2D col){
		// Stay skips ground and walls because those hits are not recorded in hitVictims, so Stay
		// would repeat them on every physics step.
		if(col.gameObject.layer != SkullptorScript.LAYER_GROUND && col.gameObject.layer != SkullptorScript.LAYER_WALL) {
			CheckHit(col);
		}
	}


	private List<Transform> hitVictims = new List<Transform>();
	private List<EnergyFormBase> clashedNRG = new List<EnergyFormBase>();


	private void CheckHit(Collider2D col) { 
		Vector2 start = bossScript.transform.position;
		Vector2 end = col.transform.position;
		Debug.DrawLine(start, end, Color.green);
		if(Physics2D.Linecast(start, end, attackBlockLayermask).collider == null) {
			if(col.gameObject.layer != SkullptorScript.LAYER_FEELER) {
				if(col.gameObject.layer == SkullptorScript.LAYER_GROUND || col.gameObject.layer == SkullptorScript.LAYER_WALL) {
					HitVictem(col);
				}
				else if(col.gameObject.layer == SkullptorScript.LAYER_BUGSPLOSION) {
					if(col.transform.root != transform.root && !col.transform.root.GetComponent<HadoScript>()) {
						EnergyFormBase enrgScript = col.GetComponent<EnergyFormBase>();
						if(enrgScript != null) {
							if(!clashedNRG.Contains(enrgScript)) {
								clashedNRG.Add(enrgScript);
								EnergyClash(enrgScript);
							}
						}
					}
				}
				else {
					Transform theRoot = col.transform.root;
					if(!hitVictims.Contains(theRoot)) {
						hitVictims.Add(theRoot);
						HitVictem(col);
					}
				}
			}
		}
	}

	void EnergyClash(EnergyFormBase otherForm) {
		// A clash needs equal positive grades, owners whose theOrienter values differ, and a shape
		// other than 3 or 4; two grade-2 forms with orienters 1 and -1 clash, and this owner
		// passes (-1, 0).
		if(forceGrade > 0 && otherForm.forceGrade == forceGrade && bossScript.theOrienter != otherForm.bossScript.theOrienter && forceShape != 3 && forceShape != 4) {
			bossScript.CallNRGClash(forceGrade, new Vector2(-bossScript.theOrienter, 0), otherForm.bossScript);
		}
	}

	public virtual void HitVictem(Collider2D col) {

	}

	public void Dissipate() {
		hitVictims = new List<Transform>();
		clashedNRG = new List<EnergyFormBase>();
		gameObject.SetActive(false);
	}


}
