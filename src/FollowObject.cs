using UnityEngine;
using System.Collections;

/// <summary>
/// Keeps its control (a health bar) over the object it is attached to, as seen by mainCamera.
/// StatDisplay and the game manager set mainCamera and attach when they hand the bar out.
/// </summary>
public class FollowObject : MonoBehaviour
{
	public Camera mainCamera;
	public GameObject attach;
	
	/// <summary>
	/// LateUpdate, so the bar follows where the object has moved this frame.
	/// </summary>
	void LateUpdate()
	{
		dfControl control = GetComponent<dfControl>();
		if(attach == null || mainCamera == null || control == null)
			return;
		// Screen points count from the bottom left, the GUI from the top left; the manager converts.
		Vector3 screenPoint = mainCamera.WorldToScreenPoint(attach.transform.position);
		Vector2 guiPoint = control.GetManager().ScreenToGui(new Vector2(screenPoint.x, screenPoint.y));
		control.RelativePosition = new Vector3(guiPoint.x - control.Width / 2, guiPoint.y - control.Height / 2, 0f);
	}
}
