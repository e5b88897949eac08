/*
 * Tests the level's monsters, pick-ups, coins shop, grenade counts, weapon sounds, projectiles and
 * player animations. Each test starts from a fresh host through Game.Level, Game.Menu or
 * Game.Fresh and adds hand-built objects. The helpers trigger the monster generator with the local
 * shooter, count attack sounds, add tagged wall triggers and create a second networked player.
 * Spawn returns every monster in the scene, so its count grows with each spawn.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class MonstersAndWeaponsTests
{
	static EnemyAI[] Spawn(out EnemyGenerator gen)
	{
		// Entering the generator's child trigger with the shooter asks for a spawn. All EnemyAI in
		// the scene are returned, earlier ones included.
		gen = Object.FindObjectOfType<EnemyGenerator>();
		Host.Enter(Object.FindObjectOfType<EnemyGeneratorChild>().gameObject, Helpers.GetShooter());
		return Object.FindObjectsOfType<EnemyAI>();
	}

	/// <summary>
	/// Counts the attack clips this monster has played, meaning those whose names start with
	/// Zombie.
	/// </summary>
	static int Attacks(EnemyAI ai) { return ai.audio.Played.Count(c => c.StartsWith("Zombie")); }

	static GameObject Wall(string tag)
	{
		GameObject wall = Levels.Obj(tag, null, tag);
		wall.AddComponent<BoxCollider>().isTrigger = true;
		return wall;
	}

	static GameObject OtherPlayer()
	{
		GameObject other = null;
		// Owner 1 makes this instance another player's rather than the local one's, so it shows
		// the full avatar.
		Host.Build(() => { other = (GameObject)Object.Instantiate(Resources.Load("Multiplayer/Player")); other.networkView.SetOwner(1); });
		return other;
	}

	static dfLabel Label(string name) { return GameObject.Find(name).GetComponent<dfLabel>(); }

	[Fact]
	public void SpawnMonsterPutsTwoMonstersBesideTheGeneratorAndBlocksRespawnFor120s()
	{
		GameManager gm = Game.Level();
		EnemyAI[] monsters = Spawn(out EnemyGenerator gen);
		Assert.Equal(2, monsters.Length);
		// The two monsters appear at these exact spots beside the generator. Both head first for
		// the generator's first child spot, and each gets a bar under the GUI floating 2.1 above
		// it.
		Assert.True(monsters[0].transform.position == new Vector3(1f, 0.5f, 41f));
		Assert.True(monsters[1].transform.position == new Vector3(-1f, 0.5f, 39f));
		foreach (EnemyAI ai in monsters)
		{
			Assert.Same(gen.transform.GetChild(0), ai.spot1);
			Assert.Same(gen.transform.GetChild(1), ai.spot2);
			Assert.Same(ai.spot1, ai.goTo);
			Assert.StartsWith("skin", ai.transform.FindChild("zombi001").GetComponent<SkinnedMeshRenderer>().material.name);
			dfFollowObject bar = ai.GetComponent<EnemyHp>().ProgressBar.GetComponent<dfFollowObject>();
			Assert.Same(ai.gameObject, bar.attach);
			Assert.Same(gm.GUI.transform, bar.transform.parent);
			Assert.True(bar.offset == new Vector3(0f, 2.1f, 0f));
		}
		Assert.Same(gen, Object.FindObjectOfType<EnemyGeneratorChild>().enemyGen);
		Assert.True(gen.cantRespawn);
		// The respawn block still holds at 119.5 s, when a new entry adds nothing. It is lifted by
		// 120.5 s, when a second pair joins the first for 4 in all.
		Host.Advance(119.5f, 0.5f);
		Assert.Equal(2, Spawn(out gen).Length);
		Host.Advance(1f, 0.5f);
		Assert.False(gen.cantRespawn);
		Assert.Equal(4, Spawn(out gen).Length);
	}

	[Fact]
	public void MonsterPatrolsSpotsThePlayerChasesAndAttacksOnceASecond()
	{
		Game.Level();
		EnemyAI[] monsters = Spawn(out _);
		EnemyAI ai = monsters[0];
		// Patrol switches the goal to spot2 by 3 s and back to spot1 by 5 s.
		Host.Advance(3f);
		Assert.Same(ai.spot2, ai.goTo);
		Host.Advance(2f);
		Assert.Same(ai.spot1, ai.goTo);
		Assert.False(ai.haveTarget);

		GameObject player = Helpers.GetShooter();
		// The player stands 10 away, on the side facing away from the other monster. A 4×4×4 box
		// halfway hides him, and removing it lets the monster see him on the next frame.
		Vector3 away = (ai.transform.position - monsters[1].transform.position).normalized;
		player.transform.position = ai.transform.position + away * 10f;
		GameObject wall = Levels.Obj("Wall", null, null, ai.transform.position + away * 5f);
		wall.AddComponent<BoxCollider>().size = new Vector3(4f, 4f, 4f);
		Host.Frame();
		Assert.False(ai.haveTarget);
		Object.Destroy(wall);
		Host.Frame();
		Assert.True(ai.haveTarget);
		Host.Advance(1f);
		Assert.True(Vector3.Distance(ai.transform.position, player.transform.position) < 7f);
		// Frames run until the first attack sound, at most 150, and the monster must then be
		// within 2. Attacks come once a second: one sound 0.9 s later, two by 1.1 s.
		int frames = 0;
		while (Attacks(ai) == 0 && frames++ < 150) Host.Frame();
		Assert.True(Vector3.Distance(ai.transform.position, player.transform.position) < 2f);
		Host.Advance(0.9f);
		Assert.Equal(1, Attacks(ai));
		Host.Advance(0.2f);
		Assert.Equal(2, Attacks(ai));
		ai.HitEnemy();
		// A hit takes 10 from the player's health.
		Assert.Equal(90, player.GetComponent<PlayerHealth>().health);
	}

	[Fact]
	public void MonsterStopsInShopOrPauseDropsAFarTargetAndHitsBoostIt()
	{
		GameManager gm = Game.Level();
		EnemyAI[] monsters = Spawn(out _);
		EnemyAI ai = monsters[0];
		Host.Frame();
		Transform player = Helpers.GetShooter().transform;
		Vector3 away = (ai.transform.position - monsters[1].transform.position).normalized;
		player.position = ai.transform.position + away * 15f;
		Host.Advance(0.2f);
		Assert.True(ai.haveTarget);
		// Each pair opens and then closes a panel. While the shop or coins panel is open the
		// monster does not move for a full second, and it moves within 0.2 s of the panel closing.
		foreach (System.Action[] panel in new[] { new System.Action[] { gm.ShopFromHud, gm.HudFromShop }, new System.Action[] { gm.CoinsFromHud, gm.HudFromCoins } })
		{
			panel[0]();
			Host.Frame();
			Vector3 at = ai.transform.position;
			Host.Advance(1f);
			Assert.True(at == ai.transform.position);
			panel[1]();
			Host.Advance(0.2f);
			Assert.False(at == ai.transform.position);
		}

		// Two 10-damage hits raise move speed from 5 to 5.4. At 15 away the monster keeps its
		// target; at 30 it drops the target and its speed returns to 5.
		ai.GetComponent<EnemyHp>().GetDamaged(10);
		ai.GetComponent<EnemyHp>().GetDamaged(10);
		Assert.Equal(5.4f, ai.moveSpeed, 3);
		player.position = ai.transform.position + away * 30f;
		Host.Frame();
		Assert.False(ai.haveTarget);
		Assert.Equal(5f, ai.moveSpeed);
	}

	[Fact]
	public void KilledMonsterCountsGoesBackToItsPoolDropsAPickUpAndComesBackWhole()
	{
		GameManager gm = Game.Level();
		EnemyGenerator gen;
		EnemyHp hp = Spawn(out gen)[0].GetComponent<EnemyHp>();
		Host.Frame();
		dfProgressBar bar = hp.ProgressBar;
		int kills = gm.MonsterKills;
		Vector3 at = hp.transform.position;
		// A 100-damage hit marks the monster destroyed and plays Death. 1.2 s later the monster
		// and its bar are inactive, the kill count has grown by 1, and a bullet pick-up lies where
		// it died.
		hp.GetDamaged(100);
		Assert.True(hp.GetComponent<EnemyAI>().destroyed);
		Assert.True(hp.animation.IsPlaying("Death"));
		Host.Advance(1.2f);
		Assert.False(hp.gameObject.activeSelf);
		Assert.False(bar.gameObject.activeSelf);
		Assert.Equal(kills + 1, gm.MonsterKills);
		GameObject drop = GameObject.FindGameObjectWithTag("BulletSuplements");
		Assert.True(drop.transform.position == at);

		// SpawnMonster brings back the same pooled object whole: full health, not destroyed, skin
		// shown and death animation at normal speed. A lava death also counts as a kill.
		gen.SpawnMonster();
		Assert.True(hp.gameObject.activeSelf);
		Assert.Equal(100, hp.Health);
		Assert.False(hp.GetComponent<EnemyAI>().destroyed);
		Assert.True(hp.GetComponentInChildren<SkinnedMeshRenderer>().enabled);
		Assert.Equal(1f, hp.animation["Death"].speed);
		hp.DeathByLava();
		Host.Advance(1.2f);
		Assert.False(hp.gameObject.activeSelf);
		Assert.Equal(kills + 2, gm.MonsterKills);
	}

	[Fact]
	public void LavaAndTheWallSqueezeHurtAMonsterAndOneAliveAfter250sIsDespawned()
	{
		Game.Level();
		EnemyAI[] monsters = Spawn(out EnemyGenerator gen);
		Host.Frame();
		EnemyHp hp = monsters[0].GetComponent<EnemyHp>(), squeezed = monsters[1].GetComponent<EnemyHp>();
		GameObject lava = GameObject.FindGameObjectWithTag("Lava");
		// Two entries and 2.5 s in the lava leave 85, and health holds after leaving.
		Host.Enter(lava, hp.gameObject);
		Host.Enter(lava, hp.gameObject);
		Host.Advance(2.5f);
		Assert.Equal(85, hp.Health);
		Host.Exit(lava, hp.gameObject);
		Host.Advance(2f);
		Assert.Equal(85, hp.Health);

		// Lava entry costs 5 and the left wall nothing, which leaves 95. Adding the right wall
		// destroys the monster. After the respawn a new lava entry again leaves 95, which shows
		// health came back full.
		Host.Enter(lava, squeezed.gameObject);
		Host.Enter(Wall("WallLeft"), squeezed.gameObject);
		Host.Frame();
		Assert.Equal(95, squeezed.Health);
		Host.Enter(Wall("WallRight"), squeezed.gameObject);
		Host.Frame();
		Assert.True(monsters[1].destroyed);
		Host.Advance(1.2f);
		gen.SpawnMonster();
		Host.Frame();
		Assert.False(monsters[1].destroyed);
		Host.Enter(lava, squeezed.gameObject);
		Assert.Equal(95, squeezed.Health);

		hp.gameObject.name = "DarkMan";
		// Named DarkMan, the monster gets a bar floating at 6.05 instead of 2.1.
		hp.SetProgressBar();
		Assert.True(hp.ProgressBar.GetComponent<dfFollowObject>().offset == new Vector3(0f, 6.05f, 0f));
		// Earlier steps already used several seconds of the monster's life. It is still active at
		// this mark and despawned, with its bar, 2 s later.
		Host.Advance(244f, 0.5f);
		Assert.True(hp.gameObject.activeSelf);
		Host.Advance(2f, 0.5f);
		Assert.False(hp.gameObject.activeSelf);
		Assert.False(hp.ProgressBar.gameObject.activeSelf);
	}

	[Fact]
	public void PlayerInPickUpZoneSpawnsAPickUpThatBlocksASecondAndIsReplacedLater()
	{
		Game.Level();
		SuplementsGenerator gen = Object.FindObjectOfType<SuplementsGenerator>();
		GameObject zone = GameObject.Find("SuplementsGeneratorChild"), player = Helpers.GetShooter();
		// The first entry puts a bullet pick-up on the generator and blocks spawning. A second
		// entry leaves the moved pick-up where it is.
		Host.Enter(zone, player);
		GameObject pickUp = GameObject.FindGameObjectWithTag("BulletSuplements");
		Assert.True(pickUp.transform.position == gen.transform.position);
		Assert.True(gen.cantSpawn);
		pickUp.transform.position += Vector3.up;
		Host.Enter(zone, player);
		Assert.True(pickUp.transform.position != gen.transform.position);
		// After 180.5 s spawning is allowed again, and the next entry leaves a single pick-up back
		// on the generator.
		Host.Advance(180.5f, 0.5f);
		Assert.False(gen.cantSpawn);
		Host.Enter(zone, player);
		Assert.Single(GameObject.FindGameObjectsWithTag("BulletSuplements"));
		Assert.True(GameObject.FindGameObjectWithTag("BulletSuplements").transform.position == gen.transform.position);
		Assert.True(gen.cantSpawn);
	}

	[Fact]
	public void PickUpZoneIgnoresOthersAndAReplacementClearsEveryPickUpOfItsKind()
	{
		Game.Level();
		SuplementsGenerator gen = Object.FindObjectOfType<SuplementsGenerator>();
		GameObject zone = GameObject.Find("SuplementsGeneratorChild"), player = Helpers.GetShooter();
		EnemyHp monster = Spawn(out _)[0].GetComponent<EnemyHp>();
		// A monster in the zone spawns nothing.
		Host.Enter(zone, monster.gameObject);
		Assert.False(gen.cantSpawn);
		Host.Frame();
		monster.GetDamaged(100);
		Host.Advance(1.2f);
		Assert.Single(GameObject.FindGameObjectsWithTag("BulletSuplements"));
		// The player's entry leaves one bullet pick-up on the generator, so the monster's drop was
		// cleared along with it.
		Host.Enter(zone, player);
		GameObject[] bullets = GameObject.FindGameObjectsWithTag("BulletSuplements");
		Assert.True(Assert.Single(bullets).transform.position == gen.transform.position);

		// With bullet false the generator spawns coins. DespawnSuplement lifts the block, and the
		// existing bullet pick-up stays untouched.
		gen.bullet = false;
		gen.DespawnSuplement();
		Assert.False(gen.cantSpawn);
		Host.Enter(zone, player);
		Assert.True(Assert.Single(GameObject.FindGameObjectsWithTag("CoinSuplements")).transform.position == gen.transform.position);
		Assert.Equal(bullets, GameObject.FindGameObjectsWithTag("BulletSuplements"));
	}

	[Fact]
	public void ProgressBarsHandsOutAPooledBarUnderTheGuiThatFollowsItsObject()
	{
		GameManager gm = Game.Level();
		ProgressBars bars = null;
		Host.Build(() => bars = Levels.Obj("ProgressBars").AddComponent<ProgressBars>());
		Host.Frame();
		GameObject lava = GameObject.FindGameObjectWithTag("Lava");
		// The pooled bar is attached to the lava, placed under the GUI and enabled.
		bars.SetProgressBars(lava);
		dfFollowObject follow = Object.FindObjectsOfType<dfFollowObject>().Single(f => f.attach == lava);
		Assert.Same(gm.GUI.transform, follow.transform.parent);
		Assert.True(follow.enabled);
	}

	[Fact]
	public void HealthBarTextureShowsRow11ThenTwelveHitsUseUpTheRows()
	{
		Game.Fresh();
		HealthBarTexture bar = null;
		Host.Build(() =>
		{
			Levels.Obj("Main Camera", null, "MainCamera", new Vector3(0f, 0f, -10f)).AddComponent<Camera>();
			GameObject go = Levels.Obj("HealthBar");
			go.AddComponent<MeshFilter>();
			go.AddComponent<MeshRenderer>();
			bar = go.AddComponent<HealthBarTexture>();
		});
		Host.Frame();
		Mesh mesh = bar.GetComponent<MeshFilter>().mesh;
		Assert.False(bar.renderer.enabled);
		// The starting quad shows texture rows between v 113/256 and 124/256, with the renderer
		// off. Eleven hits take the index to −1 and the top v to 1, and a twelfth hit changes
		// nothing.
		Assert.Equal(new[] { 113f / 256, 113f / 256, 124f / 256, 124f / 256 }, mesh.uv.Select(v => v.y));
		for (int hit = 1; hit < 12; hit++) bar.checkHitP();
		Assert.Equal(-1, bar.index);
		Vector2[] last = mesh.uv.ToArray();
		Assert.Equal(1f, last[0].y);
		bar.checkHitP();
		Assert.Equal(last, mesh.uv);

		bar.SetVisible(true);
		Assert.True(bar.renderer.enabled);
		// ResetHealth hides the bar, sets the index to 10 and restores the first rows. After 0.6 s
		// the bar faces −z, toward the camera at z −10.
		bar.ResetHealth();
		Assert.False(bar.renderer.enabled);
		Assert.Equal(10, bar.index);
		Assert.Equal(113f / 256, mesh.uv[0].y);
		Host.Advance(0.6f);
		Assert.True(bar.transform.forward == Vector3.back);
	}

	[Fact]
	public void WeaponLabelNamesTheUnlockedWeaponAtTheCoverflowIndex()
	{
		Game.Fresh();
		dfCoverflow flow = null;
		GunsItemInfo info = null;
		Host.Build(() =>
		{
			flow = Levels.Obj("coverflow").AddComponent<dfCoverflow>();
			info = Levels.Ui<dfLabel>("lblItemName", null).gameObject.AddComponent<GunsItemInfo>();
			info.scroller = flow;
		});
		dfLabel label = info.GetComponent<dfLabel>();
		// With only Knife and Glock unlocked, in that order, index 1 gives Glock. Out-of-range
		// indices are clamped: 9 gives Glock and −1 gives Knife.
		foreach (var (index, name) in new[] { (1, "Glock"), (9, "Glock"), (-1, "Knife") })
		{
			flow.selectedIndex = index;
			Host.Frame();
			Assert.Equal(name, label.Text);
		}
		// Activating AWP changes nothing until Start rebuilds the list; after that, index 2 names
		// AWP.
		GunDefinition.ActivateByName("AWP");
		flow.selectedIndex = 2;
		Host.Frame();
		Assert.Equal("Glock", label.Text);
		info.Start();
		Host.Frame();
		Assert.Equal("AWP", label.Text);
	}

	[Fact]
	public void MarketDialogAsksAboutTheItemPlaysItsShowTweenAndLocksTheMarket()
	{
		Game.Fresh();
		ConfirmDialogMarket dialog = null;
		dfTweenFloat hide = null, show = null;
		Host.Build(() =>
		{
			dialog = Levels.Ui<dfPanel>("ConfirmDialogMarket", null).gameObject.AddComponent<ConfirmDialogMarket>();
			dialog.label = Levels.Ui<dfLabel>("lblQuestion", dialog.transform);
			dialog.panelMarket = Levels.Ui<dfPanel>("pnlMarket", null);
			hide = dialog.gameObject.AddComponent<dfTweenFloat>();
			hide.TweenName = "Hide";
			show = dialog.gameObject.AddComponent<dfTweenFloat>();
			show.TweenName = "Show";
		});
		// A null item leaves the market enabled and plays nothing. An item sets the question,
		// plays only the Show tween and disables the market.
		dialog.Item = null;
		Assert.True(dialog.panelMarket.IsEnabled);
		Assert.False(show.IsPlaying);
		dialog.Item = new MarketItem("AK47");
		Assert.Equal("Are you sure? AK47", dialog.label.Text);
		Assert.True(show.IsPlaying);
		Assert.False(hide.IsPlaying);
		Assert.False(dialog.panelMarket.IsEnabled);
	}

	[Fact]
	public void SavedCoinsShowOnEveryCoinsLabelAndNewCoinsAreSaved()
	{
		Game.Fresh();
		// Saved coins show on the level's label and on a coins label added later. AddCoins saves
		// the new total and updates both labels.
		PlayerPrefs.SetInt("Coins", 25);
		Application.LoadLevel(1);
		Host.Frame();
		Assert.Equal("25", Label("lblCoins").Text);
		Host.Build(() => Levels.Ui<dfLabel>("lblShopCoins", null).gameObject.AddComponent<CoinsControl>());
		Host.Frame();
		Assert.Equal("25", Label("lblShopCoins").Text);
		Object.FindObjectOfType<Shop>().AddCoins(15);
		Assert.Equal(40, PlayerPrefs.GetInt("Coins"));
		Assert.Equal("40", Label("lblCoins").Text);
		Assert.Equal("40", Label("lblShopCoins").Text);
	}

	[Fact]
	public void EachProductIdAddsItsCoinsAndNotifiesInTheMenuAndTheGame()
	{
		// Amounts for tiers 1 to 7. Each tier has two product ids that give the same amount, so
		// the 14 purchases each play Kasa once. An id past the last tier adds nothing.
		int[] amounts = { 15, 50, 90, 200, 450, 1200, 2500 };
		Game.Menu();
		Shop shop = Object.FindObjectOfType<Shop>();
		AudioSource menuSound = Camera.main.audio;
		for (int i = 0; i < amounts.Length; i++)
			foreach (string id in new[] { "shooter" + (i + 1), "iosblockmaze_item" + (i + 1) })
			{
				int before = shop.Coins;
				shop.AddGoldCoins(id);
				Assert.Equal(before + amounts[i], shop.Coins);
				Assert.Equal("You got " + amounts[i] + " block coins.", Label("lblGNotificationText").Text);
			}
		Assert.Equal(14, menuSound.Played.Count(c => c == "Kasa"));
		Assert.True(Object.FindObjectOfType<DfManager>().pnlGlobalNotification.IsVisible);
		int all = shop.Coins;
		shop.AddGoldCoins("shooter8");
		Assert.Equal(all, shop.Coins);

		// Game.Level starts from a fresh host, so the menu's coins do not carry over and shooter2
		// leaves exactly 50, announced on the level's panel.
		GameManager gm = Game.Level();
		shop = Object.FindObjectOfType<Shop>();
		shop.AddGoldCoins("shooter2");
		Assert.Equal(50, shop.Coins);
		Assert.Equal("You got 50 block coins.", gm.lblGNotificationText.Text);
		Assert.True(gm.pnlGlobalNotification.IsVisible);
		Assert.Contains("Kasa", gm.CameraAudio.audio.Played);
	}

	[Fact]
	public void BuyAdsControlTakes200CoinsOrSaysThereAreTooFew()
	{
		Game.Menu();
		Shop shop = Object.FindObjectOfType<Shop>();
		DfManager menu = Object.FindObjectOfType<DfManager>();
		// 199 coins are too few for the 200 cost, so nothing is spent or stored. At 250 the
		// purchase leaves 50, stores 0 under AdsControlEnabled, disables the buy button and shows
		// the ads checkbox.
		shop.Coins = 199;
		shop.BuyAdsControl();
		Assert.Equal(199, shop.Coins);
		Assert.Equal("Insufficient funds. Please get coins.", menu.lblGNotificationText.Text);
		Assert.False(menu.cbxAds.IsVisible);
		Assert.False(PlayerPrefs.HasKey("AdsControlEnabled"));
		shop.Coins = 250;
		shop.BuyAdsControl();
		Assert.Equal(50, shop.Coins);
		Assert.Equal("You have successfully purchased  Ads Control", menu.lblGNotificationText.Text);
		Assert.Equal(0, PlayerPrefs.GetInt("AdsControlEnabled", 1));
		Assert.False(menu.btnBuyAdsControl.enabled);
		Assert.True(menu.cbxAds.IsVisible);
	}

	[Fact]
	public void GrenadeCountsDefaultToThreeAStoredZeroStaysZeroAndTheLevelSetsTheHolders()
	{
		GameManager gm = Game.Level();
		// Each grenade count defaults to 3, and a stored 0 stays 0. The frag count is read from
		// Frag_Grenade, so setting FragGrenade leaves it alone.
		Assert.Equal(new[] { 3, 3, 3 }, new[] { Helpers.GetFlashbang(), Helpers.GetSmokeGrenade(), Helpers.GetFragGrenade() });
		Helpers.SetBomb("Flashbang", 0);
		Helpers.SetBomb("SmokeGrenade", 2);
		Helpers.SetBomb("Frag_Grenade", 0);
		Helpers.SetBomb("FragGrenade", 5);
		Assert.Equal(new[] { 0, 2, 0 }, new[] { Helpers.GetFlashbang(), Helpers.GetSmokeGrenade(), Helpers.GetFragGrenade() });

		GameObject player = Helpers.GetShooter();
		Assert.Same(player.transform.FindChild("Main Camera").gameObject, Helpers.GetMainCameraGO());
		Assert.Same(gm.MainCamera, Helpers.GetMainCamera());
		Assert.Same(player.GetComponent<AnimationController>().weaponPosFPS, Helpers.WeaponPoz);
		HashSet<float> drawn = new HashSet<float>();
		// Over 200 draws, RandomNumber(1.9, 4.7) gives only the whole numbers 1, 2 and 3.
		for (int i = 0; i < 200; i++) drawn.Add(Helpers.RandomNumber(1.9f, 4.7f));
		Assert.Equal(new[] { 1f, 2f, 3f }, drawn.OrderBy(f => f));
	}

	[Fact]
	public void ShootingPlaysTheClipOfTheWeaponLastNamed()
	{
		GameManager gm = Game.Level();
		WeaponAudio weapon = Helpers.GetShooter().GetComponent<WeaponAudio>();
		// One shot plays the Glock clip and takes the magazine from 12 to 11. After joining a
		// deathmatch server, the new shooter also plays Glock.
		gm.Shoot();
		Assert.Equal(new[] { "Glock" }, weapon.audio.Played);
		Assert.Equal(11, GunDefinition.FindByName("Glock").BulletsNow);
		Constants.DEATHMACH = true;
		Network.InitializeServer(5, 25002, false);
		Host.Frame();
		gm.JoinDMGame();
		weapon = Helpers.GetShooter().GetComponent<WeaponAudio>();
		gm.Shoot();
		Assert.Equal(new[] { "Glock" }, weapon.audio.Played);
	}

	[Fact]
	public void WeaponNamesPickTheirClipsLoadedOnceAndASilentVolumeKeepsTheClip()
	{
		GameManager gm = Game.Level();
		WeaponAudio weapon = Helpers.GetShooter().GetComponent<WeaponAudio>();
		weapon.ChangeSound("AK47");
		weapon.StartShooting();
		// Each weapon name maps to its clip. Weapons that share a clip load it once, so the cache
		// holds one entry per distinct clip.
		var clips = new Dictionary<string, string> { { "AK47", "AK47" }, { "M5", "M5" }, { "M4", "M4" }, { "Desert Eagle", "Desert Eagle" }, { "Glock", "Glock" }, { "SPAS", "Shotgun" }, { "Rocket_Launcher_BMFG", "Bazuka 2" }, { "Grenade_Launcher", "Grenade launcher" }, { "AWP", "AWP" }, { "Machine Gun", "Gatling GUN LOOP" }, { "Knife", "SwordWoosh" }, { "Blockalibur", "SwordWoosh" } };
		foreach (var pair in clips)
		{
			weapon.ChangeSound(pair.Key);
			Assert.Equal(pair.Value, weapon.audio.clip.name);
		}
		Assert.Equal(clips.Values.Distinct().Count(), weapon.clips.Count);
		// Another player's machine gun plays a different clip from the local player's.
		WeaponAudio other = OtherPlayer().GetComponent<WeaponAudio>();
		other.ChangeSound("Machine Gun");
		Assert.Equal("Minigun solo", other.audio.clip.name);

		// At zero sound-effects volume a weapon change keeps the current clip, SwordWoosh from the
		// last name. RefreshWeaponSound applies Glock once the volume is back up.
		gm.CameraAudio.SoundEffects = 0f;
		weapon.ChangeSound("Glock");
		Assert.Equal("SwordWoosh", weapon.audio.clip.name);
		gm.CameraAudio.SoundEffects = 0.5f;
		weapon.RefreshWeaponSound();
		Assert.Equal("Glock", weapon.audio.clip.name);
		// StartShooting plays the weapon's clip even after the source's clip was swapped, and
		// StopShooting stops playback.
		weapon.audio.clip = (AudioClip)Resources.Load("Audio/muzika/Kasa");
		weapon.StartShooting();
		Assert.Equal("Glock", weapon.audio.Played.Last());
		weapon.audio.Play();
		weapon.StopShooting();
		Assert.False(weapon.audio.isPlaying);
	}

	[Fact]
	public void RocketHidesAfter10sAndHandsItselfBackToItsAnimationController()
	{
		Game.Level();
		// Host.Prefab supplies the explosion prefab built here, with blast, dim and trunje
		// children.
		GameObject explosion = Host.Prefab("prefabs/explosion", () =>
		{
			GameObject e = Levels.Obj("explosion");
			foreach (string part in new[] { "blast", "dim", "trunje" }) Levels.Obj(part, e.transform);
			return e;
		});
		WeaponBehaviour rocket = null;
		Host.Build(() =>
		{
			GameObject go = Levels.Obj("rocketBMFG");
			go.AddComponent<AudioSource>();
			go.AddComponent<Rigidbody>();
			Levels.Obj("dim rakete", go.transform).SetActive(false);
			rocket = go.AddComponent<WeaponBehaviour>();
			rocket.explosionPrefab = explosion;
		});
		AnimationController owner = Helpers.GetShooter().GetComponent<AnimationController>();
		rocket.SetAnimController(owner);
		Host.Frame();
		// After one frame the dim rakete child is on and the explosion is attached with its blast
		// off. The rocket is still active at 9.8 s; by 10.1 s it is hidden, handed back to its
		// owner and has gravity off.
		Assert.True(rocket.transform.FindChild("dim rakete").gameObject.activeSelf);
		Assert.False(rocket.transform.FindChild("explosion(Clone)").FindChild("blast").gameObject.activeSelf);
		Host.Advance(9.8f);
		Assert.True(rocket.gameObject.activeSelf);
		Host.Advance(0.3f);
		Assert.False(rocket.gameObject.activeSelf);
		Assert.Same(rocket.gameObject, owner.rocketBMFG);
		Assert.False(rocket.rigidbody.useGravity);
	}

	[Fact]
	public void GrenadesFallAndTimeOutType6StaysHolesHideFlashesScaleAndLayersSet()
	{
		Game.Level();
		GameObject explosion = Host.Prefab("prefabs/explosion", () => Levels.Obj("explosion"));
		var projectiles = new Dictionary<int, WeaponBehaviour>();
		BulletHole hole = null;
		MuzzleFlashAnimate flash = null;
		WeaponPos pos = null;
		Host.Build(() =>
		{
			foreach (int type in new[] { 6, 8 })
			{
				GameObject go = Levels.Obj("projectile" + type);
				go.AddComponent<AudioSource>();
				go.AddComponent<Rigidbody>().useGravity = false;
				projectiles[type] = go.AddComponent<WeaponBehaviour>();
				projectiles[type].type = type;
				projectiles[type].explosionPrefab = explosion;
			}
			hole = Levels.Obj("BulletHole").AddComponent<BulletHole>();
			flash = Levels.Obj("MuzzleFlash").AddComponent<MuzzleFlashAnimate>();
			pos = Levels.Obj("WeaponPos").AddComponent<WeaponPos>();
			pos.renderedObjects = new[] { Levels.Obj("gun", pos.transform) };
			Levels.Obj("sight", pos.renderedObjects[0].transform);
		});
		// Type 8 turns gravity on, while type 6 keeps it off.
		Assert.True(projectiles[8].rigidbody.useGravity);
		Assert.False(projectiles[6].rigidbody.useGravity);
		Host.Frame();
		// The muzzle flash hides itself on the first frame. Shown again, it takes a scale between
		// 10.5 and 31.5 and a z angle within 0–90.
		Assert.False(flash.gameObject.activeSelf);
		flash.gameObject.SetActive(true);
		Host.Frame();
		Assert.InRange(flash.transform.localScale.x, 10.5f, 31.5f);
		Assert.InRange(flash.transform.localEulerAngles.z, 0f, 90f);
		// The bullet hole hides between 2.8 and 3.1 s, and hides again within 3.1 s after being
		// shown again.
		Host.Advance(2.8f);
		Assert.True(hole.gameObject.activeSelf);
		Host.Advance(0.3f);
		Assert.False(hole.gameObject.activeSelf);
		hole.gameObject.SetActive(true);
		Host.Advance(3.1f);
		Assert.False(hole.gameObject.activeSelf);
		// By about 13 s type 8 is hidden with gravity off, while type 6 is still active.
		Host.Advance(7f);
		Assert.False(projectiles[8].gameObject.activeSelf);
		Assert.False(projectiles[8].rigidbody.useGravity);
		Assert.True(projectiles[6].gameObject.activeSelf);

		// ObjectsLayer sets only the listed objects, not their children.
		pos.ObjectsLayer(8);
		Assert.Equal(8, pos.renderedObjects[0].layer);
		Assert.Equal(0, pos.transform.FindChild("gun").FindChild("sight").gameObject.layer);
	}

	[Fact]
	public void OwnPlayerWalksOrStandsByMovementWithFootsteps()
	{
		Game.Level();
		GameObject player = Helpers.GetShooter();
		AnimationController anim = player.GetComponent<AnimationController>();
		Animation fps = anim.avatarFPS.animation;
		AudioSource steps = player.transform.FindChild("Main Camera").GetComponents<AudioSource>()[2];
		Host.Frame();
		Host.Frame();
		Assert.True(fps.IsPlaying("StaticGun"));
		Assert.False(steps.isPlaying);
		// Moving 0.1 a frame for three frames plays WalkGun and footsteps. Two still frames return
		// to StaticGun and silence.
		for (int i = 0; i < 3; i++)
		{
			player.transform.position += Vector3.forward * 0.1f;
			Host.Frame();
		}
		Assert.True(fps.IsPlaying("WalkGun"));
		Assert.True(steps.isPlaying);
		Host.Frame();
		Host.Frame();
		Assert.True(fps.IsPlaying("StaticGun"));
		Assert.False(steps.isPlaying);
	}

	[Fact]
	public void AnotherPlayerRunsOrIdlesByMovementAndPlaysItsDeath()
	{
		Game.Level();
		AnimationController anim = OtherPlayer().GetComponent<AnimationController>();
		// A remote player shows the full avatar and hides the first-person one.
		Assert.True(anim.avatar.activeSelf);
		Assert.False(anim.avatarFPS.activeSelf);
		Animation body = anim.avatar.animation;
		Host.Frame();
		Assert.True(body.IsPlaying("Idle Onehanded"));
		anim.transform.position += Vector3.forward;
		Host.Frame();
		Assert.True(body.IsPlaying("Run Onehanded"));
		// Once dead, the avatar plays Death even while moving, and it is back to Idle by 3.6 s.
		anim.Die();
		anim.transform.position += Vector3.forward;
		Host.Frame();
		Assert.True(body.IsPlaying("Death Onehanded"));
		Host.Advance(3.6f);
		Assert.True(body.IsPlaying("Idle Onehanded"));
	}
}
