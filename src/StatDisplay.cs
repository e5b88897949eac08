/*
 * Holds HUD references for a networked player: a clamped health value, the radar's target as the
 * player, a chat log, and a set of progress bars handed out to tracked objects. Chat is sent by
 * RPC to all peers, each escaping the text before appending it.
 */
using UnityEngine;


public class StatDisplay : MonoBehaviour {
	public dfTouchJoystick joystick;
	public RadarMain radarMain;
	public GameObject[] bars;
	public dfRichTextLabel textLabel;
	int maxHealth = 100;
	int myHealth = 100;
	
	public int MaxHealth
	{
		get { return maxHealth; }
	}
	public int Health
	{
		get { return myHealth; }
		set
		{
			// Clamps into 0..maxHealth, so 150 stores 100 and -5 stores 0.
			myHealth = Mathf.Max(0, Mathf.Min(maxHealth, value));
		}
	}
	
	
	public GameObject Player
	{
		get
		{
			return radarMain.target;
		} 
		set
		{
			radarMain.target = value;
		}
	}
	
	private Camera mainCamera;
	public Camera MainCamera
	{
		get
		{
			return mainCamera;
		}
		set
		{
			mainCamera = value;
		}
	}
	
	public dfPanel[] panels;

	
	/// <summary>
	/// Hands out the first inactive bar, aiming it at target and linking it to its HealthAndDamage;
	/// returns null once all bars are active.
	/// </summary>
	public GameObject EnableProgresBar(GameObject target)
	{
		foreach( GameObject item in bars)
		{
			if( !item.activeSelf )
			{
			
				FollowObject followObject = item.transform.GetComponent<FollowObject>();
				
                if (followObject != null)
                {
                    followObject.mainCamera = MainCamera;
                    followObject.attach = target;
                }
				
            	HealthAndDamage health = target.GetComponent<HealthAndDamage>();
				if (health != null)
				{
					health.ProgressBar = item.GetComponent<dfProgressBar>(); 	
				}
				
				item.SetActive(true);
				
				return item;
			}
		}
		return null;
	}
	
	
	public string MessageBox
	{
		get
		{
			return textLabel.Text;	
		}
		set
		{
			// Assignment appends a line instead of replacing the text.
			textLabel.Text += value + "<br>";	
			textLabel.ScrollToBottom();
		}
	}
	
	
	public void SendMessageToEveryone(string message) {
		message = Player.name + ": " + message;
		networkView.RPC("SendMessage", RPCMode.All, new object[]{message});
	}
	
	[RPC]
	public void SendMessage(string message)
	{
		MessageBox = EscapeMarkup(message);
	}
	
	private static string EscapeMarkup(string text)
	{
		if (text == null)
		{
			return string.Empty;
		}
		return text.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;");
	}
}
