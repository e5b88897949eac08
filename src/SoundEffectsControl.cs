/*
 * Keeps a slider and the shared sound-effects volume in sync. Start copies the stored volume into
 * the slider and into every "Lava"-tagged AudioSource.
 */
using UnityEngine;

public class SoundEffectsControl : MonoBehaviour {

	private GameManager gManager;
	private dfSlider _progressBar;
	
	private GameObject[] lavaSounds;

	public void Start () {
		gManager = FindObjectOfType(typeof(GameManager)) as GameManager;
		if (gManager != null){
			_progressBar = GetComponent<dfSlider>();
			_progressBar.Value = gManager.CameraAudio.SoundEffects;
			lavaSounds = GameObject.FindGameObjectsWithTag("Lava");
			foreach(GameObject lavaSound in lavaSounds){
				lavaSound.GetComponent<AudioSource>().volume = gManager.CameraAudio.SoundEffects;
			}
		}
	}

	public void OnValueChanged (dfControl control, float value) {
		gManager.CameraAudio.SoundEffects = _progressBar.Value;
		// Lava objects are searched for again on each change, so sources created after Start also
		// get the new volume.
		lavaSounds = GameObject.FindGameObjectsWithTag("Lava");
		foreach(GameObject lavaSound in lavaSounds){
			lavaSound.GetComponent<AudioSource>().volume = _progressBar.Value;
		}
	}

	public void ResetValue () {
		_progressBar.Value = 0.5f;
		gManager.CameraAudio.SoundEffects = _progressBar.Value;
	}
}
