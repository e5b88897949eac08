/*
 * Drives the whole game level the way the engine would. Each test starts from a fresh host through
 * Game.Level, moves time with Host.Advance and Host.Frame, fires triggers with Host.Enter and
 * Host.Exit, and adds objects inside Host.Build. It then checks GameManager panels and labels, the
 * player and PlayerPrefs. Tests that reload the level look the player and the GameManager up
 * again, because the load replaces them.
 */
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

public class LevelTests
{
	/// <summary>
	/// Looked up on every use, because reloading level 1 puts a new player in the scene.
	/// </summary>
	static GameObject Player { get { return Helpers.GetShooter(); } }
	/// <summary>
	/// Spawn points sit at x 0, 2 or 4 with z 0. The comparison is exact, so it holds only when the
	/// player is placed on those coordinates unchanged.
	/// </summary>
	static bool AtASpawnPoint { get { Vector3 p = Player.transform.position; return new[] { 0f, 2f, 4f }.Contains(p.x) && p.z == 0f; } }
	static bool Tween(Component c) { return c.GetComponent<dfTweenFloat>().IsPlaying; }

	/// A monster standing where it is put: EnemyHp and the EnemyAI it reports to (idle), with a collider.
	static EnemyHp Monster(Vector3 at, float yaw = 0f)
	{
		EnemyHp hp = null;
		Host.Build(() =>
		{
			GameObject m = Levels.Obj("zombie", null, "Enemy", at);
			m.transform.eulerAngles = new Vector3(0f, yaw, 0f);
			m.AddComponent<BoxCollider>().size = new Vector3(1f, 2f, 1f);
			m.AddComponent<Animation>();
			m.AddComponent<NavMeshAgent>();
			hp = m.AddComponent<EnemyHp>();
			// EnemyAI is disabled so the monster stays where it is put; tests still call HitEnemy
			// on it directly. The Host.Frame below runs one frame before the monster is returned.
			m.AddComponent<EnemyAI>().enabled = false;
		});
		Host.Frame();
		return hp;
	}

	static void Finish(float seconds)
	{
		// The run time is set by advancing before the finish trigger. The further 1.1 s passes
		// before tests read the finish label.
		Host.Advance(seconds);
		Host.Enter(GameObject.Find("finish_collider"), Player);
		Host.Advance(1.1f);
	}

	static string FinishText { get { return GameObject.Find("lblGameFinished").GetComponent<dfLabel>().Text; } }

	[Fact]
	public void LevelStartSpawnsThePlayerAtASpawnPoint()
	{
		GameManager gm = Game.Level();
		GameObject player = Helpers.GetShooter();
		Assert.Equal("PlayerMaze(Clone)", player.name);
		// Checks that the spawn container's children point back to it as their parent.
		Assert.Equal(gm.blueSpawns, gm.blueSpawns.GetChild(0).parent);
		Assert.Contains(player.transform.position.x, new[] { 0f, 2f, 4f });
		Assert.Same(player.transform.FindChild("Main Camera").GetComponent<Camera>(), gm.MainCamera);
		Assert.True(Screen.lockCursor);
	}

	[Fact]
	public void RunTimerShowsTheTimeSpentAndADeathResetsIt()
	{
		GameManager gm = Game.Level();
		Host.Advance(65f);
		// The label shows hours, minutes and seconds, so 65 s reads 00:01:05.
		Assert.Equal("00:01:05", gm.lblTime.Text);
		gm.IamDead();
		Host.Advance(1f);
		Assert.Equal("00:00:00", gm.lblTime.Text);
	}

	[Fact]
	public void TimerHoldsAtZeroUntilRevivalAndStopsWhilePaused()
	{
		GameManager gm = Game.Level();
		Host.Advance(10f);
		gm.IamDead();
		// After the death at 10 s the label stays at zero for 2.9 s. At 5.1 s after the death it
		// reads 2 s, so counting resumed about 3 s after the death. The 5 s spent paused add
		// nothing, and 1 s after resuming the label reads 3.
		Host.Advance(2.9f);
		Assert.Equal("00:00:00", gm.lblTime.Text);
		Host.Advance(2.2f);
		Assert.Equal("00:00:02", gm.lblTime.Text);
		gm.MenuOptionsShow();
		Host.Advance(5f);
		Assert.Equal("00:00:02", gm.lblTime.Text);
		gm.MenuOptionsHide();
		Host.Advance(1f);
		Assert.Equal("00:00:03", gm.lblTime.Text);
	}

	[Fact]
	public void SaveKeepsACheckpointThatTheNextLevelLoadSpawnsAt()
	{
		GameManager gm = Game.Level();
		Player.transform.position = new Vector3(3f, 1f, 60f);
		// Saving shows the save label, which is hidden again after 3.1 s. The next load of level 1
		// puts the player exactly on the saved spot.
		gm.Save(2);
		dfLabel label = GameObject.FindGameObjectWithTag("SaveLabel").GetComponent<dfLabel>();
		Assert.True(label.IsVisible);
		Host.Advance(3.1f);
		Assert.False(label.IsVisible);
		Application.LoadLevel(1);
		Host.Frame();
		Assert.True(Player.transform.position == new Vector3(3f, 1f, 60f));
	}

	[Fact]
	public void CheckpointsOnlyMoveForwardAndDeleteSaveForgetsThem()
	{
		GameManager gm = Game.Level();
		Player.transform.position = new Vector3(0f, 1f, 200f);
		gm.Save(5);
		Player.transform.position = new Vector3(0f, 1f, 40f);
		// A save with a lower checkpoint number, or with the same number again, leaves the stored
		// z 200 checkpoint in place.
		gm.Save(3);
		gm.Save(5);
		Application.LoadLevel(1);
		Host.Frame();
		Assert.Equal(200f, Player.transform.position.z);
		// DeleteSave is called on the reloaded level's GameManager. After it, the next load spawns
		// the player at a spawn point again.
		Object.FindObjectOfType<GameManager>().DeleteSave();
		Application.LoadLevel(1);
		Host.Frame();
		Assert.True(AtASpawnPoint);
	}

	[Fact]
	public void DayLightTurnsDayWithItsLabelSunSpinAndThunder()
	{
		GameManager gm = Game.Level();
		AudioSource thunder = gm.MainCamera.GetComponents<AudioSource>()[1];
		bool? turned = null;
		gm.onDayNight += day => turned = day;
		Assert.Equal("mesec", gm.mesec.renderer.material.name);
		Assert.Equal(0.6f, gm.decal8Materials[0].GetFloat("_Brightness"));
		// A fixed seed makes the random draws repeat, and the thunder clip expected at the end
		// depends on it.
		Random.seed = 2;
		// Night still holds at 119 s and the turn to day fires by 121 s. 25 s later the day
		// counter, the sun material and the spin direction have all switched.
		Host.Advance(119f);
		Assert.True(gm.noc.activeSelf);
		Assert.Null(turned);
		Assert.Empty(thunder.Played);
		Host.Advance(2f);
		Assert.True(turned);
		Assert.Equal(0.7f, gm.decal8Materials[0].GetFloat("_Brightness"), 3);
		Host.Advance(25f);
		Assert.Equal("Day: 2", gm.lblDays.Text);
		Assert.Equal("sunce", gm.mesec.renderer.material.name);
		Assert.True(gm.dan.activeSelf && !gm.noc.activeSelf);
		Assert.True(Object.FindObjectOfType<SpinAround>().rotateForward);
		Assert.True(gm.decal8Materials[0].GetFloat("_Brightness") >= 1f);
		Host.Advance(30f);
		Assert.Contains("thunder3", thunder.Played);
	}

	[Fact]
	public void AFallIntoADeathColliderReturnsThePlayerToASpawnPointAndRevivesHim()
	{
		GameManager gm = Game.Level();
		// Ads are enabled and the last placement is cleared, so the final check can only see a
		// placement shown during this fall and revival.
		PlayerPrefs.SetInt("EnableAds", 1);
		AppTrackerAndroid.LastPlacement = null;
		GameObject pit = null;
		Host.Build(() => { pit = Levels.Obj("pit", null, null, new Vector3(0f, -20f, 300f)); pit.AddComponent<BoxCollider>().isTrigger = true; pit.AddComponent<DeathCollider>(); });
		// Five seconds pass first, so the timer holds a value that the fall must reset to zero.
		Host.Advance(5f);
		Player.transform.position = new Vector3(0f, -20f, 300f);
		Host.Enter(pit, Player);
		Assert.True(gm.iAmDead && AtASpawnPoint);
		Assert.Equal("00:00:00", gm.lblTime.Text);
		Assert.Equal("Warrning", gm.lblWarningTitle.Text);
		Assert.Equal("You are returned for your safety! Watch your step!", gm.lblWarningText.Text);
		// Within 3.1 s the player is revived and has control back.
		Host.Advance(3.1f);
		Assert.False(gm.iAmDead);
		Assert.True(Player.GetComponent<CharacterMotorCS>().canControl);
		Assert.Contains(AppTrackerAndroid.LastPlacement, new[] { "video", "inapp" });
	}

	[Fact]
	public void AMonstersHitsHurtPulseAndKillThePlayerWhoComesBackWithFullHealth()
	{
		GameManager gm = Game.Level();
		EnemyAI monster = Monster(Player.transform.position + new Vector3(0f, 0f, -1.5f)).GetComponent<EnemyAI>();
		PlayerHealth health = Player.GetComponent<PlayerHealth>();
		dfTweenFloat[] sides = gm.pnlHitted.GetComponentsInChildren<dfTweenFloat>();
		// Each hit costs 10 health. The monster stands 1.5 behind the player, which lights side 4
		// of the eight hit indicators.
		monster.HitEnemy();
		Assert.Equal(90, health.Health);
		Assert.Equal(new[] { 4 }, Enumerable.Range(0, 8).Where(i => sides[i].IsPlaying));
		Assert.Contains("hit", gm.MainCamera.audio.Played);
		for (int i = 0; i < 4; i++) monster.HitEnemy();
		// Four more hits bring health to 50 without the full-health button pulsing; the sixth hit,
		// at 40, starts it.
		Assert.False(Tween(gm.btnFullHP));
		monster.HitEnemy();
		Assert.Equal(40, health.Health);
		Assert.True(Tween(gm.btnFullHP));
		// Moving the player away does not stop later hits from counting: five more take health to
		// 0 and kill him. He is back at a spawn point by 1.6 s, and alive at full health by 3.1 s.
		Player.transform.position = new Vector3(0f, 1f, 300f);
		for (int i = 0; i < 5; i++) monster.HitEnemy();
		Assert.Equal(0, health.Health);
		Assert.True(gm.iAmDead);
		Host.Advance(1.6f);
		Assert.True(AtASpawnPoint);
		Host.Advance(1.5f);
		Assert.Equal(100, health.Health);
		Assert.False(gm.iAmDead);
	}

	[Fact]
	public void HitsShowTheirSideLavaBurnsUntilLeftAndTheWallSqueezeKillsAtOnce()
	{
		GameManager gm = Game.Level();
		PlayerHealth health = Player.GetComponent<PlayerHealth>();
		dfTweenFloat[] sides = gm.pnlHitted.GetComponentsInChildren<dfTweenFloat>();
		// A monster in front, turned 180°, lights side 0. Monsters at yaw 270 and 90 give sides 2
		// and 6.
		Monster(Player.transform.position + new Vector3(0f, 0f, 1.5f), 180f).GetComponent<EnemyAI>().HitEnemy();
		Assert.Equal(new[] { 0 }, Enumerable.Range(0, 8).Where(i => sides[i].IsPlaying));
		Assert.Equal(new[] { 2, 6 }, new[] { 270f, 90f }.Select(yaw => gm.GetHited(Monster(Vector3.zero, yaw).transform, Player.transform)));

		GameObject lava = GameObject.FindGameObjectWithTag("Lava");
		// Entering twice leaves 85, and staying about one more second takes 5 more. Leaving stops
		// both the burn and its sound.
		Host.Enter(lava, Player);
		Host.Enter(lava, Player);
		Assert.Equal(85, health.Health);
		Assert.True(lava.audio.isPlaying);
		Host.Advance(1.05f);
		Assert.Equal(80, health.Health);
		Host.Exit(lava, Player);
		Host.Advance(2f);
		Assert.Equal(80, health.Health);
		gm.ChangeHealthBarColor();
		// At 80 health the bar is this green.
		Assert.Equal(new Color32(51, 204, 0, 255), GameObject.Find("Health").GetComponent<dfProgressBar>().ProgressColor);
		Assert.False(lava.audio.isPlaying);
		// Staying in the lava from 80 health leaves 5 after 14.9 s and kills within one more
		// second.
		Host.Enter(lava, Player);
		Host.Advance(14.9f);
		Assert.Equal(5, health.Health);
		Host.Advance(1f);
		Assert.True(gm.iAmDead);
		Host.Exit(lava, Player);
		Host.Advance(3.1f);

		GameObject left = null, right = null;
		Host.Build(() => { left = Levels.Obj("wallLeft", null, "WallLeft"); left.AddComponent<BoxCollider>(); right = Levels.Obj("wallRight", null, "WallRight"); right.AddComponent<BoxCollider>(); });
		// Touching only the left wall does nothing; touching both walls kills at once.
		Host.Enter(left, Player);
		Host.Frame();
		Assert.Equal(100, health.Health);
		Host.Enter(right, Player);
		Host.Frame();
		Assert.Equal(0, health.Health);
		Assert.True(gm.iAmDead);
	}

	[Fact]
	public void TheFinishColliderShowsTheTimeAndAPanelLeadsOn()
	{
		GameManager gm = Game.Level();
		Finish(65f);
		// A 65 s run is shown as 00:01:05, and finishing turns off the cursor lock. The next call
		// swaps the first finish panel for the second.
		Assert.EndsWith("for the first time, he did it in \n \n00:01:05", FinishText);
		Assert.Equal(1f, PlayerPrefs.GetFloat("ParcourTime"));
		Assert.Equal(new[] { "tarataaa", "puf" }, gm.MainCamera.audio.Played);
		Assert.False(Screen.lockCursor);
		gm.OpenExitOrRestartAfterFinish();
		Assert.True(gm.pnlgameFinishedP2.IsVisible);
		Assert.False(GameObject.Find("pnlGameFinished").GetComponent<dfPanel>().IsVisible);
	}

	[Fact]
	public void ASlowerRunKeepsTheBestTimeAndAFasterOneReplacesIt()
	{
		Game.Level();
		// A 61 s best is kept by a 121 s run, which misses it, and replaced by a 10 s run.
		Finish(61f);
		Object.FindObjectOfType<GameManager>().RestartParkour();
		Finish(121f);
		Assert.Contains("he missed it", FinishText);
		Assert.Equal(1f, PlayerPrefs.GetFloat("ParcourTime"));
		Object.FindObjectOfType<GameManager>().RestartParkour();
		Finish(10f);
		Assert.Contains("BEST RESULT", FinishText);
		Assert.Equal(0f, PlayerPrefs.GetFloat("ParcourTime"));
	}

	[Fact]
	public void GameOverScreenTurnsOnAllRoomsAndSweepsToTheGameOverPanel()
	{
		GameManager gm = Game.Level();
		Host.Advance(2f);
		Vector3 cube = GameObject.Find("lookatCube").transform.position;
		// Game over turns on every room, including index 20, and removes finishHere. The game-over
		// panel is still hidden at 8 s and shown by 14.5 s with the HUD hidden, and it reports the
		// 2 s run.
		gm.GameOverScreen();
		Assert.NotNull(GameObject.Find(Levels.Rooms[20]));
		Assert.Null(GameObject.Find("finishHere"));
		Host.Advance(8f);
		Assert.False(gm.pnlGameOver.IsVisible);
		Host.Advance(6.5f);
		Assert.True(gm.pnlGameOver.IsVisible && !gm.pnlHud.IsVisible);
		Assert.Equal("00:00:02", gm.lblEndTime.Text);
		Assert.True(Vector3.Distance(cube, GameObject.Find("lookatCube").transform.position) < 0.5f);
		Assert.Equal(0f, PlayerPrefs.GetFloat("ParcourTime"));
	}

	[Fact]
	public void WhenLoggedInTheFinishSendsTheScoreToTheScoreService()
	{
		Game.Level();
		PlayerPrefs.SetInt("LoggedIn", 1);
		PlayerPrefs.SetString("playerName", "Runner");
		var probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		using var listener = new HttpListener();
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
		WWW.routes["scores.example"] = "127.0.0.1:" + port;
		Task<HttpListenerContext> asked = listener.GetContextAsync();
		Finish(5f);
		// The request must arrive within 10 s. The game then gets a reply and 20 short frames to
		// handle it.
		Assert.True(asked.Wait(10000));
		HttpListenerRequest request = asked.Result.Request;
		asked.Result.Response.OutputStream.Write(Encoding.UTF8.GetBytes("<?xml version=\"1.0\"?><string>ok</string>"));
		asked.Result.Response.Close();
		for (int i = 0; i < 20; i++) { Thread.Sleep(10); Host.Frame(); }
		Assert.Equal("GET", request.HttpMethod);
		Assert.Equal("/Service/UserService/SetScore", request.Url.AbsolutePath);
		// The score travels as JSON in the ht query value, padded to six digits: a 5 s run gives
		// 000005.
		JsonElement ht = JsonDocument.Parse(request.QueryString["ht"]).RootElement;
		Assert.Equal("000005", ht.GetProperty("score").GetString());
		Assert.Equal("Runner", ht.GetProperty("nickname").GetString());
	}

	[Fact]
	public void MenusPauseAndResumeAndTheShopAndCoinsPanelsSwitch()
	{
		GameManager gm = Game.Level();
		// The options menu pauses the game with time scale 0. Coins opened from the HUD also
		// pause, and each panel shows only the back button that leads where it came from.
		gm.MenuOptionsShow();
		Assert.True(gm.pnlMenuOptions.IsVisible && gm.paused && !gm.pnlHud.IsVisible);
		Assert.Equal(0f, Time.timeScale);
		gm.MenuOptionsHide();
		Assert.True(!gm.pnlMenuOptions.IsVisible && !gm.paused && gm.pnlHud.IsVisible);
		Assert.Equal(1f, Time.timeScale);
		gm.ShopFromHud();
		Assert.True(gm.inShop && gm.pnlShop.IsVisible && !gm.pnlHud.IsVisible);
		// Two shop models appear with the shop and are removed when the coins panel replaces it.
		Assert.Equal(2, GameObject.FindGameObjectsWithTag("ShopModels").Length);
		gm.CoinsFromShop();
		Assert.True(gm.pnlCoins.IsVisible && !gm.pnlShop.IsVisible && gm.btnBackShopFromCoins.IsVisible && !gm.btnBackHudFromCoins.IsVisible);
		Assert.Empty(GameObject.FindGameObjectsWithTag("ShopModels"));
		gm.ShopFromCoins();
		Assert.True(gm.pnlShop.IsVisible && !gm.pnlCoins.IsVisible);
		gm.HudFromShop();
		Assert.True(!gm.inShop && gm.pnlHud.IsVisible && !gm.pnlShop.IsVisible);
		gm.CoinsFromHud();
		Assert.True(gm.paused && gm.pnlCoins.IsVisible && gm.btnBackHudFromCoins.IsVisible && !gm.btnBackShopFromCoins.IsVisible);
		gm.HudFromCoins();
		Assert.True(!gm.paused && gm.pnlHud.IsVisible && !gm.pnlCoins.IsVisible);
	}

	[Fact]
	public void NotificationsPickTheirTitleAndTheExitWindowLeadsBackToTheMenu()
	{
		GameManager gm = Game.Level();
		// The message text picks the title: the team warning gets Warrning, and the gift message
		// gets Congratulations plus the gift sprite.
		gm.Notification("You need to choose Team!");
		Assert.True(gm.pnlWarning.IsVisible && !gm.giftSprite.IsVisible && gm.tweenWarning.IsPlaying);
		Assert.Equal("Warrning", gm.lblWarningTitle.Text);
		gm.Notification("You got a gift");
		Assert.True(gm.giftSprite.IsVisible);
		Assert.Equal("Congratulations", gm.lblWarningTitle.Text);
		gm.NotificationVisibility();
		Assert.False(gm.pnlWarning.IsVisible);
		// A false second argument colours the text red and starts the coins button's second tween.
		gm.GlobalNotification("Low", false);
		Assert.Equal(new Color32(255, 0, 0, 255), gm.lblGNotificationText.Color);
		Assert.True(gm.pnlGlobalNotification.IsVisible && gm.btnCoins.GetComponents<dfTweenFloat>()[1].IsPlaying);
		gm.GlobalNotificationVisibility();
		Assert.False(gm.pnlGlobalNotification.IsVisible);
		gm.BigNotification("Big");
		Assert.True(gm.pnlBigNotification.IsVisible && Tween(gm.pnlBigNotification));
		gm.OpenConformationWindow();
		Assert.True(gm.pnlConfirmExit.IsVisible && !gm.pnlOptionsMenuOptions.IsVisible);
		gm.CloseConfirmationWindow();
		Assert.True(!gm.pnlConfirmExit.IsVisible && gm.pnlOptionsMenuOptions.IsVisible);
		gm.MenuOptionsShow();
		// Going back to the main menu from a paused game restores time scale 1 and loads level 0
		// on the next frame.
		gm.BackToMainMenu();
		Host.Frame();
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(0, Application.loadedLevel);
	}

	[Fact]
	public void OnlyTheThreeRoomsAroundThePlayerStayActive()
	{
		Game.Level();
		GameObject[] rooms = Levels.Rooms.Select(GameObject.Find).ToArray();
		// Only three of the 36 rooms stay active: 0–2 at the start, 9–11 at z 201, and 33–35 at z
		// 750, where the last room ends the window.
		System.Func<int[]> active = () => Enumerable.Range(0, 36).Where(i => rooms[i].activeSelf).ToArray();
		Host.Advance(1f);
		Assert.Equal(new[] { 0, 1, 2 }, active());
		Player.transform.position = new Vector3(0f, 1f, 201f);
		Host.Advance(1f);
		Assert.Equal(new[] { 9, 10, 11 }, active());
		Player.transform.position = new Vector3(0f, 1f, 750f);
		Host.Advance(1f);
		Assert.Equal(new[] { 33, 34, 35 }, active());
	}

	[Fact]
	public void ChatEscapesAPeersMarkupAndKeepsAWellFormedColour()
	{
		GameManager gm = Game.Level();
		// Peer messages are HTML-escaped unless they begin with exactly the bold name prefix and a
		// well-formed hex colour; then only that prefix keeps its markup. One extra attribute in
		// the prefix gets the whole message escaped. The local player's own message is prefixed
		// with its name in #FFF.
		gm.networkView.RPC("SendMessageToOthers", RPCMode.All, "<img src=x>");
		gm.networkView.RPC("SendMessageToOthers", RPCMode.All, "<b><span style='color: #1A3'>Bob:</span></b> <i>hi");
		gm.networkView.RPC("SendMessageToOthers", RPCMode.All, "<b><span style='color: red' onclick='x'>Eve:</span></b> hi");
		gm.SendMessageToEveryone("1 < 2");
		Assert.Equal("&lt;img src=x&gt;<br>"
			+ "<b><span style='color: #1A3'>Bob:</span></b> &lt;i&gt;hi<br>"
			+ "&lt;b&gt;&lt;span style='color: red' onclick='x'&gt;Eve:&lt;/span&gt;&lt;/b&gt; hi<br>"
			+ "<b><span style='color: #FFF'>PlayerMaze(Clone):</span></b> 1 &lt; 2<br>", gm.MessageBox);
	}

	[Fact]
	public void StatDisplayEscapesChatClampsHealthAndHandsOutFreeBars()
	{
		GameManager gm = Game.Level();
		StatDisplay stats = null;
		Host.Build(() =>
		{
			GameObject go = Levels.Obj("StatDisplay");
			go.AddComponent<NetworkView>();
			stats = go.AddComponent<StatDisplay>();
			stats.radarMain = gm.radarMain;
			stats.textLabel = Levels.Ui<dfRichTextLabel>("chat", go.transform);
			stats.bars = new[] { Levels.Ui<dfProgressBar>("bar", go.transform).gameObject };
			stats.bars[0].AddComponent<FollowObject>();
			stats.bars[0].SetActive(false);
		});
		// StatDisplay escapes the whole message, & included, and adds the player name without
		// markup.
		stats.SendMessageToEveryone("<b>hi</b> & bye");
		Assert.Equal("PlayerMaze(Clone): &lt;b&gt;hi&lt;/b&gt; &amp; bye<br>", stats.MessageBox);
		// Health is clamped to the range 0–100.
		stats.Health = 130;
		Assert.Equal(100, stats.Health);
		stats.Health = -5;
		Assert.Equal(0, stats.Health);
		stats.MainCamera = gm.MainCamera;
		// The one inactive bar is handed out and attached to the player. Asking again, with no bar
		// left, gives null.
		GameObject bar = stats.EnableProgresBar(Player);
		Assert.True(bar.activeSelf);
		Assert.Same(Player, bar.GetComponent<FollowObject>().attach);
		Assert.Null(stats.EnableProgresBar(Player));
		// GameManager hands out its four bars in order, then null.
		Assert.Equal(gm.bars, Enumerable.Range(0, 4).Select(i => gm.EnableProgresBar(Player)));
		Assert.Same(gm.MainCamera, gm.bars[3].GetComponent<FollowObject>().mainCamera);
		Assert.Null(gm.EnableProgresBar(Player));
		// A bar following a point 10 ahead of the camera sits at the screen centre after one
		// frame.
		gm.bars[0].GetComponent<FollowObject>().attach = Levels.Obj("ahead", null, null, gm.MainCamera.transform.position + gm.MainCamera.transform.forward * 10f);
		Host.Frame();
		Assert.Equal(new Vector3(Screen.width / 2, Screen.height / 2, 0f), gm.bars[0].GetComponent<dfControl>().RelativePosition);
	}

	[Fact]
	public void AShotSpendsAGlockRoundAKnifeNoneAndBothHurtTheMonsterInTheMiddle()
	{
		GameManager gm = Game.Level();
		// The monster stands 6 ahead and 0.8 up, in the line of a shot at the screen centre.
		EnemyHp monster = Monster(Player.transform.position + new Vector3(0f, 0.8f, 6f));
		GunDefinition glock = GunDefinition.FindByName("Glock");
		int bullets = glock.BulletsNow;
		gm.AutomaticShootFromAnimController();
		// Within 2.05 s an automatic shot spends one Glock round and deals the Glock's damage.
		// After switching to the knife, two shots spend no rounds and deal the knife's damage
		// twice.
		Host.Advance(2.05f);
		Assert.Equal(bullets - 1, glock.BulletsNow);
		Assert.Equal(100 - glock.Damage, monster.health);
		Player.GetComponent<WeaponAudio>().ChangeSound("Knife");
		gm.Shoot();
		gm.Shoot();
		Assert.Equal(100 - glock.Damage - 2 * GunDefinition.FindByName("Knife").Damage, monster.health);
	}

	[Fact]
	public void ShootNeedsBulletsAndLeaveToShootAndAFlashbangFlashes()
	{
		GameManager gm = Game.Level();
		EnemyHp monster = Monster(Player.transform.position + new Vector3(0f, 0.8f, 6f));
		GunDefinition glock = GunDefinition.FindByName("Glock");
		// With no rounds, a shot does nothing. With CAN_SHOOT false a shot is also refused, and
		// CallCanShootFromAnimController sets the flag back to true between 1.9 s and 2.1 s.
		glock.BulletsNow = 0;
		gm.Shoot();
		Assert.Equal(0, glock.BulletsNow);
		Assert.Equal(100, monster.health);
		glock.BulletsNow = 5;
		Constants.CAN_SHOOT = false;
		gm.Shoot();
		gm.CallCanShootFromAnimController();
		Host.Advance(1.9f);
		Assert.False(Constants.CAN_SHOOT);
		Host.Advance(0.2f);
		gm.Shoot();
		Assert.Equal(4, glock.BulletsNow);
		Assert.Equal(100 - glock.Damage, monster.health);
		// Here the accuracy spread gives exactly the screen centre.
		Assert.True(gm.GetSpotByAccuracy() == new Vector2(Screen.width / 2, Screen.height / 2));
		gm.BombFlashbang();
		Assert.True(gm.flash.IsPlaying);
	}

	[Fact]
	public void RewardsAddTheirCoinsThroughTheShop()
	{
		GameManager gm = Game.Level();
		// The kill reward brings coins to 5. The two victory rewards add 30 more for 35, which
		// shows on the label and is saved.
		gm.RewardKills();
		Assert.Equal("5", GameObject.Find("lblCoins").GetComponent<dfLabel>().Text);
		gm.RewardVictorious();
		Assert.Equal("You are the best player!", gm.lblWarningText.Text);
		gm.RewardVictoriousTeam();
		Assert.Equal("You team is Victorious!", gm.lblWarningText.Text);
		Assert.Equal("35", GameObject.Find("lblCoins").GetComponent<dfLabel>().Text);
		Assert.Equal(35, PlayerPrefs.GetInt("Coins"));
	}
}
