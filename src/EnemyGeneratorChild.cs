using UnityEngine;

public class EnemyGeneratorChild : MonoBehaviour {
		
		public EnemyGenerator enemyGen;
		private GameManager gManager;
	
		/// <summary>
		/// Assumes a parent that carries EnemyGenerator; without a parent, transform.parent is null
		/// and this throws.
		/// </summary>
		private void Start () {
			// obtener el script EnemyGenerator que está en el objeto padre
			enemyGen = transform.parent.GetComponent<EnemyGenerator>();
			gManager = (GameManager)FindObjectOfType(typeof(GameManager));
		}
	
		// A player entering the zone spawns the generator's monsters, unless they came less than 120 s ago.
		void OnTriggerEnter(Collider other){
			if(other.tag == "Player" && !enemyGen.cantRespawn)
				enemyGen.SpawnMonster();
		}
}
