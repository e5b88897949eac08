using UnityEngine;
using System.Collections;

/// <summary>
/// Marks its object (a player) on the radar, with his name on the label.
/// </summary>
public class RadarMarker : MonoBehaviour
{
	public dfLabel label;
	
	/// <summary>
	/// Shows the object's name on the label; called when the player's name is set over the network.
	/// </summary>
	public void RefreshLabelName()
	{
		if(label != null)
			label.Text = gameObject.name;
	}
}
