using UnityEngine;

public class TriggerParent : MonoBehaviour
{
	private bool t1;

	private bool t2;

	public GameObject[] offArray;

	public GameObject[] onArray;

	private void Start()
	{
	}

	public void TriggerOn(bool trigger1)
	{
		if (trigger1)
		{
			t1 = true;
		}
		else
		{
			t2 = true;
		}
	}

	public void TriggerOff(bool trigger1)
	{
		if (trigger1)
		{
			t1 = false;
		}
		else
		{
			t2 = false;
		}
		SwitchSegments();
	}

	private void SwitchSegments()
	{
		if (!t1 && t2)
		{
			foreach (GameObject gameObject in onArray)
			{
				gameObject.SetActive(true);
			}
			GameObject[] array = offArray;
			foreach (GameObject gameObject2 in array)
			{
				gameObject2.SetActive(false);
			}
		}
		if (t1 && !t2)
		{
			GameObject[] array = offArray;
			foreach (GameObject gameObject3 in array)
			{
				gameObject3.SetActive(true);
			}
			array = onArray;
			foreach (GameObject gameObject4 in array)
			{
				gameObject4.SetActive(false);
			}
		}
	}
}
