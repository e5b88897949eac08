/*
 * Spawns one pooled supplement at this object's position, bullet or coin by the bullet flag, and
 * sets cantSpawn until despawn or 180 seconds pass.
 */
using UnityEngine;
using System.Collections;

public class SuplementsGenerator : MonoBehaviour 
{
	private GameManager gManager;
	private GameObject gObject;
	public bool cantSpawn;
	public bool bullet = true; 
	
	void Start () 
	{
		gManager = FindObjectOfType(typeof(GameManager)) as GameManager;
	}
	
	public void SpawnSupplement()
	{
		if(bullet)
		{
			// Index 0 of the GameManager's list is used for bullets, index 1 otherwise.
			gObject  = PoolManager.Pools["Suplements"].Spawn(gManager.suplements[0],gameObject.transform.position,Quaternion.identity);					
		}
		else
		{
			gObject  = PoolManager.Pools["Suplements"].Spawn(gManager.suplements[1],gameObject.transform.position,Quaternion.identity);	
		}
		
		cantSpawn = true;
		StartCoroutine("CantRespawnFlag");
	}	
	
	public void DespawnSuplement()
	{
		if(bullet)
		{
			// Despawns every active object with the matching tag in the scene, not only the one
			// this generator spawned.
			GameObject[] bulletSuplements = GameObject.FindGameObjectsWithTag("BulletSuplements");
			foreach (GameObject item in bulletSuplements) 
			{		
				if(item.activeSelf)
				{
					PoolManager.Pools["Suplements"].Despawn(item);		
				}
			}
		}
		else
		{
			GameObject[] coinSuplements = GameObject.FindGameObjectsWithTag("CoinSuplements");
			foreach (GameObject item in coinSuplements) 
			{				
				if(item.activeSelf)
				{
					PoolManager.Pools["Suplements"].Despawn(item);		
				}
			}
		}
		cantSpawn = false;
	}
		
	IEnumerator CantRespawnFlag()
	{
		yield return new WaitForSeconds(180f);
		cantSpawn = false;
	}
}
