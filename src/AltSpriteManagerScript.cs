using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Has no behaviour; attaching it changes nothing.
/// </summary>
public class AltSpriteManagerScript : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
