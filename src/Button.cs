/*
 * Trigger that plays a door sound and both animations when a Player-tagged collider enters while
 * opened is false.
 */
using UnityEngine;

public class Button : MonoBehaviour {
	public bool opened;
	CameraAudio cAudio;

	void Start () {
		cAudio = FindObjectOfType(typeof(CameraAudio)) as CameraAudio;
	}
	
	void OnTriggerEnter(Collider other) { 
		if (other.tag == "Player" && !opened) {
			cAudio.PlayEffect("DoorOpen2");
			animation.Play();
			transform.parent.animation.CrossFade("Take 001");
		}
	}
}
