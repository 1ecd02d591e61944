// Stand-in for CharacterMotor, the first-person motor on the player: only its gravity is kept.
// While gravity is on it brings the CharacterController back down, no lower than where it started.
using System;
using UnityEngine;

public class CharacterMotor : MonoBehaviour
{
	public float gravity = 10;
	bool useGravity = true;
	float groundHeight;

	void Start()
	{
		groundHeight = transform.position.y;
	}

	void Update()
	{
		if (useGravity)
		{
			float fall = Math.Max(groundHeight - transform.position.y, -gravity * Time.deltaTime);
			GetComponent<CharacterController>().Move(new Vector3(0, Math.Min(fall, 0), 0));
		}
	}

	void disable_gravity()
	{
		useGravity = false;
	}

	void enable_gravity()
	{
		useGravity = true;
	}
}
