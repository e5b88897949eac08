/*
 * While a collider tagged Player stays in this trigger, it is marked as on a ladder with gravity
 * and fall cap zeroed; leaving sets both to a fixed 20.
 */
using UnityEngine;

public class Ladder : MonoBehaviour {

	void OnTriggerStay(Collider col)
	{
		if(col.tag == "Player")
		{
			col.gameObject.GetComponent<MobileFPSInputController>().inLadder = true;
			col.gameObject.GetComponent<CharacterMotorCS>().movement.gravity = 0f;
			col.gameObject.GetComponent<CharacterMotorCS>().movement.maxFallSpeed = 0f;
		}
	}
	
	void OnTriggerExit(Collider col)
	{
		if(col.tag == "Player")
		{
			col.gameObject.GetComponent<MobileFPSInputController>().inLadder = false;
			col.gameObject.GetComponent<CharacterMotorCS>().movement.gravity = 20f;
			col.gameObject.GetComponent<CharacterMotorCS>().movement.maxFallSpeed = 20f;
		}
	}
}
