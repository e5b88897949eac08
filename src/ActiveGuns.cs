/*
 * Component exposing a gun-name label field; its Awake and Start bodies are empty.
 */
using UnityEngine;

public class ActiveGuns : MonoBehaviour {
	public dfLabel labelGunName;
	GameManager gManager;
	dfScrollPanel scrollerPanel;
	int weaponsIndex;
	
	public ActiveGuns(){}
	# region delete
	// Use this for initialization
	void Awake () {

	}
	
	void Start () {
	}
	#endregion

}
