/*
 * Sends the owner's position and rotation to the other peers whenever it has moved at least 0.1
 * units or turned at least 1 degree since the last send. On the other peers this script is
 * disabled, and each received pose is applied directly.
 */
using UnityEngine;

public class MovementUpdate : MonoBehaviour
{

	Vector3 lastPosition;
	Quaternion lastRotation;
	Transform myTransform;

	void Start ()
	{
		if (networkView.isMine) {
			myTransform = transform;
		} else {
			enabled = false;
		}
	}
	
	void Update ()
	{

		// Both checks can fire in one frame, which sends the same pose twice.
		if (Vector3.Distance (myTransform.position, lastPosition) >= 0.1) {
			lastPosition = myTransform.position;
			networkView.RPC ("updateMovement", RPCMode.Others, myTransform.position, myTransform.rotation);
		}

		if (Quaternion.Angle (myTransform.rotation, lastRotation) >= 1f) {
			lastRotation = myTransform.rotation;
			networkView.RPC ("updateMovement", RPCMode.Others, myTransform.position, myTransform.rotation);
		}
	

	}
	
	[RPC]
	void updateMovement (Vector3 newPosition, Quaternion newRotation)
	{
		transform.position = newPosition;
		transform.rotation = newRotation;
	}
	
}
