/*
 * Drives one pooled enemy's pursuit and patrol. A coroutine started on enable casts a ray at the
 * player every 0.01 s and sets haveTarget when the first thing hit within chaseRange is the
 * player. Update then either turns toward the player, chases it with the NavMeshAgent and attacks
 * it inside attackFromMelee, or walks between spot1 and spot2. It drops the target once the player
 * is beyond chaseRange. EnemyHp calls ApplyDamage on each hit to widen the ranges, sets destroyed
 * on death, and calls ResetMe before the object goes back to the pool.
 */
using UnityEngine;
using System.Collections;

public class EnemyAI : MonoBehaviour {

	private GameManager gManager;
	private EnemyHp enemyHp;
	private AnimationController animController;

	[HideInInspector]
	public Transform player;
	[HideInInspector]
	public Transform spot1;
	[HideInInspector]
	public Transform spot2;
	[HideInInspector]
	public Transform goTo;

	public bool destroyed;
	/// <summary>
	/// True while an attack clip plays: Attack sets it and DoAnimation clears it after the clip's
	/// length. While it is set, LookAt and Chase are skipped.
	/// </summary>
	private bool inAnimation;
	public bool haveTarget;
	/// <summary>
	/// Chooses the next patrol spot. False sends the enemy to spot2 and true sends it to spot1.
	/// </summary>
	private bool change;
	public float distanceSpot;
	public float distancePlayer;
	public float distanceTest;

	/// <summary>
	/// The earliest Time.time at which the next attack may start.
	/// </summary>
	private float attackTime;

	public NavMeshAgent agent;

	private Vector3 moveDirection = Vector3.zero;
	
	private RaycastHit hit;
	
	/// <summary>
	/// Both ranges start at 20. ApplyDamage raises them, and Reset and ResetMe restore them.
	/// </summary>
	private float lookAtDistance = 20.0f;
	
	private float chaseRange = 20.0f;
	
	private Animator anim;

	public float moveSpeed = 5.0f;
	
	public float damping = 6.0f;

	public float attackFromMelee = 2.0f;
	
	public float attackFromRange = 20.0f;

	public int meleeAttackRepeatTime = 1;

	public int rangeAttackRepeatTime = 3;
	
	public int damage = 10;

	private void Awake () {
		if (gManager == null) {
			gManager = FindObjectOfType(typeof(GameManager)) as GameManager;
		}
		// A GameObject tagged "Player" must exist when Awake runs.
		player = GameObject.FindGameObjectWithTag("Player").transform;
		attackTime = Time.time;		
		enemyHp = GetComponent<EnemyHp> ();
		SetSound ();
		agent = GetComponent<NavMeshAgent> ();
	}

	private void OnEnable () {
		StartCoroutine("LookingForPlayer");
	}

	private void Update () {
		if (!destroyed) {
			// Only the distance for the current mode is refreshed. The other field keeps its last
			// value, so distancePlayer is stale while patrolling.
			if (haveTarget) {
				distancePlayer = Vector3.Distance (player.position, transform.position);
			} else {
				distanceSpot = Vector3.Distance (goTo.position, transform.position);
			}
			if (haveTarget && !gManager.paused) {

				if (distancePlayer < lookAtDistance && !destroyed && !gManager.iAmDead && !inAnimation) {
					LookAt();
				}
				// The melee test comes before the chase test. Inside melee range the agent is not
				// given a new destination.
				if (distancePlayer < attackFromMelee) {
					if (!destroyed && !gManager.iAmDead) {
						Attack();
					}
				}  else if (distancePlayer < chaseRange && !destroyed && !gManager.iAmDead && !inAnimation) {
					Chase();
				}
				// Example: after two hits chaseRange is 28, so a player at 25 stays the target.
				// Once the player passes 28, Reset puts the range back to 20.
				if (distancePlayer > chaseRange) {
					haveTarget = false;
					Reset ();
				}
			} else {
				if (distanceSpot < 100f) {
					LookAt();
				}
				// Patrol example: goTo starts as spot1 and change starts false. Arriving within 2
				// units of spot1 switches goTo to spot2, and the next arrival switches it back.
				if (distanceSpot < attackFromMelee) {
					if (change) {
						goTo = spot1;
						change = false;
					} else {
						goTo = spot2;
						change = true;
					}
				} else if (distanceSpot < 100f) {
					Chase ();
				}
			}
			// Runs after either branch, so the agent is stopped on every frame while the shop is
			// open or the game is paused.
			if (gManager.inShop||gManager.paused) {
				agent.Stop(true);
			}
		}
	}
	
	//Look at player
	private void LookAt () {
		Vector3 destPos = Vector3.zero;
		if (haveTarget) {
			 destPos = player.position;
		} else {
			 destPos = goTo.position;
		}

		Quaternion rotation = Quaternion.LookRotation(destPos - transform.position);
		
		// Clearing the quaternion's x and z components keeps the turn about the vertical axis.
		rotation.x = 0.0f;
		
		rotation.z = 0.0f;
	
		// With damping 6 at 60 fps, t is 0.1, so each frame covers about a tenth of the remaining
		// angle.
		transform.rotation = Quaternion.Slerp(transform.rotation,rotation, Time.deltaTime * damping);
	}

	//Chase target
	private void Chase () {
		// Uses the legacy Animation component, which must hold clips named "Walk", "Attack" and
		// "Death".
		animation.CrossFade("Walk");		
		if (!haveTarget) {
			agent.destination = goTo.position;
		} else {
			agent.destination = player.position;
		}
	}
	
	//Attack target
	private void Attack () {
		if (Time.time > attackTime) {
			inAnimation = true;
			StartCoroutine(DoAnimation("Attack"));
			// Example: an attack at Time.time 10.5 with a repeat time of 1 allows the next attack
			// after 11.5.
			attackTime = Time.time + meleeAttackRepeatTime;
			AttackSound();
		}
	}
	
	//Shoot for monsters
	private void Shoot () {
		// 1 << 2 selects layer 2, Unity's built-in Ignore Raycast layer. Inverting it makes the
		// ray hit every other layer.
		int ignorRaycast = 1 << 2;
		
		ignorRaycast = ~ignorRaycast;
		
		if(Physics.Raycast(transform.position,transform.forward,out hit,100.0f, ignorRaycast)){
			if(hit.transform.tag == "Player") {
				HitEnemy();
			}
		}
	}
	
	public void HitEnemy () {
	
		// SendMessage carries a single argument, so the damage and the value returned by GetHited
		// are packed into one array.
		object[] parametersGetHitted = new object[2];
		parametersGetHitted[0] = damage;
		parametersGetHitted[1] = gManager.GetHited(transform, Helpers.GetShooter().transform);
		if (player.GetComponent<PlayerHealth>().health > 0&&!gManager.iAmDead) {
			player.SendMessage("GetDamaged", parametersGetHitted, SendMessageOptions.DontRequireReceiver);
		}
		
	}

	public void ApplyDamage () {
		// Whatever the mob name, each hit adds 0.2 to moveSpeed and 4 to chaseRange and sets
		// lookAtDistance to 25. Three hits give a chaseRange of 32.
		if (enemyHp.NameOfTheMob () == "yeti") {
			moveSpeed += 0.2f;
			lookAtDistance = 25.0f;
			chaseRange += 4.0f;
		} else {
			moveSpeed += 0.2f;
			lookAtDistance = 25.0f;
			chaseRange += 4.0f;
		}
	}

	public void ResetMe () {
		// Rewinds the clips and clears destroyed so a reused instance starts fresh. OnEnable
		// restarts the player search whenever the object is enabled again.
		animation.Stop ();
		animation ["Death"].time = 0.0f;
		animation ["Attack"].time = 0.0f;
		animation ["Walk"].time = 0.0f;
		destroyed = false;
		lookAtDistance = 20.0f;
		chaseRange = 20.0f;
		moveSpeed = 5.0f;
		inAnimation = false;
	}

	/// <summary>
	/// Restores the default ranges when the target is lost, without touching animations or
	/// destroyed.
	/// </summary>
	public void Reset () {
		lookAtDistance = 20.0f;
		chaseRange = 20.0f;
		moveSpeed = 5.0f;
		inAnimation = false;
	}

	private IEnumerator DoAnimation (string animationName) {
		animation.CrossFade(animationName);
		
		// Waits for the full clip length before movement and turning resume.
		yield return new WaitForSeconds(animation[animationName].length);
		inAnimation = false;
	}

	private IEnumerator LookingForPlayer () {
		while (!destroyed) {

			Ray ray = new Ray(transform.position, player.position - transform.position);
		
			// A hit on the player within chaseRange sets haveTarget; only Update clears it. The
			// loop polls every 0.01 s and ends once destroyed.
			if(Physics.Raycast(ray, out hit, chaseRange) && hit.transform.tag == "Player"){
				haveTarget = true;
			}
			yield return new WaitForSeconds(0.01f);
		}
	}

	private void SetSound () {
		// Only the "enemy" name loads a clip here. Other names leave audio.clip as it is.
		switch (enemyHp.NameOfTheMob()) {
		case "enemy":
			audio.clip = (AudioClip) Resources.Load ("Audio/Kripovi/Zombie", typeof(AudioClip));
			break;
		default:
			break;
		}
	}
	
	private void AttackSound () {
		audio.volume = gManager.cAudio.SoundEffects;
		// The integer overload of Random.Range excludes its upper bound, so it yields 0 to 3 and
		// the default case is not reached.
		int randomAudio = Random.Range (0, 4);
		switch (randomAudio) {
		case 0:
			audio.clip = (AudioClip)Resources.Load ("Audio/Kripovi/Zombie1", typeof(AudioClip));
			break;
		case 1:
			audio.clip = (AudioClip)Resources.Load ("Audio/Kripovi/Zombie2", typeof(AudioClip));
			break;
		case 2:
			audio.clip = (AudioClip)Resources.Load ("Audio/Kripovi/Zombie3", typeof(AudioClip));
			break;
		case 3:
			audio.clip = (AudioClip)Resources.Load ("Audio/Kripovi/Zombie4", typeof(AudioClip));
			break;
		default:
			audio.clip = (AudioClip)Resources.Load ("Audio/Kripovi/Zombie1", typeof(AudioClip));
			break;
		}
		audio.PlayOneShot (audio.clip);
	}	
}
