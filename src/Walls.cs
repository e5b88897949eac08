/*
 * Plays the default animation when a Player or Enemy enters the trigger.
 */
using UnityEngine;

public class Walls : MonoBehaviour
{
	private void OnTriggerEnter(Collider hit)
	{
		if (hit.tag == "Player" || hit.tag == "Enemy")
		{
			base.animation.Play();
		}
	}
}
