/*
 * Trigger at a pickup point: the first time the Player enters, it reveals the final spot, hides a
 * child mesh and the map marker, and raises OnPickingPosition.
 */
using UnityEngine;

public class PickUpHandler : MonoBehaviour
{

	public delegate void PickUpPerson();

	public static event PickUpPerson OnPickingPosition;

	public GameObject finalSpot;
	public GameObject mapPoint;

	private bool once = false;

	void OnTriggerEnter(Collider other)
	{
		if (other.tag.Equals("Player") && !once)
		{
			once = true;

			finalSpot.SetActive(true);
			transform.GetChild(1).GetComponent<SkinnedMeshRenderer>().enabled = false;
			
			mapPoint.SetActive(false);
			if (OnPickingPosition != null)
				OnPickingPosition();
		}
	}
}
