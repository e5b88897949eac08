/*
 * Drives the looping idle and run animations of a networked player and handles its death
 * animation. Awake checks network ownership and enables one of two setups. The owner gets the
 * first-person avatar and camera, and the character motor tells it whether it is moving. A remote
 * copy gets the third-person avatar and works out movement from how far it moved since the last
 * frame. Each frame, Update sends the object to one of two switch tables keyed by animType. Die
 * plays a death clip and pauses the remote loop for 3.5 seconds.
 */
using UnityEngine;

public class AnimationController : MonoBehaviour
{
	[HideInInspector]
	public int networkPlayerID;

	private float distance;

	private float maxDistance = 2f;

	private GunDefinition gunSelected;

	private WeaponAudio weaponAudio;

	private CameraAudio cameraAudio;

	/// <summary>
	/// First-person clip names used by ReturnToRun; for example, animType 1 standing still plays
	/// index 7, "StaticGun".
	/// </summary>
	private string[] animName = new string[8] { "Walk", "WalkGun", "Reload", "HitKnife", "Static", "Shoot", "ShootGun", "StaticGun" };

	/// <summary>
	/// Third-person clip names used by ReturnToRunOthers and Die; some names appear at several
	/// indices so different animType values can share a clip, as with indices 0, 4 and 8.
	/// </summary>
	private string[] animNameOther = new string[16]
	{
		"Run Onehanded", "Run Twohanded", "Death Onehanded", "Death Twohanded", "Run Onehanded", "Death Twohanded", "Run Twohanded", "Death Twohanded", "Run Onehanded", "Death Onehanded",
		"Idle Avatar", "Idle Onehanded", "Idle Twohanded", "Idle Twohanded", "Idle Twohanded", "Idle Onehanded"
	};

	public GameObject weaponPos;

	public GameObject weaponPosFPS;

	/// <summary>
	/// Selects the case in each switch; it starts at 1, the one-handed set.
	/// </summary>
	private int animType = 1;

	public GameObject avatar;

	public GameObject avatarFPS;

	public Camera cameraFPS;

	private Animation anim;

	private Animation animWeapon;

	private GameManager gManager;

	private string weaponName;

	private bool isMine;

	private GameObject rocketBMFGPrefab;

	public GameObject rocketBMFG;

	private GameObject rocketPrefab;

	public GameObject[] rocket;

	private Transform roketTransform;

	private Vector3 oldPos = Vector3.zero;

	private Vector3 lastPos = Vector3.zero;

	/// <summary>
	/// Set by Die so the remote loop does not replace the death clip until the Invoke clears it.
	/// </summary>
	private bool iAmOtherAndDead;

	private GameObject bulletSpawn;

	private HealthAndDamage hDamage;

	private CharacterMotorCS charMotor;

	private void Awake()
	{
		// int.Parse throws if the player string is not an integer.
		networkPlayerID = int.Parse(Network.player.ToString());
		gManager = GameObject.FindGameObjectWithTag("manager").GetComponent<GameManager>();
		hDamage = base.transform.GetComponent<HealthAndDamage>();
		weaponAudio = base.transform.GetComponent<WeaponAudio>();
		// An object with no networkView counts as the owner and takes the first-person branch.
		if (base.networkView != null && !base.networkView.isMine)
		{
			isMine = false;
			anim = avatar.animation;
			avatarFPS.SetActive(false);
			avatar.SetActive(true);
			cameraFPS.gameObject.SetActive(false);
			// Only remote copies fetch the motor here; the owner fetches it lazily in ReturnToRun.
			charMotor = GetComponent<CharacterMotorCS>();
		}
		else
		{
			isMine = true;
			anim = avatarFPS.animation;
			avatar.SetActive(false);
			avatarFPS.SetActive(true);
			cameraFPS.gameObject.SetActive(true);
		}
		// If no child is named "Main Camera", FindChild returns null and the GetComponent call
		// throws.
		cameraAudio = base.transform.FindChild("Main Camera").GetComponent<CameraAudio>();
	}

	private void Start()
	{
	}

	private void Update()
	{
		// The owner animates only while shooting is allowed; a remote copy pauses while its death
		// clip plays.
		if (isMine)
		{
			if (Constants.CAN_SHOOT)
			{
				ReturnToRun();
			}
		}
		else if (!iAmOtherAndDead)
		{
			ReturnToRunOthers();
		}
	}

	private void ReturnToRun()
	{
		if (!Constants.CAN_SHOOT)
		{
			return;
		}
		// Fetched on first use because Awake does not set the motor on the owner's branch.
		if (charMotor == null)
		{
			charMotor = GetComponent<CharacterMotorCS>();
		}
		bool isMoving = charMotor.GetisMovingForAnimationController();
		switch (animType)
		{
		case 1:
			if (isMoving)
			{
				anim.CrossFade(animName[1]);
			}
			else
			{
				anim.CrossFade(animName[7]);
			}
			break;
		case 2:
			if (isMoving)
			{
				anim.CrossFade(animName[0]);
			}
			else
			{
				anim.CrossFade(animName[4]);
			}
			break;
		case 3:
		case 8:
			if (isMoving)
			{
				anim.CrossFade(animName[0]);
			}
			else
			{
				anim.CrossFade(animName[4]);
			}
			break;
		case 4:
			if (isMoving)
			{
				anim.CrossFade(animName[0]);
			}
			else
			{
				anim.CrossFade(animName[4]);
			}
			break;
		case 5:
			if (isMoving)
			{
				anim.CrossFade(animName[0]);
			}
			else
			{
				anim.Play(animName[4]);
			}
			break;
		case 6:
			if (isMoving)
			{
				anim.CrossFade(animName[0]);
			}
			else
			{
				anim.CrossFade(animName[7]);
			}
			break;
		case 7:
			if (isMoving)
			{
				anim.CrossFade(animName[0]);
			}
			else
			{
				anim.CrossFade(animName[0]);
			}
			break;
		// While "HitKnife" is playing, this case leaves it alone so the strike is not cut off by
		// the walk or idle clip.
		case 10:
			if (isMoving)
			{
				if (!anim.IsPlaying(animName[3]))
				{
					anim.CrossFade(animName[1]);
				}
			}
			else if (!anim.IsPlaying(animName[3]))
			{
				anim.CrossFade(animName[7]);
			}
			break;
		}
		cameraAudio.WalkOrStop(isMoving);
	}

	private void ReturnToRunOthers()
	{
		bool isMoving = false;
		// Moving means a move of more than 0.1 units since last frame; a 0.05 step counts as idle,
		// so the cutoff depends on frame rate.
		if (Vector3.Distance(oldPos, base.transform.position) > 0.1f)
		{
			isMoving = true;
		}
		// Saved every frame; on the first frame the comparison is against the origin, so a player
		// spawned away from it counts as moving once.
		oldPos = base.transform.position;
		switch (animType)
		{
		case 1:
			if (isMoving)
			{
				anim.CrossFade(animNameOther[0]);
			}
			else
			{
				anim.CrossFade(animNameOther[11]);
			}
			break;
		case 2:
			if (isMoving)
			{
				anim.CrossFade(animNameOther[1]);
			}
			else
			{
				anim.CrossFade(animNameOther[12]);
			}
			break;
		case 3:
			if (isMoving)
			{
				anim.CrossFade(animNameOther[1]);
			}
			else
			{
				anim.CrossFade(animNameOther[12]);
			}
			break;
		case 4:
			if (isMoving)
			{
				anim.CrossFade(animNameOther[1]);
			}
			else
			{
				anim.CrossFade(animNameOther[12]);
			}
			break;
		case 5:
			if (isMoving)
			{
				anim.CrossFade(animNameOther[4]);
			}
			else
			{
				anim.CrossFade(animNameOther[13]);
			}
			break;
		case 6:
			if (isMoving)
			{
				anim.CrossFade(animNameOther[0]);
			}
			else
			{
				anim.CrossFade(animNameOther[15]);
			}
			break;
		case 7:
			if (isMoving)
			{
				anim.CrossFade(animNameOther[6]);
			}
			else
			{
				anim.CrossFade(animNameOther[14]);
			}
			break;
		case 8:
			if (isMoving)
			{
				anim.CrossFade(animNameOther[1]);
			}
			else
			{
				anim.CrossFade(animNameOther[13]);
			}
			break;
		case 9:
			if (isMoving)
			{
				anim.CrossFade(animNameOther[1]);
			}
			else
			{
				anim.CrossFade(animNameOther[13]);
			}
			break;
		}
		cameraAudio.WalkOrStop(isMoving);
	}

	public void Die()
	{
		// Set before the cross-fade so the next Update skips ReturnToRunOthers and the death clip
		// keeps playing.
		iAmOtherAndDead = true;
		switch (animType)
		{
		case 1:
			anim.CrossFade(animNameOther[2]);
			break;
		case 2:
		case 3:
		case 4:
		case 8:
			anim.CrossFade(animNameOther[3]);
			break;
		case 5:
			anim.CrossFade(animNameOther[5]);
			break;
		case 6:
			anim.CrossFade(animNameOther[9]);
			break;
		case 7:
			anim.CrossFade(animNameOther[7]);
			break;
		}
		// After 3.5 seconds the flag clears and the idle or run loop takes over again.
		Invoke("IAmOtherAndNotDead", 3.5f);
	}

	private void IAmOtherAndNotDead()
	{
		iAmOtherAndDead = false;
	}
}
