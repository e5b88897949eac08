/*
 * Block that reacts to a player standing on it. Entering starts clip "Take 001" and a three-second
 * timer; leaving earlier stops the clip and cancels the timer. When the timer ends, the block's
 * collider and first child are disabled, then turned back on twenty seconds later.
 */
using System.Collections;
using UnityEngine;

public class Trap : MonoBehaviour
{
	private void OnTriggerEnter(Collider other)
	{
		if (other.tag == "Player")
		{
			base.animation.Play("Take 001");
			// Started by name so StopCoroutine("HideBlock") in OnTriggerExit can cancel it.
			StartCoroutine("HideBlock");
		}
	}

	private void OnTriggerExit(Collider other)
	{
		if (other.tag == "Player")
		{
			base.animation.Stop("Take 001");
			base.animation["Take 001"].speed = -1f;
			base.animation["Take 001"].time = 0f;
			StopCoroutine("HideBlock");
		}
	}

	private IEnumerator HideBlock()
	{
		yield return new WaitForSeconds(3f);
		base.animation.Stop("Take 001");
		base.animation["Take 001"].speed = -1f;
		base.animation["Take 001"].time = 0f;
		// Started before the block is disabled so the twenty-second timer runs while the block is
		// hidden.
		StartCoroutine("ShowBlock");
		base.transform.GetComponent<BoxCollider>().enabled = false;
		base.transform.GetChild(0).gameObject.SetActive(false);
	}

	private IEnumerator ShowBlock()
	{
		yield return new WaitForSeconds(20f);
		base.transform.GetComponent<BoxCollider>().enabled = true;
		base.transform.GetChild(0).gameObject.SetActive(true);
	}
}
