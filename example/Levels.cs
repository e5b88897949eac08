// The editor's part, for the example and the tests: the levels and prefabs that the scenes would
// hold, built in code with only the objects, tags, components and inspector references that the
// scripts look up or read. Art is blank: the engine stand-in hands out placeholder clips and materials.
using System;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Register must run before any level loads, since Game reads the ProgressBar, zombie and pick-up
/// prefabs through Resources.Load under the same paths that Register names.
/// </summary>
public static class Levels
{
	/// The rooms in course order, as GameManager.FindAllRooms looks them up.
	public static readonly string[] Rooms = { "B01", "11", "08", "15", "17", "B07", "B08", "18", "14", "07", "10", "B02", "B03_anim", "06", "05", "13", "16", "B09_anim", "B10", "09", "12", "03", "04", "B04_anim", "B05", "02", "01", "B13", "B14", "B11_anim", "B12", "B15", "B16", "B17", "B18", "B06" };

	/// Registers the build settings' levels, the prefabs and what kind of asset each Resources folder holds.
	public static void Register()
	{
		// Kind says which asset type a Resources folder holds, so the lava's
		// Resources.Load("Audio/muzika/lava") in Game can be cast to AudioClip, and CameraAudio's
		// clip lookups under the same folder return clips.
		Host.Kind("Audio/", typeof(AudioClip));
		Host.Kind("avatar i teksture/", typeof(Material));
		// Level 0 is the menu that Program loads first, and level 1 is the game that
		// SplashScreen.StartSplash(1) moves to; each delegate builds its scene when the level
		// loads.
		Host.Level(0, "MainMenu", Menu);
		Host.Level(1, "Maze", Game);
		// Both player prefabs come from Player; the flag picks the networked components or the
		// single-player PlayerHealth.
		Host.Prefab("SinglePlayer/PlayerMaze", () => Player("PlayerMaze", false));
		Host.Prefab("Multiplayer/Player", () => Player("Player", true));
		Host.Prefab("prefabs/RIP", () => new GameObject("RIP"));
		Host.Prefab("prefabs/zombie", Monster);
		Host.Prefab("prefabs/ProgressBar", () => { GameObject bar = Obj("ProgressBar"); bar.AddComponent<dfProgressBar>(); bar.AddComponent<dfFollowObject>(); return bar; });
		// Each pick-up name serves as both the object's name and its tag, and since C# gives every
		// foreach iteration its own variable, each factory keeps its own name.
		foreach (string pickUp in new[] { "BulletSuplements", "CoinSuplements" })
			Host.Prefab("prefabs/" + pickUp, () => { GameObject go = Obj(pickUp, null, pickUp); go.AddComponent<BoxCollider>().isTrigger = true; go.AddComponent<Supplement>(); return go; });
	}

	/// <summary>
	/// Position is set after parenting, and transform.position is a world position, so the given
	/// point is where the object ends up whatever its parent; for example, spot1 sits at x -6, z 40
	/// in the world, not at an offset from EnemyGenerator.
	/// </summary>
	public static GameObject Obj(string name, Transform parent = null, string tag = null, Vector3 position = default)
	{
		var go = new GameObject(name);
		if (tag != null) go.tag = tag;
		if (parent != null) go.transform.parent = parent;
		go.transform.position = position;
		return go;
	}

	/// <summary>
	/// Creates a named child and returns the added component rather than the object; a null parent
	/// gives a root object, as for pnlSplash.
	/// </summary>
	public static T Ui<T>(string name, Transform parent) where T : Component
	{
		return Obj(name, parent).AddComponent<T>();
	}

	/// Level 0: the menu's camera and sounds, its manager and notification, the shop, a coins label and the splash.
	static void Menu()
	{
		GameObject camera = Obj("Main Camera", null, "MainCamera");
		camera.AddComponent<Camera>();
		camera.AddComponent<AudioSource>();
		CameraAudioMainMenu cm = camera.AddComponent<CameraAudioMainMenu>();
		Transform gui = Obj("UI Root", null, "Gui").transform;
		gui.gameObject.AddComponent<dfGUIManager>();
		// The menu manager gets the camera's CameraAudioMainMenu and the controls it drives.
		DfManager manager = Obj("DfManager").AddComponent<DfManager>();
		manager.cm = cm;
		manager.pnlGlobalNotification = Ui<dfPanel>("pnlGlobalNotification", gui);
		// DfManager.GlobalNotification finds its tween with GetComponent<dfTweenFloat>() and plays
		// it, so the panel needs one; the panel starts hidden until a notification shows it.
		manager.pnlGlobalNotification.gameObject.AddComponent<dfTweenFloat>();
		manager.pnlGlobalNotification.IsVisible = false;
		manager.lblGNotificationText = Ui<dfLabel>("lblGNotificationText", manager.pnlGlobalNotification.transform);
		manager.btnBuyAdsControl = Ui<dfButton>("btnBuyAdsControl", gui);
		manager.cbxAds = Ui<dfCheckbox>("cbxAds", gui);
		manager.cbxAds.IsVisible = false;
		Obj("Shop").AddComponent<Shop>();
		Ui<dfLabel>("lblCoins", gui).gameObject.AddComponent<CoinsControl>();
		Transform splashParent = Ui<dfPanel>("pnlSplash", null).transform;
		SplashScreen splash = Obj("SplashScreen", splashParent).AddComponent<SplashScreen>();
		splash.splashText = Ui<dfLabel>("splashText", splashParent);
		splash.lblProgress = Ui<dfLabel>("lblProgress", splashParent);
		splash.splash = Ui<dfTextureSprite>("splash", splashParent);
		// The chained assignment makes both the splash text and the splash sprite start fully
		// transparent.
		splash.splashText.Opacity = splash.splash.Opacity = 0f;
	}

	/// Level 1: the game manager and its lobby, with every control and object its inspector names,
	/// the rooms, spawn points, sky, lava, finish and checkpoint label.
	static void Game()
	{
		Transform gui = Obj("UI Root", null, "Gui").transform;
		gui.gameObject.AddComponent<dfGUIManager>();
		// PlayerDatabase sends its RPCs through networkView, so it shares its object with a
		// NetworkView, on the object tagged ServerCore.
		Obj("ServerCore", null, "ServerCore").AddComponent<NetworkView>().gameObject.AddComponent<PlayerDatabase>();
		Obj("Shop").AddComponent<Shop>();
		Ui<dfLabel>("lblCoins", gui).gameObject.AddComponent<CoinsControl>();
		dfProgressBar health = Ui<dfProgressBar>("Health", gui);
		// The label is tagged and then hidden through its tag, so Program can later check it by
		// tag and see whether Save showed it.
		Ui<dfLabel>("SaveLabel", gui).tag = "SaveLabel";
		GameObject.FindGameObjectWithTag("SaveLabel").GetComponent<dfLabel>().IsVisible = false;
		dfPanel finished = Ui<dfPanel>("pnlGameFinished", gui);
		// lblGameFinished sits inside an inner panel of the finish panel; Program reads it by name
		// once the finish is reached.
		Ui<dfLabel>("lblGameFinished", Obj("pnlInner", finished.transform).transform);
		finished.IsVisible = false;

		GameObject managerObject = Obj("GameManager", null, "manager");
		managerObject.AddComponent<NetworkView>();
		GameManager gm = managerObject.AddComponent<GameManager>();
		managerObject.AddComponent<GUIMain>();
		gm.playerProgressBar = health;
		Obj("ControlY").AddComponent<ControlY>();
		gm.camOptions = Ui<dfSlider>("sldSensitivity", gui).gameObject.AddComponent<CameraOptions>();
		gm.camOptions.controles = new[] { Ui<dfPanel>("pnlLook", gui).gameObject.AddComponent<CameraControl>() };
		gm.mesec = Obj("Mesec");
		gm.mesec.AddComponent<MeshRenderer>();
		gm.dan = Obj("Dan");
		gm.noc = Obj("Noc");
		gm.blueSpawns = Obj("blueSpawns").transform;
		// Three blue spawn points at x 0, 2 and 4, one unit above the ground.
		for (int i = 0; i < 3; i++) Obj("spawn" + i, gm.blueSpawns, null, new Vector3(i * 2f, 1f, 0f));
		gm.radarMain = Obj("Radar", gui).AddComponent<RadarMain>();
		gm.lblPNameDM = Ui<dfLabel>("lblPNameDM", gui).gameObject;
		// Four health bars tagged ProgressBar start inactive; their FollowObject moves nothing
		// until mainCamera and attach are set.
		gm.bars = new GameObject[4];
		for (int i = 0; i < gm.bars.Length; i++)
		{
			gm.bars[i] = Ui<dfProgressBar>("bar" + i, gui).gameObject;
			gm.bars[i].tag = "ProgressBar";
			gm.bars[i].AddComponent<FollowObject>();
			gm.bars[i].SetActive(false);
		}
		gm.decal8Materials = new[] { new Material { name = "decal8" } };
		gm.graphites = new[] { new Material { name = "graphite0" }, new Material { name = "graphite1" } };
		// progressBar is a GameObject field, so it must be set before the reflection loop below,
		// which would otherwise fill it with a placeholder panel.
		gm.progressBar = (GameObject)Resources.Load("prefabs/ProgressBar");
		gm.monsters = new[] { (GameObject)Resources.Load("prefabs/zombie") };
		gm.suplements = new[] { (GameObject)Resources.Load("prefabs/BulletSuplements"), (GameObject)Resources.Load("prefabs/CoinSuplements") };
		// Every public instance field still null gets a placeholder named after the field:
		// GameObject fields get an object with a dfPanel, dfTweenPlayableBase fields get a
		// dfTweenFloat, and dfControl or dfTouchJoystick fields get an object with a component of
		// that type. Fields of other types stay null.
		foreach (FieldInfo f in typeof(GameManager).GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			if (f.GetValue(gm) != null) continue;
			if (f.FieldType == typeof(GameObject)) f.SetValue(gm, Ui<dfPanel>(f.Name, gui).gameObject);
			else if (f.FieldType == typeof(dfTweenPlayableBase)) f.SetValue(gm, Ui<dfTweenFloat>(f.Name, gui));
			else if (typeof(dfControl).IsAssignableFrom(f.FieldType) || f.FieldType == typeof(dfTouchJoystick))
				f.SetValue(gm, Obj(f.Name, gui).AddComponent(f.FieldType));
		}
		// This must come after the loop, which fills these controls; pnlTeam and pnlDeathMatch are
		// hidden through their dfPanel.
		foreach (dfControl hidden in new dfControl[] { gm.pnlMenuOptions, gm.pnlShop, gm.pnlCoins, gm.pnlWarning, gm.pnlGlobalNotification, gm.pnlBigNotification, gm.pnlGameOver, gm.pnlgameFinishedP2, gm.pnlConfirmExit, gm.pnlLoading, gm.pnlTeam.GetComponent<dfPanel>(), gm.pnlDeathMatch.GetComponent<dfPanel>(), gm.sniper })
			hidden.IsVisible = false;
		// These controls get a dfTweenFloat beside them, in the way the menu's notification panel
		// carries the tween that GlobalNotification looks up.
		gm.btnFullHP.gameObject.AddComponent<dfTweenFloat>();
		gm.btnCoins.gameObject.AddComponent<dfTweenFloat>();
		gm.btnCoins.gameObject.AddComponent<dfTweenFloat>();
		gm.pnlGlobalNotification.gameObject.AddComponent<dfTweenFloat>();
		gm.pnlBigNotification.gameObject.AddComponent<dfTweenFloat>();
		// The team label's Drag_PlayerLabel shows its name on the lblName child.
		gm.playerInTeam.gameObject.AddComponent<Drag_PlayerLabel>()._label = Ui<dfLabel>("lblName", gm.playerInTeam.transform);
		Ui<dfLabel>("lblDragCursor", gui).gameObject.AddComponent<Drag_Cursor>();
		// Eight hit indicators under pnlHitted, with sides 0 to 7.
		for (int side = 0; side < 8; side++) Ui<dfTweenFloat>("hit" + side, gm.pnlHitted.transform).gameObject.AddComponent<ShowHit>().side = side;
		// SpinAround turns the sky at its default 10 degrees a second around the up axis.
		Obj("Sky").AddComponent<SpinAround>();
		for (int i = 0; i < 2; i++) Obj("shopModel" + i, null, "ShopModels");

		// Room i is placed at z = i * 20, so the 36 rooms run from z 0 to z 700, where the last
		// room, B06, lines up with finishHere and finish_collider.
		for (int i = 0; i < Rooms.Length; i++) Obj(Rooms[i], null, null, new Vector3(0f, 0f, i * 20f));
		Obj("finishHere", null, null, new Vector3(0f, 0f, 700f));
		Obj("lookatCube", null, null, new Vector3(0f, 0f, 710f));
		Obj("refCubeLeft", null, null, new Vector3(-20f, 0f, 710f));
		Obj("refCubeRight", null, null, new Vector3(20f, 0f, 710f));
		// The lava at z 100 is a trigger; LavaDeath plays its AudioSource and starts the damage
		// when a Player-tagged object with PlayerHealth enters, and stops both when it leaves.
		GameObject lava = Obj("Lava", null, "Lava", new Vector3(0f, 0f, 100f));
		lava.AddComponent<BoxCollider>().isTrigger = true;
		lava.AddComponent<AudioSource>().clip = (AudioClip)Resources.Load("Audio/muzika/lava");
		lava.AddComponent<LavaDeath>();
		Obj("finish_collider", null, null, new Vector3(0f, 0f, 700f)).AddComponent<BoxCollider>().isTrigger = true;

		// A monster generator with its two patrol spots, and a pick-up generator with its trigger zone.
		Transform monsters = Obj("EnemyGenerator", null, null, new Vector3(0f, 0f, 40f)).transform;
		monsters.gameObject.AddComponent<EnemyGenerator>();
		// Obj places the patrol spots at world x -6 and x 6, level with the generator at z 40,
		// even though they are its children.
		Obj("spot1", monsters, null, new Vector3(-6f, 0f, 40f));
		Obj("spot2", monsters, null, new Vector3(6f, 0f, 40f));
		// The generator's trigger child sits at the generator's own position.
		Obj("EnemyGeneratorChild", monsters, null, monsters.position).AddComponent<EnemyGeneratorChild>().gameObject.AddComponent<BoxCollider>().isTrigger = true;
		// The pick-up generator stands at x 12, z 60, the same depth where Program later puts the
		// player for the checkpoint.
		GameObject pickUps = Obj("SuplementsGenerator", null, null, new Vector3(12f, 0f, 60f));
		pickUps.AddComponent<SuplementsGenerator>();
		GameObject zone = Obj("SuplementsGeneratorChild", pickUps.transform, null, pickUps.transform.position);
		zone.AddComponent<BoxCollider>().isTrigger = true;
		zone.AddComponent<SuplementsGeneratorChild>();
	}

	/// A monster as the "Monsters" pool spawns it: collider, sound, animation, agent, health, AI and its skinned mesh.
	static GameObject Monster()
	{
		GameObject monster = Obj("zombie", null, "Enemy");
		// A 1 by 2 by 1 box, the same collider size the player gets.
		monster.AddComponent<BoxCollider>().size = new Vector3(1f, 2f, 1f);
		monster.AddComponent<AudioSource>();
		monster.AddComponent<Animation>();
		monster.AddComponent<NavMeshAgent>();
		monster.AddComponent<EnemyHp>();
		monster.AddComponent<EnemyAI>();
		Obj("zombi001", monster.transform).AddComponent<SkinnedMeshRenderer>();
		return monster;
	}

	/// The player: the single-player "PlayerMaze", or the networked "Player" of the multiplayer games.
	static GameObject Player(string name, bool networked)
	{
		// LavaDeath only reacts to objects tagged Player, and among them only to those with
		// PlayerHealth.
		GameObject player = Obj(name, null, "Player");
		GameObject avatar = Obj("avatar", player.transform);
		player.AddComponent<CharacterController>();
		player.AddComponent<BoxCollider>().size = new Vector3(1f, 2f, 1f);
		player.AddComponent<CharacterMotorCS>();
		player.AddComponent<MobileFPSInputController>();
		player.AddComponent<AudioSource>();
		// The networked player gets HealthAndDamage instead of PlayerHealth, so only the
		// single-player PlayerMaze takes lava damage.
		if (networked)
		{
			player.AddComponent<NetworkView>();
			// RefreshLabelName writes the player's object name into this child label.
			player.AddComponent<RadarMarker>().label = Ui<dfLabel>("lblRadarName", player.transform);
			player.AddComponent<HealthAndDamage>();
			player.AddComponent<MovementUpdate>();
		}
		else player.AddComponent<PlayerHealth>();
		player.AddComponent<WeaponAudio>().lastWeaponSound = "Glock";
		// The AudioSource is added before CameraAudio, so CameraAudio's Awake takes it as the
		// effect source and adds only the thunder and walk sources.
		GameObject camera = Obj("Main Camera", player.transform, "MainCamera", new Vector3(0f, 0.8f, 0f));
		camera.AddComponent<Camera>();
		camera.AddComponent<AudioSource>();
		camera.AddComponent<CameraAudio>();
		// AnimationController gets a third-person avatar with its Animation and skinned mesh, plus
		// a first-person avatar and camera under the main camera, and a weapon point under each
		// avatar.
		AnimationController anim = player.AddComponent<AnimationController>();
		anim.avatar = avatar;
		anim.avatar.AddComponent<Animation>();
		Obj("avatar", anim.avatar.transform).AddComponent<SkinnedMeshRenderer>();
		anim.avatarFPS = Obj("avatarFPS", camera.transform);
		anim.avatarFPS.AddComponent<Animation>();
		Obj("Avatar_FPS", anim.avatarFPS.transform).AddComponent<SkinnedMeshRenderer>();
		anim.cameraFPS = Obj("cameraFPS", camera.transform).AddComponent<Camera>();
		anim.weaponPosFPS = Obj("weaponPosFPS", anim.avatarFPS.transform);
		anim.weaponPos = Obj("weaponPos", anim.avatar.transform);
		return player;
	}
}
