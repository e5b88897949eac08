/*
 * Tracks a monster's health and runs its death and reuse. The Health setter copies every value to
 * the progress bar and calls Die when health reaches 0 while the AI is not yet destroyed. Damage
 * arrives through GetDamaged: 5 per second from lava, or 120 per frame while the monster touches
 * both wall triggers. Death marks the AI destroyed, plays "Death", hides the mesh, frees the bar,
 * counts a kill, resets the AI, despawns the monster and drops a supplement where it stood.
 * SetProgressBar prepares a reused instance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EnemyHp : MonoBehaviour {
	
	private GameManager gManager;
	public int health = 100;
	
	private EnemyAI enemyAI;

	private dfProgressBar progressBar;

	private bool startedLavaCorutine;

	/// <summary>
	/// Set by OnTriggerEnter and cleared by OnTriggerExit for the "WallLeft" and "WallRight" tags.
	/// </summary>
	public bool left;
	public bool right;

	public dfProgressBar ProgressBar {
		get { return progressBar; }
		set { progressBar = value; }
	}	

	public int Health {
		get { return health; }
		// Values are passed on unclamped. A 120 hit on 100 health gives -20.
		set { health = value;
			if (progressBar != null) {
				progressBar.Value = health;	
			}

			// The destroyed check keeps later hits from starting the death sequence a second time.
			if (health <= 0 && !enemyAI.destroyed) {			
				Die();
			}
		}
	}

	private void Start () {
		if (gManager == null) {
			gManager = FindObjectOfType(typeof(GameManager)) as GameManager;
		}
		enemyAI = gameObject.GetComponent<EnemyAI>();
	}

	private void Update () {
		if (left && right) {
			// 120 is more than full health, so touching both walls kills the monster on the first
			// frame.
			GetDamaged(120);
		}
	}

	public void GetDamaged (int damage) {
		Health -= damage;
		// Runs after Health, so even a fatal hit widens the AI's ranges.
		enemyAI.ApplyDamage ();
	}

	public void DeathByLava () {
		// Unlike Die, this skips the Health setter and does not stop the agent.
		enemyAI.destroyed = true;
		StartCoroutine(DoDieingAnimation("Death"));
	}
	
	//Die
	private void Die () {
		enemyAI.destroyed = true;
		enemyAI.agent.Stop (true);
		StartCoroutine(DoDieingAnimation("Death"));
	}

	private IEnumerator DoDieingAnimation (string animationName) {
		animation.Play(animationName);
		yield return new WaitForSeconds(animation[animationName].length);
		StartCoroutine("MonsterDieing");
	}

	private IEnumerator MonsterDieing () {

		TurnOffRenderer();
		// Sets the Death clip to play backwards from time 0. SetProgressBar sets its speed back to
		// 1.
		animation ["Death"].speed = -1.0f;
		animation ["Death"].time = 0.0f;
		DeActivateProgresBar();
		gManager.MonsterKills ++;
		yield return new WaitForSeconds(0.1f);
		enemyAI.ResetMe ();
		// Runs after ResetMe has cleared destroyed. The value also goes to the bar that was just
		// despawned.
		Health = 100;
		PoolManager.Pools["Monsters"].Despawn(gameObject);
		// The supplement uses this object's position, read after the despawn call.
		PoolManager.Pools["Suplements"].Spawn(gManager.suplements [0], new Vector3(transform.position.x, transform.position.y,transform.position.z), Quaternion.identity);

	}
	
	public void TurnOffRenderer () {
		// Affects only the first SkinnedMeshRenderer found among the children.
		gameObject.GetComponentInChildren<SkinnedMeshRenderer>().enabled = false;
	}

	public void TurnOnRenderer () {
		if (!gameObject.GetComponentInChildren<SkinnedMeshRenderer>().enabled) {
			gameObject.GetComponentInChildren<SkinnedMeshRenderer>().enabled = true;
		}
	}

	public void SetProgressBar () {
		if (gManager == null) {
			gManager = FindObjectOfType(typeof(GameManager)) as GameManager;
		}
		// The bar follows this object under the GUI at a height chosen by mob name. For any other
		// name, the offset stays whatever the pooled bar last had.
		GameObject progresBar = (GameObject)PoolManager.Pools["ProgressBars"].Spawn (gManager.progressBar, new Vector3 (0.0f, 0.0f, 0.0f), Quaternion.identity);
		dfFollowObject followobject = progresBar.GetComponent<dfFollowObject> ();
		if (followobject != null) {
			followobject.attach = gameObject.transform.gameObject; 
		
			followobject.transform.parent = gManager.GUI.transform;
			followobject.enabled = true;
			switch (NameOfTheMob()) {
				case "Pauk":
					followobject.offset = new Vector3 (0.0f, 1.6f, 0.0f);
					break;
				case "DarkMan":
					followobject.offset = new Vector3 (0.0f, 6.05f, 0.0f);
					break;
				case "yeti":
					followobject.offset = new Vector3 (0.0f, 2.8f, 0.0f);
					break;
				case "zombie":
					followobject.offset = new Vector3 (0.0f, 2.1f, 0.0f);
					break;
				case "enemy":
					followobject.offset = new Vector3 (0.0f, 2.1f, 0.0f);
					break;
			}
			
			ProgressBar = progresBar.GetComponent<dfProgressBar> ();
		}
		// Pushes 100 to the new bar through the setter.
		Health = 100;
		// A reused monster got no trigger exit while it was in the pool.
		left = right = startedLavaCorutine = false;
		animation ["Death"].speed = 1.0f;
	}
	
	public void DeActivateProgresBar () {
		if (ProgressBar != null) {
			// Clearing attach stops the pooled bar from following this monster.
			PoolManager.Pools["ProgressBars"].Despawn (ProgressBar.transform.gameObject);
			dfFollowObject followobject = ProgressBar.transform.GetComponent<dfFollowObject> ();
			if (followobject != null) {
				followobject.attach = null; 
			}
		}
	}

	public string NameOfTheMob () {
		// The first matching substring wins, tested in the order shown, so "yeti(Clone)" gives
		// "yeti". An unmatched name returns an empty string, and callers' switches then match no
		// case.
		string nameToReturn = string.Empty;
		if (gameObject.name.Contains ("Pauk")) {
			nameToReturn = "Pauk";
		} else if (gameObject.name.Contains ("DarkMan")) {
			nameToReturn = "DarkMan";
		} else if (gameObject.name.Contains ("yeti")) {
			nameToReturn = "yeti";
		} else if (gameObject.name.Contains ("zombie")) {
			nameToReturn = "zombie";
		} else if (gameObject.name.Contains ("enemy")) {
			nameToReturn = "enemy";
		} else {
			Debug.Log ("Nema monstera sa takvim imenom");
		}
		return nameToReturn;
	}

	//Despawn
	private IEnumerator Despawn () {
		// Runs 250 s after spawning. It frees the bar and returns the monster to the pool without
		// counting a kill or dropping a supplement.
		yield return new WaitForSeconds (250.0f);
		DeActivateProgresBar();
		PoolManager.Pools["Monsters"].Despawn(gameObject);
		StopCoroutine("Despawn");
	}

	public void DmGByLava () {
		// The flag keeps repeated calls from starting several damage loops.
		if (!startedLavaCorutine) {
			Debug.Log ("Startovao sam corutinu");
			StartCoroutine("LavaDmg");
			startedLavaCorutine = true;
		}
	}

	public void StopDmgByLava () {
		if (startedLavaCorutine) {
			Debug.Log ("Zaustavio sam corutinu");
			StopCoroutine("LavaDmg");
			startedLavaCorutine = false;
		}
	}

	private IEnumerator LavaDmg () {
		// Deals 5 at once and then 5 every second. Full health of 100 runs out on the twentieth
		// tick, 19 s after the start.
		GetDamaged (5);
		while (true) {
			yield return new WaitForSeconds (1.0f);
			GetDamaged (5);
		}
	}

	void OnTriggerEnter(Collider other) {
		if (other.tag == "WallLeft") {
			left = true;
		}
		if (other.tag == "WallRight") {
			right = true;
		}
	}
	
	void OnTriggerExit(Collider other) {
		if (other.tag == "WallLeft") {
			left = false;
		}
		if (other.tag == "WallRight") {
			right = false;
		}
	}
}
