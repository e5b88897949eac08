/*
 * Spawns a pair of monsters from the "Monsters" pool next to this generator and then blocks
 * respawning for 120 s through cantRespawn. Each spawned monster gets a random skin material, a
 * visible renderer, a new progress bar and a 250 s despawn timer. Its patrol spots are the
 * generator's first two children, so the generator must have at least two.
 */
using UnityEngine;
using System.Collections;

public class EnemyGenerator : MonoBehaviour {

	private GameManager gManager;
	public bool cantRespawn;
	public bool darkMan;
	public bool spider;
	private bool spawnedOne;
	private Vector3 spawningSpot = Vector3.zero;

	private void Start () {
		gManager = FindObjectOfType (typeof(GameManager)) as GameManager;
	}
	
	//Spawn monster on Poolu
	public void SpawnMonster () {
		for (int i = 0; i < 2; i++) {
			if (!spawnedOne) {
				// The first monster goes at (+1, +0.5, +1) and the second at (-1, +0.5, -1).
				// spawnedOne ends the loop false, so the next call starts with the same offsets.
				spawningSpot = new Vector3 (transform.position.x + 1, transform.position.y + 0.5F, transform.position.z + 1);
			} else {
				spawningSpot = new Vector3 (transform.position.x - 1, transform.position.y + 0.5F, transform.position.z - 1);
			}

			GameObject monster = (GameObject)PoolManager.Pools["Monsters"].Spawn (gManager.monsters [0], spawningSpot, Quaternion.identity);
			// The integer overload returns 1 to 20, matching skin1 to skin20.
			int skinNum = Random.Range(1, 21);
			monster.transform.FindChild("zombi001").GetComponent<SkinnedMeshRenderer>().material = Resources.Load("avatar i teksture/Materials/skin" + skinNum) as Material;
			monster.GetComponent<EnemyHp>().TurnOnRenderer();
			monster.GetComponent<EnemyHp>().SetProgressBar();
			monster.GetComponent<EnemyHp>().StartCoroutine("Despawn");
			monster.GetComponent<EnemyAI>().spot1 = transform.GetChild(0);
			monster.GetComponent<EnemyAI>().spot2 = transform.GetChild(1);
			monster.GetComponent<EnemyAI>().goTo = transform.GetChild(0);
			if (i == 0) {
				spawnedOne = true;
			} else {
				spawnedOne = false;
			}
		}
		
		cantRespawn = true;
		// cantRespawn returns to false after 120 s. This class only sets it and does not read it.
		StartCoroutine("CantRespawnFlag");
		
	}

	private IEnumerator CantRespawnFlag () {
		yield return new WaitForSeconds(120);
		cantRespawn = false;
	}
}
