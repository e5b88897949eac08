using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The list of the room's players, kept alike on every peer. It sits on the object tagged
/// "ServerCore" together with a NetworkView. The server owns the list: a joining client asks it by
/// RPC, the server lists him, sends the whole list to everyone and then lets him in.
/// </summary>
public class PlayerDatabase : MonoBehaviour
{
	public List<PlayerDataClass> PlayerList = new List<PlayerDataClass>();
	
	private GameManager gameManager;
	
	/// <summary>
	/// The number of this machine's NetworkPlayer, the key of the list.
	/// </summary>
	private int MyNetworkPlayer
	{
		get {return int.Parse(Network.player.ToString());}
	}
	
	#region Joining
	/// <summary>
	/// Run on the server when it starts the room: it lists itself and lets itself in at once.
	/// </summary>
	public void InitializeMeAsServer(GameManager gManager)
	{
		gameManager = gManager;
		
		string myName = PlayerPrefs.GetString("playerName");
		int mySkin = PlayerPrefs.GetInt("AvatarSkin");
		SetPlayer(myName, MyNetworkPlayer, Constants.TEAM_PLAYER, mySkin, 0, 0);
		
		gameManager.ServerAllowedJoin(Network.player);
	}
	
	/// <summary>
	/// Run on a client that has entered the room: it asks the server to list it. The server's
	/// answer (AllowJoin) runs the client's ServerAllowedJoin.
	/// </summary>
	public void TellServerIJoined(GameManager gManager, string name, int team, int skin)
	{
		gameManager = gManager;
		networkView.RPC("AddPlayerOnServer", RPCMode.Server, name, MyNetworkPlayer, team, skin);
	}
	
	/// <summary>
	/// Server side of TellServerIJoined. The whole list goes to everyone, so the newcomer learns
	/// about the players before him and they learn about him; the answer comes last, after the
	/// list, since RPCs from one sender arrive in order.
	/// </summary>
	[RPC]
	void AddPlayerOnServer(string name, int netPlayer, int team, int skin)
	{
		SetPlayer(name, netPlayer, team, skin, 0, 0);
		
		// A copy, because with RPCMode.All the calls run here too and touch the list.
		List<PlayerDataClass> players = new List<PlayerDataClass>(PlayerList);
		foreach(PlayerDataClass onePlayer in players)
		{
			networkView.RPC("SetPlayerEverywhere", RPCMode.All, onePlayer.playerName, onePlayer.networkPlayer,
				onePlayer.playerTeam, onePlayer.playerSkin, onePlayer.playerKills, onePlayer.playerDead);
		}
		
		networkView.RPC("AllowJoin", RPCMode.All, netPlayer);
	}
	
	[RPC]
	void SetPlayerEverywhere(string name, int netPlayer, int team, int skin, int kills, int dead)
	{
		SetPlayer(name, netPlayer, team, skin, kills, dead);
	}
	
	/// <summary>
	/// Sent to everyone with the number of the player let in; only that player goes on.
	/// </summary>
	[RPC]
	void AllowJoin(int netPlayer)
	{
		if(netPlayer == MyNetworkPlayer && gameManager != null)
		{
			gameManager.ServerAllowedJoin(Network.player);
		}
	}
	
	/// <summary>
	/// Adds the player, or refreshes him when his number is listed already (a repeated join or the
	/// list sent again).
	/// </summary>
	private void SetPlayer(string name, int netPlayer, int team, int skin, int kills, int dead)
	{
		PlayerDataClass player = GetPlayer(netPlayer);
		if(player == null)
		{
			player = new PlayerDataClass();
			player.networkPlayer = netPlayer;
			PlayerList.Add(player);
		}
		player.playerName = name;
		player.playerTeam = team;
		player.playerSkin = skin;
		player.playerKills = kills;
		player.playerDead = dead;
	}
	
	#endregion
	
	#region Queries
	public List<PlayerDataClass> GetAll()
	{
		return PlayerList;
	}
	
	/// <summary>
	/// The listed player with that number, or null.
	/// </summary>
	private PlayerDataClass GetPlayer(int netPlayer)
	{
		return PlayerList.Find(p => p.networkPlayer == netPlayer);
	}
	
	/// <summary>
	/// The team, 1 red or 2 blue, whose players together have more kills. Neutral players do not
	/// count. A draw has no winner and gives -1, which is no team, so nobody is rewarded.
	/// </summary>
	public int GetVinnerTeam()
	{
		int redKills = 0;
		int blueKills = 0;
		foreach(PlayerDataClass onePlayer in PlayerList)
		{
			if(onePlayer.playerTeam == 1)
				redKills += onePlayer.playerKills;
			else if(onePlayer.playerTeam == 2)
				blueKills += onePlayer.playerKills;
		}
		
		if(redKills > blueKills)
			return 1;
		if(blueKills > redKills)
			return 2;
		return -1;
	}
	#endregion
	
	#region Changes for everyone
	/// <summary>
	/// Moves the player with that number to the team (0 neutral, 1 red, 2 blue) on every peer.
	/// </summary>
	public void ChangeTeam(int netPlayer, int team)
	{
		networkView.RPC("ChangeTeamEverywhere", RPCMode.All, netPlayer, team);
	}
	
	[RPC]
	void ChangeTeamEverywhere(int netPlayer, int team)
	{
		PlayerDataClass player = GetPlayer(netPlayer);
		if(player != null)
		{
			player.playerTeam = team;
		}
	}
	
	/// <summary>
	/// A new round: kills and deaths back to 0 on every peer.
	/// </summary>
	public void ResetAllKills()
	{
		networkView.RPC("ResetAllKillsEverywhere", RPCMode.All);
	}
	
	[RPC]
	void ResetAllKillsEverywhere()
	{
		foreach(PlayerDataClass onePlayer in PlayerList)
		{
			onePlayer.playerKills = 0;
			onePlayer.playerDead = 0;
		}
	}
	#endregion
}
