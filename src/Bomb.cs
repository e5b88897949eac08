/*
 * Data holder for a bomb's price button, three sliders, a level cap and a name property.
 */
using UnityEngine;

public class Bomb : MonoBehaviour {

	public dfButton cena;
	public dfSlider firerate;
	public dfSlider metci;
	public dfSlider snaga;
	bool isBombActive ;
	string bombName = string.Empty;
	public int MaxBombLevel = 2;
	public string BombName{
		get{
			return bombName;
		}
		set{
			bombName = value;
		}
	}

}
