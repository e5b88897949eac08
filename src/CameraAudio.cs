using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The sounds of the game scene, on the player's "Main Camera": effects, thunder, doors, the hit
/// sound and the footsteps. The game scene's counterpart of CameraAudioMainMenu, sharing its saved
/// effects volume.
/// </summary>
public class CameraAudio : MonoBehaviour
{
	private AudioSource effectSource;
	private AudioSource thunderSource;
	private AudioSource walkSource;
	
	private float soundEffects;
	
	/// <summary>
	/// The effects volume, saved under "SoundEffects" as the menu saves it. At 0 no effect and no
	/// footstep plays.
	/// </summary>
	public float SoundEffects
	{
		get {return this.soundEffects;}
		set
		{
			// As in the menu, at zero the sources keep their volume; the play methods check this
			// value and play nothing.
			if(value != 0)
			{
				this.soundEffects = value;
				this.effectSource.volume = this.soundEffects;
				this.thunderSource.volume = this.soundEffects;
				this.walkSource.volume = this.soundEffects;
				PlayerPrefs.SetFloat("SoundEffects", this.soundEffects);
			}
			else
			{
				this.soundEffects = 0;
				PlayerPrefs.SetFloat("SoundEffects", this.soundEffects);
				// A footstep loop that was running would otherwise go on.
				if(walkSource.isPlaying)
					walkSource.Stop();
			}
		}
	}
	
	/// <summary>
	/// Clips loaded so far, found again by their name.
	/// </summary>
	public List<AudioClip> clips = new List<AudioClip>();
	
	/// <summary>
	/// The surface whose footstep clip plays while walking.
	/// </summary>
	private string walkSurface = "metal";
	
	/// <summary>
	/// The hit sound of PlayReciveHit.
	/// </summary>
	private const string hitClipName = "hit";
	
	void Awake()
	{
		// The effect source may already be on the camera; the other two are added here.
		effectSource = GetComponent<AudioSource>();
		if(effectSource == null)
			effectSource = gameObject.AddComponent<AudioSource>();
		thunderSource = gameObject.AddComponent<AudioSource>();
		walkSource = gameObject.AddComponent<AudioSource>();
		walkSource.loop = true;
		
		// Restored through the property so the sources get the volume too; 0.5 is the first-run
		// default, as in the menu.
		if(PlayerPrefs.HasKey("SoundEffects"))
			this.SoundEffects = PlayerPrefs.GetFloat("SoundEffects");
		else
		{
			this.SoundEffects = 0.5f;
			PlayerPrefs.SetFloat("SoundEffects", this.SoundEffects);
		}
		
		walkSource.clip = GetClip(walkSurface);
	}
	
	/// <summary>
	/// The clip from Resources "Audio/muzika/" + name, loaded once and then taken from the list.
	/// Null when there is no such clip.
	/// </summary>
	private AudioClip GetClip(string clipName)
	{
		AudioClip clip = clips.Find(ac => ac != null && ac.name == clipName);
		if(clip == null)
		{
			clip = (AudioClip)Resources.Load("Audio/muzika/" + clipName, typeof(AudioClip));
			if(clip != null)
				clips.Add(clip);
		}
		return clip;
	}
	
	/// <summary>
	/// Plays one effect; effects overlap instead of cutting one another.
	/// </summary>
	public void PlayEffect(string clipPlay)
	{
		PlayOn(effectSource, clipPlay);
	}
	
	/// <summary>
	/// Thunder has a source of its own, so a long roll is not tied to the other effects.
	/// </summary>
	public void PlayThunderEffect(string clipPlay)
	{
		PlayOn(thunderSource, clipPlay);
	}
	
	public void DoorOpen(string clipPlay)
	{
		PlayOn(effectSource, clipPlay);
	}
	
	/// <summary>
	/// The sound of the local player being hit.
	/// </summary>
	public void PlayReciveHit()
	{
		PlayOn(effectSource, hitClipName);
	}
	
	private void PlayOn(AudioSource source, string clipPlay)
	{
		if(SoundEffects != 0)
		{
			AudioClip clip = GetClip(clipPlay);
			if(clip == null)
				return;
			source.clip = clip;
			source.volume = this.soundEffects;
			source.PlayOneShot(clip);
		}
	}
	
	/// <summary>
	/// Footsteps of the surface a walking zone names ("metal" when the player leaves the zone). A
	/// loop already running goes on with the new clip.
	/// </summary>
	public void ChangeWalk(string surface)
	{
		if(surface == walkSurface && walkSource.clip != null)
			return;
		walkSurface = surface;
		AudioClip clip = GetClip(surface);
		bool wasWalking = walkSource.isPlaying;
		walkSource.Stop();
		walkSource.clip = clip;
		if(wasWalking && clip != null && SoundEffects != 0)
			walkSource.Play();
	}
	
	/// <summary>
	/// Called every frame with whether the player moves: the footstep clip loops while he walks
	/// and stops when he stands. It is only started when it is not playing yet, so the loop is not
	/// restarted each frame.
	/// </summary>
	public void WalkOrStop(bool walking)
	{
		if(walking && SoundEffects != 0)
		{
			if(!walkSource.isPlaying)
			{
				if(walkSource.clip == null)
					walkSource.clip = GetClip(walkSurface);
				if(walkSource.clip == null)
					return;
				walkSource.volume = this.soundEffects;
				walkSource.loop = true;
				walkSource.Play();
			}
		}
		else if(walkSource.isPlaying)
		{
			walkSource.Stop();
		}
	}
}
