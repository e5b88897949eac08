/*
 * Deactivates this object three seconds after each time it is enabled.
 */
using UnityEngine;

public class BulletHole : MonoBehaviour {
		private void OnEnable(){
			Invoke("HideMe", 3f);
		}
		private void HideMe(){
			gameObject.SetActive(false);		
		}
}
