/*
 * Calls myBrain.Turning every physics step that any collider stays in this trigger.
 */
using UnityEngine;

public class TutEnemyFeeler : AISenseScript
{


	void OnTriggerStay2D(Collider2D col)
	{
        myBrain.Turning();
    }

   
}
