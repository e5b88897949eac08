// Stand-in for the character controller scripts: the motor's settings and input flags, and the mobile input controller.
using System;
using UnityEngine;

[Serializable]
public class CharacterMotorMovement
{
	public float gravity = 20f;
	public float maxFallSpeed = 20f;
}

[Serializable]
public class CharacterMotorJumping
{
	public bool enabled = true;
}

public class CharacterMotorCS : MonoBehaviour
{
	public bool canControl = true;
	public bool inputJump;
	public CharacterMotorMovement movement = new CharacterMotorMovement();
	public CharacterMotorJumping jumping = new CharacterMotorJumping();

	Vector3 lastPosition;
	bool hasLastPosition;
	bool moving;

	// Whether the character's transform moved between the last two frames.
	public bool GetisMovingForAnimationController()
	{
		return moving;
	}

	void LateUpdate()
	{
		Vector3 position = transform.position;
		moving = hasLastPosition && (position - lastPosition).sqrMagnitude > 1e-6f;
		lastPosition = position;
		hasLastPosition = true;
	}
}

public class MobileFPSInputController : MonoBehaviour
{
	public bool inLadder;
}
