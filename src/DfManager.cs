using UnityEngine;
using System.Collections;

/// <summary>
/// The main menu's manager (level 0): its sounds, its notifications and the Ads Control purchase.
/// </summary>
public class DfManager : MonoBehaviour
{
	public CameraAudioMainMenu cm;
	
	public dfPanel pnlGlobalNotification;
	public dfLabel lblGNotificationText;
	
	//Ads Control
	public dfButton btnBuyAdsControl;
	public dfCheckbox cbxAds;
	
	/// <summary>
	/// Shown as the game shows its own: green for good news, red for bad.
	/// </summary>
	public void GlobalNotification(string message, bool good)
	{
		if(good)
			lblGNotificationText.Color = Color.green;
		else
			lblGNotificationText.Color = Color.red;
		pnlGlobalNotification.IsVisible = true;
		lblGNotificationText.Text = message;
		pnlGlobalNotification.GetComponent<dfTweenFloat>().Play();
	}
	
	public void GlobalNotificationVisibility()
	{
		pnlGlobalNotification.IsVisible = false;
	}
}
