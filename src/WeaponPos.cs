/*
 * Holds weapon references and moves every object in renderedObjects onto one given layer.
 */
using UnityEngine;

public class WeaponPos : MonoBehaviour {


	public Transform vrh;
	public GameObject[] renderedObjects;
	public Animation animationObj;
	public void ObjectsLayer(int lay) {
				foreach (GameObject go in renderedObjects) {
						go.layer = lay;
				}
		}
	

}
