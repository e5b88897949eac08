/*
 * Drives the multiplayer game through a scripted host. It covers starting rooms, the lobby's poll
 * and password pages, listing joiners, dragging team labels, match timers and rewards, shooting
 * and falling deaths, and the RPCs that sync names, health, kills and movement. Static helpers
 * build the state: Server starts a room, Joins lists a client, Peer adds a remote player and Drag
 * replays a label drop. Each fact then advances frames or simulated time and checks panels, the
 * PlayerDatabase list, PlayerPrefs, coins and what was sent to other peers. Joins, Peer and Drag
 * look up objects that Server or Create bring into the level, so they come after it.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MultiplayerTests
{
	/// The game level where this machine has started a room: the engine's OnServerInitialized has run.
	static GameManager Server(bool deathmatch, string name = "Ana")
	{
		GameManager gm = Game.Level();
		// The flag is set before the room starts because it picks the panel that opens: deathmatch
		// rooms show pnlDeathMatch, the others pnlTeam.
		Constants.DEATHMACH = deathmatch;
		// The name stored under playerName becomes the server's own entry, for example the single
		// "Ana" label in the neutral panel.
		PlayerPrefs.SetString("playerName", name);
		Network.InitializeServer(5, 25002, false);
		// One frame lets the start callback run so the database and panels are filled before the
		// helper returns.
		Host.Frame();
		return gm;
	}

	/// <summary>
	/// Both lookups search the scene on every access, so after a reload Db returns the new database
	/// rather than the destroyed one.
	/// </summary>
	static PlayerDatabase Db { get { return Object.FindObjectOfType<PlayerDatabase>(); } }
	static int Coins { get { return Object.FindObjectOfType<Shop>().Coins; } }
	/// <summary>
	/// A panel counts as shown only when its object is active and the dfPanel is visible; either
	/// one alone is not enough.
	/// </summary>
	static bool Shown(GameObject panel) { return panel.activeSelf && panel.GetComponent<dfPanel>().IsVisible; }
	/// <summary>
	/// Casts every child to dfLabel, so a panel holding any other control throws instead of
	/// returning rows.
	/// </summary>
	static string[] Rows(dfControl panel) { return panel.Controls.Select(c => ((dfLabel)c).Text).ToArray(); }
	static string[] Names(dfControl panel) { return panel.Controls.Select(c => c.GetComponent<Drag_PlayerLabel>()._label.Text).ToArray(); }
	/// <summary>
	/// With fixedDeltaTime at 5 seconds, a 600-second match takes only 120 fixed steps.
	/// </summary>
	static void Wait(float seconds) { Time.fixedDeltaTime = 5f; Host.Advance(seconds, 5f); }

	/// A client's request to be listed, as his TellServerIJoined sends it to the server.
	static void Joins(string name, int netPlayer, int team = 0) { Db.networkView.RPC("AddPlayerOnServer", RPCMode.Server, name, netPlayer, team, 0); }

	/// Another peer's player as it appears here, named by his UpdateMyNameEverywhere.
	static HealthAndDamage Peer(int owner, string name)
	{
		GameObject p = null;
		// The ownership is set inside the build step, so the copy belongs to the given peer from
		// its first frame and is treated as remote, not as the local shooter.
		Host.Build(() => { p = (GameObject)Object.Instantiate(Resources.Load("Multiplayer/Player")); p.networkView.SetOwner(owner); });
		// Sent to all so the object, its playerName and its radar label all take the name, as the
		// rename test checks.
		p.networkView.RPC("UpdateMyNameEverywhere", RPCMode.All, name, 3);
		Host.Frame();
		return p.GetComponent<HealthAndDamage>();
	}

	/// A drag of the label onto a panel as the kit runs it: start, then the end with the panel as target.
	static dfDragEventArgs Drag(Drag_PlayerLabel item, dfControl target)
	{
		dfControl source = item.GetComponent<dfControl>();
		// The start point fixes where the drag cursor appears. It sits half its 40-unit width to
		// the left, so x 300 becomes 280.
		var args = new dfDragEventArgs(source, new Vector2(300f, 200f));
		item.OnDragStart(source, args);
		// The target is set between start and end because only OnDragEnd reads it to pick the
		// team.
		args.Target = target;
		item.OnDragEnd(source, args);
		return args;
	}

	static void Lobby(string page)
	{
		// The first frame builds the lobby buttons, the click opens the page and the second frame
		// draws it.
		Host.Frame();
		Host.Click(page);
		Host.Frame();
	}

	/// The level's own lobby: the global rooms after the poll, then a click on create.
	static GameManager Create()
	{
		Lobby("tabla 1 Global");
		// Rooms appear only after the poll: 2.3 seconds still lists nothing, 2.6 seconds lists
		// them.
		Host.Advance(2.6f);
		Host.Click("create");
		Host.Frame();
		return Object.FindObjectOfType<GameManager>();
	}

	[Fact]
	public void LobbyCreatesARoomThatASecondLobbyListsAndCreatesAgainAfterTheMenu()
	{
		Game.Level();
		// The name typed before creating becomes both the server's label and the room title "Ana's
		// room".
		Host.Type("Ana");
		GameManager gm = Create();
		Assert.True(Network.isServer);
		Assert.True(Shown(gm.pnlTeam));
		Assert.Equal(new[] { "Ana" }, Names(gm.spnlNeutralTeam));

		// A second GUIMain acts as another lobby on the same host and lists the room just created
		// next to its own create button.
		new GameObject("Lobby2").AddComponent<GUIMain>();
		Lobby("tabla 1 Global");
		Host.Advance(2.6f);
		Assert.Equal(new[] { "Ana's room", "create" }, Host.GuiButtons);

		gm.BackToMainMenu();
		Object.FindObjectOfType<SplashScreen>().StartSplash(1);
		Host.Advance(2f);
		// After leaving to the menu and replaying the splash, only one GameManager remains, so
		// Create finds the live one.
		Assert.Single(Object.FindObjectsOfType<GameManager>());
		gm = Create();
		Assert.True(Network.isServer);
		Assert.True(Shown(gm.pnlTeam));
	}

	[Fact]
	public void AClientJoiningAListedRoomIsListedByTheServerAndReachesTheTeamPanel()
	{
		Server(false);
		// The room is registered and the server dropped so this machine can then find it in the
		// list and join as a client.
		MasterServer.RegisterHost("BlockShooter3d", "Ana's room");
		Network.Disconnect();
		GameManager gm = Object.FindObjectOfType<GameManager>();
		Lobby("tabla 1 Global");
		Host.Advance(2.6f);
		Host.Type("Bob");
		Host.Frame();
		Host.Click("Ana's room");
		Host.Frame();
		// Two frames pass so the client can connect and its join reaches the server, which lists
		// "Bob" under network player 1.
		Host.Frame();
		Assert.True(Network.isClient);
		Assert.Equal("Bob", Db.PlayerList.Single(p => p.networkPlayer == 1).playerName);
		Assert.True(Shown(gm.pnlTeam));
	}

	[Fact]
	public void RoomsShowAfterThePollAndThePasswordPageNeedsAPassword()
	{
		Game.Level();
		Lobby("tabla 1 Global");
		Host.Advance(2.3f);
		Assert.Empty(Host.GuiButtons);
		Host.Advance(0.3f);
		Assert.Equal(new[] { "create" }, Host.GuiButtons);

		Game.Level();
		Lobby("tabla 1 Local");
		// Searching the local page with an empty password shows a warning instead of polling.
		Host.Click("find room");
		Host.Frame();
		Host.Frame();
		Assert.Contains("you must enter password", Host.GuiLabels);
		Host.Type("secret");
		Host.Click("find room");
		Host.Frame();
		Host.Advance(2.6f);
		Host.Click("create");
		Host.Frame();
		Assert.True(Network.isServer);
		// Creating a local room stores its password under localRoomPassword, which the second
		// lobby's search is compared against below.
		Assert.Equal("secret", PlayerPrefs.GetString("localRoomPassword"));

		new GameObject("Lobby2").AddComponent<GUIMain>();
		Lobby("tabla 1 Local");
		Host.Type("guess");
		Host.Click("find room");
		Host.Frame();
		Host.Advance(2.6f);
		// A wrong password lists no room, only the search and create buttons.
		Assert.Equal(new[] { "find room", "create" }, Host.GuiButtons);
		Host.Type("secret");
		Host.Click("find room");
		Host.Frame();
		Host.Advance(2.6f);
		Assert.Equal(new[] { "find room", "imeIgraca's room" }, Host.GuiButtons);
	}

	[Fact]
	public void LobbyCleansUpAfterAPeerAndReloadsWhenTheServerIsLost()
	{
		GameManager gm = Server(false);
		GUIMain lobby = gm.GetComponent<GUIMain>();
		GameObject other = Peer(1, "Bob").gameObject;
		// When peer 1 disconnects, his player object is destroyed, which the implicit bool check
		// confirms.
		Host.Broadcast("OnPlayerDisconnected", new NetworkPlayer(1));
		Assert.False(other);

		GameObject before = Helpers.GetShooter();
		lobby.JoinMultiplayerWorld();
		// Joining the world replaces the shooter object, and the next frame draws no lobby
		// buttons.
		Assert.NotSame(before, Helpers.GetShooter());
		Host.Frame();
		Assert.Empty(Host.GuiButtons);

		PlayerDatabase db = Db;
		// Losing the connection destroys the old database and the lobby, leaves one GameManager
		// and a new database, and the next frame shows the two lobby tabs.
		Network.Disconnect();
		Assert.False(db);
		Assert.True(Db);
		Assert.False(lobby);
		Assert.Single(Object.FindObjectsOfType<GameManager>());
		Host.Frame();
		Assert.Equal(new[] { "tabla 1 Global", "tabla 1 Local" }, Host.GuiButtons);
	}

	[Fact]
	public void ServerDragsItsLabelOntoRedAndJoinsTheTeamGame()
	{
		GameManager gm = Server(false);
		Assert.True(Shown(gm.pnlTeam));
		Drag_PlayerLabel mine = gm.spnlNeutralTeam.Controls.Single().GetComponent<Drag_PlayerLabel>();
		Assert.Equal("Ana", mine._label.Text);
		// Joining while still on team 0 is refused with a warning, and the team panel stays open.
		gm.JoinGame();
		Assert.Equal("You need to choose Team!", gm.lblWarningText.Text);
		Assert.True(Shown(gm.pnlTeam));

		// The drop sets the server's team to 1 and moves the label under the red panel. The next
		// JoinGame then closes the panel and spawns one shooter on team 1.
		Drag(mine, gm.spnlRedTeam);
		Assert.Equal(1, Db.PlayerList.Single().playerTeam);
		Assert.Same(gm.spnlRedTeam, mine.GetComponent<dfControl>().Parent);
		gm.JoinGame();
		Assert.False(Shown(gm.pnlTeam));
		Assert.Equal(1, Helpers.GetShooter().GetComponent<HealthAndDamage>().myTeam);
		Assert.Single(Object.FindObjectsOfType<PlayerHealth>());
	}

	[Fact]
	public void OnlyTheOwnLabelDragsAndTheDropPanelPicksTheTeam()
	{
		GameManager gm = Server(false);
		// Bob joins on team 2, so reopening the panel puts his label in the blue panel and Ana's
		// in the neutral one.
		Joins("Bob", 1, 2);
		gm.OpenTeamPanel();
		Assert.Equal(new[] { "Ana" }, Names(gm.spnlNeutralTeam));
		Assert.Equal(new[] { "Bob" }, Names(gm.spnlBlueTeam));
		Drag_PlayerLabel mine = gm.spnlNeutralTeam.Controls[0].GetComponent<Drag_PlayerLabel>();
		Drag_PlayerLabel bob = gm.spnlBlueTeam.Controls[0].GetComponent<Drag_PlayerLabel>();
		dfLabel cursor = GameObject.Find("lblDragCursor").GetComponent<dfLabel>();
		cursor.Size = new Vector2(40f, 20f);

		var args = new dfDragEventArgs(bob.GetComponent<dfControl>(), Vector2.zero);
		// Another player's label does not start a drag: the state stays None and the cursor stays
		// hidden.
		bob.OnDragStart(args.Source, args);
		Assert.Equal(dfDragDropState.None, args.State);
		Assert.False(cursor.IsVisible);

		args = new dfDragEventArgs(mine.GetComponent<dfControl>(), new Vector2(300f, 200f));
		mine.OnDragStart(args.Source, args);
		Assert.Equal(dfDragDropState.Dragging, args.State);
		Assert.True(cursor.IsVisible);
		Assert.Equal("Ana", cursor.Text);
		// The cursor tracks the mouse with y flipped: moving the mouse from y 200 to 400 moves the
		// cursor from 558 to 358.
		Assert.Equal(new Vector3(280f, 558f, 0f), cursor.RelativePosition);
		Host.Mouse(new Vector3(500f, 400f, 0f));
		Host.Frame();
		Assert.Equal(new Vector3(480f, 358f, 0f), cursor.RelativePosition);
		// Reopening the panel during a drag keeps the dragged label object alive.
		gm.OpenTeamPanel();
		Assert.True(mine);

		Drag(mine, gm.spnlBlueTeam);
		Assert.False(cursor.IsVisible);
		Assert.Equal(new[] { 2, 2 }, Db.PlayerList.Select(p => p.playerTeam));
		// Dropping on the team panel itself, not on a team list, leaves the team at 2.
		Drag(mine, gm.pnlTeam.GetComponent<dfPanel>());
		Assert.Equal(2, Constants.TEAM_PLAYER);
		Drag(mine, gm.spnlNeutralTeam);
		Assert.Equal(0, Db.PlayerList[0].playerTeam);
		Assert.Equal(0, Constants.TEAM_PLAYER);
		gm.AddPlayerToRedTeam();
		Assert.Equal(1, Db.PlayerList[0].playerTeam);
		Assert.Equal(1, Constants.TEAM_PLAYER);
	}

	[Fact]
	public void DatabaseListsJoinersOnceAndLetsInOnlyTheOneAsked()
	{
		GameManager gm = Server(false);
		Drag(gm.spnlNeutralTeam.Controls[0].GetComponent<Drag_PlayerLabel>(), gm.spnlRedTeam);
		gm.JoinGame();
		// Both requests use network player 1, so the second replaces the first. One entry remains,
		// named "Bobby" on team 2.
		Joins("Bob", 1);
		Joins("Bobby", 1, 2);
		// A join arriving after the server entered the game does not reopen its team panel.
		Assert.False(Shown(gm.pnlTeam));
		Assert.Equal(new[] { "Ana", "Bobby" }, Db.PlayerList.Select(p => p.playerName));
		Assert.Equal(2, Db.PlayerList[1].playerTeam);

		Db.PlayerList[1].playerKills = 3;
		Db.PlayerList[1].playerDead = 1;
		// The reset zeroes deaths as well as kills for every listed player.
		Db.ResetAllKills();
		Assert.All(Db.PlayerList, p => Assert.Equal(0, p.playerKills + p.playerDead));

		// Leaving from team selection disconnects and loads level 0.
		gm.LeaveSelectTeam();
		Assert.False(Network.isServer);
		Assert.Equal(0, Application.loadedLevel);
	}

	[Fact]
	public void DeathmatchTableSortsByKillsStopsAfterTenMinutesAndRestarts()
	{
		GameManager gm = Server(true);
		Assert.True(Shown(gm.pnlDeathMatch));
		// Each row pads the name to a fixed width and right-aligns kills and deaths in two places
		// each, as in "3/12".
		Assert.Equal(new[] { "Ana             0/ 0" }, Rows(gm.spnlDeathMatch));
		Joins("Bob", 1);
		gm.JoinDMGame();
		Assert.Equal(0, Helpers.GetShooter().GetComponent<HealthAndDamage>().myTeam);
		Db.PlayerList[0].playerKills = 16;
		Db.PlayerList[1].playerKills = 3;
		Db.PlayerList[1].playerDead = 12;
		// At 590 seconds the match still runs; by 600 seconds the table opens with restart, not
		// join, on offer.
		Wait(590f);
		Assert.False(Shown(gm.pnlDeathMatch));
		Wait(10f);
		Assert.True(Shown(gm.pnlDeathMatch));
		Assert.True(gm.bntRestartDMGame.IsVisible);
		Assert.False(gm.bntJoinDMGame.IsVisible);
		// Rows are sorted by kills descending, and only the top player, here Ana with 16, earns
		// the victory reward.
		Assert.Equal(new[] { "Ana            16/ 0", "Bob             3/12" }, Rows(gm.spnlDeathMatch));
		Assert.Equal(Constants.REWARD_VICTORIOUS, Coins);
	}

	[Fact]
	public void OnlyTheTopPlayerAboveFifteenKillsIsRewardedAndARestartZeroesTheKills()
	{
		GameManager gm = Server(true);
		Joins("Bob", 1);
		Db.PlayerList[0].playerKills = 15;
		// Exactly 15 kills earns nothing, since the reward needs more than 15.
		Wait(600f);
		Assert.Equal(0, Coins);

		// A restart hides the table and zeroes every player's kills.
		gm.RestartDMGame();
		Assert.False(Shown(gm.pnlDeathMatch));
		Assert.All(Db.PlayerList, p => Assert.Equal(0, p.playerKills));
		Db.PlayerList[0].playerKills = 17;
		Db.PlayerList[1].playerKills = 20;
		Wait(600f);
		// Ana has 17 kills but is not the top player, so she still gets no coins.
		Assert.Equal(new[] { "Bob            20/ 0", "Ana            17/ 0" }, Rows(gm.spnlDeathMatch));
		Assert.Equal(0, Coins);
	}

	[Fact]
	public void TeamGameEndsAfterFifteenMinutesRewardingTheWinningTeam()
	{
		GameManager gm = Server(false);
		Joins("Bob", 1, 2);
		Joins("Cid", 2, 2);
		Drag(gm.spnlNeutralTeam.Controls[0].GetComponent<Drag_PlayerLabel>(), gm.spnlRedTeam);
		Db.PlayerList[0].playerKills = 4;
		Db.PlayerList[2].playerKills = 4;
		// The team match ends between 890 and 900 seconds, and each team's rows are sorted by
		// kills.
		Wait(890f);
		Assert.False(Shown(gm.pnlDeathMatch));
		Wait(10f);
		Assert.True(Shown(gm.pnlDeathMatch));
		Assert.Equal(new[] { "Ana             4/ 0" }, Rows(gm.spnlScoreRed));
		Assert.Equal(new[] { "Cid             4/ 0", "Bob             0/ 0" }, Rows(gm.spnlScoreBlue));
		// Red 4 against blue 4 is a tie, so no team is rewarded.
		Assert.Equal(0, Coins);

		gm.RestartDMGame();
		Db.PlayerList[0].playerKills = 5;
		Wait(900f);
		// After the restart, red's 5 beats blue's 4, so the winning side's coins and message are
		// given.
		Assert.Equal(Constants.REWARD_VICTORIOUS_TEAM, Coins);
		Assert.Equal("You team is Victorious!", gm.lblWarningText.Text);
	}

	[Fact]
	public void ScorePanelTogglesAndTheOwnDeathmatchLabelIsAddedOnce()
	{
		GameManager gm = Server(true);
		gm.JoinDMGame();
		gm.ShowScoreDeathMatchPanel();
		Assert.True(Shown(gm.pnlDeathMatch));
		// Opened during play, the table offers resume and hides restart; closing it deactivates
		// the panel and shows the HUD again.
		Assert.True(gm.btnResumeGame.IsVisible);
		Assert.False(gm.bntRestartDMGame.IsVisible);
		gm.HideScoreDeathMatchPanel();
		Assert.False(gm.pnlDeathMatch.activeSelf);
		Assert.True(gm.Hud.GetComponent<dfPanel>().IsVisible);

		gm.AddPlayerToDeathMatch();
		gm.AddPlayerToDeathMatch();
		Assert.Equal(2, gm.spnlDeathMatch.Controls.Count);
		gm.LeaveDeathMatch();
		Assert.False(Network.isServer);
		Assert.Equal(0, Application.loadedLevel);
	}

	/// Puts another player's copy six metres in front of the own camera, at the middle of the screen.
	static void InSight(HealthAndDamage other) { other.transform.position = Helpers.GetShooter().transform.position + new Vector3(0f, 0.8f, 6f); }

	[Fact]
	public void ShotsFromTheOwnListedPlayerHurtAndKillAnotherPlayerAndTheKillIsCounted()
	{
		GameManager gm = Server(true);
		Joins("Bob", 1);
		HealthAndDamage bob = Peer(1, "Bob");
		SkinnedMeshRenderer skin = bob.transform.Find("avatar/avatar").GetComponent<SkinnedMeshRenderer>();
		InSight(bob);
		// Shooting before joining only flashes the hit skin and deals no damage. The skin returns
		// after 0.3 seconds.
		gm.Shoot();
		Assert.Equal("skinHited", skin.material.name);
		Assert.Equal(100, bob.myHealth);
		Host.Advance(0.3f);
		Assert.Equal("skin3", skin.material.name);

		gm.JoinDMGame();
		Assert.Equal("Ana", Helpers.GetShooter().name);
		InSight(bob);
		gm.Shoot();
		// One Glock shot takes off its Damage. After ten shots in all, Bob dies, a RIP marker
		// appears at his position and Ana's kill is counted.
		Assert.Equal(100 - GunDefinition.FindByName("Glock").Damage, bob.myHealth);
		Assert.Null(GameObject.Find("RIP(Clone)"));
		for (int i = 0; i < 9; i++) gm.Shoot();
		Assert.Equal(bob.transform.position, GameObject.Find("RIP(Clone)").transform.position);
		Assert.Equal(new[] { 1, 0 }, Db.PlayerList.Select(p => p.playerKills));
		gm.ShowScoreDeathMatchPanel();
		Assert.Equal(new[] { "Ana             1/ 0", "Bob             0/ 1" }, Rows(gm.spnlDeathMatch));
		// The shot sends an attacker update on Bob's view to the other peers.
		Assert.Contains(Network.SentToOthers, s => s.view == bob.networkView && s.method == "UpdateMyCurrentAttackerEverywhere" && (int)s.args[1] == 0);
	}

	[Fact]
	public void AFallInADeathmatchKillsThePlayerWhoComesBackWithFullHealthAndTellsTheOthers()
	{
		GameManager gm = Server(true);
		gm.JoinDMGame();
		HealthAndDamage me = Helpers.GetShooter().GetComponent<HealthAndDamage>();
		GameObject pit = null;
		Host.Build(() => { pit = Levels.Obj("pit"); pit.AddComponent<BoxCollider>().isTrigger = true; pit.AddComponent<DeathCollider>(); });
		// Entering the trigger kills the local player at once without a RIP marker. After 3
		// seconds he returns at 100 health and sends that record to the others.
		Host.Enter(pit, me.gameObject);
		Assert.True(gm.iAmDead);
		Assert.Equal(0, me.myHealth);
		Assert.Null(GameObject.Find("RIP(Clone)"));
		Host.Advance(3.1f);
		Assert.False(gm.iAmDead);
		Assert.Equal(100, me.myHealth);
		Assert.Contains(Network.SentToOthers, s => s.view == me.networkView && s.method == "UpdateMyHealthRecordEverywhere" && (int)s.args[0] == 100);
	}

	[Fact]
	public void NameTeamAndHealthRpcsRenameClampAndShowOnTheBar()
	{
		GameManager gm = Server(true);
		HealthAndDamage bob = Peer(1, "Bob");
		Assert.Equal("Bob", bob.gameObject.name);
		Assert.Equal("Bob", bob.playerName);
		Assert.Equal("Bob", bob.GetComponent<RadarMarker>().label.Text);
		dfProgressBar bar = gm.EnableProgresBar(bob.gameObject).GetComponent<dfProgressBar>();
		bob.networkView.RPC("UpdateMyCurrentHealthEverywhere", RPCMode.All, 30f);
		Assert.Equal(30f, bar.Value);
		// A health record of 150 is clamped to 100.
		bob.networkView.RPC("UpdateMyHealthRecordEverywhere", RPCMode.All, 150);
		Assert.Equal(100, bob.Health);
		bob.networkView.RPC("UpdateMyTeamEverywhere", RPCMode.All, 2);
		Assert.Equal(2, bob.myTeam);

		gm.JoinDMGame();
		HealthAndDamage me = Helpers.GetShooter().GetComponent<HealthAndDamage>();
		// An attacker update on the own player sets the manager's Health to the sent 40.
		me.networkView.RPC("UpdateMyCurrentAttackerEverywhere", RPCMode.All, "Bob", 40, 0);
		Assert.Equal(40, gm.Health);
	}

	[Fact]
	public void KillsAndDeathsAreCountedAndEveryFifthKillRewarded()
	{
		GameManager gm = Server(true);
		Joins("Bob", 1);
		HealthAndDamage bob = Peer(1, "Bob");
		bob.myAttacker = "Ana";
		for (int i = 0; i < 4; i++) bob.networkView.RPC("TellEveryoneWhoDestroyedWho", RPCMode.All, "Ana", "Bob");
		// Four kills earn nothing; the fifth counts kills and deaths, stores the total in
		// allPlayerKills and pays REWARD_FOR_KILLS once.
		Assert.Equal(0, Coins);
		bob.networkView.RPC("TellEveryoneWhoDestroyedWho", RPCMode.All, "Ana", "Bob");
		Assert.Equal(new[] { 5, 0 }, Db.PlayerList.Select(p => p.playerKills));
		Assert.Equal(new[] { 0, 5 }, Db.PlayerList.Select(p => p.playerDead));
		Assert.Equal(5, PlayerPrefs.GetInt("allPlayerKills"));
		Assert.Equal(Constants.REWARD_FOR_KILLS, Coins);
		Assert.Equal("You are rewarded for kill's!", gm.lblWarningText.Text);

		// A kill by Bob of himself adds a death but no kill.
		bob.networkView.RPC("TellEveryoneWhoDestroyedWho", RPCMode.All, "Bob", "Bob");
		Assert.Equal(new[] { 5, 0 }, Db.PlayerList.Select(p => p.playerKills));
		Assert.Equal(6, Db.PlayerList[1].playerDead);
		bob.myAttacker = "Bob";
		Db.PlayerList[1].playerKills = 4;
		// Bob's fifth kill is announced to the others, and the local coins stay unchanged.
		bob.networkView.RPC("TellEveryoneWhoDestroyedWho", RPCMode.All, "Bob", "Ana");
		Assert.Equal("Bob is rewarded for kill's!", gm.lblGNotificationText.Text);
		Assert.Equal(Constants.REWARD_FOR_KILLS, Coins);
	}

	[Fact]
	public void AnotherPeersPlayerMovesByRpcAndStopsTracking()
	{
		GameManager gm = Server(true);
		gm.JoinDMGame();
		HealthAndDamage bob = Peer(1, "Bob");
		Host.Frame();
		// A copy owned by another peer has MovementUpdate disabled, while the own shooter's stays
		// enabled.
		Assert.False(bob.GetComponent<MovementUpdate>().enabled);
		Transform me = Helpers.GetShooter().transform;
		Assert.True(me.GetComponent<MovementUpdate>().enabled);
		me.position += new Vector3(1f, 0f, 0f);
		Host.Frame();
		var sent = Network.SentToOthers.Last();
		Assert.Equal(("updateMovement", me.position), (sent.method, (Vector3)sent.args[0]));
		int count = Network.SentToOthers.Count;
		// A 1-metre move is sent in the next frame, but a further 0.05-metre move sends nothing.
		me.position += new Vector3(0.05f, 0f, 0f);
		Host.Frame();
		Assert.Equal(count, Network.SentToOthers.Count);
		Quaternion turn = Quaternion.Euler(0f, 90f, 0f);
		// A received update sets the remote copy's position and rotation directly.
		bob.networkView.RPC("updateMovement", RPCMode.All, new Vector3(5f, 1f, 7f), turn);
		Assert.Equal(new Vector3(5f, 1f, 7f), bob.transform.position);
		Assert.Equal(turn, bob.transform.rotation);
	}
}
