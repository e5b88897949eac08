using UnityEngine;
using System.Collections;

/// <summary>
/// The radar on the HUD; target is the player at its centre, set by the game manager.
/// </summary>
public class RadarMain : MonoBehaviour
{
	public GameObject target;
}
