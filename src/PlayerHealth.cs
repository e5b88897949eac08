/*
 * Tracks the player's health, mirrors it onto a progress bar, and applies damage from hits, lava
 * and being squeezed between two walls. Both damage methods subtract, pulse the full-HP button
 * below 50 or reset it otherwise, show a hit effect, and tell the GameManager when health reaches
 * zero. Start must have run before any damage, since it finds the GameManager that both damage
 * methods read.
 */
using UnityEngine;
using System.Collections;

public class PlayerHealth : MonoBehaviour {
	
	[HideInInspector]
	public GameManager gManager;
	public dfProgressBar progressBar;
	
	private int avatarSkin;
	private SkinnedMeshRenderer avatarLook;
	public Transform enemy;
	
	private bool startedLavaCorutine;
	
	
	public bool left,right;
	
	public int health = 100;
	
	public dfProgressBar ProgressBar
	{
		get { return progressBar; }
		set { progressBar = value; }
	}
		
	/// <summary>
	/// Writes go through this setter so the bar follows; assigning the field directly leaves the
	/// bar stale.
	/// </summary>
	public int Health
	{
		get { return health; }
		set { health = value;
			
			if (progressBar != null)
			{
				ProgressBar.Value = health;
			}
		}
	}
	
	void Awake ()
	{
		avatarSkin = PlayerPrefs.GetInt("AvatarSkin");
	}
	
	
	
	void Start () {
		gManager = FindObjectOfType(typeof(GameManager)) as GameManager;
		progressBar = GameObject.Find("Health").GetComponent<dfProgressBar>();
		Health = 100;
	}
	
	/// <summary>
	/// Touching a WallLeft and a WallRight trigger at once deals 100 every frame, which kills from
	/// full health in one step.
	/// </summary>
	void Update()
	{
		if (left && right) 
		{
			GetDamagedEnvirement (100);	
		}	
	}
	
	
	
	/// <summary>
	/// Expects tempStorage[0] as the damage and tempStorage[1] as the hit-effect index, both boxed
	/// ints; other types fail the cast.
	/// </summary>
	private void GetDamaged(object[] tempStorage) {
		// Once health is at or below zero, further hits are ignored and health stops changing.
		if(Health > 0 && !gManager.iAmDead)
		{
			Health = Health - (int)tempStorage[0];
			if(Health < 50)
			{
				gManager.btnFullHP.GetComponent<dfTweenFloat>().Play();
			}
			else
			{
				if(gManager.btnFullHP.GetComponent<dfTweenFloat>().IsPlaying)
				{
					gManager.btnFullHP.GetComponent<dfTweenFloat>().Stop();	
				}
				gManager.btnFullHP.Opacity = 1f;
			}
			gManager.ShowHitedEffect((int)tempStorage[1]);
			
			if (Health <= 0) {
				gManager.IamDead();
			}
		}
		
	}

	private void GetDamagedEnvirement(int damage) {
		if(Health > 0 && !gManager.iAmDead)
		{
			Health = Health - damage;
			if(Health < 50)
			{
				gManager.btnFullHP.GetComponent<dfTweenFloat>().Play();
			}
			else
			{
				if(gManager.btnFullHP.GetComponent<dfTweenFloat>().IsPlaying)
				{
					gManager.btnFullHP.GetComponent<dfTweenFloat>().Stop();	
				}
				gManager.btnFullHP.Opacity = 1f;
			}
			gManager.ShowHitedEffect(8);
			
			if (Health <= 0) {
				gManager.IamDead();
			}
		}
		
	}
	
	/// <summary>
	/// The flag keeps repeated calls from starting a second coroutine; StopDmgByLava clears it.
	/// </summary>
	public void DmGByLava()
	{
		if(!startedLavaCorutine )
		{
			Debug.Log("Startovao sam corutinu");
			StartCoroutine("LavaDmg");	
			startedLavaCorutine = true;
		}	
	}
	
	public void StopDmgByLava()
	{

		if(startedLavaCorutine )
		{
			Debug.Log("Zaustavio sam corutinu");
			StopCoroutine("LavaDmg");	
			startedLavaCorutine = false;
		}
	}
	
	/// <summary>
	/// Deals 5 at once and then 5 each second until stopped, so 100 health lasts 20 ticks, dying at
	/// about 19 seconds.
	/// </summary>
	IEnumerator LavaDmg()
	{
		
		GetDamagedEnvirement (5);
		while(true)
		{
			yield return new WaitForSeconds(1f);
			GetDamagedEnvirement (5);
		}

	}
	
	void  OnTriggerEnter (Collider other)
	{
			
			if (other.tag == "WallLeft")
			{
				left = true;
			}
			
			if (other.tag == "WallRight")
			{
				right = true;
			}
		
			if(other.name == "finish_collider")
			{
				gManager.StartGameFinishedScreen();
			}
	}
	
	void  OnTriggerExit (Collider other)
	{
		if (other.tag == "WallLeft")
			{
				left = false;
			}
			
			if (other.tag == "WallRight")
			{
				right = false;
			}
	}
}
