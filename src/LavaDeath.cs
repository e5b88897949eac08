using UnityEngine;
using System.Collections;

/// <summary>
/// Lava (tagged "Lava", with an AudioSource): whoever stands in it takes damage until he leaves,
/// and the lava sound plays while the player is in it.
/// </summary>
public class LavaDeath : MonoBehaviour
{
	/// <summary>
	/// Whether the lava sound is playing; the game manager clears it when it stops every lava
	/// sound.
	/// </summary>
	public bool isPlaying;
	
	void OnTriggerEnter(Collider other)
	{
		if(other.tag == "Player")
		{
			PlayerHealth playerHealth = other.GetComponent<PlayerHealth>();
			if(playerHealth != null)
			{
				if(!isPlaying)
				{
					audio.Play();
					isPlaying = true;
				}
				// PlayerHealth keeps a second call from starting the damage twice.
				playerHealth.DmGByLava();
			}
		}
		else
		{
			// Monsters are found by their component, whatever their tag.
			EnemyHp enemyHp = other.GetComponent<EnemyHp>();
			if(enemyHp != null)
			{
				enemyHp.DmGByLava();
			}
		}
	}
	
	void OnTriggerExit(Collider other)
	{
		if(other.tag == "Player")
		{
			PlayerHealth playerHealth = other.GetComponent<PlayerHealth>();
			if(playerHealth != null)
			{
				if(isPlaying)
				{
					audio.Stop();
					isPlaying = false;
				}
				playerHealth.StopDmgByLava();
			}
		}
		else
		{
			EnemyHp enemyHp = other.GetComponent<EnemyHp>();
			if(enemyHp != null)
			{
				enemyHp.StopDmgByLava();
			}
		}
	}
}
