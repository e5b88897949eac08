/*
 * Passes player enter and exit events on this child trigger to the TriggerParent on its parent,
 * saying whether this child is named "Trigger1".
 */
using UnityEngine;

public class TriggerChild : MonoBehaviour
{
	private bool triger1;

	private void Start()
	{
		// Any other name is treated as the second trigger.
		if (base.transform.name == "Trigger1")
		{
			triger1 = true;
		}
	}

	private void OnTriggerEnter(Collider other)
	{
		if (other.tag == "Player")
		{
			base.transform.parent.GetComponent<TriggerParent>().TriggerOn(triger1);
		}
	}

	private void OnTriggerExit(Collider other)
	{
		if (other.tag == "Player")
		{
			base.transform.parent.GetComponent<TriggerParent>().TriggerOff(triger1);
		}
	}
}
