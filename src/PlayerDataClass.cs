using UnityEngine;
using System.Collections;

/// <summary>
/// One player of the room as every peer lists him. networkPlayer is the number of his
/// NetworkPlayer (int.Parse(Network.player.ToString()) on his own machine).
/// </summary>
public class PlayerDataClass
{
	public string playerName = string.Empty;
	public int networkPlayer;
	public int playerKills;
	public int playerDead;
	/// <summary>
	/// 0 neutral, 1 red, 2 blue, as Constants.TEAM_PLAYER.
	/// </summary>
	public int playerTeam;
	public int playerSkin;
	
	public PlayerDataClass()
	{
	}
	
	public PlayerDataClass(string name, int netPlayer, int team, int skin)
	{
		playerName = name;
		networkPlayer = netPlayer;
		playerTeam = team;
		playerSkin = skin;
	}
}
