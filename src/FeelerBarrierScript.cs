/*
 * Holds two public flags, blockAir and blockGround, set per barrier.
 */
using UnityEngine;





public class FeelerBarrierScript : MonoBehaviour

{

	public bool blockAir;

	public bool blockGround;

}
