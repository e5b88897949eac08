using UnityEngine;

/// Starts a level as the engine would, from a fresh host: the example's levels and prefabs.
public static class Game
{
	public static void Fresh()
	{
		Host.Reset();
		Levels.Register();
		Constants.TEAM_PLAYER = 0;
		Constants.CAN_SHOOT = true;
		Constants.DEATHMACH = false;
		GunDefinition.ResetAllStates();
	}

	/// The game level, loaded and run for one frame (Awake and Start done).
	public static GameManager Level()
	{
		Fresh();
		Application.LoadLevel(1);
		Host.Frame();
		return Object.FindObjectOfType<GameManager>();
	}

	/// The menu level, loaded and run for one frame.
	public static void Menu()
	{
		Fresh();
		Application.LoadLevel(0);
		Host.Frame();
	}
}
