/*
 * Manages a weapon object that is reused by enabling and disabling it. Start and OnEnable share
 * one lazy build, guarded by explosion being null, that makes an explosion child from
 * explosionPrefab and caches its optional blast, dim and trunje children. Each enable takes the
 * volume from CameraAudio, resets the particles and, unless type is 6, schedules StopUpdate for 10
 * seconds later. StopUpdate silences the audio, hides the particles, deactivates the object and,
 * for type 5, stores it in the AnimationController's rocketBMFG.
 */
using UnityEngine;

public class WeaponBehaviour : MonoBehaviour {

	public int type = 5;
	public GameObject explosionPrefab;
	private AnimationController animController;
	private GameObject explosion;
	private GameObject partikliExplozija;
	private GameObject partikliDim;
	private GameObject partikliKomadici;
	private GameObject tragRakete;
	void Start () {	
		// OnEnable runs before Start on an object that is active when created, so in that case the
		// explosion already exists and only the type 5 lookup below runs.
		if(explosion == null){
			explosion = (GameObject)Instantiate(explosionPrefab, transform.position,transform.rotation);
			explosion.transform.parent = transform;
			explosion.SetActive(false);
			if(explosion.transform.FindChild("blast") != null)	{
				partikliExplozija = explosion.transform.FindChild("blast").gameObject;
				partikliExplozija.SetActive(false);
			}
			if(explosion.transform.FindChild("dim") != null)	{
				partikliDim = explosion.transform.FindChild("dim").gameObject;
				partikliDim.SetActive(false);
			}
			if(explosion.transform.FindChild("trunje") != null)	{
				partikliKomadici = explosion.transform.FindChild("trunje").gameObject;
				partikliKomadici.SetActive(false);
			}
		}
		if(type == 5){
			tragRakete = transform.FindChild("dim rakete").gameObject;
		}

	}
	/// <summary>
	/// Must be called before StopUpdate runs on a type 5 object, because StopUpdate writes through
	/// animController.
	/// </summary>
	public void SetAnimController(AnimationController animCtrl){
		animController = animCtrl;
	}
	void OnEnable(){
		CameraAudio cm = (CameraAudio)FindObjectOfType(typeof(CameraAudio));
		// The volume is read again on every enable, so a change to SoundEffects takes effect the
		// next time this object is used.
		audio.volume = cm.SoundEffects;
		if(explosion == null){
			explosion = (GameObject)Instantiate(explosionPrefab, transform.position,transform.rotation);
			explosion.transform.parent = transform;
			if(explosion.transform.FindChild("blast") != null)	{
				partikliExplozija = explosion.transform.FindChild("blast").gameObject;
				partikliExplozija.SetActive(false);
			}
			if(explosion.transform.FindChild("dim") != null)	{
				partikliDim = explosion.transform.FindChild("dim").gameObject;
				partikliDim.SetActive(false);
			}
			if(explosion.transform.FindChild("trunje") != null)	{
				partikliKomadici = explosion.transform.FindChild("trunje").gameObject;
				partikliKomadici.SetActive(false);
			}
			if(type == 5){
				tragRakete = transform.FindChild("dim rakete").gameObject;
			}
		}
		if(type == 5){
			tragRakete.SetActive(true);
		}
		if(type == 8){
			rigidbody.useGravity = true;
		}
		if(type != 6){
			// Type 6 objects get no timed stop here and stay active until something else disables
			// them.
			Invoke("StopUpdate", 10f);
		}
		// The particles are hidden on every enable so a reused object starts without the last
		// explosion showing.
		if(partikliExplozija != null){
			partikliExplozija.SetActive(false);
		}
		if(partikliDim != null){
			partikliDim.SetActive(false);
		}
		if(partikliKomadici != null){
			partikliKomadici.SetActive(false);
		}
	}
	void StopUpdate(){
		  audio.Stop();
					// Clears any StopUpdate calls still queued, so an old scheduled call cannot
					// deactivate this object after it is reused.
					CancelInvoke("StopUpdate");
		if(partikliExplozija != null){
			partikliExplozija.SetActive(false);
		}
		if(partikliDim != null){
			partikliDim.SetActive(false);
		}
		if(partikliKomadici != null){
			partikliKomadici.SetActive(false);
		}
		if(type != 6){
			// Gravity stays off until the next OnEnable, which turns it back on only for type 8.
			rigidbody.useGravity = false;
		}
					gameObject.SetActive(false);
		if(type == 5){
			animController.rocketBMFG = gameObject	;
		}
		}
}
