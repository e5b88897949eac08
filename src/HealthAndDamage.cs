/*
 * Tracks one networked player's health, kills, name and avatar skin, and keeps each peer's copy in
 * step through RPCs on the object's NetworkView. On the owning peer, Awake reads the name and skin
 * from PlayerPrefs, binds the GameManager and broadcasts the name. Every peer creates a hidden RIP
 * marker. Damage is applied in JustHited on the attacker's machine, which pushes the new health to
 * other peers and announces a kill at zero. TellEveryoneWhoDestroyedWho then updates the shared
 * kill and death counts.
 */
using UnityEngine;

public class HealthAndDamage : MonoBehaviour {
	[HideInInspector]
	public GameManager gManager;

	private dfProgressBar progressBar;
	public dfProgressBar ProgressBar {
		get {
			return progressBar;
		}

		set {
			progressBar = value;
		}
	}
	
	public GameManager GameManager {
		get {
			return gManager;
		}

		set {
			gManager = value;
		}
	}

	private PlayerDatabase dataScript;
	public int myHealth = 100;
	private AnimationController animController;
	[HideInInspector]
	public int myAllKills;
	public int myTeam;
	private GameObject RIP;
	public string playerName;
	private float healthRegenRate = 1.3f;
	private int previousHealth = 100;
	private int maxHealth = 100;
	public int MaxHealth {
		get {
			return maxHealth;
		}
	}


	private int avatarSkin;
	private SkinnedMeshRenderer avatarLook;
	private bool isMine;
	public string myAttacker;

	/// <summary>
	/// Marks this player as dead on a peer; JustHited skips damage while it is set, and
	/// SetMaxHealth clears it.
	/// </summary>
	private bool destroyed;


	public int PreviousHealth {
		get {
			return previousHealth;
		}
		set {
			previousHealth = value;
		}
	}
	public int Health {
		get {
			return myHealth;
		}

		set {
			// Clamps to 0..maxHealth, so 130 stores 100 and -20 stores 0. The owner shows the
			// value through the GameManager, and other peers show it on the progress bar if one is
			// assigned.
			myHealth = Mathf.Max(0, Mathf.Min(maxHealth, value));

			if (isMine) {
				gManager.Health = myHealth;
			}
			else {
				if (ProgressBar != null) {
					ProgressBar.Value = myHealth;
				}
			}

		}

	}
	/// <summary>
	/// Resets to full health and clears the dead flag locally. It then sends maxHealth to the other
	/// peers, whose handler sets both their health and previousHealth.
	/// </summary>
	public void SetMaxHealth(){
		Health = maxHealth;
		previousHealth = Health;
		gManager.SetMaxHealth ();
		destroyed = false;
		networkView.RPC ("UpdateMyHealthRecordEverywhere", RPCMode.Others, maxHealth);
	}
	
	void Awake () {
		dataScript = GameObject.FindGameObjectWithTag("ServerCore").GetComponent<PlayerDatabase>();
		if(networkView.isMine){
			isMine = true;
			playerName = PlayerPrefs.GetString ("playerName");
			avatarSkin = PlayerPrefs.GetInt ("AvatarSkin");
			// If any GameObject already carries the saved name, the name becomes a random number
			// in parentheses, such as "(417)", and is saved back to PlayerPrefs.
			foreach (GameObject player in FindObjectsOfType(typeof(GameObject))){
				if(playerName == player.name){
					float a = Random.Range (0, 1000);
					playerName = "(" + a.ToString () + ")";
					PlayerPrefs.SetString ("playerName", playerName);
				}
			}
			UpdateLocalGameManager ();
			// The call is buffered, so peers that join later still receive this name and skin. The
			// handler also renames the GameObject, and JustHited compares against that name.
			networkView.RPC ("UpdateMyNameEverywhere", RPCMode.AllBuffered, playerName, avatarSkin);
			RIP = (GameObject)Resources.Load ("prefabs/RIP", typeof(GameObject));
			RIP = (GameObject)Instantiate(RIP, transform.position, transform.rotation);
			RIP.SetActive (false);
		}
		else{
			RIP = (GameObject)Resources.Load ("prefabs/RIP", typeof(GameObject));
			RIP = (GameObject)Instantiate(RIP, transform.position, transform.rotation);
			RIP.SetActive (false);
		}

	}
	void Start(){
		if (ProgressBar != null) {
			ProgressBar.Value = maxHealth;
		}
		animController = GetComponent<AnimationController> ();
		myAllKills = PlayerPrefs.GetInt ("allPlayerKills");
	}

	/// <summary>
	/// Shows the hit material (skin ID -1) for 0.2 seconds, after which EndHit restores the
	/// player's own skin.
	/// </summary>
	void StartHit(){
		SetSkinOfSpecificAvatar (-1);
		Invoke ("EndHit", 0.2f);
	}
	void EndHit(){
		SetSkinOfSpecificAvatar (avatarSkin);
	}

	/// <summary>
	/// Damage applies only on the peer whose Network.player matches the PlayerList entry named by
	/// myAttacker. myHealth is changed directly, bypassing the Health setter's clamp and display.
	/// The result is sent to the other peers, and at zero or below a kill is announced to all.
	/// </summary>
	public void JustHited(int hitDamage, int effectOnScreen){
		if (myHealth > 0) {
			StartHit();
			for (int i = 0; i < dataScript.PlayerList.Count; i++) {
				if (myAttacker == dataScript.PlayerList [i].playerName) {
					if (int.Parse (Network.player.ToString ()) == dataScript.PlayerList [i].networkPlayer) {
						if(!destroyed){
							myHealth -= hitDamage;
							networkView.RPC ("UpdateMyCurrentAttackerEverywhere", RPCMode.Others, myAttacker, myHealth, effectOnScreen);
							if (myHealth <= 0) {
								networkView.RPC ("TellEveryoneWhoDestroyedWho", RPCMode.All, myAttacker, playerName);
								// If the attacker is another player, this peer only shows the RIP
								// marker. On a self-hit, it marks the player dead through its
								// GameManager instead.
								if (!(myAttacker == transform.name)) {
									Die ();
								} else {
									destroyed = true;
									gManager.IamDead ();
									gManager.ShowHitedEffect(effectOnScreen);

								}
									
							}
						}
					}
				}
			}
		}
	}
	/// <summary>
	/// The active check stops repeated calls from moving the marker or replaying the death
	/// animation.
	/// </summary>
	private void Die(){
			if (!RIP.activeInHierarchy) {
				RIP.transform.position = transform.position;
				RIP.transform.rotation = transform.rotation;
				RIP.SetActive (true);
				animController.Die ();
			}
	}
	/// <summary>
	/// Runs on the other peers after a hit. It stores the attacker name that
	/// TellEveryoneWhoDestroyedWho matches on and copies the health; only the owning peer reacts
	/// with death or a hit effect.
	/// </summary>
	[RPC]
	void UpdateMyCurrentAttackerEverywhere(string attacker, int curHealth, int effectOnScreen){
		myAttacker = attacker;
		Health = curHealth;
		if (Health <= 0 && networkView.isMine) {
			destroyed = true;
			gManager.IamDead();
			gManager.ShowHitedEffect(effectOnScreen);
		}
		// The hit effect is shown only when health differs from previousHealth, which SetMaxHealth
		// and UpdateMyHealthRecordEverywhere set.
		if (Health > 0 && networkView.isMine && Health != previousHealth) {
			gManager.ShowHitedEffect(effectOnScreen);
		}
		if (Health < maxHealth) {
			// The product is cast to int, so only whole points are added: at 0.02 s per frame, 1.3
			// × 0.02 = 0.026 becomes 0.
			Health += (int)(healthRegenRate * Time.deltaTime);
		}
		if (Health > maxHealth) {
			Health = maxHealth;
		}

	}

	[RPC]
	void UpdateMyCurrentHealthEverywhere(float health){
		Health = (int)health;
	}
	[RPC]
	void UpdateMyHealthRecordEverywhere(int health){
		previousHealth = health;
		Health = health;
	}
	public void SetTeam(int team){
		myTeam = team;
	}

	[RPC]
	void UpdateMyTeamEverywhere(int team){
		myTeam = team;
	}

	/// <summary>
	/// Runs on every peer. A kill is credited to the entry matching the myAttacker field, not the
	/// attacker argument, and a death to the entry named destroyedPlayer. When attacker and victim
	/// are the same, only the death is counted.
	/// </summary>
	[RPC]
	void TellEveryoneWhoDestroyedWho(string attacker, string destroyedPlayer){
		int myNetPlayer = int.Parse (Network.player.ToString ());
		for (int i = 0; i < dataScript.PlayerList.Count; i++) {
			if (attacker != destroyedPlayer) {			
				if (myAttacker == dataScript.PlayerList [i].playerName) {
					dataScript.PlayerList [i].playerKills++;
					if (dataScript.PlayerList [i].networkPlayer == myNetPlayer) {
						myAllKills++;
						PlayerPrefs.SetInt ("allPlayerKills", myAllKills);
					}
					// Each time a kill count reaches a multiple of Constants.REWARD_HOWMUCH_KILLS,
					// that player's own peer grants the reward and the other peers show a global
					// notice.
					if (dataScript.PlayerList [i].playerKills % Constants.REWARD_HOWMUCH_KILLS == 0) {

						if(gManager == null){
							gManager = GameObject.FindGameObjectWithTag ("manager").GetComponent<GameManager> ();
						}
						if (dataScript.PlayerList [i].networkPlayer == myNetPlayer) {
							gManager.Notification ("You are rewarded for kill's!");
							gManager.RewardKills ();
						} else {
							gManager.GlobalNotification (dataScript.PlayerList [i].playerName + " is rewarded for kill's!", true);
						}
					}
				} else if(destroyedPlayer == dataScript.PlayerList [i].playerName) {
					dataScript.PlayerList [i].playerDead++;
				}
			}
			else if(destroyedPlayer == dataScript.PlayerList [i].playerName) {
					dataScript.PlayerList [i].playerDead++;
				}
		}
	}
	void UpdateLocalGameManager(){
		gManager = GameObject.FindGameObjectWithTag ("manager").GetComponent<GameManager> ();
		SetSkinOfSpecificAvatar (avatarSkin);
	}
	[RPC]
	void UpdateMyNameEverywhere(string pName, int myAvatarSkin){
		gameObject.name = pName;
		playerName = pName;
		transform.GetComponent<RadarMarker> ().RefreshLabelName ();
		avatarSkin = myAvatarSkin;
		if (gManager == null) {
			gManager = GameObject.FindGameObjectWithTag ("manager").GetComponent<GameManager> ();
		}
		SetSkinOfSpecificAvatar (myAvatarSkin);
	}
	/// <summary>
	/// The renderer is found once, under the first child's "avatar" child, and then cached. The
	/// material is reloaded on every call.
	/// </summary>
	public void SetSkinOfSpecificAvatar(int IDOfSkin){
		if(avatarLook == null){
			avatarLook = transform.GetChild (0).FindChild ("avatar").GetComponent <SkinnedMeshRenderer>();
		}
		avatarLook.material = GetAvatarMaterial (IDOfSkin);
	}

	/// <summary>
	/// ID -1 is the hit-flash material, 0 to 10 map to skin0 through skin10, and any other ID falls
	/// back to skin0.
	/// </summary>
	private Material GetAvatarMaterial(int skinID){
		switch (skinID) {
			
		case -1:
			return (Material)Resources.Load ("AvatarSkins/skinHited", typeof(Material));
			
		case 0:
			return (Material)Resources.Load ("AvatarSkins/skin0", typeof(Material));
			
		case 1:
			return (Material)Resources.Load ("AvatarSkins/skin1", typeof(Material));
			
		case 2:
			return (Material)Resources.Load ("AvatarSkins/skin2", typeof(Material));
			
		case 3:
			return (Material)Resources.Load ("AvatarSkins/skin3", typeof(Material));
			
		case 4:
			return (Material)Resources.Load ("AvatarSkins/skin4", typeof(Material));
			
		case 5:
			return (Material)Resources.Load ("AvatarSkins/skin5", typeof(Material));
			
		case 6:
			return (Material)Resources.Load ("AvatarSkins/skin6", typeof(Material));
			
		case 7:
			return (Material)Resources.Load ("AvatarSkins/skin7", typeof(Material));
			
		case 8:
			return (Material)Resources.Load ("AvatarSkins/skin8", typeof(Material));
			
		case 9:
			return (Material)Resources.Load ("AvatarSkins/skin9", typeof(Material));
			
		case 10:
			return (Material)Resources.Load ("AvatarSkins/skin10", typeof(Material));
			
		default:
			return (Material)Resources.Load ("AvatarSkins/skin0", typeof(Material));
		}
	}

}
