/*
 * At start, subscribes to the GameManager's HitEvent and plays this object's float tween only when
 * a hit arrives for its side.
 */
using UnityEngine;

public class ShowHit : MonoBehaviour
{
	public int side = -1;

	private void Start()
	{
		(FindObjectOfType(typeof(GameManager)) as GameManager).HitEvent += onShowHit;
	}

	public void onShowHit(int hitSide)
	{
		if (hitSide != side)
		{
			return;
		}
		dfTweenFloat hitTween = GetComponent<dfTweenFloat>();
		if (hitTween != null)
		{
			hitTween.Play();
		}
	}
}
