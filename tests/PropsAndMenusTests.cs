/*
 * Xunit facts that drive the game's props, menus, sounds and Facebook panels through a simulated
 * Unity host and assert what the player would see or hear. Each fact first resets the world with
 * Game.Menu, Game.Level or Game.Fresh. It then creates objects inside Host.Build and often lets
 * them start with Host.Frame. Time, touches and trigger contacts are simulated with Host.Advance,
 * Host.Touches, Host.Enter, Host.Stay and Host.Exit. State carried through PlayerPrefs and static
 * flags is checked across level reloads, so the reset call must come first in every fact.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Facebook;
using UnityEngine;
using Xunit;
using Wrap = StartAnimateProps.WrapMode;

public class PropsAndMenusTests
{
	/// <summary>
	/// Resolved on each access because every reset rebuilds the scene, so a cached transform would
	/// point at a destroyed object.
	/// </summary>
	static Transform Gui { get { return GameObject.FindGameObjectWithTag("Gui").transform; } }

	/// <summary>
	/// A trigger box collider is what lets Host.Enter, Stay and Exit reach the scripts added to the
	/// returned object.
	/// </summary>
	static GameObject Prop(string name)
	{
		GameObject go = Levels.Obj(name);
		go.AddComponent<BoxCollider>().isTrigger = true;
		return go;
	}

	/// <summary>
	/// Creates a dfSlider under the Gui root and adds the script under test to the slider's object,
	/// so GetComponent&lt;dfSlider&gt; on that script finds the slider.
	/// </summary>
	static T Slider<T>(string name) where T : Component
	{
		return Levels.Ui<dfSlider>(name, Gui).gameObject.AddComponent<T>();
	}

	/// <summary>
	/// Both sliders are built inside Host.Build, and Host.Frame then lets their start-up code read
	/// the saved volumes before they are returned as music first, effects second.
	/// </summary>
	static ControlSoundMainManu[] MenuSliders(CameraAudioMainMenu cm)
	{
		ControlSoundMainManu music = null, effects = null;
		Host.Build(() =>
		{
			music = Slider<ControlSoundMainManu>("sldMusic");
			effects = Slider<ControlSoundMainManu>("sldEffects");
			music.cameraAudio = effects.cameraAudio = cm;
			// Only the first slider is flagged as background, which is what separates the music
			// slider from the effects slider.
			music.background = true;
		});
		Host.Frame();
		return new[] { music, effects };
	}

	[Fact]
	public void MenuSoundSlidersSetAndSaveTheVolumes()
	{
		Game.Menu();
		CameraAudioMainMenu cm = Object.FindObjectOfType<CameraAudioMainMenu>();
		// The second AudioSource is the looping background music; the first, used in the next
		// fact, carries the effects.
		AudioSource background = cm.GetComponents<AudioSource>()[1];
		Assert.Equal(new[] { "InMainParkour" }, background.Played);
		Assert.True(background.isPlaying && background.loop);
		Assert.Equal(0.5f, background.volume);
		ControlSoundMainManu[] sliders = MenuSliders(cm);
		dfSlider music = sliders[0].GetComponent<dfSlider>();
		Assert.Equal(0.5f, music.Value);
		Assert.Equal(0.5f, sliders[1].GetComponent<dfSlider>().Value);
		music.Value = 0.8f;
		// Changing Value alone is not asserted to save anything; the mouse-move handler is what
		// the test expects to copy 0.8 to PlayerPrefs and the music source.
		sliders[0].OnMouseMove(music, new dfMouseEventArgs(music, Vector2.zero));
		Assert.Equal(0.8f, PlayerPrefs.GetFloat("MusicInBackground"));
		Assert.Equal(0.8f, background.volume);
	}

	[Fact]
	public void MenuEffectsAtZeroPlayNothingAndVolumesComeBackOnTheNextStart()
	{
		Game.Menu();
		CameraAudioMainMenu cm = Object.FindObjectOfType<CameraAudioMainMenu>();
		AudioSource effects = cm.GetComponent<AudioSource>();
		cm.Play();
		cm.PlayEffect("Coin");
		cm.PlayEffect("Coin");
		Assert.Equal(new[] { "Button 1", "Coin", "Coin" }, effects.Played);
		// Three plays of two distinct clip names are expected to leave two entries, so a repeated
		// name does not add an entry.
		Assert.Equal(2, cm.clips.Count);
		dfSlider slider = MenuSliders(cm)[1].GetComponent<dfSlider>();
		slider.Value = 0f;
		slider.SendMessage("OnClick");
		cm.Play();
		cm.PlayEffect("Other");
		// With the effects volume at zero, neither the button sound nor "Other" is recorded, so
		// the count stays at 3.
		Assert.Equal(3, effects.Played.Count);
		cm.MusicInBackground = 0.3f;
		// Reloading level 0 shows that the zero effects volume and the 0.3 music volume set just
		// before survive a fresh start.
		Application.LoadLevel(0);
		Host.Frame();
		cm = Object.FindObjectOfType<CameraAudioMainMenu>();
		Assert.Equal(0f, cm.SoundEffects);
		Assert.Equal(0.3f, cm.GetComponents<AudioSource>()[1].volume);
	}

	[Fact]
	public void AWalkingZoneChangesTheFootstepsAndLeavingRestoresMetal()
	{
		GameManager gm = Game.Level();
		GameObject player = Helpers.GetShooter(), zone = null;
		Host.Build(() => zone = Prop("grass").AddComponent<WalkingSoundSpace>().gameObject);
		AudioSource walk = gm.CameraAudio.GetComponents<AudioSource>()[2];
		gm.CameraAudio.WalkOrStop(true);
		Host.Enter(zone, player);
		Host.Exit(zone, player);
		Assert.Equal("metal", walk.clip.name);
		// Entering plays grass, and leaving switches back to metal and plays it again, giving
		// three recorded plays.
		Assert.Equal(new[] { "metal", "grass", "metal" }, walk.Played);
	}

	[Fact]
	public void GameSoundsFollowTheEffectsVolume()
	{
		GameManager gm = Game.Level();
		CameraAudio ca = gm.CameraAudio;
		AudioSource[] sources = ca.GetComponents<AudioSource>();
		// All three camera sources start at the default 0.5 volume.
		Assert.All(sources, s => Assert.Equal(0.5f, s.volume));
		ca.PlayEffect("Coin");
		ca.DoorOpen("DoorOpen2");
		ca.PlayReciveHit();
		ca.PlayThunderEffect("Thunder");
		// Thunder goes to the second source, while coins, doors and hits share the first.
		Assert.Equal(new[] { "Coin", "DoorOpen2", "hit" }, sources[0].Played);
		Assert.Equal(new[] { "Thunder" }, sources[1].Played);

		GameObject player = Helpers.GetShooter(), zone = null, other = Walker("Enemy");
		SoundEffectsControl control = null;
		soundTest tester = null;
		Host.Build(() =>
		{
			zone = Prop("wood").AddComponent<WalkingSoundTrigger>().gameObject;
			control = Slider<SoundEffectsControl>("sldEffects");
			tester = Levels.Obj("soundTest").AddComponent<soundTest>();
			tester.gameObject.AddComponent<AudioSource>().clip = new AudioClip { name = "beep" };
		});
		Host.Frame();
		// The enemy-tagged walker leaves the footstep clip on metal; only the local player changes
		// it.
		Host.Enter(zone, other);
		Assert.Equal("metal", sources[2].clip.name);
		Host.Enter(zone, player);
		Host.Exit(zone, player);
		Assert.Equal("wood", sources[2].clip.name);

		tester.PlaySource();
		tester.PlaySource();
		Assert.Equal(new[] { "beep", "beep" }, tester.GetComponent<AudioSource>().Played);

		dfSlider slider = control.GetComponent<dfSlider>();
		AudioSource lava = GameObject.FindGameObjectWithTag("Lava").GetComponent<AudioSource>();
		Assert.Equal((0.5f, 0.5f), (slider.Value, lava.volume));
		slider.Value = 0.3f;
		// Setting the slider value is expected to push 0.3 to the lava source, the saved pref and
		// every camera source without any mouse event.
		Assert.Equal((0.3f, 0.3f), (lava.volume, PlayerPrefs.GetFloat("SoundEffects")));
		Assert.All(sources, s => Assert.Equal(0.3f, s.volume));
		control.ResetValue();
		Assert.Equal(0.5f, ca.SoundEffects);

		ca.WalkOrStop(true);
		slider.Value = 0f;
		// Dropping the effects volume to zero stops footsteps already playing, and the next two
		// calls add no plays to either source.
		Assert.False(sources[2].isPlaying);
		ca.WalkOrStop(true);
		ca.PlayEffect("Coin");
		Assert.Equal(3, sources[0].Played.Count);
		Assert.Single(sources[2].Played);
	}

	/// <summary>
	/// Returns the first camera control pad with the options object that owns it, after each reset
	/// or reload.
	/// </summary>
	static (CameraControl, CameraOptions) Look()
	{
		CameraOptions options = Object.FindObjectOfType<GameManager>().camOptions;
		return (options.controles[0], options);
	}

	/// <summary>
	/// Presses with finger 1 only when asked, then feeds one moved touch with the given delta and
	/// runs a frame so the pad applies it.
	/// </summary>
	static void Swipe(CameraControl control, float x, float y, bool press = true)
	{
		dfPanel pad = control.GetComponent<dfPanel>();
		if (press) control.OnMouseDown(pad, new dfTouchEventArgs(pad, new dfTouchInfo(new Touch { fingerId = 1, phase = TouchPhase.Began })));
		Host.Touches(new Touch { fingerId = 1, phase = TouchPhase.Moved, deltaPosition = new Vector2(x, y) });
		Host.Frame();
	}

	/// <summary>
	/// Sets the sensitivity slider and sends the mouse-move event that is expected to save and
	/// apply the value.
	/// </summary>
	static void Move(CameraOptions options, float value)
	{
		dfSlider slider = options.GetComponent<dfSlider>();
		slider.Value = value;
		options.OnMouseMove(slider, new dfMouseEventArgs(slider, Vector2.zero));
	}

	[Fact]
	public void ADiagonalDragTurnsThePlayerAndPitchesTheCamera()
	{
		GameManager gm = Game.Level();
		var (control, _) = Look();
		Swipe(control, 10f, 5f);
		// With the default sensitivity 0.225 times 7.2 = 1.62, a 10 by 5 drag gives yaw 10 × 1.62
		// = 16.2 and pitch −5 × 1.62 = −8.1, shown as 351.9.
		Assert.Equal(16.2f, gm.Player.transform.localEulerAngles.y, 2);
		Assert.Equal(360f - 8.1f, gm.MainCamera.transform.localEulerAngles.x, 2);
		Swipe(control, 1f, 100f);
		// −8.1 − 100 × 1.62 = −170.1 is held at −80, shown as 280.
		Assert.Equal(280f, gm.MainCamera.transform.localEulerAngles.x, 2);
		Swipe(control, 1f, -200f);
		// −80 + 200 × 1.62 = 244 is held at the lower limit of 75.
		Assert.Equal(75f, gm.MainCamera.transform.localEulerAngles.x, 2);
		control.OnMouseUp();
		Swipe(control, 10f, 10f, false);
		// After OnMouseUp a drag without a new press leaves the camera pitch unchanged.
		Assert.Equal(75f, gm.MainCamera.transform.localEulerAngles.x, 2);
	}

	[Fact]
	public void SensitivityMapsTheSliderAndIsSavedResetAndRestored()
	{
		GameManager gm = Game.Level();
		var (control, options) = Look();
		float Saved() => PlayerPrefs.GetFloat("Sensitivity");
		Assert.Equal(0.7f, options.GetComponent<dfSlider>().Value, 4);
		Move(options, 0f);
		// The expected values fit a linear map of 0.05 + 0.25 × slider, so slider 0 saves 0.05 and
		// slider 1 saves 0.3.
		Assert.Equal(0.05f, Saved(), 4);
		Move(options, 1f);
		Assert.Equal(0.3f, Saved(), 4);
		gm.SniperClick();
		// The sniper view is expected to use the lowest sensitivity, 0.05 × 7.2, whatever the
		// slider says; a second click restores the slider's 0.3 × 7.2.
		Assert.Equal(0.05f * 7.2f, control.Sensitivity, 4);
		Assert.True(gm.sniper.IsVisible && !gm.cross.IsVisible);
		gm.SniperClick();
		Assert.Equal(0.3f * 7.2f, control.Sensitivity, 4);
		Assert.True(gm.cross.IsVisible && !gm.sniper.IsVisible);

		Application.LoadLevel(1);
		Host.Frame();
		(control, options) = Look();
		// After reloading level 1 the saved 0.3 maps back to slider position 1.
		Assert.Equal(1f, options.GetComponent<dfSlider>().Value, 4);
		Assert.Equal(0.3f * 7.2f, control.Sensitivity, 4);
		options.SensitivityReset();
		// Reset returns to 0.225, which is 0.05 + 0.25 × 0.7 and matches the default slider
		// position of 0.7.
		Assert.Equal(0.225f, Saved(), 4);
		Assert.Equal(0.7f, options.GetComponent<dfSlider>().Value, 4);
		Assert.Equal(0.225f * 7.2f, control.Sensitivity, 4);
	}

	static GameObject Walker(string tag = "Player")
	{
		// The name is also used as the tag, so the default is a Player-tagged object; the box
		// collider is not a trigger.
		GameObject go = Levels.Obj(tag, null, tag);
		go.AddComponent<BoxCollider>();
		return go;
	}

	static GameObject TrapProp()
	{
		GameObject trap = Prop("trap");
		trap.AddComponent<Animation>();
		trap.AddComponent<Trap>();
		// The child block is what the trap hides while it is down.
		Levels.Obj("block", trap.transform);
		return trap;
	}

	[Fact]
	public void ATrapFallsThreeSecondsAfterAPlayerStepsOnItAndIsBackTwentyLater()
	{
		Game.Fresh();
		GameObject trap = null, player = null;
		Host.Build(() => { player = Walker(); trap = TrapProp(); });
		Host.Enter(trap, player);
		Assert.True(trap.animation.IsPlaying("Take 001"));
		// The fall is expected between 2.9 and 3.1 seconds after the step, and the return between
		// 22.9 and 23.1 seconds.
		Host.Advance(2.9f);
		Assert.True(trap.collider.enabled);
		Host.Advance(0.2f);
		Assert.False(trap.collider.enabled || trap.transform.GetChild(0).gameObject.activeSelf);
		Host.Advance(19.8f);
		Assert.False(trap.collider.enabled);
		Host.Advance(0.2f);
		Assert.True(trap.collider.enabled && trap.transform.GetChild(0).gameObject.activeSelf);
	}

	[Fact]
	public void WallsTrapExitAndButtonReactToTheirVisitors()
	{
		Game.Level();
		GameObject player = Helpers.GetShooter(), wall = null, trap = null, door = null, button = null;
		Host.Build(() =>
		{
			wall = Prop("wall");
			wall.AddComponent<Animation>().clip = new AnimationClip { name = "squeeze" };
			wall.AddComponent<Walls>();
			trap = TrapProp();
			door = Levels.Obj("door");
			door.AddComponent<Animation>();
			button = Prop("button");
			button.transform.parent = door.transform;
			button.AddComponent<Animation>().clip = new AnimationClip { name = "press" };
			button.AddComponent<Button>();
		});
		Host.Frame();
		Host.Enter(wall, Walker("Untagged"));
		Assert.False(wall.animation.isPlaying);
		Host.Enter(wall, Walker("Enemy"));
		Assert.True(wall.animation.IsPlaying("squeeze"));

		Host.Enter(trap, player);
		Host.Advance(1f);
		Host.Exit(trap, player);
		Host.Advance(5f);
		// Leaving after one second is expected to cancel the fall, so the collider is still on at
		// six seconds.
		Assert.True(trap.collider.enabled);

		Host.Enter(button, Walker("Enemy"));
		// An enemy on the button does nothing; only the local player opens the parent door and
		// plays the door sound.
		Assert.False(door.animation.isPlaying);
		Host.Enter(button, player);
		Assert.True(door.animation.IsPlaying("Take 001"));
		Assert.True(button.animation.IsPlaying("press"));
		Assert.Equal(new[] { "DoorOpen2" }, Helpers.GetMainCameraGO().GetComponent<AudioSource>().Played);
	}

	[Fact]
	public void WalkingThroughTheTriggerPairSwitchesSegmentsByDirection()
	{
		Game.Fresh();
		GameObject player = null, t1 = null, t2 = null;
		TriggerParent parent = null;
		Host.Build(() =>
		{
			player = Walker();
			parent = Levels.Obj("segmentSwitch").AddComponent<TriggerParent>();
			parent.onArray = new[] { Levels.Obj("on") };
			parent.offArray = new[] { Levels.Obj("off") };
			t1 = Prop("Trigger1");
			t2 = Prop("Trigger2");
			t1.transform.parent = t2.transform.parent = parent.transform;
			t1.AddComponent<TriggerChild>();
			t2.AddComponent<TriggerChild>();
		});
		Host.Frame();
		GameObject on = parent.onArray[0], off = parent.offArray[0];
		// Entering Trigger1 then Trigger2 and leaving in the same order counts as one direction
		// and shows the on set; the reverse order shows the off set.
		foreach (GameObject t in new[] { t1, t2 }) Host.Enter(t, player);
		Host.Exit(t1, player);
		Host.Exit(t2, player);
		Assert.True(on.activeSelf && !off.activeSelf);
		foreach (GameObject t in new[] { t2, t1 }) Host.Enter(t, player);
		Host.Exit(t2, player);
		Assert.True(off.activeSelf && !on.activeSelf);
	}

	[Fact]
	public void PortalLadderAndDontJumpActOnTheLocalPlayer()
	{
		Game.Level();
		GameObject player = Helpers.GetShooter(), other = Walker(), portal = null, ladder = null, noJump = null;
		Host.Build(() =>
		{
			portal = Prop("portal");
			portal.AddComponent<RotatePortal>().whereToPlaces = new[] { 50f, 60f }.Select(x => Levels.Obj("place", null, null, new Vector3(x, 1f, 0f)).transform).ToArray();
			ladder = Prop("ladder");
			ladder.AddComponent<Ladder>();
			noJump = Prop("noJump");
			noJump.AddComponent<DontJump>();
		});
		// Half a second of rotation is expected to turn the portal 30 degrees about z.
		Host.Advance(0.5f);
		Assert.Equal(30f, portal.transform.localEulerAngles.z, 1);
		Host.Enter(portal, other);
		// A Player-tagged walker that is not the local shooter stays at the origin; only the local
		// player is moved to one of the two places.
		Assert.Equal(Vector3.zero, other.transform.position);
		Host.Enter(portal, player);
		Assert.Contains(player.transform.position.x, new[] { 50f, 60f });

		CharacterMotorCS motor = player.GetComponent<CharacterMotorCS>();
		Host.Stay(ladder, player);
		// While on the ladder, gravity and fall speed are expected to sum to zero, and leaving
		// restores both to 20.
		Assert.True(player.GetComponent<MobileFPSInputController>().inLadder && motor.movement.gravity + motor.movement.maxFallSpeed == 0f);
		Host.Exit(ladder, player);
		Assert.False(player.GetComponent<MobileFPSInputController>().inLadder);
		Assert.Equal((20f, 20f), (motor.movement.gravity, motor.movement.maxFallSpeed));

		other.AddComponent<CharacterMotorCS>();
		Host.Enter(noJump, other);
		// Jumping is only disabled for the local player's motor, and leaving the zone enables it
		// again.
		Assert.True(other.GetComponent<CharacterMotorCS>().jumping.enabled);
		Host.Enter(noJump, player);
		Assert.False(motor.jumping.enabled);
		Host.Exit(noJump, player);
		Assert.True(motor.jumping.enabled);
	}

	[Fact]
	public void TheDeathColliderKillsTheLocalNetworkedPlayer()
	{
		GameManager gm = Game.Level();
		PlayerPrefs.SetString("playerName", "Runner");
		Constants.DEATHMACH = true;
		// Starts a server for up to four connections on port 25000 so that the networked
		// deathmatch join can run.
		Network.InitializeServer(4, 25000, false);
		Host.Frame();
		gm.JoinDMGame();
		GameObject player = Helpers.GetShooter(), death = null;
		// The owner names its player, as its peer would.
		player.networkView.RPC("UpdateMyNameEverywhere", RPCMode.All, "Runner", 0);
		Host.Build(() => death = Prop("deathCollider").AddComponent<DeathCollider>().gameObject);
		// An object named PlayerMaze(Clone) entering the collider is expected not to mark the
		// player dead.
		Host.Enter(death, GameObject.Find("PlayerMaze(Clone)"));
		Assert.False(gm.iAmDead);
		Host.Enter(death, player);
		// The player is expected to be recorded as its own attacker by the name it sent over RPC.
		Assert.Equal("Runner", player.GetComponent<HealthAndDamage>().myAttacker);
		Assert.True(gm.iAmDead);
		Assert.False(player.GetComponent<BoxCollider>().enabled);
	}

	/// <summary>
	/// Builds a platform that travels from z 0 to z 10 in 2 s on entry and back in 1 s on exit, so
	/// it covers 5 units per second going out and 10 per second coming back.
	/// </summary>
	static StartAnimateProps Mover(string name, Wrap mode)
	{
		StartAnimateProps p = Prop(name).AddComponent<StartAnimateProps>();
		p.newAproach = true;
		p.wrapMode = mode;
		p.timeOnEnter = 2f;
		p.timeOnExit = 1f;
		p.objectToMove = Levels.Obj(name + "Platform").transform;
		p.startPoint = Levels.Obj(name + "Start").transform;
		p.endPoint = Levels.Obj(name + "End", null, null, new Vector3(0f, 0f, 10f)).transform;
		return p;
	}

	static void At(float z, params StartAnimateProps[] props)
	{
		// Allows 0.6 units either side of z to absorb frame steps.
		foreach (StartAnimateProps p in props) Assert.InRange(p.objectToMove.position.z, z - 0.6f, z + 0.6f);
	}

	[Fact]
	public void AMovingPropGoesOverWhileThePlayerStaysAndBackWhenHeLeaves()
	{
		Game.Fresh();
		GameObject player = null;
		StartAnimateProps prop = null;
		Host.Build(() => { player = Walker(); prop = Mover("lift", Wrap.once); });
		Host.Frame();
		Host.Enter(prop.gameObject, player);
		Host.Advance(1f);
		// After one second of the 2 s trip the lift is halfway, at z 5, and it stays at 10 while
		// the player remains inside.
		At(5f, prop);
		Host.Advance(3f);
		At(10f, prop);
		Host.Exit(prop.gameObject, player);
		Host.Advance(0.5f);
		// The 1 s return from 10 reaches 5 after half a second and 0 after one.
		At(5f, prop);
		Host.Advance(1f);
		At(0f, prop);
	}

	[Fact]
	public void MovingPropsFollowTheirWrapModes()
	{
		Game.Fresh();
		GameObject player = null;
		StartAnimateProps loop = null, pingPong = null, leave = null, clamp = null, delayed = null, legacy = null;
		Host.Build(() =>
		{
			player = Walker();
			loop = Mover("loop", Wrap.clamp);
			loop.playOnAwake = true;
			pingPong = Mover("pingPong", Wrap.pingPong);
			leave = Mover("leave", Wrap.once);
			clamp = Mover("clamp", Wrap.clamp);
			delayed = Mover("delayed", Wrap.once);
			delayed.startDelay = true;
			delayed.startDelayTime = 1.5f;
			legacy = Prop("door").AddComponent<StartAnimateProps>();
			legacy.anim = legacy.gameObject.AddComponent<Animation>();
			legacy.animToStartOnEnter = new AnimationClip { name = "open" };
			legacy.animToStartOnExit = new AnimationClip { name = "close" };
		});
		Host.Frame();
		foreach (StartAnimateProps p in new[] { pingPong, leave, clamp, delayed, legacy }) Host.Enter(p.gameObject, player);
		Assert.True(legacy.anim.IsPlaying("open"));
		// The delayed mover waits 1.5 s, so at one second it has not left z 0, while the others
		// have gone halfway.
		Host.Advance(1f);
		At(0f, delayed);
		At(5f, loop, pingPong, leave, clamp);
		Host.Exit(leave.gameObject, player);
		Host.Exit(legacy.gameObject, player);
		Assert.True(legacy.anim.IsPlaying("close"));
		Host.Advance(1.5f);
		// The expected positions fit "leave" finishing its trip out at two seconds before its 1 s
		// return, reaching 5 at 2.5 s and 0 at 3 s, even though it was exited at one second.
		At(5f, loop, pingPong, leave, delayed);
		// The clamp mover stays at its end point while the player remains inside.
		At(10f, clamp);
		Host.Exit(clamp.gameObject, player);
		Host.Enter(clamp.gameObject, player);
		Host.Advance(1.5f);
		// The looping mover, started on awake and never entered, is expected at 5 at one, 2.5 and
		// four seconds, which fits a repeating cycle of 2 s out and 1 s back.
		At(5f, loop);
		At(0f, pingPong, leave);
		At(10f, clamp, delayed);
		Host.Advance(2f);
		// pingPong makes one round trip per entry and then rests at 0 until the player enters
		// again.
		At(0f, pingPong);
		Host.Enter(pingPong.gameObject, player);
		Host.Advance(1f);
		At(5f, pingPong);
	}

	[Fact]
	public void ShuffledRoomsKeepThePlayersRoomAndShowOnlyItAndItsNeighbours()
	{
		Game.Level();
		GameObject player = Helpers.GetShooter();
		player.transform.position = new Vector3(2f, 1f, 35f);
		var rooms = new GameObject[17];
		ChangeOrder order = null;
		Host.Build(() =>
		{
			order = Levels.Obj("ChangeOrder").AddComponent<ChangeOrder>();
			order.sizeX = 20f;
			order.sizeZ = 10f;
			var lists = new[] { order.blueList, order.whiteList, order.blueDarkList, order.grayList, order.pinkList, order.purpleList, order.blueLightList };
			for (int i = 0; i < rooms.Length; i++)
			{
				rooms[i] = Levels.Obj("room" + i, null, null, new Vector3(10f, 0f, 10f * (i + 1)));
				order.allRooms.Add(rooms[i]);
				// Rooms 0 to 11 alternate between the first two lists (room 5 goes to white), and
				// rooms 12 to 16 get one list each, room 13 going to gray.
				lists[i < 12 ? i % 2 : i - 10].Add(rooms[i]);
			}
		});
		// The seed is fixed before the first shuffle so the random order repeats on every run.
		Random.seed = 7;
		Vector3[] Now() => rooms.Select(r => r.transform.position).ToArray();
		Vector3[] start = Now();
		Host.Advance(2.9f);
		Assert.Equal(start, Now());
		// With the player at z 35, only rooms 2, 3 and 4, at z 30, 40 and 50, are shown before any
		// shuffle.
		Assert.Equal(new[] { 2, 3, 4 }, Enumerable.Range(0, rooms.Length).Where(i => rooms[i].activeSelf));
		Host.Advance(0.2f);
		Vector3[] first = Now();
		Assert.NotEqual(start, first);
		// Rooms 2 and 3, on either side of the player, keep their places through the shuffle.
		Assert.Equal(start[2], first[2]);
		Assert.Equal(start[3], first[3]);
		for (int i = 0; i < rooms.Length; i++)
		{
			// Each room either keeps its own place or takes the start place of a room in the same
			// colour list among the first twelve.
			Assert.Contains(first[i], start.Where((p, j) => j == i || (j < 12 && i < 12 && j % 2 == i % 2)));
			// After the shuffle, visibility follows position: a room is active exactly when it
			// sits at z 30, 40 or 50.
			Assert.Equal(new[] { 30f, 40f, 50f }.Contains(first[i].z), rooms[i].activeSelf);
		}
		// The next shuffle is expected 15 seconds after the first, between 17.9 and 18.1 seconds.
		Host.Advance(14.8f);
		Assert.Equal(first, Now());
		Host.Advance(0.2f);
		Assert.NotEqual(first, Now());
	}

	[Fact]
	public void TheTerrainTextureStepsBothWaysAndWraps()
	{
		Game.Fresh();
		brisiMalaGlupaSkripta picker = null;
		Host.Build(() => picker = Levels.Obj("TerrainPicker").AddComponent<brisiMalaGlupaSkripta>());
		picker.terenMat = new Material();
		picker.nizTextura = new Texture[] { new Texture { name = "t0" }, new Texture { name = "t1" }, new Texture { name = "t2" } };
		string Step(System.Action step) { step(); return picker.terenMat.mainTexture.name; }
		// Stepping right from t0 wraps from t2 back to t0, and stepping left from t0 wraps to t2.
		Assert.Equal(new[] { "t1", "t2", "t0" }, new[] { Step(picker.RightTexture), Step(picker.RightTexture), Step(picker.RightTexture) });
		Assert.Equal(new[] { "t2", "t1" }, new[] { Step(picker.LeftTexture), Step(picker.LeftTexture) });
	}

	[Fact]
	public void TheSplashLoadsTheLevelCountingToAHundredAndJoins()
	{
		Game.Menu();
		SplashScreen splash = Object.FindObjectOfType<SplashScreen>();
		// A negative level only fades the splash out and loads nothing.
		splash.StartSplash(-1);
		Host.Advance(2f);
		Assert.Equal(0f, splash.splash.Opacity);
		Assert.Null(Object.FindObjectOfType<GameManager>());
		splash.StartSplash(1);
		Assert.True(splash.splash.Opacity == 1f && splash.splashText.Opacity == 1f);
		var shown = new List<string>();
		GameManager gm = null;
		// Frames run until the joined GameManager appears, bounded at 300; each new progress label
		// is kept once, in order.
		for (int i = 0; i < 300 && (gm == null || !gm.joined); i++)
		{
			Host.Frame();
			if (!shown.Contains(splash.lblProgress.Text)) shown.Add(splash.lblProgress.Text);
			gm = Object.FindObjectOfType<GameManager>();
		}
		Assert.True(gm.joined);
		Assert.Equal(new[] { "", "0 %", "30 %", "60 %", "100 %" }, shown);
		// A destroyed Unity object compares false, so this checks that the splash is gone after
		// the join.
		Assert.False(splash);
	}

	/// <summary>
	/// Sets the static IsLoggedIn property through reflection to force a signed-out start.
	/// </summary>
	static void SignOut() { typeof(FB).GetProperty("IsLoggedIn").SetValue(null, false); }

	[Fact]
	public void MenuFacebookSignsInGreetsAndShares()
	{
		Game.Menu();
		SignOut();
		FBholder fb = null;
		dfPanel panel = null;
		Host.Build(() =>
		{
			fb = Levels.Obj("FBholder").AddComponent<FBholder>();
			panel = Levels.Ui<dfPanel>("pnlLogin", Gui);
			panel.IsVisible = false;
			fb.pnlLogin = panel.gameObject;
			fb.usrName = Levels.Ui<dfLabel>("usrName", panel.transform).gameObject;
			fb.usrImage = Levels.Ui<dfTextureSprite>("usrImage", panel.transform).gameObject;
		});
		Host.Frame();
		fb.CheckLogin();
		Assert.True(FB.IsLoggedIn && panel.IsVisible);
		Assert.Equal("Hello, Tester", fb.usrName.GetComponent<dfLabel>().Text);
		Assert.Equal(125, fb.usrImage.GetComponent<dfTextureSprite>().Texture.width);
		// Share, invite and close each hide the login panel, and CheckLogin is called again first
		// to show it.
		foreach (System.Action close in new System.Action[] { fb.FacebookShare, fb.FacebookInvite, fb.CloseFBPanel })
		{
			fb.CheckLogin();
			close();
			Assert.False(panel.IsVisible);
		}
		var log = new StringWriter();
		// Debug output is sent to a string writer for one frame so the share response can be
		// inspected.
		Debug.log = log;
		fb.ScreenshotFromMenu();
		Host.Frame();
		Debug.log = null;
		Assert.Contains("\"post_id\":\"100000000000001_", log.ToString());
	}

	static FBholderFromGame GameFacebook()
	{
		Game.Level();
		SignOut();
		FBholderFromGame fb = null;
		Host.Build(() =>
		{
			fb = Levels.Obj("FBholderFromGame").AddComponent<FBholderFromGame>();
			fb.pnlFacebook = Levels.Ui<dfPanel>("pnlFacebook", Gui);
			fb.pnlScreenshot = Levels.Ui<dfPanel>("pnlScreenshot", Gui);
			Transform shot = fb.pnlScreenshot.transform;
			fb.screenshotPreview = Levels.Ui<dfTextureSprite>("screenshotPreview", shot);
			fb.porukaSS = Levels.Ui<dfTextbox>("porukaSS", shot);
			fb.doubleText = Levels.Ui<dfLabel>("doubleText", shot);
			fb.pnlFacebook.IsVisible = fb.pnlScreenshot.IsVisible = false;
		});
		Host.Frame();
		return fb;
	}

	[Fact]
	public void AScreenshotFromTheGameIsPreviewedAndSharedForTwoCoins()
	{
		FBholderFromGame fb = GameFacebook();
		FB.Login();
		fb.ShowHidePanel();
		fb.ScreenshotFromGame();
		Host.Frame();
		Assert.True(fb.pnlScreenshot.IsVisible && !fb.pnlFacebook.IsVisible);
		Assert.Equal(Screen.width, fb.screenshotPreview.Texture.width);
		fb.porukaSS.Text = "My run";
		Host.Advance(0.5f);
		Assert.Equal("My run", fb.doubleText.Text);
		fb.ShareIT();
		// Sharing a screenshot awards 2 coins, restores normal time and returns to the Facebook
		// panel.
		Assert.Equal(2, Object.FindObjectOfType<Shop>().Coins);
		Assert.Equal(1f, Time.timeScale);
		Assert.True(fb.pnlFacebook.IsVisible && !fb.pnlScreenshot.IsVisible);
	}

	[Fact]
	public void GameFacebookGivesEachBonusOnceAndCancelBringsThePanelBack()
	{
		FBholderFromGame fb = GameFacebook();
		Shop shop = Object.FindObjectOfType<Shop>();
		// When signed out, the first share only logs in and awards no coins.
		fb.FacebookShareFromGame();
		Assert.True(FB.IsLoggedIn);
		Assert.Equal(0, shop.Coins);
		fb.ShowHidePanel();
		// Opening the panel slows time to 0.001 instead of stopping it.
		Assert.Equal(0.001f, Time.timeScale);
		Assert.True(fb.pnlFacebook.IsVisible);
		for (int i = 0; i < 2; i++)
		{
			fb.FacebookShareFromGame();
			fb.FacebookInviteFromGame();
			fb.ScreenshotFromGame();
			Host.Frame();
			fb.ShareIT();
		}
		// Share, invite and screenshot each pay 2 coins once; the second round adds nothing,
		// leaving 6.
		Assert.Equal(6, shop.Coins);
		fb.ScreenshotFromGame();
		Host.Frame();
		fb.porukaSS.Text = "Kept";
		fb.CancelShareIT();
		Host.Advance(0.5f);
		Assert.True(fb.pnlFacebook.IsVisible && !fb.pnlScreenshot.IsVisible);
		// Cancelling returns to the Facebook panel without copying the typed text into doubleText.
		Assert.NotEqual("Kept", fb.doubleText.Text);
		fb.ShowHidePanel();
		Assert.Equal(1f, Time.timeScale);
		Assert.False(fb.pnlFacebook.IsVisible);
	}
}
