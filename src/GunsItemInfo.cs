/*
 * Shows in this object's dfLabel the name of the unlocked weapon at the coverflow's selected
 * index, refreshed every frame.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GunsItemInfo : MonoBehaviour
{
	public dfCoverflow scroller;
	public List<string> descriptions;

	private dfLabel label;

	// Use this for initialization
	public void Start()
	{
		descriptions = GunDefinition.AllActivateGunsName();
		label = GetComponent<dfLabel>();
	}

	// Update is called once per frame
	void Update()
	{
		if (scroller == null || descriptions == null || descriptions.Count == 0) return;

		// Clamps the index to the list; e.g. selectedIndex 5 with 2 names shows the second.
		int itemIndex = Mathf.Max(0, Mathf.Min(descriptions.Count - 1, scroller.selectedIndex));
		label.Text = descriptions[itemIndex];
	}
}
