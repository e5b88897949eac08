/*
 * Spins at 60 degrees per second and moves a Player-tagged collider matching Helpers.GetShooter()
 * to a random whereToPlaces position.
 */
using UnityEngine;

public class RotatePortal : MonoBehaviour {

	public Transform[] whereToPlaces;

	void Update () {
		transform.Rotate(Vector3.forward * Time.deltaTime * 60f);
	}
	void OnTriggerEnter(Collider other){
		if(other.tag == "Player"){
			if(Helpers.GetShooter() == other.gameObject){
				other.gameObject.transform.position = whereToPlaces[Random.Range(0, whereToPlaces.Length)].position;
			}
		}
	}
}
