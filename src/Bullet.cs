/*
 * Component with one public Rigidbody field, holle, set in the Inspector.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
	public Rigidbody holle;
}
