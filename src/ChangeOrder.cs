/*
 * Shuffles rooms within each color group and shows only the rooms around the player. Awake
 * snapshots every room's starting position, joins the colored rooms into one list, and pairs each
 * color's positions with its rooms. Each frame, colored rooms are enabled only at the allRooms
 * slot holding the player and its neighbouring slots. After delay seconds, and then every time
 * seconds, each group's rooms swap places at random, except the room nearest the player.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChangeOrder : MonoBehaviour
{
	/// <summary>
	/// Extent of the player test box along x and z; the box reaches from a room's position toward
	/// smaller x and z.
	/// </summary>
	public float sizeX;
	public float sizeZ;
	float playerX;
	float playerZ;
	float cubeX;
	float cubeZ;
	GameManager gManager;

	public List<GameObject> blueList = new List<GameObject>();
	public List<GameObject> blueLightList = new List<GameObject>();
	public List<GameObject> blueDarkList = new List<GameObject>();
	public List<GameObject> whiteList = new List<GameObject>();
	public List<GameObject> grayList = new List<GameObject>();
	public List<GameObject> pinkList = new List<GameObject>();
	public List<GameObject> purpleList = new List<GameObject>();
	public List<GameObject> allRooms = new List<GameObject> ();
	List<GameObject> allRoomsPerColor = new List<GameObject> ();

	List<Vector3> allPositions = new List<Vector3> ();
	List<Vector3> bluePosition = new List<Vector3>();
	List<Vector3> blueLightPosition = new List<Vector3>();
	List<Vector3> blueDarkPosition = new List<Vector3>();
	List<Vector3> whitePosition = new List<Vector3>();
	List<Vector3> grayPosition = new List<Vector3>();
	List<Vector3> pinkPosition = new List<Vector3>();
	List<Vector3> purplePosition = new List<Vector3>();
	/// <summary>
	/// Keys are list instances compared by reference, so even equal or empty position lists stay
	/// separate keys.
	/// </summary>
	Dictionary<List<Vector3>, List<GameObject>> dictionary = new Dictionary<List<Vector3>, List<GameObject>>();
	Dictionary<List<Vector3>, List<Transform>> parents = new Dictionary<List<Vector3>, List<Transform>>();

	/// <summary>
	/// The repeat interval and first delay, in seconds, for refresh; they are read once in Start.
	/// </summary>
	public static int time = 15;
	public static int delay = 3;

	void Awake ()
	{
		gManager = FindObjectOfType (typeof(GameManager)) as GameManager;

		// Vector3 is a value type, so these snapshots keep the starting positions after later
		// swaps move the rooms.
		foreach (GameObject item in blueList) {
			bluePosition.Add (new Vector3 (item.transform.position.x, item.transform.position.y, item.transform.position.z));
			allRoomsPerColor.Add (item);
		}
		foreach (GameObject item in blueLightList) {
			blueLightPosition.Add (new Vector3 (item.transform.position.x, item.transform.position.y, item.transform.position.z));
			allRoomsPerColor.Add (item);
		}
		foreach (GameObject item in blueDarkList) {
			blueDarkPosition.Add (new Vector3 (item.transform.position.x, item.transform.position.y, item.transform.position.z));
			allRoomsPerColor.Add (item);
		}
		foreach (GameObject item in whiteList) {
			whitePosition.Add (new Vector3 (item.transform.position.x, item.transform.position.y, item.transform.position.z));
			allRoomsPerColor.Add (item);
		}
		foreach (GameObject item in grayList) {
			grayPosition.Add (new Vector3 (item.transform.position.x, item.transform.position.y, item.transform.position.z));
			allRoomsPerColor.Add (item);
		}
		foreach (GameObject item in pinkList) {
			pinkPosition.Add(new Vector3 (item.transform.position.x, item.transform.position.y, item.transform.position.z));
			allRoomsPerColor.Add (item);
		}
		foreach (GameObject item in purpleList) {
			purplePosition.Add (new Vector3 (item.transform.position.x, item.transform.position.y, item.transform.position.z));
			allRoomsPerColor.Add (item);
		}
		
		dictionary.Add (bluePosition, blueList);
		dictionary.Add (blueLightPosition, blueLightList);
		dictionary.Add (blueDarkPosition, blueDarkList);
		dictionary.Add (whitePosition, whiteList);
		dictionary.Add (grayPosition, grayList);
		dictionary.Add (pinkPosition, pinkList);
		dictionary.Add (purplePosition, purpleList);

		foreach (GameObject item in allRooms) {
			allPositions.Add (new Vector3 (item.transform.position.x, item.transform.position.y, item.transform.position.z));
		}
	}

	void Start ()
	{
		InvokeRepeating ("refresh", delay, time);
	}

	void Update ()
	{
		setRoomsActivity ();
	}

	void setRoomsActivity ()
	{
		// Only the first slot whose box holds the player counts; if no box holds the player, rooms
		// keep last frame's state.
		for (int i = 0; i < allPositions.Count; i++) {
			if (isPlayerInTheBox(allPositions[i].x, allPositions[i].z)){
				// Each room is switched off, then switched back on if its x and z exactly equal
				// those of slot i-1, i or i+1. For example, with the player in slot 4, rooms at
				// slots 3, 4 and 5 stay on.
				foreach (GameObject item in allRoomsPerColor) {
					item.SetActive (false);
					if(i != 0 && item.transform.position.x == allPositions[i - 1].x){
						if(item.transform.position.z == allPositions[i - 1].z && i != 0){
							item.SetActive (true);
						}
					}
					if(item.transform.position.x == allPositions[i].x){
						if(item.transform.position.z == allPositions[i].z){
							item.SetActive (true);
						}
					}
					if(i + 1 < allPositions.Count && item.transform.position.x == allPositions[i + 1].x){
						if(item.transform.position.z == allPositions[i + 1].z && i != 35){
							item.SetActive (true);
						}
					}
				}
				break;
			}
		}
	}

	void refresh ()
	{
		foreach (KeyValuePair<List<Vector3>, List<GameObject>> pair in dictionary) {
			changeOrder (pair.Key, pair.Value);
		}
	}
		
	void changeOrder (List<Vector3> positions, List<GameObject> cubes)
	{
		int rand;
		List<GameObject> automaticList = new List<GameObject> (cubes);
		List<Vector3> automaticPositions = new List<Vector3> (positions);

		// Local variables to hold distance and index
		float nearestDistance = 50000.0f;
		int cubeIndex = 0;
	
		for (int i = 0; i < automaticList.Count; i++) {
			GameObject room = automaticList [i];
		
			if (Vector3.Distance (gManager.ShooterRef.transform.position, room.transform.position) < nearestDistance) {
				nearestDistance = Vector3.Distance (gManager.ShooterRef.transform.position, room.transform.position);
				cubeIndex = i;
			}
		}
		// The nearest room leaves the shuffle, so it keeps its place and parent; a group with no
		// rooms throws here.
		automaticList.RemoveAt (cubeIndex);

		// Each remaining room swaps world position and parent with a random room in the copy,
		// possibly itself. Swaps run in sequence, so one room can move several times per pass.
		foreach (GameObject item in automaticList) {
			rand = Random.Range (0, automaticList.Count);
			Vector3 automaticPosition = item.transform.position;
			Transform automaticParent;
			automaticParent = item.transform.parent;

			Vector3 actualPosition = automaticList [rand].transform.position;
			Transform actualParent = automaticList [rand].transform.parent;

			item.transform.position = actualPosition;
			item.transform.parent = actualParent;

			automaticList [rand].transform.position = automaticPosition;
			automaticList [rand].transform.parent = automaticParent;
		}
	}

	void removePosition (List<Vector3> positions, GameObject cube)
	{
		// Only the first entry whose x, y and z exactly equal the cube's position is removed.
		for (int i = 0; i < positions.Count; i++) {
			if(positions[i].x == cube.transform.position.x){
				if(positions[i].y == cube.transform.position.y){
					if(positions[i].z == cube.transform.position.z ){
						positions.RemoveAt(i);
						break;
					}
				}
			}
		}
	}

	bool isPlayerInTheBox (float x, float z)
	{
		playerX = gManager.ShooterRef.transform.position.x;
		playerZ = gManager.ShooterRef.transform.position.z;
		// Bounds are exclusive: with x = 10 and sizeX = 4, playerX must lie strictly between 6 and
		// 10.
		if (x > playerX && playerX > x - sizeX) {
			if (z > playerZ && playerZ > z - sizeZ) {
				return true;
			}
		}
		return false;
	}
}
