/*
 * Declares a component that holds only a private AnimationController reference.
 */
using UnityEngine;

public class AnimationHelper : MonoBehaviour
{
	private AnimationController animController;
}
