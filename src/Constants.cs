using UnityEngine;
using System.Collections;

/// <summary>
/// Game-wide values shared by the menu and the game scene. They are static, so a value written in
/// the menu (for example the chosen connection) is still there after the level loads.
/// </summary>
public class Constants
{
	/// <summary>
	/// The local player's team: 0 neutral, 1 red, 2 blue. Everyone starts neutral and picks a
	/// team in the team panel.
	/// </summary>
	public static int TEAM_PLAYER = 0;
	
	/// <summary>
	/// While false the local player neither shoots nor runs its move animations; the game manager
	/// sets it back to true after a reload or a revival.
	/// </summary>
	public static bool CAN_SHOOT = true;
	
	/// <summary>
	/// True for a room on the global room list, false for a local room found by password.
	/// </summary>
	public static bool GLOBAL_CONNECTION = true;
	
	/// <summary>
	/// The menu's state by number, in the order of GUIMain's states: 0 main, 1 rooms, 2 game,
	/// 3 local main page.
	/// </summary>
	public static int GAMESTATE = 0;
	
	/// <summary>
	/// True for every player against every other, false for red against blue.
	/// </summary>
	public static bool DEATHMACH = false;
	
	/// <summary>
	/// A player is rewarded each time his kill count reaches a multiple of this number.
	/// </summary>
	public static int REWARD_HOWMUCH_KILLS = 5;
	
	/// <summary>
	/// Coins for every REWARD_HOWMUCH_KILLS kills.
	/// </summary>
	public static int REWARD_FOR_KILLS = 5;
	
	/// <summary>
	/// Coins for the best player of a finished deathmatch.
	/// </summary>
	public static int REWARD_VICTORIOUS = 20;
	
	/// <summary>
	/// Coins for each member of the team that won a finished team game.
	/// </summary>
	public static int REWARD_VICTORIOUS_TEAM = 10;
}
