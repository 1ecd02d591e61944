/*
 * Pause dialog buttons: each one sets Time.timeScale back to 1 and plays the click sound before
 * raising its static event, with a null check in case nothing subscribed.
 */
using UnityEngine;

public class PauseHandler : MonoBehaviour {

	public delegate void RestartButtonPressed();
	public static event RestartButtonPressed OnRestartPressed;

	public delegate void HomeButtonPressed();
	public static event HomeButtonPressed OnHomePressed;

	public delegate void ShowControls (GameObject dialogueReference);

	public static event ShowControls ShowGameControls;

	public void ResumeClicked()
	{
		Time.timeScale = 1;
		SoundManager.instance.PlayButtonClickSound();

		// The dialog hides itself first and then passes itself to ShowGameControls listeners.
		gameObject.SetActive (false);
		if (ShowGameControls != null) {
			ShowGameControls (this.gameObject);
		}

	}

	public void HomeClicked()
	{

		Time.timeScale = 1;
		SoundManager.instance.PlayButtonClickSound();

		if (OnHomePressed != null)
		{
			OnHomePressed();
		}

	}


	public void RestartClicked()
	{
		// PlayLevel is set before the event fires, so restart listeners already see it as true.
		GameConstants.PlayLevel = true; 

		Time.timeScale = 1;
		SoundManager.instance.PlayButtonClickSound();

		if (OnRestartPressed != null)
			OnRestartPressed ();

	}




}
