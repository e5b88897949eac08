using UnityEngine;

public class ShowHit : MonoBehaviour
{
	public int side = -1;

	private void Start()
	{
		(FindObjectOfType(typeof(GameManager)) as GameManager).HitEvent += onShowHit;
	}

	public void onShowHit(int sideName)
	{
		if (sideName != side)
		{
			return;
		}
		dfTweenFloat component = GetComponent<dfTweenFloat>();
		if (component != null)
		{
			component.Play();
		}
	}
}
