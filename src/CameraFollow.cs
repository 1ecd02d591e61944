using UnityEngine;

/// <summary>
/// Keeps the main camera at its offset from its target.
/// </summary>
public class CameraFollow : MonoBehaviour
{
	public Transform target;
	public Transform secondTarget;
	public Vector3 offset;

	void LateUpdate()
	{
		transform.position = target.position + offset;
	}

	// Sent by GameplayScriptPoliceHorse when the objective is accepted: the camera leaves the
	// prisoner shown at the start for the player.
	void ChangeTarget()
	{
		target = secondTarget;
	}
}
