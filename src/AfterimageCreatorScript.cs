/*
 * Every checkRate seconds after Start, checks the Rigidbody2D's squared speed. Above
 * velocityThresh, it spawns a copy of the afterImage prefab at this position, gives it the current
 * sprite, color and horizontal scale, and activates it.
 */
using UnityEngine;

public class AfterimageCreatorScript : MonoBehaviour
{
    public GameObject afterImage;
    public float checkRate = 0.1f;
    public float velocityThresh = 100f;
    Rigidbody2D myRigid;

    void Start()
    {
        myRigid = GetComponent<Rigidbody2D>();

        InvokeRepeating("CheckVelocity", checkRate, checkRate);
    }

    void CheckVelocity()
    {
        // This is the squared speed, so the default 100 means a speed above 10 units per second.
        if (myRigid.velocity.sqrMagnitude > velocityThresh)
        {
            AfterImage();
        }
    }

    void AfterImage()
    {
        Transform obj = Instantiate(afterImage, transform.position, Quaternion.identity).transform;

        // Takes x scale from this object, which keeps any mirroring; y stays the prefab's own and
        // z becomes 0.
        obj.localScale = new Vector3(transform.localScale.x, obj.localScale.y);

        obj.GetComponent<SpriteRenderer>().sprite = GetComponent<SpriteRenderer>().sprite;
        obj.GetComponent<SpriteRenderer>().color = GetComponent<SpriteRenderer>().color;
        obj.gameObject.SetActive(true);
    }
}
