/*
 * Keeps the player's coin balance, stored in PlayerPrefs under "Coins". Every write through the
 * Coins property saves the value, refreshes every CoinsControl and looks up a scene manager. It
 * finds DfManager in scene 0 and GameManager in other scenes. AddGoldCoins turns a product id into
 * a coin amount, then plays the "Kasa" effect and shows a notice through whichever manager was
 * found. BuyAdsControl spends 200 coins and updates the menu controls.
 */
using UnityEngine;

public class Shop : MonoBehaviour
{
	public delegate void ShopEventHandler(GunDefinition weapon);

	private DfManager dfManager;

	private GameManager gManager;

	private ActiveGuns activeGuns;

	/// <summary>
	/// True only when Awake runs in scene index 0; it decides which manager the Coins setter looks
	/// up.
	/// </summary>
	private bool inMain;

	private int coins;

	public int Coins
	{
		get
		{
			return coins;
		}
		set
		{
			// Each write refreshes only one manager reference; the other keeps whatever value it
			// had.
			if (inMain)
			{
				dfManager = Object.FindObjectOfType(typeof(DfManager)) as DfManager;
			}
			else
			{
				gManager = Object.FindObjectOfType(typeof(GameManager)) as GameManager;
			}
			coins = value;
			PlayerPrefs.SetInt("Coins", coins);
			// Each CoinsControl in the scene gets the new total so every display agrees.
			foreach (CoinsControl coinsControl in Object.FindObjectsOfType(typeof(CoinsControl)))
			{
				coinsControl.ChangeChoins(value);
			}
		}
	}

	public event ShopEventHandler WeaponActivated;

	private void Awake()
	{
		// On first run the default of 0 is written so later reads find the key.
		if (PlayerPrefs.HasKey("Coins"))
		{
			coins = PlayerPrefs.GetInt("Coins");
		}
		else
		{
			PlayerPrefs.SetInt("Coins", coins);
		}
		if (Application.loadedLevel == 0)
		{
			inMain = true;
		}
	}

	/// <summary>
	/// Goes through the property so the sum is saved and the displays are updated; a negative
	/// argument lowers the balance.
	/// </summary>
	public void AddCoins(int coins)
	{
		Coins += coins;
	}

	public void AddGoldCoins(string product)
	{
		Debug.Log("Shop-> AddGoldCoins" + product);
		// Both ids in a pair give the same amount; "shooter3" and "iosblockmaze_item3" both add
		// 90. Ids not listed change nothing.
		switch (product)
		{
		case "shooter1":
		case "iosblockmaze_item1":
			// Adding through the property first makes the setter look up the current scene's
			// manager, so the null checks below can find it.
			Coins += 15;
			if (dfManager != null)
			{
				dfManager.cm.PlayEffect("Kasa");
			}
			else if (gManager != null)
			{
				gManager.CameraAudio.PlayEffect("Kasa");
			}
			// Scene 0 shows the notice only through dfManager; other scenes only through gManager.
			if (Application.loadedLevel == 0)
			{
				if (dfManager != null)
				{
					dfManager.GlobalNotification(string.Format("You got {0} block coins.", 15), true);
				}
			}
			else if (gManager != null)
			{
				gManager.GlobalNotification(string.Format("You got {0} block coins.", 15), true);
			}
			break;
		case "shooter2":
		case "iosblockmaze_item2":
			Coins += 50;
			if (dfManager != null)
			{
				dfManager.cm.PlayEffect("Kasa");
			}
			else if (gManager != null)
			{
				gManager.CameraAudio.PlayEffect("Kasa");
			}
			if (Application.loadedLevel == 0)
			{
				if (dfManager != null)
				{
					dfManager.GlobalNotification(string.Format("You got {0} block coins.", 50), true);
				}
			}
			else if (gManager != null)
			{
				gManager.GlobalNotification(string.Format("You got {0} block coins.", 50), true);
			}
			break;
		case "shooter3":
		case "iosblockmaze_item3":
			Coins += 90;
			if (dfManager != null)
			{
				dfManager.cm.PlayEffect("Kasa");
			}
			else if (gManager != null)
			{
				gManager.CameraAudio.PlayEffect("Kasa");
			}
			if (Application.loadedLevel == 0)
			{
				if (dfManager != null)
				{
					dfManager.GlobalNotification(string.Format("You got {0} block coins.", 90), true);
				}
			}
			else if (gManager != null)
			{
				gManager.GlobalNotification(string.Format("You got {0} block coins.", 90), true);
			}
			break;
		case "shooter4":
		case "iosblockmaze_item4":
			Coins += 200;
			if (dfManager != null)
			{
				dfManager.cm.PlayEffect("Kasa");
			}
			else if (gManager != null)
			{
				gManager.CameraAudio.PlayEffect("Kasa");
			}
			if (Application.loadedLevel == 0)
			{
				if (dfManager != null)
				{
					dfManager.GlobalNotification(string.Format("You got {0} block coins.", 200), true);
				}
			}
			else if (gManager != null)
			{
				gManager.GlobalNotification(string.Format("You got {0} block coins.", 200), true);
			}
			break;
		case "shooter5":
		case "iosblockmaze_item5":
			Coins += 450;
			if (dfManager != null)
			{
				dfManager.cm.PlayEffect("Kasa");
			}
			else if (gManager != null)
			{
				gManager.CameraAudio.PlayEffect("Kasa");
			}
			if (Application.loadedLevel == 0)
			{
				if (dfManager != null)
				{
					dfManager.GlobalNotification(string.Format("You got {0} block coins.", 450), true);
				}
			}
			else if (gManager != null)
			{
				gManager.GlobalNotification(string.Format("You got {0} block coins.", 450), true);
			}
			break;
		case "shooter6":
		case "iosblockmaze_item6":
			Coins += 1200;
			if (dfManager != null)
			{
				dfManager.cm.PlayEffect("Kasa");
			}
			else if (gManager != null)
			{
				gManager.CameraAudio.PlayEffect("Kasa");
			}
			if (Application.loadedLevel == 0)
			{
				if (dfManager != null)
				{
					dfManager.GlobalNotification(string.Format("You got {0} block coins.", 1200), true);
				}
			}
			else if (gManager != null)
			{
				gManager.GlobalNotification(string.Format("You got {0} block coins.", 1200), true);
			}
			break;
		case "shooter7":
		case "iosblockmaze_item7":
			Coins += 2500;
			if (dfManager != null)
			{
				dfManager.cm.PlayEffect("Kasa");
			}
			else if (gManager != null)
			{
				gManager.CameraAudio.PlayEffect("Kasa");
			}
			if (Application.loadedLevel == 0)
			{
				if (dfManager != null)
				{
					dfManager.GlobalNotification(string.Format("You got {0} block coins.", 2500), true);
				}
			}
			else if (gManager != null)
			{
				gManager.GlobalNotification(string.Format("You got {0} block coins.", 2500), true);
			}
			break;
		}
	}

	public void BuyAdsControl()
	{
		// With fewer than 200 coins the purchase is refused and nothing is charged; exactly 200 is
		// enough and leaves 0.
		if (Coins < 200)
		{
			// Looked up here because the Coins setter may not have run yet in this scene.
			if (dfManager == null)
			{
				dfManager = Object.FindObjectOfType(typeof(DfManager)) as DfManager;
			}
			dfManager.GlobalNotification("Insufficient funds. Please get coins.", false);
			return;
		}
		Coins -= 200;
		if (dfManager == null)
		{
			dfManager = Object.FindObjectOfType(typeof(DfManager)) as DfManager;
		}
		dfManager.GlobalNotification("You have successfully purchased  Ads Control", true);
		PlayerPrefs.SetInt("AdsControlEnabled", 0);
		dfManager.btnBuyAdsControl.enabled = false;
		dfManager.cbxAds.IsVisible = true;
	}
}
