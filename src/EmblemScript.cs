using UnityEngine;

/// <summary>
/// Only exposes a sprite renderer field; it has no behaviour of its own.
/// </summary>
public class EmblemScript : MonoBehaviour {

	public SpriteRenderer chilSpri;

}
