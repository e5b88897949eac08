/*
 * Records whether the player is inside each of two child triggers and, when the player leaves one,
 * swaps which of two object sets is active.
 */
using UnityEngine;

public class TriggerParent : MonoBehaviour
{
	private bool insideTrigger1;

	private bool insideTrigger2;

	public GameObject[] offArray;

	public GameObject[] onArray;

	private void Start()
	{
	}

	public void TriggerOn(bool trigger1)
	{
		if (trigger1)
		{
			insideTrigger1 = true;
		}
		else
		{
			insideTrigger2 = true;
		}
	}

	public void TriggerOff(bool trigger1)
	{
		if (trigger1)
		{
			insideTrigger1 = false;
		}
		else
		{
			insideTrigger2 = false;
		}
		// Only exits switch segments; entering just records the state.
		SwitchSegments();
	}

	private void SwitchSegments()
	{
		// For example, leaving trigger 1 while still in trigger 2 turns onArray on and offArray
		// off. Being inside both triggers or neither changes nothing.
		if (!insideTrigger1 && insideTrigger2)
		{
			foreach (GameObject segment in onArray)
			{
				segment.SetActive(true);
			}
			foreach (GameObject segment in offArray)
			{
				segment.SetActive(false);
			}
		}
		if (insideTrigger1 && !insideTrigger2)
		{
			foreach (GameObject segment in offArray)
			{
				segment.SetActive(true);
			}
			foreach (GameObject segment in onArray)
			{
				segment.SetActive(false);
			}
		}
	}
}
