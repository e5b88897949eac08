/*
 * Trigger volumes set the footstep sound on the main camera's CameraAudio to this object's name
 * when the shooter enters; the space variant restores "metal" on exit.
 */
using UnityEngine;

public class WalkingSoundSpace : MonoBehaviour {

	private GameObject thePlayer;

	private void OnTriggerEnter(Collider other) {

		// The shooter is looked up on first contact and cached; a null result is retried on the
		// next event.
		if (thePlayer == null) {
			thePlayer = Helpers.GetShooter ();
		}
		if (other.gameObject == thePlayer) {
			Helpers.GetMainCameraGO().GetComponent<CameraAudio>().ChangeWalk (transform.name);
		}
	}
	
	private void OnTriggerExit(Collider other) {

		if (thePlayer == null) {
			thePlayer = Helpers.GetShooter ();
		}
		if (other.gameObject == thePlayer) {
			Helpers.GetMainCameraGO().GetComponent<CameraAudio>().ChangeWalk ("metal");
		}
	}
}


/// <summary>
/// Leaving does not reset the sound, so it stays until another trigger changes it.
/// </summary>
public class WalkingSoundTrigger : MonoBehaviour {

	private GameObject thePlayer;
	
	private void OnTriggerEnter(Collider other) {
		
		if (thePlayer == null) {
			thePlayer = Helpers.GetShooter ();
		}
		if (other.gameObject == thePlayer) {
			Helpers.GetMainCameraGO().GetComponent<CameraAudio>().ChangeWalk (transform.name);
		}
	}

}
