/*
 * Shows a coin count on the attached label: Start copies it from a Shop in the scene, and
 * ChangeChoins overwrites it later.
 */
using UnityEngine;

public class CoinsControl : MonoBehaviour {
	private dfLabel coinsLabel;
	public CoinsControl(){}

	void  Start () {
		Shop sScript = FindObjectOfType (typeof(Shop)) as Shop;
		coinsLabel = transform.GetComponent<dfLabel>();
		if (sScript != null) {
			coinsLabel.Text = sScript.Coins.ToString();
		}
	}
	public void ChangeChoins(int coins){
		coinsLabel.Text = coins.ToString();
	}

}
