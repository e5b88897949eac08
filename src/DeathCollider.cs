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
		if (other.tag == "Player" && other.gameObject == Helpers.GetShooter())
		{
			other.GetComponent<HealthAndDamage>().myAttacker = other.gameObject.name;
			other.GetComponent<HealthAndDamage>().JustHited(100, 6);
		}
	}
}
