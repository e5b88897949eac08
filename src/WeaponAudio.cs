/*
 * Chooses and plays the firing sound for the current weapon through this object's AudioSource at
 * the camera's sound-effects volume. ChangeSound maps a weapon name to a clip name, and
 * ChangeWeaponSound loads that clip once and caches it in clips. StartShooting restores the weapon
 * clip when the source holds none or one of the listed non-weapon clips, then plays it once.
 */
using UnityEngine;
using System.Collections.Generic;

public class WeaponAudio : MonoBehaviour {

	public string lastWeaponSound = string.Empty;
	private bool isMine;
	private bool canIshoot;
	private CameraAudio camAudio;

	public List<AudioClip> clips = new List<AudioClip>();

	private void Awake () {
		// An object without a networkView counts as the local player's own.
		if (networkView!= null&&!networkView.isMine){
			isMine = false;
		}else{
			isMine = true;
		}

		if(Helpers.GetMainCameraGO() != null) {
			camAudio = Helpers.GetMainCameraGO().GetComponent<CameraAudio>();
			audio.volume = camAudio.SoundEffects;
			canIshoot = true;
		}

	}

	
	public void ChangeSound(string name)
	{
		string clipPlay = string.Empty;

		switch (name) {
			
			case "M5":
				clipPlay = "M5";
				break;
			case "AK47":
				clipPlay = "AK47";
				break;
			case "M4":
				clipPlay = "M4";
				break;
			case "Desert Eagle":
				clipPlay = "Desert Eagle";
				break;
			case "Glock":
				clipPlay = "Glock";
				break;
			case "Shotgun":
			case "SPAS":
				clipPlay = "Shotgun";
				break;
			case "Rocket_Launcher_BMFG":
				clipPlay = "Bazuka 2";
				break;
			case "Grenade_Launcher":
				clipPlay = "Grenade launcher";
				break;
			case "SniperWeak":
			case "AWP":
				clipPlay = "AWP";
				break;
			case "Machine Gun":
				if (isMine) {
					// The local owner and a remote copy of the same gun use different clips.
					clipPlay = "Gatling GUN LOOP";
				} else {
					clipPlay = "Minigun solo";
				}
				break;
			case "Knife":
				clipPlay = "SwordWoosh";
				break;
			case "Blockalibur":
				clipPlay = "SwordWoosh";
				break;
			// An unknown name leaves clipPlay empty, and lastWeaponSound still records it.
			default:
				break;
	
		}

		ChangeWeaponSound (clipPlay);
		lastWeaponSound = name;
	}

	public void RefreshWeaponSound()
	{
		ChangeSound(lastWeaponSound);
	}

	public void ChangeWeaponSound(string clipPlay)
	{
		// When the volume is 0, nothing is loaded and the current clip stays.
		if (camAudio != null && camAudio.SoundEffects != 0.0f) {
			// The cache is searched first, so each clip is loaded from Resources only once.
			AudioClip loadedClip = clips.Find(ac => ac.name == clipPlay);
			
			if(loadedClip == null) {
				loadedClip = (AudioClip)Resources.Load("Audio/muzika/" + clipPlay);
				if(loadedClip != null)
					clips.Add(loadedClip);
			}
			
			audio.clip = loadedClip;
		}
	}

	public void ReturnFromOptions()
	{
		ChangeSound(lastWeaponSound);
	}
	
	//Start shooting sound
	public void StartShooting()
	{
		// A camera that was missing at Awake is taken up on the first shot.
		if(camAudio == null && Helpers.GetMainCameraGO() != null) {
			camAudio = Helpers.GetMainCameraGO().GetComponent<CameraAudio>();
			audio.volume = camAudio.SoundEffects;
			canIshoot = true;
		}

		// These clip names can be left on this source by other sounds, so the last weapon's clip
		// is put back before firing.
		if (audio.clip == null || audio.clip.name == "Button 1" || audio.clip.name == "Kasa" || 
		    audio.clip.name == "door_opening" || audio.clip.name == "DoorOpen2" || audio.clip.name == "BulletCollect" || 
		    audio.clip.name == "CoinCollect") {
			ChangeSound (lastWeaponSound);
		}
		
		// canIshoot becomes true only after a CameraAudio is found. Until then, shots are silent.
		if(canIshoot) {
			audio.volume = camAudio.SoundEffects;
			audio.PlayOneShot(audio.clip);
		}

	}

	//Stop shooting sound
	public void StopShooting()
	{
		audio.Stop();
	}
}
