// The host's part: loads the menu, starts the splash to the game level as the menu's play button
// does, and drives the loop; it prints what the game's scripts put on screen as the run goes.
using System;
using UnityEngine;

public static class Program
{
	/// <summary>
	/// Finds the object by name and reads its dfLabel text; a missing object throws.
	/// </summary>
	static string Label(string name) { return GameObject.Find(name).GetComponent<dfLabel>().Text; }

	public static void Main()
	{
		Levels.Register();
		// PlayerDatabase reads this key as the player's listed name, so it is set before any level
		// loads.
		PlayerPrefs.SetString("playerName", "Runner");
		Application.LoadLevel(0);
		// One frame lets the menu's scripts start, so the coins label has its text.
		Host.Frame();
		Console.WriteLine("Menu: coins " + Label("lblCoins"));

		UnityEngine.Object.FindObjectOfType<SplashScreen>().StartSplash(1);
		string progress = null;
		GameManager gm = null;
		// Frames run until the GameManager exists and reports that it has joined; the progress
		// label is printed only when its text changes and is skipped once it is gone.
		while (gm == null || !gm.joined)
		{
			Host.Frame();
			dfLabel lbl = GameObject.Find("lblProgress")?.GetComponent<dfLabel>();
			if (lbl != null && lbl.Text != progress) Console.WriteLine("Loading: " + (progress = lbl.Text));
			gm = UnityEngine.Object.FindObjectOfType<GameManager>();
		}
		GameObject player = Helpers.GetShooter();
		Console.WriteLine("Game: health " + player.GetComponent<PlayerHealth>().Health + ", coins " + Label("lblCoins"));

		// Each step moves the clock 60 seconds; the day label is printed only when it changes from
		// the last one seen.
		string day = gm.lblDays.Text;
		for (int minute = 1; minute <= 5; minute++)
		{
			Host.Advance(60f);
			Console.WriteLine("Timer " + gm.lblTime.Text + (gm.lblDays.Text != day ? ", " + (day = gm.lblDays.Text) : ""));
		}

		// The player is put at z 60, beside the pick-up generator, before checkpoint 1 is saved.
		player.transform.position = new Vector3(0f, 1f, 60f);
		gm.Save(1);
		Host.Frame();
		Console.WriteLine("Checkpoint: SaveLabel shown " + GameObject.FindGameObjectWithTag("SaveLabel").GetComponent<dfLabel>().IsVisible);

		GameObject lava = GameObject.FindGameObjectWithTag("Lava");
		// Four seconds inside the lava trigger, then leaving it, which stops the damage.
		Host.Enter(lava, player);
		Host.Advance(4f);
		Host.Exit(lava, player);
		Console.WriteLine("Lava: health " + player.GetComponent<PlayerHealth>().Health);

		Host.Advance(10f);
		Console.WriteLine("Timer " + gm.lblTime.Text);
		// The finish trigger and two more seconds; line breaks in the finish text are folded into
		// spaces.
		Host.Enter(GameObject.Find("finish_collider"), player);
		Host.Advance(2f);
		Console.WriteLine("Finish: " + Label("lblGameFinished").Replace("\n", " ").Replace("  ", " "));
		Console.WriteLine("Best time kept: " + PlayerPrefs.GetFloat("ParcourTime"));
	}
}
