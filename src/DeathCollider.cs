using UnityEngine;

public class DeathCollider : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}

	private void OnTriggerEnter(Collider other)
	{
		// Only the local shooter's own collider reacts here.
		if (other.tag == "Player" && other.gameObject == Helpers.GetShooter())
		{
			// The single-player runner has no network health: a fall takes him back to a spawn point.
			if (other.GetComponent<HealthAndDamage>() == null)
			{
				(FindObjectOfType(typeof(GameManager)) as GameManager).ResetTimerFromDeathCollider();
				return;
			}
			// The player is recorded as his own attacker before the 100-point hit.
			other.GetComponent<HealthAndDamage>().myAttacker = other.gameObject.name;
			other.GetComponent<HealthAndDamage>().JustHited(100, 6);
		}
	}
}
