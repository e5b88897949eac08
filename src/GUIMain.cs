/*
 * Immediate-mode lobby menu for hosting and joining networked games through Unity's master server.
 * OnGUI draws one screen per GameState: main chooses the global or the password flow, rooms lists
 * hosts registered under multiplayerWorldID, and mainLocal lists hosts registered under the typed
 * password. Fetching takes two steps: a request is sent, then a method invoked 2.5 seconds later
 * polls the list and sets roomDelayPassed, which gates the room buttons. Joining or creating
 * switches to the game state, saves the name or password in PlayerPrefs and hands setup to the
 * GameManager on the same object.
 */
using UnityEngine;
using System.Collections;

public class GUIMain : MonoBehaviour {
	
	/// <summary>
	/// game has no case in OnGUI, so entering it hides the whole menu.
	/// </summary>
	private enum GameState{
		main,
		rooms,
		game,
		mainLocal,
	}
	
	private object worldIDObject;
	private ArrayList roomsOnThatWorld;
	private ArrayList roomsOnPasswordWorld;
	private string playerName = "imeIgraca";
	private bool drawPlayerNameTextField;
	private int tableNumber = 1;
	
	//local connection
	private string localRoomPassword = "enter password";
	private string multiplayerWorldID = "BlockShooter3d";
	private string lblEnterPassword = "enter password tofind team mate's";
	private bool roomDelayPassed;
	
	private GameState gameState;
	private int buttonWidth = 100;
	private int buttonHeight = 50;
	
	void Awake ()
	{
	}
	
	// Use this for initialization
	void Start ()
	{
		// A password saved by an earlier join or create is restored; an empty saved value keeps
		// the placeholder.
		if(PlayerPrefs.GetString("localRoomPassword") != string.Empty)
			localRoomPassword = PlayerPrefs.GetString("localRoomPassword");
		
		// Button size scales with screen width: a 1920-pixel screen gives 640 by 128.
		buttonWidth = Screen.width / 3;
		buttonHeight = buttonWidth / 5;
		
		gameState = GameState.main;
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	void OnGUI ()
	{
		switch (gameState) {
		
		case GameState.main:
			if (GUI.Button(new Rect(Screen.width / 3, 30, buttonWidth, buttonHeight), "tabla 1 Global"))
			{
				// Cleared so the room buttons stay hidden until the new poll finishes.
				roomDelayPassed = false;
				tableNumber = 1;
				Constants.GLOBAL_CONNECTION = true;
				GetActiveRooms();
				gameState = GameState.rooms;
			}
			if (GUI.Button(new Rect(Screen.width / 3, buttonHeight + 60, buttonWidth, buttonHeight), "tabla 1 Local"))
			{
				roomDelayPassed = false;
				tableNumber = 1;
				Constants.GLOBAL_CONNECTION = false;
				gameState = GameState.mainLocal;
			}
			break;
			
		case GameState.rooms:
			if (roomDelayPassed)
			{
				if (roomsOnThatWorld != null)
				{
					int row = 0;
					// row is counted up before each button, so the first room sits one button height below the top.
					foreach (HostData hd in roomsOnThatWorld)
					{
						
						row++;
						if (GUI.Button(new Rect(Screen.width / 3, 30 + buttonHeight * row, buttonWidth, buttonHeight), hd.gameName.ToString()))
						{
							Constants.GAMESTATE = 2;
							gameState = GameState.game;
							// Builds a bracketed, space-separated list of every host address with
							// its port for the log.
							string log = "[";
							foreach (string ip in hd.ip) {
								log += ip + ":" + hd.port + " ";
							}
							log += "]";
							Debug.Log (log);
							
							
							PlayerPrefs.SetString ("playerName", playerName);
							
							Network.Connect(hd);
						}
					}
				}
				
				GUI.skin.textField.alignment = TextAnchor.MiddleCenter;
				GUI.skin.textField.name = "playerNameTextF";
				// Capped at 40 characters and redrawn each frame from the returned text.
				playerName = GUI.TextField (new Rect(Screen.width - 150, 60 + buttonHeight, 150, buttonHeight), playerName, 40);
				if (GUI.Button(new Rect(Screen.width * 2/3, 30, buttonWidth, buttonHeight), "create"))
				{
					PlayerPrefs.SetString("playerName", playerName);
					
					// Registration uses the current multiplayerWorldID, before that ID is
					// reassigned below.
					CreateMultiplayerWorld ();
					roomsOnThatWorld.Clear ();
					multiplayerWorldID = "tabla1";
					
					
				}	
			}
			
			break;
			
		case GameState.mainLocal:
			GUI.Label(new Rect(Screen.width / 3, 30, buttonWidth, buttonHeight), "local main page");
			
			//password textField
			GUI.Label(new Rect(Screen.width / 6, 50, buttonWidth, buttonHeight), lblEnterPassword);
			GUI.skin.textField.alignment = TextAnchor.MiddleCenter;
			GUI.skin.textField.name = "passwordTextF";
			localRoomPassword = GUI.TextField(new Rect(Screen.width / 6, 65, 150, buttonHeight), localRoomPassword);
			
			//join open game or create one
			if (GUI.Button(new Rect(Screen.width / 6 + buttonWidth, 50, buttonWidth, buttonHeight), "find room"))
			{
				// The placeholder text counts as no password, so the label changes into a prompt
				// instead of a query being sent.
				if (localRoomPassword != "enter password")
				{
					GetActiveRoomsLocal();
				}else{
					lblEnterPassword = "you must enter password";
				}
			}
			
			if (roomDelayPassed)
			{
				// The create button appears only when no rooms came back, so a password either
				// joins existing hosts or starts a new one.
				if (roomsOnPasswordWorld != null && roomsOnPasswordWorld.Count != 0)
				{
					int row = 0;
					foreach (HostData hd in roomsOnPasswordWorld)
					{
						row++;
						if (GUI.Button(new Rect(Screen.width / 3, 30 + buttonHeight * row, buttonWidth, buttonHeight), hd.gameName.ToString()))
						{
							Constants.GAMESTATE = 2;
							gameState = GameState.game;
							
							PlayerPrefs.SetString("localRoomPassword", localRoomPassword);
							
							Network.Connect(hd);
						}
					}
				}else if (GUI.Button(new Rect(Screen.width * 2/3, 30, buttonWidth, buttonHeight), "create"))
				{
					PlayerPrefs.SetString("localRoomPassword", localRoomPassword);
					
					CreatePasswordWorld ();
					multiplayerWorldID = "tabla1";
				}
			}
			break;
		}
	}
	
	private void GetActiveRooms ()
	{
		MasterServer.RequestHostList(multiplayerWorldID);
		// The poll is delayed 2.5 seconds to give the master server time to answer.
		Invoke("AutoUpdateList", 2.5f);
	}
	
	private void GetActiveRoomsLocal ()
	{
		// The password is used as the master-server game type, so only hosts registered with the
		// same password are listed.
		MasterServer.RequestHostList(localRoomPassword);
		Invoke("AutoUpdateListLocal", 2.5f);
	}
	
	private void AutoUpdateList ()
	{
		// The list is replaced, not appended, and ClearHostList empties the cached result so a
		// later poll doesn't reuse it.
		roomsOnThatWorld = new ArrayList();
		if (MasterServer.PollHostList().Length != 0)
		{
			foreach (HostData hd in MasterServer.PollHostList())
			{
				roomsOnThatWorld.Add (hd);
			}
			MasterServer.ClearHostList();
		}
		// Set even when nothing came back, so an empty result still unlocks the screen's buttons.
		roomDelayPassed = true;
	}
	
	private void AutoUpdateListLocal ()
	{
		roomsOnPasswordWorld = new ArrayList();
		if (MasterServer.PollHostList().Length != 0)
		{
			foreach (HostData hd in MasterServer.PollHostList())
			{
				roomsOnPasswordWorld.Add (hd);
			}
			MasterServer.ClearHostList();
		}
		roomDelayPassed = true;
	}
	
	private void CreateMultiplayerWorld ()
	{
		Constants.GAMESTATE = 2;
		gameState = GameState.game;
		
		// Allows up to 5 connections on port 25002 and requests NAT punchthrough when the machine
		// has no public address.
		Network.InitializeServer(5, 25002, !Network.HavePublicAddress());
		// Registering under the world ID as game type lets GetActiveRooms on other clients find
		// this host.
		MasterServer.RegisterHost(multiplayerWorldID, playerName + "'s room", "shooter 3d");
		
		StartCoroutine(SetupMultiplayerGame());
		
		
	}
	
	private void CreatePasswordWorld ()
	{
		Constants.GAMESTATE = 2;
		gameState = GameState.game;
		
		
		Network.InitializeServer(5, 25002, !Network.HavePublicAddress());
		
		MasterServer.RegisterHost(localRoomPassword, playerName + "'s room", "shooter 3d");
		
		
		
		StartCoroutine(SetupMultiplayerGame());
	}
	
	/// <summary>
	/// Same setup as the create paths, but without initializing or registering a server.
	/// </summary>
	public void JoinMultiplayerWorld ()
	{
		Constants.GAMESTATE = 2;
		gameState = GameState.game;
		
		
		StartCoroutine(SetupMultiplayerGame());
	}
	
	void OnDisconnectedFromServer ()
	{
		// Reloading the current scene runs Start again, which returns this menu to its main state.
		Application.LoadLevel (Application.loadedLevel);
	}
	
	void OnPlayerDisconnected (NetworkPlayer networkPlayer)
	{
		// Removes the leaving player's buffered RPCs and network-instantiated objects.
		Network.RemoveRPCs (networkPlayer);
		Network.DestroyPlayerObjects (networkPlayer);
	}
	public IEnumerator SetupMultiplayerGame ()
	{
		// GameManager must be on this same GameObject; its setup runs at once, and the 0.2 second
		// wait afterwards delays nothing else.
		gameObject.GetComponent<GameManager>().SetupMultiplayerGame ();
		yield return new WaitForSeconds (0.2f);
	}
}
