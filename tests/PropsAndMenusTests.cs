using System.IO;
using System.Linq;
using Facebook;
using UnityEngine;
using Xunit;

public class PropsAndMenusTests
{
	static Transform Gui { get { return GameObject.FindGameObjectWithTag("Gui").transform; } }

	static GameObject Prop(string name, string tag = null, Vector3 position = default)
	{
		GameObject go = Levels.Obj(name, null, tag, position);
		go.AddComponent<BoxCollider>().isTrigger = true;
		return go;
	}

	static T Slider<T>(string name) where T : Component
	{
		return Levels.Ui<dfSlider>(name, Gui).gameObject.AddComponent<T>();
	}

	static ControlSoundMainManu[] MenuSliders(CameraAudioMainMenu cm)
	{
		ControlSoundMainManu music = null, effects = null;
		Host.Build(() =>
		{
			music = Slider<ControlSoundMainManu>("sldMusic");
			effects = Slider<ControlSoundMainManu>("sldEffects");
			music.cameraAudio = effects.cameraAudio = cm;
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
		ControlSoundMainManu[] sliders = MenuSliders(cm);
		dfSlider music = sliders[0].GetComponent<dfSlider>();
		Assert.Equal(0.5f, music.Value);
		Assert.Equal(0.5f, sliders[1].GetComponent<dfSlider>().Value);
		music.Value = 0.8f;
		sliders[0].OnMouseMove(music, new dfMouseEventArgs(music, Vector2.zero));
		cm.PlayBackgroundMusicMain();
		AudioSource background = cm.GetComponents<AudioSource>()[1];
		Assert.Equal(0.8f, PlayerPrefs.GetFloat("MusicInBackground"));
		Assert.Equal(new[] { "InMainParkour" }, background.Played);
		Assert.True(background.isPlaying && background.loop);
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
		Assert.Equal(2, cm.clips.Count);
		dfSlider slider = MenuSliders(cm)[1].GetComponent<dfSlider>();
		slider.Value = 0f;
		slider.SendMessage("OnClick");
		cm.Play();
		cm.PlayEffect("Other");
		Assert.Equal(3, effects.Played.Count);
		cm.MusicInBackground = 0.3f;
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
		Assert.Equal("grass", walk.clip.name);
		Assert.True(walk.isPlaying);
		Host.Exit(zone, player);
		Assert.Equal("metal", walk.clip.name);
		Assert.Equal(new[] { "metal", "grass", "metal" }, walk.Played);
	}

	[Fact]
	public void GameSoundsFollowTheEffectsVolume()
	{
		GameManager gm = Game.Level();
		CameraAudio ca = gm.CameraAudio;
		AudioSource[] sources = ca.GetComponents<AudioSource>();
		Assert.All(sources, s => Assert.Equal(0.5f, s.volume));
		ca.PlayEffect("Coin");
		ca.DoorOpen("DoorOpen2");
		ca.PlayReciveHit();
		ca.PlayThunderEffect("Thunder");
		Assert.Equal(new[] { "Coin", "DoorOpen2", "hit" }, sources[0].Played);
		Assert.Equal(new[] { "Thunder" }, sources[1].Played);

		GameObject player = Helpers.GetShooter(), zone = null, other = Levels.Obj("Enemy", null, "Enemy");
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
		Assert.Equal(0.5f, slider.Value);
		Assert.Equal(0.5f, lava.volume);
		slider.Value = 0.3f;
		Assert.Equal(0.3f, lava.volume);
		Assert.Equal(0.3f, PlayerPrefs.GetFloat("SoundEffects"));
		Assert.All(sources, s => Assert.Equal(0.3f, s.volume));
		control.ResetValue();
		Assert.Equal(0.5f, ca.SoundEffects);

		ca.WalkOrStop(true);
		slider.Value = 0f;
		Assert.False(sources[2].isPlaying);
		ca.WalkOrStop(true);
		ca.PlayEffect("Coin");
		Assert.Equal(3, sources[0].Played.Count);
		Assert.Single(sources[2].Played);
	}

	static (CameraControl, CameraOptions, dfPanel) Look()
	{
		CameraControl control = null;
		CameraOptions options = null;
		Host.Build(() =>
		{
			Levels.Obj("ControlY").AddComponent<ControlY>();
			control = Levels.Ui<dfPanel>("pnlLook", Gui).gameObject.AddComponent<CameraControl>();
			options = Slider<CameraOptions>("sldSensitivity");
			options.controles = new[] { control };
		});
		Host.Frame();
		return (control, options, control.GetComponent<dfPanel>());
	}

	static void Swipe(CameraControl control, dfPanel pad, float x, float y, bool press = true)
	{
		if (press) control.OnMouseDown(pad, new dfTouchEventArgs(pad, new dfTouchInfo(new Touch { fingerId = 1, phase = TouchPhase.Began })));
		Host.Touches(new Touch { fingerId = 1, phase = TouchPhase.Moved, deltaPosition = new Vector2(x, y) });
		Host.Frame();
	}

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
		var (control, _, pad) = Look();
		Swipe(control, pad, 10f, 5f);
		Assert.Equal(16.2f, gm.Player.transform.localEulerAngles.y, 2);
		Assert.Equal(360f - 8.1f, gm.MainCamera.transform.localEulerAngles.x, 2);
		Swipe(control, pad, 1f, 100f);
		Assert.Equal(280f, gm.MainCamera.transform.localEulerAngles.x, 2);
		Swipe(control, pad, 1f, -200f);
		Assert.Equal(75f, gm.MainCamera.transform.localEulerAngles.x, 2);
		control.OnMouseUp();
		Swipe(control, pad, 10f, 10f, false);
		Assert.Equal(75f, gm.MainCamera.transform.localEulerAngles.x, 2);
	}

	[Fact]
	public void SensitivityMapsTheSliderAndIsSavedResetAndRestored()
	{
		GameManager gm = Game.Level();
		var (control, options, _) = Look();
		dfSlider slider = options.GetComponent<dfSlider>();
		Assert.Equal(0.7f, slider.Value, 4);
		Assert.Equal(0.225f * 7.2f, control.Sensitivity, 4);
		Move(options, 0f);
		Assert.Equal(0.05f, PlayerPrefs.GetFloat("Sensitivity"), 4);
		Move(options, 1f);
		Assert.Equal(0.3f, PlayerPrefs.GetFloat("Sensitivity"), 4);
		Assert.Equal(0.3f * 7.2f, control.Sensitivity, 4);
		options.SniperSensitivity(true);
		Assert.Equal(0.05f * 7.2f, control.Sensitivity, 4);
		options.SniperSensitivity(false);
		Assert.Equal(0.3f * 7.2f, control.Sensitivity, 4);

		Application.LoadLevel(1);
		Host.Frame();
		(control, options, _) = Look();
		Assert.Equal(1f, options.GetComponent<dfSlider>().Value, 4);
		Assert.Equal(0.3f * 7.2f, control.Sensitivity, 4);
		options.SensitivityReset();
		Assert.Equal(0.225f, PlayerPrefs.GetFloat("Sensitivity"), 4);
		Assert.Equal(0.7f, options.GetComponent<dfSlider>().Value, 4);
	}

	static GameObject Walker(string tag = "Player")
	{
		GameObject go = Levels.Obj(tag, null, tag);
		go.AddComponent<BoxCollider>();
		return go;
	}

	[Fact]
	public void ATrapFallsThreeSecondsAfterAPlayerStepsOnItAndIsBackTwentyLater()
	{
		Game.Fresh();
		GameObject trap = null, player = null;
		Host.Build(() =>
		{
			player = Walker();
			trap = Prop("trap");
			trap.AddComponent<Animation>();
			trap.AddComponent<Trap>();
			Levels.Obj("block", trap.transform);
		});
		Host.Enter(trap, player);
		Assert.True(trap.animation.IsPlaying("Take 001"));
		Host.Advance(2.9f);
		Assert.True(trap.collider.enabled);
		Host.Advance(0.2f);
		Assert.False(trap.collider.enabled);
		Assert.False(trap.transform.GetChild(0).gameObject.activeSelf);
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
			trap = Prop("trap");
			trap.AddComponent<Animation>();
			trap.AddComponent<Trap>();
			Levels.Obj("block", trap.transform);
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
		Assert.True(trap.collider.enabled);

		Host.Enter(button, Walker("Enemy"));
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
		foreach (GameObject t in new[] { t1, t2 }) Host.Enter(t, player);
		Host.Exit(t1, player);
		Assert.True(on.activeSelf);
		Assert.False(off.activeSelf);
		Host.Exit(t2, player);
		Assert.True(on.activeSelf);
		foreach (GameObject t in new[] { t2, t1 }) Host.Enter(t, player);
		Host.Exit(t2, player);
		Assert.False(on.activeSelf);
		Assert.True(off.activeSelf);
	}

	[Fact]
	public void PortalLadderAndDontJumpActOnTheLocalPlayer()
	{
		Game.Level();
		GameObject player = Helpers.GetShooter(), other = Walker(), portal = null, ladder = null, noJump = null;
		Host.Build(() =>
		{
			portal = Prop("portal");
			portal.AddComponent<RotatePortal>().whereToPlaces = new[] { Levels.Obj("place0", null, null, new Vector3(50f, 1f, 0f)).transform, Levels.Obj("place1", null, null, new Vector3(60f, 1f, 0f)).transform };
			ladder = Prop("ladder");
			ladder.AddComponent<Ladder>();
			noJump = Prop("noJump");
			noJump.AddComponent<DontJump>();
		});
		Host.Advance(0.5f);
		Assert.Equal(30f, portal.transform.localEulerAngles.z, 1);
		Host.Enter(portal, other);
		Assert.Equal(Vector3.zero, other.transform.position);
		Host.Enter(portal, player);
		Assert.Contains(player.transform.position.x, new[] { 50f, 60f });

		CharacterMotorCS motor = player.GetComponent<CharacterMotorCS>();
		Host.Stay(ladder, player);
		Assert.True(player.GetComponent<MobileFPSInputController>().inLadder);
		Assert.Equal(0f, motor.movement.gravity + motor.movement.maxFallSpeed);
		Host.Exit(ladder, player);
		Assert.False(player.GetComponent<MobileFPSInputController>().inLadder);
		Assert.Equal(20f, motor.movement.gravity);
		Assert.Equal(20f, motor.movement.maxFallSpeed);

		other.AddComponent<CharacterMotorCS>();
		Host.Enter(noJump, other);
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
		Network.InitializeServer(4, 25000, false);
		Host.Frame();
		gm.JoinDMGame();
		GameObject player = Helpers.GetShooter(), death = null;
		player.networkView.RPC("UpdateMyNameEverywhere", RPCMode.All, "Runner", 0);
		Host.Build(() => death = Prop("deathCollider").AddComponent<DeathCollider>().gameObject);
		Host.Enter(death, GameObject.Find("PlayerMaze(Clone)"));
		Assert.False(gm.iAmDead);
		Host.Enter(death, player);
		Assert.Equal("Runner", player.GetComponent<HealthAndDamage>().myAttacker);
		Assert.True(gm.iAmDead);
		Assert.False(player.GetComponent<BoxCollider>().enabled);
	}
}
