/*
 * Spawns a progress bar from the ProgressBars pool and pins it to a given object. Start must first
 * find the GameManager, which supplies the prefab and the GUI parent.
 */
using UnityEngine;

public class ProgressBars : MonoBehaviour {
	private GameManager gManager;
	public ProgressBars(){}
	// Use this for initialization
	void Start () {
		gManager = FindObjectOfType(typeof(GameManager)) as GameManager;
	}
	
	public void SetProgressBars(GameObject goPosition){
		GameObject pBar = PoolManager.Pools ["ProgressBars"].Spawn (gManager.progressBar, new Vector3 (0, 0, 0), Quaternion.identity);
		dfFollowObject follow = pBar.GetComponent<dfFollowObject> ();
		if (follow != null) {
			follow.attach = goPosition;
			follow.transform.parent = gManager.GUI.transform;
			follow.enabled = true;
		}
	}
}
