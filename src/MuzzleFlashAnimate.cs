using UnityEngine;

public class MuzzleFlashAnimate : MonoBehaviour {
	
	float scaleParam = 10.5f;
	
	private Vector3 scaleVector = Vector3.one;
// Use this for initialization
	void Start () {
		// Starts hidden; something else must activate it, since Update only runs while active.
		gameObject.SetActive(false);
	
	}

// Update is called once per frame
	void Update () {
 
		// Uniform scale between 10.5 and 31.5 each frame.
		transform.localScale = scaleVector * Random.Range( scaleParam, scaleParam * 3f );
		// Spins only around Z, by 0 to 90 degrees.
		transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, Random.Range(0f, 90f));
	}
}
