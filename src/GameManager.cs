/*
 * Runs one level of a first-person game from a single component. Awake restores any saved
 * checkpoint and spawns the local player. Start puts the scene into night, starts the thunder and
 * day/night coroutines and the level clock, and begins a once-a-second pass that disables distant
 * rooms. The same component also drives the networked team and deathmatch flow, where joining,
 * team choice, timed match end and restart pass between peers through PlayerDatabase and RPCs.
 * Shooting turns the held weapon's stats and an accuracy spread into a raycast from the screen
 * centre. Static Constants fields (CAN_SHOOT, TEAM_PLAYER, DEATHMACH) carry shared state, and
 * PlayerPrefs keeps the checkpoint, best time and kill counts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Xml;
using MiniJSON;

public class GameManager : MonoBehaviour
{
	/// <summary>
	/// Raised by ShowHitedEffect with the screen-side index that GetHited computes, a value from 0
	/// to 7.
	/// </summary>
	public delegate void HitEventHandler(int side);
	public event HitEventHandler HitEvent;
	
	/// <summary>
	/// Raised from the Sunrise setter with the new value as soon as a transition starts, not when
	/// its brightness ramp ends.
	/// </summary>
	public delegate void DayNightDelegate(bool dayLight);
	public event DayNightDelegate onDayNight;
	
	#region Queries
	/// <summary>
	/// Cached copy only; the EnableAds getter overwrites it from PlayerPrefs on every read.
	/// </summary>
	private bool enableAds = true;
	private string playerName = string.Empty;
	private bool guiHudActivated = true;
	
	private int maxHealth = 100;
	private int myHealth = 100;
	
	public int MaxHealth
	{
		get{return this.maxHealth;}
	}
	
	public int Health
	{
		get{return this.myHealth;}
		// The setter keeps the smaller of the current and the new value and floors it at 0, so
		// assignments can only lower health and SetMaxHealth is the one way back up. Example: at
		// 40, assigning 70 leaves 40, and assigning -5 gives 0.
		set{this.myHealth = Mathf.Max(0, Mathf.Min(this.myHealth, value));}
	}
	
	public void SetMaxHealth()
	{
		myHealth = maxHealth;
	}
	
	private string colorChatName = "#FFF";
	private dfLabel playerLabel;
	/// <summary>
	/// The player object is stored as the radar's target, so radarMain must be assigned before this
	/// property is read or written.
	/// </summary>
	public GameObject Player
	{
		get{return this.radarMain.target;}
		set{this.radarMain.target = value;}
	}
	
	private GameObject shooter;
	public GameObject ShooterRef
	{
		get{return this.shooter;}
	}
	
	private CharacterMotorCS playerMotor;
	/// <summary>
	/// Reads and writes the motor's jump input. Until SetupMultiplayerGame or SetupDMGame has found
	/// the motor, reads return false and writes are dropped.
	/// </summary>
	public bool Jump
	{
		get{return (this.playerMotor != null)?playerMotor.inputJump:false;}
		set
		{
			if(playerMotor)
			{
				playerMotor.inputJump = value;
			}
		}
	}
	
	/// <summary>
	/// Filled by Load from the SavedPosition preference. It stays null when nothing is stored or
	/// when the stored string has fewer than seven fields.
	/// </summary>
	private SaveLoadM saveManager;
	
	[HideInInspector] public CameraAudio cAudio;
	private SpinAround sAround;
	
	//Game Manager
	private bool isGameFinished = false;
	public bool iAmDead = false;
	
	private Camera mainCamera;
	public Camera MainCamera
	{
		get {return mainCamera;}
		set {mainCamera = value;}
	}
	
	private CameraAudio audioCamera;
	public CameraAudio CameraAudio
	{
		get {return audioCamera;}
		set {audioCamera = value;}
	}
	
	//GUI
	public GameObject hud, pnlOptions;
	public GameObject Hud
	{
		get {return hud;}
		set {hud = value;}
	}
	public dfPanel pnlMenuOptions;
	public dfSlider backgroundSlider;
	public dfTweenPlayableBase flash;
	public dfTweenPlayableBase iDied;
	public dfTweenPlayableBase iReincarnate;
	public dfPanel pnlLoading;
	
	[HideInInspector] public bool paused;
	[HideInInspector] public bool inShop = false;
	[HideInInspector] public bool joined;
	
	private bool canRelease;
	
	public dfPanel pnlJoystick;
	public dfButton btnShoot, btnJump, btnMenu, btnShop;
	public dfLabel lblControls;
	public dfPanel pnlConfirmExit,pnlOptionsMenuOptions;
	
	//Multiplayer panels
	public GameObject pnlTeam;
	public dfScrollPanel spnlNeutralTeam, spnlRedTeam, spnlBlueTeam;
	public dfScrollPanel spnlDeathMatch, spnlScoreRed, spnlScoreBlue;
	public dfScrollbar barRed, barBlue, barDM;
	public GameObject lblPName;
	
	public dfLabel lblWarningText, lblWarningTitle;
	public dfPanel pnlWarning;
	public dfSlicedSprite giftSprite;
	public dfTweenPlayableBase tweenWarning;
	
	public dfPanel pnlGlobalNotification;
	public dfLabel lblGNotificationText;
	
	public dfPanel pnlBigNotification;
	public dfLabel lblBigNotificationText;
	
	//Deathmatch
	public GameObject pnlDeathMatch, lblPNameDM;
	public dfPanel playerInTeam;
	
	public dfButton bntJoinDMGame, bntRestartDMGame, btnResumeGame;
	public dfTextureSprite txtSpriteBackground;
	public dfLabel lblScoreTitle;
	public dfButton btnBack;
	
	//Shop
	public dfPanel pnlHud, pnlShop, pnlCoins;
	public dfButton btnFullAmmo, btnFullHP, btnCoins, btnBackHudFromCoins, btnBackShopFromCoins;
	private GameObject[] weapons;
	
	//Graphites
	public Material[] graphites;
	private GameObject[] planes;
	
	private GameObject finishPlane, lookatCube, refCubeLeft, refCubeRight;
	
	public dfButton btnSniper, btnReload;
	public dfSprite cross, sniper;
	/// <summary>
	/// Toggled by SniperClick; it is true while the scope sprite replaces the crosshair.
	/// </summary>
	private bool sniperClicked;
	public dfLabel lblItemName;
	
	private dfGUIManager gui;
	public dfGUIManager GUI
	{
		get {return gui;}
		set {gui = value;}
	}
	public GameObject progressBar;
	public dfProgressBar playerProgressBar;
	public GameObject[] monsters, suplements;
	
	private bool Connected;

	public Transform blueSpawns;
	
	public dfTouchJoystick joystick;
	
	//radar
	public RadarMain radarMain;
	public GameObject[] bars;
	public dfRichTextLabel textLabel;

	/// <summary>
	/// Reading returns the whole chat log. Assigning appends the value plus a line break instead of
	/// replacing the text, then scrolls to the newest line.
	/// </summary>
	public string MessageBox
	{
		get{return this.textLabel.Text;}
		set
		{
			this.textLabel.Text += value + "<br>";
			textLabel.ScrollToBottom();
		}
	}
	
	public CameraOptions camOptions;
	
	public dfPanel pnlHitted;
	
	public dfPanel pnlGameOver;
	public dfLabel lblNewBestTime;
	public dfLabel lblEndTime;
	public dfPanel pnlgameFinishedP2;
	
	private AnimationController animController;
	
	#endregion
	
	#region Logins
	
	private bool loggedIn = false;
	
	public bool LoggedIn
	{
		// The getter re-reads the LoggedIn preference on every call: 1 means logged in, and any
		// other value or a missing key means not. A value assigned through the setter therefore
		// lasts only until the next read.
		get
		{
			if (PlayerPrefs.GetInt("LoggedIn") == 1)
			{
				loggedIn = true;
			}
			else
			{
				loggedIn = false;
			}
			return loggedIn;
		}
		set{loggedIn = value;}
	}
	#endregion
	
	#region EnemyKills
	private int monstersKilled = 0;
	public bool EnableAds
	{
		// Same pattern as LoggedIn: the EnableAds preference must be exactly 1, and the assigned
		// field value is replaced on each read.
		get
		{
			if (PlayerPrefs.GetInt("EnableAds") == 1)
			{
				enableAds = true;
			}
			else
			{
				enableAds = false;
			}
			return enableAds;
		}
		set{this.enableAds = value;}
	}
	
	public int MonsterKills
	{
		// Kill totals are stored per player under allMonsterKills followed by the name, so a
		// different playerName reads another counter. A missing key reads as 0.
		get
		{
			monstersKilled = PlayerPrefs.GetInt("allMonsterKills"+playerName,0);
			return monstersKilled;	
		}
		set
		{
			monstersKilled = value;
			PlayerPrefs.SetInt("allMonsterKills"+playerName,value);    
		}
	}
	#endregion
	
	#region AwakeAndStart
	void Awake()
	{
		CheckIfItIsPC();
		
		// The name is read before the kill-count key below is built from it.
		playerName = PlayerPrefs.GetString("playerName");
		SetupMultiplayerGame();
		cAudio = FindObjectOfType(typeof(CameraAudio)) as CameraAudio;
		
		gui = GameObject.FindGameObjectWithTag("Gui").GetComponent<dfGUIManager>();
		sAround = FindObjectOfType(typeof(SpinAround)) as SpinAround;
		
		// Writing the stored value back through MonsterKills refreshes the cached field and stores
		// the same number again.
		if(PlayerPrefs.HasKey("allMonsterKills"+playerName))
			MonsterKills = PlayerPrefs.GetInt("allMonsterKills"+playerName);
	}
	
	void Start()
	{
		// Night is applied before DayLight starts, so the cycle begins from a known state.
		PostaviNoc();
		// Shop models are collected once and hidden here; the shop navigation methods toggle this
		// same array.
		weapons = GameObject.FindGameObjectsWithTag("ShopModels");
		foreach(GameObject go in weapons)
			go.SetActive(false);
		StartCoroutine("ThunderStorm");
		StartCoroutine("DayLight");
		
		timerRunning = true;
		FindAllRooms();
		// FindAllRooms has filled allRooms before the first culling pass one second later. The
		// pass repeats every second until GameOverScreen cancels it.
		InvokeRepeating("TurnOffRoomsFarAway", 1, 1);
		// These scene objects are used only by the end-of-level camera pan in GameOverScreen and
		// LookAtAllBoxes.
		finishPlane = GameObject.Find("finishHere");
		lookatCube = GameObject.Find ("lookatCube");
		refCubeLeft = GameObject.Find ("refCubeLeft");
		refCubeRight = GameObject.Find ("refCubeRight");
	}
	
	/// <summary>
	/// Plays the default clip on two elevators found by object name. If either object is absent,
	/// GameObject.Find returns null and the GetComponent call throws.
	/// </summary>
	private void PlayElevators()
	{
		Animation elevator1 = GameObject.Find("lift pecina parent").GetComponent<Animation>();
		Animation elevator2 = GameObject.Find("lift 3 parent").GetComponent<Animation>();
		elevator1.Play();
		elevator2.Play();
	}
	
	private void OpenDoor()
	{
		Animation door = GameObject.Find("kavez vrata 1").GetComponent<Animation>();
		door.Play();
	}
	
	#region DAY/Night
	/// <summary>
	/// day records whether the last finished transition ended in daylight, sunrise is the direction
	/// of the current transition, and days counts finished sunrises.
	/// </summary>
	private bool day = true;
	private bool sunrise = true;
	private int days = 1;
	
	public dfLabel lblDays;
	public Material[] decal8Materials;
	public GameObject mesec;
	public GameObject noc;
	public GameObject dan;
	
	public bool Sunrise
	{
		get {return sunrise;}
		set
		{
			// Each assignment starts a fresh transition coroutine and notifies onDayNight at once.
			sunrise = value;
			StartCoroutine(StartDayNight(value));
			if(onDayNight != null)
				onDayNight(value);
		}
	}
	
	public bool Day
	{
		get {return day;}
		set
		{
			// Only a change to daytime counts a day, and the count also refreshes lblDays through
			// DaysCount. PostaviNoc's false leaves the starting count of 1 untouched.
			day = value;
			if(day)
				DaysCount++;
		}
	}
	
	public int DaysCount
	{
		get {return days;}
		set
		{
			days = value;
			lblDays.Text = "Day: " + days.ToString();
		}
	}
	
	/// <summary>
	/// Flips Sunrise every 120 seconds for as long as the component lives. Each transition lasts
	/// well under a minute, so it ends before the next flip.
	/// </summary>
	IEnumerator DayLight()
	{
		while(true)
		{
			yield return new WaitForSeconds(120);
			if(Sunrise)
				Sunrise = false;
			else
				Sunrise = true;
		}
	}
	
	/// <summary>
	/// Steps the _Brightness of each material in decal8Materials by 0.1. A sunrise climbs from 0.6,
	/// one step every 5 seconds; a sunset falls from 1, one step every 10 seconds, so nightfall is
	/// slower than daybreak. The day and night objects, the mesec material and the SpinAround
	/// direction switch only after the last step.
	/// </summary>
	IEnumerator StartDayNight(bool sunrise)
	{
		if(sunrise)
		{
			float brightness = 0.6f;
			while(brightness < 1)
			{
				brightness+= 0.1f;
				for(int i = 0; i < decal8Materials.Length; ++i)
					decal8Materials[i].SetFloat("_Brightness",brightness);
				yield return new WaitForSeconds(5);
			}
			// Setting Day here, after the ramp, is what advances the day counter.
			Day = true;
			Debug.Log("Dan je");
			noc.SetActive(false);
			dan.SetActive(true);
			mesec.renderer.material = (Material)Resources.Load("Mesec/sunce", typeof(Material));
			sAround.rotateForward = true;
		}
		else
		{
			float brightness = 1;
			while(brightness > 0.6f)
			{
				brightness-= 0.1f;
				for(int i = 0; i < decal8Materials.Length; ++i)
					decal8Materials[i].SetFloat("_Brightness",brightness);
				yield return new WaitForSeconds(10);
			}
			Day = false;
			Debug.Log("Noc je");
			dan.SetActive(false);
			noc.SetActive(true);
			mesec.renderer.material = (Material)Resources.Load("Mesec/mesec", typeof(Material));
			sAround.rotateForward = false;
		}
	}
	
	/// <summary>
	/// Sets the scene to night immediately, at brightness 0.6. Because Day is set to false here,
	/// the day counter is not incremented, and the first flip of DayLight is a sunrise.
	/// </summary>
	public void PostaviNoc()
	{
		sunrise = false;
		for(int i = 0; i < decal8Materials.Length; ++i)
			decal8Materials[i].SetFloat("_Brightness", 0.6f);
		Day = false;
		dan.SetActive(false);
		noc.SetActive(true);
		mesec.renderer.material = (Material)Resources.Load("Mesec/mesec", typeof(Material));
		sAround.rotateForward = false;
	}
	#endregion
	
	/// <summary>
	/// Every 10 seconds picks one of three thunder clips, and any value outside 0 to 2 falls back
	/// to the first. The wait and the pick happen regardless, but the sound plays only while Day is
	/// true.
	/// </summary>
	IEnumerator ThunderStorm()
	{
		while(true)
		{
			yield return new WaitForSeconds(10);
			
			int soundNumber = Helpers.RandomNumber(0,3);
			string thunderSound = string.Empty;
			switch(soundNumber)
			{
			case 0:
				thunderSound = "thunder1";
				break;
			case 1:
				thunderSound = "thunder2";
				break;
			case 2:
				thunderSound = "thunder3";
				break;
			default:
				thunderSound = "thunder1";
				break;
			}
			if(Day){
				cAudio.PlayThunderEffect(thunderSound);
			}
		}
	}

	/// <summary>
	/// After 20 seconds plays the Take 001 clip and a door sound on each object tagged Vrata. Four
	/// seconds later it restarts the level clock.
	/// </summary>
	IEnumerator OpenDoors()
	{
		yield return new WaitForSeconds(20);
		GameObject[] vrata = GameObject.FindGameObjectsWithTag("Vrata");
		foreach(GameObject vr in vrata)
		{
			vr.animation.Play("Take 001");
			cAudio.DoorOpen("door_opening");
		}
		yield return new WaitForSeconds(4);
		timerRunning = true;
	}
	
	/// <summary>
	/// Blends from red at 0 to green at 100 using the bar's Value divided by 100, so a bar at 50 is
	/// about half of each. Color32.Lerp clamps t, so values above 100 stay green and values below 0
	/// stay red.
	/// </summary>
	public void ChangeHealthBarColor()
	{
		playerProgressBar.ProgressColor = Color32.Lerp(new Color32(255,0,0,255), new Color32(0,255,0,255), playerProgressBar.Value/100);
	}
	#endregion
	
	#region FixedUpdateTimer
	/// <summary>
	/// secGui, minGui and hourGui and their two-digit strings drive the HUD clock through
	/// TimeSpent. sec and min form the second counter read by the best-time checks. While timeReset
	/// is true, both setters zero their counters on every tick.
	/// </summary>
	private float secGui;
	private int minGui;
	private int hourGui;
	private float sec;
	private int min;
	private bool timeReset;
	private float offset;
	private bool timerRunning;
	private string seconds = "00";
	private string minutes = "00";
	private string hours = "00";
	
	public dfLabel lblTime;
	
	/// <summary>
	/// Values come from FixedUpdate adding fixedDeltaTime. When whole seconds reach 60, minGui
	/// advances and secGui restarts at 0; at 60 minutes the hour advances. Example: after 75
	/// seconds of ticks the label reads 00:01:15.
	/// </summary>
	public float TimeSpent
	{
		get {return secGui;}
		set
		{
			secGui = value;
			// While timeReset is set, the incoming value is discarded and the clock is forced back
			// to zero. The label therefore stays at 00:00:00 until Reincarnate clears the flag.
			if(timeReset)
			{
				secGui = 0f;
				seconds = "00";
				minGui = 0;
				minutes = "00";
				hourGui = 0;
				hours = "00";
			}
			int wholeSeconds = (int)secGui;
			if(wholeSeconds < 10)
				seconds = "0" + wholeSeconds;
			else
				seconds = wholeSeconds.ToString();
			if(wholeSeconds >= 60)
			{
				minGui++;
				if(minGui >= 60)
				{
					hourGui++;
					if(hourGui < 10)
						hours = "0" + hourGui;
					else
						hours = hourGui.ToString();
					minGui = 0;
				}
				if(minGui < 10)
					minutes = "0" + minGui;
				else
					minutes = minGui.ToString();
				secGui = 0f;
			}
			lblTime.Text = hours + ":" + minutes + ":" + seconds;
		}
	}
	
	/// <summary>
	/// A parallel counter of seconds and whole minutes with no text output. The best-time checks
	/// compare and store min.
	/// </summary>
	public float Timer
	{
		get {return sec;}
		set
		{
			sec = value;
			if(timeReset)
			{
				sec = 0f;
				min = 0;
			}
			int wholeSeconds = (int)sec;
			if(wholeSeconds >= 60)
			{
				min++;
				sec = 0f;
			}
		}
	}
	
	/// <summary>
	/// Raises timeReset instead of zeroing anything directly; the counters are cleared on the next
	/// TimeSpent and Timer assignments.
	/// </summary>
	private void ResetTimer()
	{
		timeReset = true;
		lblTime.Text = "00:00:00";
	}
	
	/// <summary>
	/// Runs on the physics step. The clock therefore stops while Time.timeScale is 0 (the pause
	/// menu) and once timerRunning is cleared at the end of a level.
	/// </summary>
	void FixedUpdate()
	{
		if(timerRunning)
		{
			TimeSpent += Time.fixedDeltaTime;
			Timer += Time.fixedDeltaTime;
		}
	}
	
	
	/// <summary>
	/// Death by falling. Unlike IamDead, the player is moved back to a spawn at once, a warning is
	/// shown, and both timers are zeroed directly. Reincarnate runs three seconds later and clears
	/// timeReset. The coins button's second dfTweenFloat is indexed directly, so the button needs
	/// at least two.
	/// </summary>
	public void ResetTimerFromDeathCollider()
	{
		iAmDead = true;
		iDied.Play();
		playerMotor.canControl = false;
		shooter.GetComponent<BoxCollider>().enabled = false;
		MovePlayerToStartingPos();
		Invoke("Reincarnate",3);
		animController.cameraFPS.enabled = false;
		if(btnFullHP.GetComponent<dfTweenFloat>().IsPlaying)
			btnFullHP.GetComponent<dfTweenFloat>().Stop();
		btnFullHP.Opacity=1;
		if(btnCoins.GetComponents<dfTweenFloat>()[1].IsPlaying)
			btnCoins.GetComponents<dfTweenFloat>()[1].Stop();
		btnCoins.Opacity=1;
		ResetTimer();
		Notification("You are returned for your safety! Watch your step!");
		TimeSpent = 0f;
		Timer = 0f;
	}
	#endregion
	
	#region Recovering health and regeneration
	void Update()
	{
	}
	#endregion
	
	public bool GuiHudActivated
	{
		get{ return this.guiHudActivated;}
	}
	
	#region Multiplayer Methods
	
	void OnFailedToConnect(NetworkConnectionError error)
	{
		Debug.Log("Could not connect to server: " + error);
	}
	
	/// <summary>
	/// Unity network message on a connecting client: marks the connection and announces this player
	/// to the server through PlayerDatabase.
	/// </summary>
	void OnConnectedToServer()
	{
		Connected = true;
		JustEnteredRoomOnJoin();
	}
	
	/// <summary>
	/// On the host, the server side is set up instead of announcing a join.
	/// </summary>
	void OnServerInitialized()
	{
		InitializeServer();
	}
	
	void OnDisconnectedFromServer()
	{
		Connected = false;
	}
	
	PlayerDatabase pDatabase;
	
	/// <summary>
	/// Reads the skin and name fresh from PlayerPrefs and sends them with the current TEAM_PLAYER.
	/// PlayerDatabase is found by the ServerCore tag only the first time it is needed.
	/// </summary>
	public void JustEnteredRoomOnJoin()
	{
		int skinID = PlayerPrefs.GetInt("AvatarSkin");
		if(pDatabase==null)
			pDatabase = GameObject.FindGameObjectWithTag("ServerCore").GetComponent<PlayerDatabase>();
		playerName = PlayerPrefs.GetString("playerName");
		pDatabase.TellServerIJoined(this, playerName, Constants.TEAM_PLAYER, skinID);
	}
	
	/// <summary>
	/// Acts only when the approval is for this machine's own player. Only the host schedules
	/// StopGame, 900 seconds for team play and 600 for deathmatch, so match length is timed on the
	/// server and passed to the others by RPC.
	/// </summary>
	public void ServerAllowedJoin(NetworkPlayer netPlayer)
	{
		if(netPlayer == Network.player)
		{
			if(Network.isServer)
			{
				//posle 15 minuta kill
				if(!Constants.DEATHMACH)
					Invoke("StopGame", 900);
				else
					Invoke("StopGame", 600);
			}
			if(!Constants.DEATHMACH)
				OpenTeamPanel();
			else
				OpenDeathMatchPanel();
		}
	}
	
	public void BackToMainMenu()
	{
		// timeScale is restored first because MenuOptionsShow may have set it to 0, and the value
		// is global, so it would carry into the loaded scene.
		Time.timeScale=1;
		pnlLoading.IsVisible = true;
		pnlGameOver.IsVisible = false;
		Network.Disconnect();
		Application.LoadLevel(0);
	}
	
	public void CloseConfirmationWindow()
	{
		pnlOptionsMenuOptions.IsVisible = true;
		pnlConfirmExit.IsVisible = false;
	}
	
	public void OpenConformationWindow()
	{
		pnlOptionsMenuOptions.IsVisible = false;
		pnlConfirmExit.IsVisible = true;
	}
	#endregion
	
	#region Creation of panels, gui and joining games
	/// <summary>
	/// Gives each Graphite-tagged object a material from graphites, with the index drawn by
	/// Helpers.RandomNumber.
	/// </summary>
	public void GraphitesDrawing()
	{
		planes = GameObject.FindGameObjectsWithTag("Graphite");
		foreach(GameObject go in planes)
		{
			int randomGraphite = Helpers.RandomNumber(0,graphites.Length);
			go.GetComponent<MeshRenderer>().material = graphites[randomGraphite];	
		}
	}
	
	/// <summary>
	/// Runs from Awake. Load comes first, so when a save exists the new single-player shooter is
	/// moved from the random spawn to the saved position and rotation. The camera, motor and
	/// animation references set here are used later by death, pause, shooting and end-of-level
	/// code. Skin 4 is fixed here, while SetupDMGame uses the stored AvatarSkin.
	/// </summary>
	public void SetupMultiplayerGame()
	{
		Load();
	
		shooter = (GameObject)Resources.Load("SinglePlayer/PlayerMaze", typeof(GameObject));
		shooter = (GameObject)Instantiate(shooter, GetSpawnPosition(), Quaternion.identity);
		if(saveManager != null){
			Vector3 position = new Vector3(saveManager.x, saveManager.y, saveManager.z);
			Vector3 rotation = new Vector3(saveManager.rotationX, saveManager.rotationY, saveManager.rotationZ);
			shooter.transform.position = position;
			shooter.transform.eulerAngles = rotation;
		}
		Helpers.SetShooter(shooter);
		
		GameObject mainCameraGO = shooter.transform.FindChild("Main Camera").gameObject;
		Helpers.SetMainCameraGO(mainCameraGO);
		
		animController = shooter.GetComponent<AnimationController>();
		Helpers.WeaponPoz = animController.weaponPosFPS;
		// The third-person avatar is hidden and only the first-person arms get a skin.
		animController.avatar.SetActive(false);
		SetSkinOfAvatarFPS(animController.avatarFPS, 4);
		Player = shooter;
		
		Helpers.SetMainCamera(mainCameraGO.camera);
		MainCamera = mainCameraGO.camera;
		mainCameraGO.camera.fieldOfView = 65;
		audioCamera = MainCamera.GetComponent<CameraAudio>();
		
		playerMotor = shooter.GetComponent<CharacterMotorCS>();
		animController = shooter.GetComponent<AnimationController>();
		
		shooter.SetActive(true);
		Hud.SetActive(true);
		pnlOptions.SetActive(true);
	}
	
	/// <summary>
	/// Networked counterpart of SetupMultiplayerGame. The player prefab is created with
	/// Network.Instantiate in group 1 so the other peers get a copy, and it is given the chosen
	/// team and wired back to this manager. Its own radar marker is disabled, and each
	/// ProgressBar-tagged object starts following its target.
	/// </summary>
	public void SetupDMGame()
	{
		shooter = (GameObject)Resources.Load("Multiplayer/Player", typeof(GameObject));
		
		shooter = (GameObject)Network.Instantiate(shooter, GetSpawnPosition(), Quaternion.identity, 1);

		Helpers.SetShooter(shooter);
		
		GameObject mainCameraGO = shooter.transform.FindChild("Main Camera").gameObject;
		Helpers.SetMainCameraGO(mainCameraGO);
		HealthAndDamage hd = shooter.GetComponent<HealthAndDamage>();
		animController = shooter.GetComponent<AnimationController>();
		hd.SetTeam(Constants.TEAM_PLAYER);
		Helpers.WeaponPoz = animController.weaponPosFPS;
		animController.avatar.SetActive(false);
		SetSkinOfAvatarFPS(animController.avatarFPS, PlayerPrefs.GetInt("AvatarSkin"));
		Player = shooter;
		
		Helpers.SetMainCamera(mainCameraGO.camera);
		mainCameraGO.camera.fieldOfView = 65;
		MainCamera = mainCameraGO.camera;
		audioCamera = MainCamera.GetComponent<CameraAudio>();
		
		playerMotor = shooter.GetComponent<CharacterMotorCS>();
		shooter.GetComponent<RadarMarker>().enabled = false;
		hd.GameManager = this;
		animController = shooter.GetComponent<AnimationController>();
		shooter.SetActive(true);
		
		GameObject[] progBars = GameObject.FindGameObjectsWithTag("ProgressBar");
		foreach(GameObject pBar in progBars)
			pBar.GetComponent<FollowObject>().enabled = true;
	}
	
	public void SetSkinOfAvatarFPS(GameObject avatarFPS, int skinID)
	{
		avatarFPS.transform.FindChild("Avatar_FPS").GetComponent<SkinnedMeshRenderer>().material = GetAvatarMaterial(skinID);
	}
	
	/// <summary>
	/// First-person arms keep their mesh in a child named Avatar_FPS, while here the mesh is the
	/// avatar child under the first child.
	/// </summary>
	public void SetSkinOfSpecificAvatar(GameObject avatar, int skinID)
	{
		avatar.transform.GetChild(0).FindChild("avatar").GetComponent<SkinnedMeshRenderer>().material = GetAvatarMaterial(skinID);
	}
	
	/// <summary>
	/// Maps -1 to the hit skin and 0 to 10 to the numbered skins; any other id loads skin0. The
	/// material is loaded from Resources on every call.
	/// </summary>
	private Material GetAvatarMaterial(int skinID)
	{
		Material mat;
		switch(skinID)
		{
		case -1:
			mat = (Material)Resources.Load("AvatarSkins/skinHited", typeof(Material));
			break;
		case 0:
			mat = (Material)Resources.Load("AvatarSkins/skin0", typeof(Material));
			break;
		case 1:
			mat = (Material)Resources.Load("AvatarSkins/skin1", typeof(Material));
			break;
		case 2:
			mat = (Material)Resources.Load("AvatarSkins/skin2", typeof(Material));
			break;
		case 3:
			mat = (Material)Resources.Load("AvatarSkins/skin3", typeof(Material));
			break;
		case 4:
			mat = (Material)Resources.Load("AvatarSkins/skin4", typeof(Material));
			break;
		case 5:
			mat = (Material)Resources.Load("AvatarSkins/skin5", typeof(Material));
			break;
		case 6:
			mat = (Material)Resources.Load("AvatarSkins/skin6", typeof(Material));
			break;
		case 7:
			mat = (Material)Resources.Load("AvatarSkins/skin7", typeof(Material));
			break;
		case 8:
			mat = (Material)Resources.Load("AvatarSkins/skin8", typeof(Material));
			break;
		case 9:
			mat = (Material)Resources.Load("AvatarSkins/skin9", typeof(Material));
			break;
		case 10:
			mat = (Material)Resources.Load("AvatarSkins/skin10", typeof(Material));
			break;
		default:
			mat = (Material)Resources.Load("AvatarSkins/skin0", typeof(Material));
			break;
		};
		return mat;
	}
	
	/// <summary>
	/// Picks a random child of blueSpawns. The int overload of Random.Range excludes its upper
	/// bound, so with 5 children the index is 0 to 4. blueSpawns needs at least one child.
	/// </summary>
	public Vector3 GetSpawnPosition()
	{
		Vector3 spawnPos;
		int rnd = UnityEngine.Random.Range(0, blueSpawns.childCount);
		spawnPos = blueSpawns.GetChild(rnd).position;
		
		return spawnPos;
	}
	
	/// <summary>
	/// Stops the audio on each Lava-tagged object and clears its LavaDeath isPlaying flag.
	/// </summary>
	private void ResetLavaSound()
	{
		GameObject[] lava = GameObject.FindGameObjectsWithTag("Lava");
		foreach(GameObject lavaObject in lava)
		{
			LavaDeath ld = lavaObject.GetComponent<LavaDeath>();
			ld.isPlaying = false;
			lavaObject.audio.Stop();
		}
	}
	
	/// <summary>
	/// Combat death. Control and the hit box are switched off at once, the body is moved to a spawn
	/// after 1.5 seconds, and Reincarnate restores it at 3 seconds. ResetTimer holds the clock at
	/// zero during that window.
	/// </summary>
	public void IamDead()
	{
		iAmDead = true;
		iDied.Play();
		playerMotor.canControl = false;
		shooter.GetComponent<BoxCollider>().enabled = false;
		Invoke("MovePlayerToStartingPos",1.5f);
		Invoke("Reincarnate",3);
		animController.cameraFPS.enabled = false;
		if(btnFullHP.GetComponent<dfTweenFloat>().IsPlaying)
			btnFullHP.GetComponent<dfTweenFloat>().Stop();
		btnFullHP.Opacity=1;
		if(btnCoins.GetComponents<dfTweenFloat>()[1].IsPlaying)
			btnCoins.GetComponents<dfTweenFloat>()[1].Stop();
		btnCoins.Opacity=1;
		ResetTimer();
	}
	
	private void MovePlayerToStartingPos()
	{
		shooter.transform.position = GetSpawnPosition();
	}
	
	/// <summary>
	/// Narrows the camera's field of view by one degree about every 0.01 seconds until it drops
	/// below 0.5, then keeps looping without changing it. The coroutine never exits on its own.
	/// </summary>
	IEnumerator ZoomInCameraBlack(Camera cam)
	{
		while (true)
		{		
			if(cam.camera.fieldOfView >= 0.5f)
				cam.camera.fieldOfView = cam.camera.fieldOfView - 1;
			yield return new WaitForSeconds(0.01f);
		}
	}
	
	/// <summary>
	/// Undoes IamDead and ResetTimerFromDeathCollider. Health returns through HealthAndDamage on
	/// the network player, or through PlayerHealth when that component is absent. Control and the
	/// character controller come back, the field of view resets to 65, and clearing timeReset lets
	/// the clock run again.
	/// </summary>
	void Reincarnate()
	{
		iReincarnate.Play();
		animController.cameraFPS.enabled = true;
		if(shooter.GetComponent<HealthAndDamage>() != null)
			shooter.GetComponent<HealthAndDamage>().SetMaxHealth();
		else
			shooter.GetComponent<PlayerHealth>().Health = 100;
		playerMotor.canControl = true;
		shooter.GetComponent<CharacterController>().enabled = true;
		GameObject mainCameraGO = Helpers.GetMainCameraGO();
		mainCameraGO.camera.fieldOfView = 65;
		iAmDead = false;
		timeReset = false;
		Constants.CAN_SHOOT = true;
		if (EnableAds)
		{
			// Range(0,10) yields 0 to 9, so 0 to 4 loads the video module and 5 to 9 the inapp
			// one, an even split.
			int value = UnityEngine.Random.Range(0,10);
			if (value < 5)
			{
				AppTrackerAndroid.loadModule("video");
			}
			else
			{
				AppTrackerAndroid.loadModule("inapp");
			}
		}
	}
	#endregion
	
	public void InitializeServer()
	{
		// Same lazy ServerCore lookup as in JustEnteredRoomOnJoin, since either one may run first.
		if(pDatabase==null)
			pDatabase = GameObject.FindGameObjectWithTag("ServerCore").GetComponent<PlayerDatabase>();
		pDatabase.InitializeMeAsServer(this);
	}
	
	#region GameOver
	public void OpenTeamPanel()
	{
		pnlLoading.IsVisible = false;
		pnlTeam.GetComponent<dfPanel>().IsVisible = true;
		SetTeamMembers();
	}
	
	public void JoinGame()
	{
		// TEAM_PLAYER must be 1 or 2, as set by AddPlayerToRedTeam or AddPlayerToBlueTeam; neutral
		// 0 only shows a notice.
		if(Constants.TEAM_PLAYER > 0)
		{
			pnlWarning.IsVisible = false;
			pnlTeam.GetComponent<dfPanel>().IsVisible = false;
			SetupDMGame();
			hud.SetActive(true);
			hud.GetComponent<dfPanel>().IsVisible = true;
			pnlOptions.SetActive(true);	
		}
		else
		{
			Notification("You need to choose Team!");
		}
	}
	
	/// <summary>
	/// Picks the title by exact text. The two known warning strings get the Warrning title and hide
	/// the gift sprite; every other message is shown as a congratulation with the gift.
	/// </summary>
	public void Notification(string message)
	{
		pnlWarning.IsVisible = true;
		if(message == "You need to choose Team!")
		{
			lblWarningTitle.Text = "Warrning";
			giftSprite.IsVisible = false;
			lblWarningText.Text = message;
		}
		else if(message == "You are returned for your safety! Watch your step!")
		{
			lblWarningTitle.Text = "Warrning";
			giftSprite.IsVisible = false;
			lblWarningText.Text = message;
		}
		else
		{
			lblWarningTitle.Text = "Congratulations";
			giftSprite.IsVisible = true;	
			lblWarningText.Text = message;
		}
		tweenWarning.Play();
	}
	
	public void NotificationVisibility()
	{
		pnlWarning.IsVisible = false;
	}
	
	/// <summary>
	/// A bad notice also plays the coins button's second dfTweenFloat; the panel's own tween plays
	/// in both cases.
	/// </summary>
	public void GlobalNotification(string message, bool good)
	{
		if(good)
			lblGNotificationText.Color = Color.green;
		else
		{
			lblGNotificationText.Color = Color.red;
			btnCoins.GetComponents<dfTweenFloat>()[1].Play();
		}
		pnlGlobalNotification.IsVisible = true;
		lblGNotificationText.Text = message;
		pnlGlobalNotification.GetComponent<dfTweenFloat>().Play();
	}
	
	public void BigNotification(string message)
	{
		pnlBigNotification.IsVisible = true;
		lblBigNotificationText.Text = message;
		pnlBigNotification.GetComponent<dfTweenFloat>().Play();
	}
	
	public void GlobalNotificationVisibility()
	{
		pnlGlobalNotification.IsVisible = false;
	}
	
	//15 min in 900sec, 10 min in 600sec
	private void StopGame()
	{
		// CancelInvoke drops any other pending StopGame, since RestartDMGame schedules a new one
		// each round. Only the host shows the restart button and tells the others to end through
		// StopGameOverNetwork.
		CancelInvoke("StopGame");
		isGameFinished = true;
		MenuOptionsHide();
		OpenDeathMatchPanel();
		bntJoinDMGame.IsVisible = false;
		if(Network.isServer)
		{
			bntRestartDMGame.IsVisible = true;
			networkView.RPC("StopGameOverNetwork", RPCMode.Others);
		}
	}
	
	/// <summary>
	/// Client side of StopGame: the same end-of-match screens, with both the join and restart
	/// buttons hidden.
	/// </summary>
	[RPC]
	void StopGameOverNetwork()
	{
		isGameFinished = true;
		MenuOptionsHide();
		OpenDeathMatchPanel();
		bntJoinDMGame.IsVisible = false;
		bntRestartDMGame.IsVisible = false;
	}
	#endregion
	
	#region RestartGame
	/// <summary>
	/// Reached from bntRestartDMGame, which StopGame shows only on the server. Kills are reset in
	/// PlayerDatabase, the next StopGame is scheduled with the same 900 or 600 seconds, and the
	/// others hide their score screens through RestartDMGameOverNetwork.
	/// </summary>
	public void RestartDMGame()
	{
		isGameFinished = false;
		pnlDeathMatch.GetComponent<dfPanel>().IsVisible = false;
		Hud.GetComponent<dfPanel>().IsVisible = true;
		
		pDatabase.ResetAllKills();
		
		if(!Constants.DEATHMACH)
			Invoke("StopGame", 900);
		else
			Invoke("StopGame", 600);
		networkView.RPC("RestartDMGameOverNetwork",RPCMode.Others);
		Constants.CAN_SHOOT = true;
	}

	[RPC]
	public void RestartDMGameOverNetwork()
	{
		isGameFinished = false;
		pnlDeathMatch.GetComponent<dfPanel>().IsVisible = false;
		Hud.GetComponent<dfPanel>().IsVisible = true;
	}
	#endregion
	
	//Multiplayer panels
	#region Joining TeamGame
	public void SetTeamMembers()
	{
		// Rebuilds the three team lists from PlayerDatabase. Labels whose
		// Drag_PlayerLabel.canDestroy is false are kept across the rebuild.
		List<PlayerDataClass> players = pDatabase.GetAll();
		
		if(spnlRedTeam.Controls.Count>0)
		{
			// The index advances only when nothing was removed, because RemoveControl shifts the
			// next label into slot i. Example: with A (removable) then B (kept), A is removed at
			// 0, then B now sits at 0, is kept, and the loop moves on to 1.
			for(int i=0;i<spnlRedTeam.Controls.Count;)
			{
				playerInTeam.Width = spnlRedTeam.Width - 19;
				if(spnlRedTeam.Controls[i].GetComponent<Drag_PlayerLabel>().canDestroy)
				{
					dfControl control = spnlRedTeam.Controls[i];
					spnlRedTeam.RemoveControl(control);
					Destroy(control.gameObject);
				}
				else i++;
			}
		}
		
		if(spnlNeutralTeam.Controls.Count>0)
		{
			for(int i=0;i<spnlNeutralTeam.Controls.Count;)
			{
				playerInTeam.Width = spnlNeutralTeam.Width - 19;
				if(spnlNeutralTeam.Controls[i].GetComponent<Drag_PlayerLabel>().canDestroy)
				{
					dfControl control = spnlNeutralTeam.Controls[i];
					spnlNeutralTeam.RemoveControl(control);
					Destroy(control.gameObject);
				}
				else i++;
			}
		}
		
		if(spnlBlueTeam.Controls.Count>0)
		{
			for(int i=0;i<spnlBlueTeam.Controls.Count;)
			{
				playerInTeam.Width = spnlBlueTeam.Width - 19;
				if(spnlBlueTeam.Controls[i].GetComponent<Drag_PlayerLabel>().canDestroy)
				{
					dfControl control = spnlBlueTeam.Controls[i];
					spnlBlueTeam.RemoveControl(control);
					Destroy(control.gameObject);
				}
				else i++;
			}
		}
		
		// Team 1 goes to red, team 2 to blue, and any other value, 0 included, to neutral.
		foreach(PlayerDataClass onePlayer in players)
		{
			if(onePlayer.playerTeam == 1)
			{
				dfPanel newMember = ((GameObject)Instantiate(playerInTeam.gameObject)).GetComponent<dfPanel>();
				spnlRedTeam.AddControl(newMember);
				
				newMember.gameObject.GetComponent<Drag_PlayerLabel>().SetPlayerName(this,onePlayer.playerName,onePlayer.networkPlayer);
				newMember.Width = spnlRedTeam.Width - 19;
				
				
			}
			else if(onePlayer.playerTeam == 2)
			{
				dfPanel newMember = ((GameObject)Instantiate(playerInTeam.gameObject)).GetComponent<dfPanel>();
				spnlBlueTeam.AddControl(newMember);
				
				newMember.gameObject.GetComponent<Drag_PlayerLabel>().SetPlayerName(this,onePlayer.playerName,onePlayer.networkPlayer);
				newMember.Width = spnlBlueTeam.Width - 19;
			}
			else
			{
				dfPanel newMember = ((GameObject)Instantiate(playerInTeam.gameObject)).GetComponent<dfPanel>();
				spnlNeutralTeam.AddControl(newMember);
				
				newMember.gameObject.GetComponent<Drag_PlayerLabel>().SetPlayerName(this,onePlayer.playerName,onePlayer.networkPlayer);
				newMember.Width = spnlNeutralTeam.Width - 19;
			}
		}
	}
	
	public void ChangeTeam(int netPlayer, int team)
	{
		pDatabase.ChangeTeam(netPlayer,team);
	}
	
	public void AddPlayerToRedTeam()
	{
		// The own label is only set by AddPlayerToDeathMatch; without it the team is still sent.
		if(playerLabel != null)
		{
			playerLabel.transform.parent = spnlRedTeam.transform;
			playerLabel.Width = spnlRedTeam.Width - 15;
		}
		Constants.TEAM_PLAYER = 1;
		// Network.player's string form is its numeric id, parsed here into the int that
		// PlayerDatabase.ChangeTeam takes.
		ChangeTeam(int.Parse(Network.player.ToString()),1);
	}
	
	public void AddPlayerToBlueTeam()
	{
		if(playerLabel != null)
		{
			playerLabel.transform.parent = spnlBlueTeam.transform;
			playerLabel.Width = spnlBlueTeam.Width - 15;
		}
		Constants.TEAM_PLAYER = 2;
		ChangeTeam(int.Parse(Network.player.ToString()),2);
	}
	
	public void AddPlayerToNeutralTeam()
	{
		if(playerLabel != null)
		{
			playerLabel.transform.parent = spnlNeutralTeam.transform;
			playerLabel.Width = spnlNeutralTeam.Width - 15;
		}
		Constants.TEAM_PLAYER = 0;
		ChangeTeam(int.Parse(Network.player.ToString()),0);
	}
	
	private void ClearTeamPanel()
	{
		// Removes and destroys the own label from whichever team panel holds it; playerLabel must
		// not be null here.
		if(playerLabel.Parent == spnlNeutralTeam)
		{
			spnlNeutralTeam.RemoveControl(playerLabel);
			Destroy(playerLabel.gameObject);
		}
		if(playerLabel.Parent == spnlBlueTeam)
		{
			spnlBlueTeam.RemoveControl(playerLabel);
			Destroy(playerLabel.gameObject);
		}
		if(playerLabel.Parent == spnlRedTeam)
		{
			spnlRedTeam.RemoveControl(playerLabel);
			Destroy(playerLabel.gameObject);
		}
	}
	
	public void LeaveSelectTeam()
	{
		pnlTeam.SetActive(false);
		pnlLoading.IsVisible = true;
		Network.Disconnect();
		Application.LoadLevel(0);
	}
	#endregion
	
	#region Setup DeathMatch
	public void OpenDeathMatchPanel()
	{
		// Used both for joining and, through StopGame, for the end-of-match screen; StopGame hides
		// the join button again after this shows it.
		pnlLoading.IsVisible = false;
		pnlDeathMatch.SetActive(true);
		pnlDeathMatch.GetComponent<dfPanel>().IsVisible = true;
		pnlTeam.GetComponent<dfPanel>().IsVisible = false;
		Hud.GetComponent<dfPanel>().IsVisible = false;
		bntJoinDMGame.IsVisible = true;
		bntRestartDMGame.IsVisible = false;
		SetDMPanel();
	}
	
	public void ShowScoreDeathMatchPanel()
	{
		// In-game score view: the background and back button are swapped for a title and the
		// resume button. HideScoreDeathMatchPanel reverses this and also shows the restart button.
		pnlDeathMatch.SetActive(true);
		pnlDeathMatch.GetComponent<dfPanel>().IsVisible = true;
		Hud.GetComponent<dfPanel>().IsVisible = false;
		txtSpriteBackground.IsVisible = false;
		lblScoreTitle.IsVisible = true;
		bntJoinDMGame.IsVisible = false;
		bntRestartDMGame.IsVisible = false;
		btnBack.IsVisible = false;
		btnResumeGame.IsVisible = true;
		SetDMPanel();
	}
	
	public void HideScoreDeathMatchPanel()
	{
		pnlDeathMatch.SetActive(false);
		pnlDeathMatch.GetComponent<dfPanel>().IsVisible = false;
		Hud.GetComponent<dfPanel>().IsVisible = true;
		txtSpriteBackground.IsVisible = true;
		lblScoreTitle.IsVisible = false;
		bntRestartDMGame.IsVisible = true;
		btnResumeGame.IsVisible = false;
		btnBack.IsVisible = true;
	}
	
	private void ScorePanelCheck()
	{
		// Deathmatch shows one list with its scrollbar; team play shows the red and blue lists
		// with theirs.
		if(Constants.DEATHMACH)
		{
			spnlScoreRed.IsVisible = false;
			spnlScoreBlue.IsVisible = false;
			barRed.IsVisible = false;
			barBlue.IsVisible = false;
			spnlDeathMatch.IsVisible = true;
			barDM.IsVisible = true;
		}
		else
		{
			spnlDeathMatch.IsVisible = false;
			barDM.IsVisible = false;
			spnlScoreRed.IsVisible = true;
			spnlScoreBlue.IsVisible = true;
			barRed.IsVisible = true;
			barBlue.IsVisible = true;
		}
	}
	
	public void SetDMPanel()
	{
		// Sorts players by kills, highest first. Once isGameFinished is set, it rewards this
		// player: in deathmatch only if the leader has more than 15 kills and is this machine's
		// player, in team play when this player's team equals GetVinnerTeam. The player list must
		// not be empty at match end, because the leader is read with ElementAt(0).
		ScorePanelCheck();
		List<PlayerDataClass> players = pDatabase.GetAll();
		var sortedPlayers = from onePlayer in players orderby onePlayer.playerKills descending select onePlayer;
		
		if(isGameFinished)
		{
			if(Constants.DEATHMACH)
			{
				if(sortedPlayers.ElementAt(0).playerKills>15)
				{
					Debug.Log(sortedPlayers.ElementAt(0).playerName);
					// Both sides are compared as parsed numeric player ids.
					if(int.Parse(sortedPlayers.ElementAt(0).networkPlayer.ToString()) == int.Parse(Network.player.ToString()))
						RewardVictorious();
				}
			}
			else
			{
				if(Constants.TEAM_PLAYER == pDatabase.GetVinnerTeam())
				{
					RewardVictoriousTeam();
				}
			}
		}
		
		
		if(Constants.DEATHMACH)
		{
			// Every row is destroyed and rebuilt on each call.
			while(spnlDeathMatch.Controls.Count > 0){
				dfControl control = spnlDeathMatch.Controls[0];
				spnlDeathMatch.RemoveControl(control);
				Destroy(control.gameObject);
			}
			
			foreach(PlayerDataClass onePlayer in sortedPlayers)
			{
				dfLabel newMember = ((GameObject)Instantiate(lblPNameDM.gameObject)).GetComponent<dfLabel>();
				
				string name = onePlayer.playerName;
				// The name is left-aligned in 15 characters, then kills and deaths are
				// right-aligned in 2 each. A player abc with 3 kills and 12 deaths shows abc,
				// twelve spaces, then " 3/12".
				newMember.Text = string.Format("{0,-15}{1,2}/{2,2}", name, onePlayer.playerKills.ToString(), onePlayer.playerDead.ToString());
				spnlDeathMatch.AddControl(newMember);
				
				newMember.Width = spnlDeathMatch.Width - 19;
			}
		}
		else
		{
			while(spnlScoreRed.Controls.Count > 0){
				dfControl control = spnlScoreRed.Controls[0];
				spnlScoreRed.RemoveControl(control);
				Destroy(control.gameObject);
			}
			
			while(spnlScoreBlue.Controls.Count > 0){
				dfControl control = spnlScoreBlue.Controls[0];
				spnlScoreBlue.RemoveControl(control);
				Destroy(control.gameObject);
			}
			
			
			foreach(PlayerDataClass onePlayer in sortedPlayers)
			{
				// In the team scores only team 1 goes to the red list; every other team number,
				// neutral included, lands in blue.
				if(onePlayer.playerTeam == 1)
				{
					dfLabel newMember = ((GameObject)Instantiate(lblPNameDM.gameObject)).GetComponent<dfLabel>();
					
					string name = onePlayer.playerName;
					newMember.Text = string.Format("{0,-15}{1,2}/{2,2}", name, onePlayer.playerKills.ToString(), onePlayer.playerDead.ToString());
					spnlScoreRed.AddControl(newMember);
					
					newMember.Width = spnlScoreRed.Width - 19;
					
				}
				else
				{
					dfLabel newMember = ((GameObject)Instantiate(lblPNameDM.gameObject)).GetComponent<dfLabel>();

					string name = onePlayer.playerName;
					newMember.Text = string.Format("{0,-15}{1,2}/{2,2}", name, onePlayer.playerKills.ToString(), onePlayer.playerDead.ToString());
					spnlScoreBlue.AddControl(newMember);
					
					newMember.Width = spnlScoreBlue.Width - 19;
				}
			}
		}
	}
	
	/// <summary>
	/// Replaces any existing own label in the deathmatch list with a fresh one showing playerName.
	/// This is what gives AddPlayerToRedTeam, AddPlayerToBlueTeam and AddPlayerToNeutralTeam a
	/// label to move.
	/// </summary>
	public void AddPlayerToDeathMatch()
	{
		ClearDeathMatch();
		playerLabel = (dfLabel)spnlDeathMatch.AddPrefab(lblPNameDM);
		playerLabel.Text = playerName;
		playerLabel.Width = spnlDeathMatch.Width - 15;
		playerLabel.IsVisible = true;
	}
	
	private void ClearDeathMatch()
	{
		if(playerLabel != null && playerLabel.Parent == spnlDeathMatch)
		{
			spnlDeathMatch.RemoveControl(playerLabel);
			Destroy(playerLabel.gameObject);
		}
	}
	#endregion
	
	#region JoinInDeath
	public void JoinDMGame()
	{
		// Unlike JoinGame, no team check is made before SetupDMGame.
		pnlWarning.IsVisible = false;
		Hud.SetActive(true);
		pnlOptions.SetActive(true);
		pnlDeathMatch.SetActive(false);
		SetupDMGame();
	}
	
	public void LeaveDeathMatch()
	{
		ClearDeathMatch();
		pnlDeathMatch.SetActive(false);
		Network.Disconnect();
		Application.LoadLevel(0);
	}
	#endregion
	
	/// <summary>
	/// Hands out the first inactive bar in bars. It points the bar's FollowObject at target and
	/// gives the bar to target's HealthAndDamage when present. Returns null when every bar is
	/// already active.
	/// </summary>
	public GameObject EnableProgresBar(GameObject target)
	{
		foreach(GameObject bar in bars)
		{
			if(!bar.activeSelf)
			{
				FollowObject frBar = bar.transform.GetComponent<FollowObject>();
				if(frBar != null)
				{
					frBar.mainCamera = this.MainCamera;
					frBar.attach = target;
				}
				HealthAndDamage hd = target.GetComponent<HealthAndDamage>();
				if(hd != null)
				{
					hd.ProgressBar = bar.GetComponent<dfProgressBar>();
				}
				bar.SetActive(true);
				return bar;
			}
		}
		return null;
	}
	
	#region ChatIsTrash
	public void SendMessageToEveryone(string message)
	{
		// The sender's own line goes through the same FormatChatLine as received ones, so local
		// and remote logs render alike.
		message = "<b><span style='color: " + colorChatName + "'>" + this.shooter.name + ":</span></b> " + message;
		networkView.RPC("SendMessageToOthers", RPCMode.Others, message);	
		MessageBox = FormatChatLine(message);
	}
	
	private static string EscapeMarkup(string text)
	{
		// & is replaced first so the entities added for < and > are not escaped a second time.
		// Null and empty strings pass through unchanged.
		if(string.IsNullOrEmpty(text))
			return text;
		return text.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;");
	}
	
	/// <summary>
	/// Keeps the bold coloured name prefix only when it has the exact shape SendMessageToEveryone
	/// builds and the colour is # followed only by hex digits; the name and the message are then
	/// escaped separately. Anything else is escaped whole, so its tags show as text. Example: a
	/// line with colour #A3F, name x and text &lt;i&gt;hi&lt;/i&gt; keeps the colour span and shows
	/// the &lt;i&gt; tags literally.
	/// </summary>
	private static string FormatChatLine(string line)
	{
		const string head = "<b><span style='color: ";
		const string mid = ":</span></b> ";
		if(line != null && line.StartsWith(head, StringComparison.Ordinal))
		{
			int colorEnd = line.IndexOf("'>", head.Length, StringComparison.Ordinal);
			// colorEnd must leave at least two characters, # plus one digit, so the color[0] read
			// below never meets an empty string.
			if(colorEnd > head.Length + 1)
			{
				string color = line.Substring(head.Length, colorEnd - head.Length);
				int nameEnd = line.IndexOf(mid, colorEnd + 2, StringComparison.Ordinal);
				if(nameEnd >= 0 && color[0] == '#' && color.Substring(1).All(Uri.IsHexDigit))
				{
					string name = line.Substring(colorEnd + 2, nameEnd - colorEnd - 2);
					string text = line.Substring(nameEnd + mid.Length);
					return head + color + "'>" + EscapeMarkup(name) + mid + EscapeMarkup(text);
				}
			}
		}
		return EscapeMarkup(line);
	}
	
	/// <summary>
	/// Range(1,4095) gives 1 to 4094, written in hex and padded on the left with 1s to three
	/// digits. Example: 10 becomes A, then 11A, returned as #11A.
	/// </summary>
	private string getRandColor()
	{
		string str =  string.Format("{0:X}", UnityEngine.Random.Range(1,4095));
		while(str.Length < 3)
		{
			str = "1" + str;
		}
		return "#"+str;
	}
	
	/// <summary>
	/// Receives chat from other peers; the markup is checked on arrival in the same way as the
	/// local copy.
	/// </summary>
	[RPC]
	void SendMessageToOthers(string mess)
	{
		MessageBox = FormatChatLine(mess);
	}
	#endregion
	
	#region AccuracyIncrementor
	/// <summary>
	/// accuracyIncrementor is the current spread radius in pixels, 0 to 100. accuracyOn keeps
	/// ChangeAccuracy running, and accDirection picks shrinking (true) or growing (false).
	/// </summary>
	private float accuracyIncrementor;
	private bool accuracyOn;
	private bool accDirection;
	
	/// <summary>
	/// Moves the spread by 0.125 about every 0.01 seconds, so growing from 0 to 100 takes 800
	/// steps. A growing spread stops at 100 but the loop keeps running; a shrinking one ends the
	/// coroutine once it reaches 0 or below.
	/// </summary>
	IEnumerator ChangeAccuracy()
	{
		while(accuracyOn)
		{
			if(!accDirection)
			{
				accuracyIncrementor+=0.125f;
				if(accuracyIncrementor>=100)
				{
					accuracyIncrementor=100;	
				}
			}
			else
			{
				accuracyIncrementor-=0.125f;
				if(accuracyIncrementor <= 0)
				{
					accuracyOn = false;	
				}
					
			}
			yield return new WaitForSeconds(0.01f);
		}
	}
	
	public Vector2 GetSpotByAccuracy()
	{
		// Screen centre plus a random offset on each axis within plus or minus the spread, rounded
		// to whole pixels. With a spread of 0 the spot is exactly the centre.
		Vector2 spot = new Vector2(Screen.width/2, Screen.height/2);
		Vector2 inaccurateSpot = new Vector2(Mathf.RoundToInt(UnityEngine.Random.Range(-accuracyIncrementor, accuracyIncrementor)), Mathf.RoundToInt(UnityEngine.Random.Range(-accuracyIncrementor, accuracyIncrementor)));
		spot += inaccurateSpot;
		return spot;
	}
	
	private Vector2 GetSpotByAccuracyShotgun()
	{
		// Each shotgun shot widens the spread by 1.2, capped at 100, and then uses three times it.
		// Example: a spread of 10 allows up to 30 pixels each way.
		accuracyIncrementor+=1.2f;
		if(accuracyIncrementor>=100)
		{
			accuracyIncrementor=100;	
		}
			
		Vector2 spot = new Vector2(Screen.width/2, Screen.height/2);
		Vector2 inaccurateSpot = new Vector2(
			Mathf.RoundToInt(UnityEngine.Random.Range(-3*accuracyIncrementor, 3*accuracyIncrementor)),
			Mathf.RoundToInt(UnityEngine.Random.Range(-3*accuracyIncrementor, 3*accuracyIncrementor))
		);
		spot += inaccurateSpot;
		return spot;
	}
	#endregion
	
	#region ShowHitedManDirection
	public int GetHited(Transform myCamera, Transform hitedMan)
	{	//is he facing towards me
		// Splits the yaw difference of the two transforms into eight 45-degree sectors centred on
		// 0, 45, 90 and so on. Example: camera yaw 10 and target yaw 200 give -190, wrapped to
		// 170, which falls in sector 0. Any angle no branch matches keeps the starting value 4.
		int calc = 4;
		float angle = myCamera.eulerAngles.y - hitedMan.eulerAngles.y;
		if(angle<0)
			angle = 360 + angle;
		
		if(angle >=22.5f && angle < 67.5f)
		{
			calc = 5;
		}
		else if(angle >=67.5f && angle < 112.5f)
		{
			calc = 6;
		}
		else if(angle >= 112.5f && angle < 157.5)
		{
			calc = 7;
		}
		else if(angle >=157.5 && angle < 202.5f)
		{
			calc = 0;
		}
		else if(angle >=202.5f && angle < 247.5f)
		{
			calc = 1;
		}
		else if(angle >=247.5f && angle < 292.5f)
		{
			calc = 2;
		}
		else if(angle >=292.5f && angle<337.5f)
		{
			calc = 3;
		}
		else if((angle >=337.5f && angle < 359.9f) || (angle >=0f && angle < 22.5f))
		{
			calc = 4;
		}
		
		return calc;
	}
	
	public void ShowHitedEffect(int effectOnScreen)
	{
		// The receive-hit sound plays only when HitEvent has a subscriber.
		if(HitEvent!=null)
		{
			HitEvent(effectOnScreen);
			this.CameraAudio.PlayReciveHit();
		}
	}
	#endregion
	public void CallCanShootFromAnimController()
	{
		// Shooting is re-enabled two seconds later through NowCanShoot.
		Invoke("NowCanShoot", 2);
	}
	
	public void AutomaticShootFromAnimController()
	{
		// Shooting is enabled at once, so the Shoot invoked two seconds later passes its CAN_SHOOT
		// check unless something clears the flag in between.
		Constants.CAN_SHOOT = true;
		Invoke("Shoot", 2);
	}
	
	public void NowCanShoot()
	{
		Constants.CAN_SHOOT = true;
	}
	
	/// <summary>
	/// Fires once with the held weapon, the one WeaponAudio last named: a bullet is spent (none for
	/// a melee weapon) and the monster or player under the aimed spot takes the weapon's damage.
	/// An empty weapon does not fire.
	/// </summary>
	public void Shoot()
	{
		if(!Constants.CAN_SHOOT)
			return;
		WeaponAudio weaponAudio = shooter.GetComponent<WeaponAudio>();
		GunDefinition gun = GunDefinition.FindByName(weaponAudio.lastWeaponSound);
		if(gun == null || gun.BulletsNow <= 0)
			return;
		if(gun.Type != 10)
			gun.BulletsNow--;
		weaponAudio.StartShooting();
		Vector2 spot = (gun.Type == 2) ? GetSpotByAccuracyShotgun() : GetSpotByAccuracy();
		RaycastHit hit;
		// Only the nearest collider along the ray counts. An object carrying both EnemyHp and
		// HealthAndDamage takes damage through both.
		if(Physics.Raycast(MainCamera.ScreenPointToRay(spot), out hit))
		{
			EnemyHp enemy = hit.transform.GetComponent<EnemyHp>();
			if(enemy != null)
				enemy.GetDamaged(gun.Damage);
			HealthAndDamage hitPlayer = hit.transform.GetComponent<HealthAndDamage>();
			if(hitPlayer != null)
			{
				hitPlayer.myAttacker = shooter.name;
				hitPlayer.JustHited(gun.Damage, GetHited(MainCamera.transform, hitPlayer.transform));
			}
		}
	}
	
	#region Rewards
	public void RewardKills()
	{
		// The Shop is looked up on each reward, so a scene without one makes this call fail.
		Shop shop = (Shop)FindObjectOfType(typeof(Shop));
		shop.Coins += Constants.REWARD_FOR_KILLS;
	}
	
	public void RewardVictorious()
	{
		Notification("You are the best player!");
		Shop shop = (Shop)FindObjectOfType(typeof(Shop));
		shop.Coins += Constants.REWARD_VICTORIOUS;
	}
	
	public void RewardVictoriousTeam()
	{
		Notification("You team is Victorious!");
		Shop shop = (Shop)FindObjectOfType(typeof(Shop));
		shop.Coins += Constants.REWARD_VICTORIOUS_TEAM;
	}
	#endregion
	
	#region Inventory
	public void BombFlashbang()
	{
		flash.Play();
	}
	
	public void SniperClick()
	{
		// Each call flips between the scope sprite and the crosshair and passes the new state to
		// the camera sensitivity.
		sniperClicked = !sniperClicked;
		sniper.IsVisible = sniperClicked;
		cross.IsVisible = !sniperClicked;
		camOptions.SniperSensitivity(sniperClicked);
	}
	
	public void MenuOptionsShow()
	{
		// Pauses by setting Time.timeScale to 0, which also halts FixedUpdate and so the level
		// clock. MenuOptionsHide, StopGame (through MenuOptionsHide) and BackToMainMenu set it
		// back to 1.
		pnlMenuOptions.Opacity = 1;
		pnlMenuOptions.IsVisible = true;
		pnlHud.IsVisible = false;
		paused = true;
		playerMotor.canControl = false;
		Time.timeScale = 0;
	}
	
	public void MenuOptionsHide()
	{
		pnlMenuOptions.IsVisible = false;
		pnlHud.IsVisible = true;
		paused = false;
		playerMotor.canControl = true;
		Time.timeScale = 1;
	}
	
	public void CoinsFromHud()
	{
		// Two back buttons share the coins panel, and showing one of them decides whether Back
		// returns to the HUD or to the shop. Stopping the coins button's second tween and
		// restoring full opacity undoes the fade that GlobalNotification starts for bad news.
		pnlHud.IsVisible = false;
		pnlCoins.IsVisible = true;
		btnBackShopFromCoins.IsVisible = false;
		btnBackHudFromCoins.IsVisible = true;
		paused = true;
		btnCoins.GetComponents<dfTweenFloat>()[1].Stop();
		if(btnCoins.Opacity<1)
			btnCoins.Opacity = 1;
	}
	
	public void HudFromCoins()
	{
		pnlCoins.IsVisible = false;
		pnlHud.IsVisible = true;
		paused = false;
	}
	
	public void HudFromShop()
	{
		// Shop weapon models are visible only while the shop panel is open; each route in or out
		// of the shop toggles them.
		inShop = false;
		pnlShop.IsVisible = false;
		foreach(GameObject go in weapons)
			go.SetActive(false);
		pnlHud.IsVisible = true;
	}
	
	public void ShopFromHud()
	{
		inShop = true;
		pnlHud.IsVisible = false;
		pnlShop.IsVisible = true;
		foreach(GameObject go in weapons)
			go.SetActive(true);
	}
	
	public void CoinsFromShop()
	{
		foreach(GameObject go in weapons)
			go.SetActive(false);
		pnlShop.IsVisible = false;
		pnlCoins.IsVisible = true;
		btnBackShopFromCoins.IsVisible = true;
		btnBackHudFromCoins.IsVisible = false;
		btnCoins.GetComponents<dfTweenFloat>()[1].Stop();
		if(btnCoins.Opacity<1)
			btnCoins.Opacity = 1;
	}
	
	public void ShopFromCoins()
	{
		foreach(GameObject go in weapons)
			go.SetActive(true);
		pnlCoins.IsVisible = false;
		pnlShop.IsVisible = true;
	}
	#endregion
	
	#region Web Score Communication
	
	IEnumerator SendScore()
	{
		// The score sent is the HUD clock strings joined without separators, so 00:12:05 goes as
		// 001205. The fields are serialised to JSON with MiniJSON, URL-escaped into the ht query
		// parameter and sent with WWW; an empty reply is only logged.
		string score = hours+minutes+seconds;
		
		Debug.Log("Score "+score);
		Dictionary<string,object> ht = new Dictionary<string, object>();
		
		ht.Add("nickname",PlayerPrefs.GetString("playerName"));
		ht.Add("email",PlayerPrefs.GetString("userEmail"));
		ht.Add("score",score);
		ht.Add("appid","YOUR_APP_ID");
		ht.Add("UDID",SystemInfo.deviceUniqueIdentifier);
		WWW www = new WWW("http://scores.example/Service/UserService/SetScore?ht="+WWW.EscapeURL(ht.dictionaryToJsonMiniJSON()));
		
		yield return www;
		ht.Clear();
		string response = GetStringForResponse(www.text);
		if(response == (string.Empty))
			Debug.Log ("Nisam uspeo da posaljem skor");
	}
	
	string GetStringForResponse(string text)
	{
		// Returns the text of the first string element in the XML reply; an empty reply is
		// returned as is. With XmlResolver null, no external resources are resolved while parsing.
		// A reply that is not XML makes LoadXml throw.
		if(text!=string.Empty)
		{
		XmlDocument x = new XmlDocument();
		x.XmlResolver = null;
		x.LoadXml(text);
		return x.GetElementsByTagName("string")[0].InnerText;
		}
		return text;
	}
	
	public void SendScoreNow()
	{
		// Scores go out only when the LoggedIn preference is 1.
		if(LoggedIn)
		StartCoroutine("SendScore");
	}
	#endregion
	
	#region CrossPromotionReports
	private void CheckIfItIsPC()
	{
		// On desktop players the cursor is locked for mouse look; ParkourGameOver and
		// GameOverRotation unlock it again.
		if(Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.LinuxPlayer)
			Screen.lockCursor = true;
	}
	
	/// <summary>
	/// Each of these callbacks only prints the placement and any error details it receives.
	/// </summary>
	void onModuleClosedEvent(string placement)
	{
		print("onModuleClosed:" + placement);
	}
	
	void onModuleFailedEvent(string placement, string error, bool cached)
	{
		print("onModuleFailed:" + placement + ":" + error + ":" + cached);
	}
	
	void onModuleLoadedEvent(string placement)
	{
		print("onModuleLoaded:" + placement);
	}
	
	void onModuleCachedEvent(string placement)
	{
		print("onModuleCached:" + placement);
	}
	#endregion
	
	/// <summary>
	/// TurnOffRoomsFarAway treats neighbouring indices as neighbouring rooms, so entries next to
	/// each other in this array are kept active together.
	/// </summary>
	GameObject[] allRooms = new GameObject[36];
	
	private void FindAllRooms()
	{
		// Chooses between two fixed name lists by scene name. A name that is not found leaves a
		// null entry in its slot.
		if(Application.loadedLevelName == "ParkourCube")
		{
			allRooms[0]	=	GameObject.Find ("Parent0");
			allRooms[1]	=	GameObject.Find ("Parent1");
			allRooms[2]	=	GameObject.Find ("Parent2");
			allRooms[3]	=	GameObject.Find ("Parent3");
			allRooms[4]	=	GameObject.Find ("Parent4");
			allRooms[5]	=	GameObject.Find ("Parent5");
			allRooms[6]	=	GameObject.Find ("Parent6");
			allRooms[7]	=	GameObject.Find ("Parent7");
			allRooms[8]	=	GameObject.Find ("Parent8");
			allRooms[9]	=	GameObject.Find ("Parent9");
			allRooms[10]	=	GameObject.Find ("Parent10");
			allRooms[11]	=	GameObject.Find ("Parent11");
			allRooms[12]	=	GameObject.Find ("Parent12");
			allRooms[13]	=	GameObject.Find ("Parent13");
			allRooms[14]	=	GameObject.Find ("Parent14");
			allRooms[15]	=	GameObject.Find ("Parent15");
			allRooms[16]	=	GameObject.Find ("Parent16");
			allRooms[17]	=	GameObject.Find ("Parent17");
			allRooms[18]	=	GameObject.Find ("Parent18");
			allRooms[19]	=	GameObject.Find ("Parent19");
			allRooms[20]	=	GameObject.Find ("Parent20");
			allRooms[21]	=	GameObject.Find ("Parent21");
			allRooms[22]	=	GameObject.Find ("Parent22");
			allRooms[23]	=	GameObject.Find ("Parent23");
			allRooms[24]	=	GameObject.Find ("Parent24");
			allRooms[25]	=	GameObject.Find ("Parent25");
			allRooms[26]	=	GameObject.Find ("Parent26");
			allRooms[27]	=	GameObject.Find ("Parent27");
			allRooms[28]	=	GameObject.Find ("Parent28");
			allRooms[29]	=	GameObject.Find ("Parent29");
			allRooms[30]	=	GameObject.Find ("Parent30");
			allRooms[31]	=	GameObject.Find ("Parent31");
			allRooms[32]	=	GameObject.Find ("Parent32");
			allRooms[33]	=	GameObject.Find ("Parent33");
			allRooms[34]	=	GameObject.Find ("Parent34");
			allRooms[35]	=	GameObject.Find ("Parent35");
		}
		else
		{
			allRooms[0]	=	GameObject.Find ("B01");
			allRooms[1]	=	GameObject.Find ("11");
			allRooms[2]	=	GameObject.Find ("08");
			allRooms[3]	=	GameObject.Find ("15");
			allRooms[4]	=	GameObject.Find ("17");
			allRooms[5]	=	GameObject.Find ("B07");
			allRooms[6]	=	GameObject.Find ("B08");
			allRooms[7]	=	GameObject.Find ("18");
			allRooms[8]	=	GameObject.Find ("14");
			allRooms[9]	=	GameObject.Find ("07");
			allRooms[10]	=	GameObject.Find ("10");
			allRooms[11]	=	GameObject.Find ("B02");
			allRooms[12]	=	GameObject.Find ("B03_anim");
			allRooms[13]	=	GameObject.Find ("06");
			allRooms[14]	=	GameObject.Find ("05");
			allRooms[15]	=	GameObject.Find ("13");
			allRooms[16]	=	GameObject.Find ("16");
			allRooms[17]	=	GameObject.Find ("B09_anim");
			allRooms[18]	=	GameObject.Find ("B10");
			allRooms[19]	=	GameObject.Find ("09");
			allRooms[20]	=	GameObject.Find ("12");
			allRooms[21]	=	GameObject.Find ("03");
			allRooms[22]	=	GameObject.Find ("04");
			allRooms[23]	=	GameObject.Find ("B04_anim");
			allRooms[24]	=	GameObject.Find ("B05");
			allRooms[25]	=	GameObject.Find ("02");
			allRooms[26]	=	GameObject.Find ("01");
			allRooms[27]	=	GameObject.Find ("B13");
			allRooms[28]	=	GameObject.Find ("B14");
			allRooms[29]	=	GameObject.Find ("B11_anim");
			allRooms[30]	=	GameObject.Find ("B12");
			allRooms[31]	=	GameObject.Find ("B15");
			allRooms[32]	=	GameObject.Find ("B16");
			allRooms[33]	=	GameObject.Find ("B17");
			allRooms[34]	=	GameObject.Find ("B18");
			allRooms[35]	=	GameObject.Find ("B06");
		}
	}
	
	public void GameOverScreen()
	{
		// Ends a parkour run. The clock and room culling stop, and the score is sent if the player
		// is logged in. All rooms are enabled so the whole level is visible, player input is
		// disabled, and LookAtAllBoxes pans the view before ParkourGameOver shows the result.
		paused = true;
		timerRunning = false;
		isGameFinished = true;
		SendScoreNow();
		
		CancelInvoke("TurnOffRoomsFarAway");
		
		finishPlane.SetActive(false);
		
		TurnOnAllRooms();
		
		playerMotor.enabled = false;
		
		playerMotor.gameObject.GetComponent<MobileFPSInputController>().enabled = false;
		
		shooter.transform.LookAt(lookatCube.transform);
		
		StartCoroutine(LookAtAllBoxes());
		
	}
	
	IEnumerator LookAtAllBoxes()
	{
		// Pans by moving lookatCube and turning the shooter toward it each frame: to refCubeRight
		// over 3 seconds, a one-second hold, to refCubeLeft over 6 seconds, another hold, then
		// back to the start over 3 seconds, about 14 seconds in all.
		float time = 3;
		float timer = 0;
		
		Vector3 initCubePos = lookatCube.transform.position;
		Vector3 nextStartPos = lookatCube.transform.position;
		while(timer <= time)
		{
			lookatCube.transform.position = Vector3.Lerp(nextStartPos,refCubeRight.transform.position, timer/time);
			timer += Time.deltaTime;
			shooter.transform.LookAt(lookatCube.transform);
			
			yield return new WaitForEndOfFrame();
		}
		
		yield return new WaitForSeconds(1);
		
		timer = 0;
		time = 6;
		nextStartPos = lookatCube.transform.position;
		while(timer <= time)
		{
			lookatCube.transform.position = Vector3.Lerp(nextStartPos,refCubeLeft.transform.position, timer/time);
			timer += Time.deltaTime;
			shooter.transform.LookAt(lookatCube.transform);
			
			yield return new WaitForEndOfFrame();
		}
		
		yield return new WaitForSeconds(1);
		
		timer = 0;
		time = 3;
		nextStartPos = lookatCube.transform.position;
		while(timer <= time)
		{
			lookatCube.transform.position = Vector3.Lerp(nextStartPos,initCubePos, timer/time);
			timer += Time.deltaTime;
			shooter.transform.LookAt(lookatCube.transform);
			
			yield return new WaitForEndOfFrame();
		}
		paused = true;
		ParkourGameOver();
	}
	
	private void ParkourGameOver()
	{
		// A lower minute count is better. The stored value is replaced only by a strictly smaller
		// one, and a first finish stores the run without showing the new-best label.
		pnlHud.IsVisible = false;
		cross.IsVisible = false;
		pnlGameOver.IsVisible = true;
		Screen.lockCursor = false;
		lblEndTime.Text = hours+":"+minutes+":"+seconds;
		
		if(PlayerPrefs.HasKey("ParcourTime"))
		{
			float oldScore = PlayerPrefs.GetFloat("ParcourTime");
			// The stored best and the run are both whole-minute counts.
			if(oldScore > this.min)
			{
				lblNewBestTime.IsVisible = true;
				PlayerPrefs.SetFloat("ParcourTime",this.min);
			}
			else
				lblNewBestTime.IsVisible = false;
		}
		else
			PlayerPrefs.SetFloat("ParcourTime",Mathf.Round(this.min));
	}
	
	private void TurnOnAllRooms()
	{
		// Each entry must be non-null here, as in the culling pass.
		for(int i = 0; i < allRooms.Length; ++i)
			allRooms[i].SetActive(true);
	}

	
	public void RestartParkour()
	{
		Application.LoadLevel(Application.loadedLevel);
	}
	
	private void TurnOffRoomsFarAway()
	{
		// With a start distance of 50000, rooms farther away than that are never chosen, and if
		// none is nearer, index 0 stays selected.
		float nearestDistance = 50000;
		int minIndex = 0;
		// Finds the room whose pivot is nearest the player, then keeps a window of three
		// consecutive array entries active and disables the rest. Example: nearest index 10 keeps
		// 9, 10 and 11; index 0 keeps 0 to 2; index 35 keeps 33 to 35.
		for(int i = 0; i < allRooms.Length; ++i)
		{
			if(Vector3.Distance(shooter.transform.position,allRooms[i].transform.position)<nearestDistance)
			{
				nearestDistance	= Vector3.Distance(shooter.transform.position,allRooms[i].transform.position);
				minIndex = i;
			}
		}
		
		for(int i = 0; i < allRooms.Length; ++i)
		{
			if(minIndex != 0 && minIndex != allRooms.Length - 1)
			{
				if(i == minIndex || i == minIndex -1 || i == minIndex + 1)
					allRooms[i].SetActive(true);
				else
					allRooms[i].SetActive(false);				
			}
			else if(minIndex == 0)
			{
				if(i == minIndex || i == minIndex + 1 || i == minIndex + 2)
					allRooms[i].SetActive(true);
				else
					allRooms[i].SetActive(false);							
			}
			else
			{
				if(i == minIndex || i == minIndex - 1 || i == minIndex - 2)
					allRooms[i].SetActive(true);
				else
					allRooms[i].SetActive(false);
			}
		}
	}
	
	IEnumerator GameOverRotation()
	{
		// Second finish screen. The result text is chosen by comparing min with the stored best,
		// using the same strictly-smaller rule as ParkourGameOver. The panel then spins from a z
		// angle of 1109.71 to -14.57 over one second while ScaleGameOver grows it from zero in
		// parallel.
		GameObject pnlGameFinished = GameObject.Find("pnlGameFinished");
		// The label is the first child of the panel's first child.
		dfLabel lblGameFinished = pnlGameFinished.transform.GetChild(0).transform.GetChild(0).transform.GetComponent<dfLabel>();
		cAudio.PlayEffect("tarataaa");
		pnlHud.IsVisible = false;
		cross.IsVisible = false;
		Screen.lockCursor = false;
		if(PlayerPrefs.HasKey("ParcourTime"))
		{
			float oldScore = PlayerPrefs.GetFloat("ParcourTime");
			if(oldScore > this.min)
			{
				lblGameFinished.Text = playerName+", \n \n \nhas just broken his BEST RESULT \n"+hours+":"+minutes+":"+seconds;
				PlayerPrefs.SetFloat("ParcourTime",this.min);
			}
			else
			{
				lblGameFinished.Text = playerName+", \n \n \nhas tried so hard to get new personal best time, but he missed it. \n\nCurrent Time \n"+hours+":"+minutes+":"+seconds;
				lblNewBestTime.IsVisible = false;
			}
		}
		else
		{
			lblGameFinished.Text = playerName+", \n \n has just finished this game for the first time, he did it in \n \n"+hours+":"+minutes+":"+seconds;
			PlayerPrefs.SetFloat("ParcourTime",Mathf.Round(this.min));
		}
		
		pnlGameFinished.GetComponent<dfPanel>().IsVisible = true;
		pnlGameFinished.transform.localScale = Vector3.zero;
		float timer = 0f;
		float time = 1f;
		
		Vector3 localAngles = new Vector3(0,0,1109.71f);
		Vector3 targetAngles = new Vector3(0,0,-14.57f);
		pnlGameFinished.transform.eulerAngles = localAngles;
		StartCoroutine(ScaleGameOver());
		while(timer < time)
		{
			pnlGameFinished.transform.eulerAngles = Vector3.Lerp(localAngles,targetAngles, timer/time);
			timer += Time.deltaTime;
			yield return new WaitForEndOfFrame();
		}
		
		pnlGameFinished.transform.eulerAngles = targetAngles;
		cAudio.PlayEffect("puf");
	}
	
	IEnumerator ScaleGameOver()
	{
		// Runs alongside GameOverRotation and finds the same panel by name. The final assignment
		// snaps the scale to exactly one, whatever the last frame's fraction was.
		GameObject pnlGameFinished = GameObject.Find("pnlGameFinished");
		float timer = 0f;
		float time = 1f;
		Vector3 startScale = Vector3.zero;
		Vector3 targetScale = Vector3.one;
		while(timer < time)
		{
			pnlGameFinished.transform.localScale = Vector3.Lerp(startScale, targetScale,timer/time);
			timer += Time.deltaTime;
			yield return new WaitForEndOfFrame();
		}
		
		pnlGameFinished.transform.localScale = Vector3.one;
	}
	
	public void StartGameFinishedScreen()
	{
		// Same stop sequence as GameOverScreen, but without the camera pan, the room changes or
		// the finish plane.
		paused = true;
		timerRunning = false;
		isGameFinished = true;
		SendScoreNow();
		
		playerMotor.enabled = false;
		
		playerMotor.gameObject.GetComponent<MobileFPSInputController>().enabled = false;
		
		StartCoroutine(GameOverRotation());
	}
	
	public void OpenExitOrRestartAfterFinish()
	{
		// Swaps the spinning result panel for the second finish panel.
		dfPanel pnlGameFinished = GameObject.Find("pnlGameFinished").GetComponent<dfPanel>();
		pnlgameFinishedP2.IsVisible = true;
		pnlGameFinished.IsVisible = false;
	}
	IEnumerator ShowSave()
	{
		// Shows the SaveLabel-tagged label for three seconds after each successful save.
		GameObject label = GameObject.FindGameObjectWithTag("SaveLabel");
		label.GetComponent<dfLabel>().IsVisible = true;
		yield return new WaitForSeconds(3);
		label.GetComponent<dfLabel>().IsVisible = false;
	}
	
	public void Save(int order)
	{
		// Checkpoint save with an order number. A write happens only when no save exists or the
		// new order is higher than the stored one, so reaching an earlier checkpoint again never
		// overwrites a later one. Example: with stored order 3, Save(2) and Save(3) return, and
		// Save(4) writes. Calling Load here also replaces saveManager.
		if(PlayerPrefs.HasKey("SavedPosition"))
		{
			Load();
			if(this.saveManager != null && this.saveManager.order >= order)
			{
				return;
			}
		}
		SaveLoadM save = new SaveLoadM();
		save.x = this.shooter.transform.position.x;
		save.y = this.shooter.transform.position.y;
		save.z = this.shooter.transform.position.z;
		save.rotationX = this.shooter.transform.eulerAngles.x;
		save.rotationY = this.shooter.transform.eulerAngles.y;
		save.rotationZ = this.shooter.transform.eulerAngles.z;
		save.order = order;
		PlayerPrefs.SetInt("isSaved",1);
		//serijalizuj to
		string serializedVariable = string.Join(";", new string[] {
			save.x.ToString(CultureInfo.InvariantCulture),
			save.y.ToString(CultureInfo.InvariantCulture),
			save.z.ToString(CultureInfo.InvariantCulture),
			save.rotationX.ToString(CultureInfo.InvariantCulture),
			save.rotationY.ToString(CultureInfo.InvariantCulture),
			save.rotationZ.ToString(CultureInfo.InvariantCulture),
			save.order.ToString(CultureInfo.InvariantCulture)
		});
		// Save your modified varible the usual way using PlayerPrefs 
		print("sacuvao"+new Vector3(save.x,save.y,save.z));
		// The string is seven invariant-culture numbers joined by semicolons, in the order x, y,
		// z, rotationX, rotationY, rotationZ, order; Load reads them back by position.
		PlayerPrefs.SetString("SavedPosition",serializedVariable);
		StartCoroutine(ShowSave());
	}
	
	public void Load()
	{
		// Leaves saveManager unchanged when there is no key or fewer than seven fields, while a
		// malformed number makes Parse throw. InvariantCulture matches Save, so a dot decimal
		// separator is read the same way under every system locale.
		string savedPosition = string.Empty;
		if(PlayerPrefs.HasKey("SavedPosition"))
		{
			savedPosition = PlayerPrefs.GetString("SavedPosition");
		}
		else
		{
			return;
		}
		
		string[] parts = savedPosition.Split(';');
		if(parts.Length < 7)
			return;
		
		SaveLoadM saveObject = new SaveLoadM();
		saveObject.x = float.Parse(parts[0], CultureInfo.InvariantCulture);
		saveObject.y = float.Parse(parts[1], CultureInfo.InvariantCulture);
		saveObject.z = float.Parse(parts[2], CultureInfo.InvariantCulture);
		saveObject.rotationX = float.Parse(parts[3], CultureInfo.InvariantCulture);
		saveObject.rotationY = float.Parse(parts[4], CultureInfo.InvariantCulture);
		saveObject.rotationZ = float.Parse(parts[5], CultureInfo.InvariantCulture);
		saveObject.order = int.Parse(parts[6], CultureInfo.InvariantCulture);
		this.saveManager = saveObject;
	}
	
	public void DeleteSave()
	{
		// Only the preference is removed; a saveManager already loaded stays in memory.
		if(PlayerPrefs.HasKey("SavedPosition"))
		{
			PlayerPrefs.DeleteKey("SavedPosition");
		}
	}
}
