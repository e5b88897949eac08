/*
 * Serializable pair holding a GameObject instance and a float time.
 */
using System;
using UnityEngine;

[Serializable]
public class PoolTimeObject {
	public GameObject instance;
	public float time;
}
