using UnityEngine;
using System.Collections;

/// <summary>
/// Keeps its object turning: forward by day and back by night. The game manager flips
/// rotateForward at sunrise and sunset.
/// </summary>
public class SpinAround : MonoBehaviour
{
	public bool rotateForward = true;
	
	/// <summary>
	/// Degrees per second.
	/// </summary>
	public float speed = 10f;
	
	public Vector3 axis = Vector3.up;
	
	void Update()
	{
		// Time.deltaTime keeps the turn the same at any frame rate.
		float direction = rotateForward ? 1f : -1f;
		transform.Rotate(axis * direction * speed * Time.deltaTime);
	}
}
