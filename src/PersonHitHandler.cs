/*
 * On start, plays a scripted hit: after walkingDelay plus hitDelay it plays a sound, sets the
 * Stumble animator flag and stops the wheel animations. Six seconds later it swaps in the injured
 * person, turns off the cutscene camera, enables the pickup spot, raises ShowLevelObjective and
 * reveals the traffic car.
 */
using UnityEngine;
using System.Collections;

public class PersonHitHandler : MonoBehaviour {

	public GameObject walkingPerson;
	public GameObject pickingSpot;
	public GameObject cutSceneCam;
	public Animation[] wheelAnims;

	public delegate void ShowObjective();
	public static event ShowObjective ShowLevelObjective;

	public float hitDelay;
	public float walkingDelay;

	Animator walk;

	public GameObject realInjuredPerson;

	public GameObject trafficCar;

	void Awake()
	{
		// Hiding the car in Awake, before Start launches the coroutine, keeps it hidden for the
		// whole sequence until the final step.
		trafficCar.SetActive (false);
	}


	void Start () {
	
		walk = walkingPerson.GetComponent<Animator> ();
		StartCoroutine (PersonHit ());
	
	}

	IEnumerator PersonHit()
	{
		// The cutscene sound turns on here and off only after the 6-second wait, so it covers the
		// entire sequence.
		SoundManager.instance.SetCutScene4 (true);
		yield return new WaitForSeconds (walkingDelay);
		yield return new WaitForSeconds(hitDelay);
		SoundManager.instance.PlayOuchSound ();
		walk.SetBool ("Stumble", true);

		for (int i = 0; i < wheelAnims.Length; i++) {
			wheelAnims [i].Stop ();
		}

		yield return new WaitForSeconds (6);
		cutSceneCam.SetActive(false);
		pickingSpot.SetActive (true);
		realInjuredPerson.SetActive (true);
		walkingPerson.SetActive (false);
		SoundManager.instance.SetCutScene4 (false);
		if (ShowLevelObjective != null) {
			ShowLevelObjective ();
		}

		trafficCar.SetActive (true);
	}

}
