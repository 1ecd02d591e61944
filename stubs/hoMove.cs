// Stand-in for hoMove, a waypoint-path mover: with no path here, it moves its object forward at
// its speed while enabled.
using UnityEngine;

public class hoMove : MonoBehaviour
{
	public float speed = 5;

	void Update()
	{
		transform.position = transform.position + transform.forward * (speed * Time.deltaTime);
	}

	public void Stop()
	{
		enabled = false;
	}
}
