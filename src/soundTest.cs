/*
 * Caches the AudioSource's assigned clip at Start so that PlaySource can play it as a one-shot.
 */
using UnityEngine;

public class soundTest : MonoBehaviour {

	private AudioSource aSource;
	private AudioClip ac;
	
	void Start () {
		aSource = GetComponent<AudioSource>();
		ac = aSource.clip;
	}
	
	void Update () {
	
	}

	public void PlaySource() {
		aSource.PlayOneShot(ac);
	}
}
