/*
 * Turns off jumping on the character motor of the object returned by Helpers.GetShooter while it
 * is inside this trigger, and turns it back on when it leaves.
 */
using UnityEngine;

public class DontJump : MonoBehaviour
{
	private void OnTriggerEnter(Collider other)
	{
		// Other players passing through are ignored.
		if (other.tag == "Player" && other.gameObject == Helpers.GetShooter())
		{
			other.GetComponent<CharacterMotorCS>().jumping.enabled = false;
		}
	}

	private void OnTriggerExit(Collider other)
	{
		if (other.tag == "Player" && other.gameObject == Helpers.GetShooter())
		{
			other.GetComponent<CharacterMotorCS>().jumping.enabled = true;
		}
	}
}
