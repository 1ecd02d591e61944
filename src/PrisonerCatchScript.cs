/*
 * Ends the chase when the Player touches this character: sounds switch, the controls stop, it
 * snaps to a fixed spot and plays its caught animation with the horse's catch clip, then the
 * level-complete dialog opens.
 */
using UnityEngine;

public class PrisonerCatchScript : MonoBehaviour
{
	public GameObject Joystick;

	public GameplayScriptPoliceHorse GamePlay;

	public GameObject MaleSound;

	// variables for jump...
	public GameObject JumpButton;

	void Start()
	{
		// Found by name, replacing any Inspector value.
		MaleSound = GameObject.Find ("MaleSound");
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.GetComponent<Collider>().tag.Equals("Player"))
		{
			MaleSound.GetComponent<AudioSource>().Play();
			GameObject.Find("TrotSound").GetComponent<AudioSource>().Stop();
			
			Joystick.SetActive(false);

			GetComponent<hoMove>().Stop();
			transform.position = GameObject.Find("PrisonerPosition").transform.position;
			GetComponent<Animator>().SetBool("Run", false);
			GetComponent<Animator>().SetBool("Catch", true);

			GameObject.Find("PoliceHorse").GetComponent<Animation>().Play("catch");

			// for jump...
			JumpButton.SetActive(false);
			
			GameObject.FindGameObjectWithTag("Player").GetComponent<CharacterMotor>().enabled = false;
			GameObject.FindGameObjectWithTag ("Player").GetComponent<Controller3DExample> ().enabled = false;
			// Waits three times the catch clip length, so a 2-second clip gives 6 seconds.
			Invoke("showCompleteDialog", GameObject.Find("PoliceHorse").GetComponent<Animation>()["catch"].length * 3);

		}
	}

	void showCompleteDialog()
	{
		GamePlay.showLevelCompleteDialog();
	}

}
