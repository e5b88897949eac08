/*
 * Trigger child of a SuplementsGenerator that, when a Player-tagged collider enters and cantSpawn
 * is false, despawns the current supplement and then spawns another.
 */
using UnityEngine;

public class SuplementsGeneratorChild : MonoBehaviour {

	public SuplementsGenerator suplementsGen;
	private GameManager gManager;
	void Start () {
		suplementsGen = transform.parent.GetComponent<SuplementsGenerator>();
		gManager = (GameManager)FindObjectOfType(typeof(GameManager));
	}

	void OnTriggerEnter(Collider other){
		if(other.tag == "Player" && !suplementsGen.cantSpawn){
			suplementsGen.DespawnSuplement();
			suplementsGen.SpawnSupplement();
		}
	}

}
