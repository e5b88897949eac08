using UnityEngine;
using System.Collections;

/// <summary>
/// A saved checkpoint: the player's position, his rotation in Euler angles, and the order of the
/// checkpoint along the course (a later checkpoint has a higher order).
/// </summary>
public class SaveLoadM
{
	public float x;
	public float y;
	public float z;
	
	public float rotationX;
	public float rotationY;
	public float rotationZ;
	
	public int order;
	
	public SaveLoadM()
	{
	}
}
