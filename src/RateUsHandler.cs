/*
 * Rate-prompt buttons. Each one plays the click sound and hides the dialog. Rate and Never also
 * store RateUs as 1, and Not Now does not.
 */
using UnityEngine;

public class RateUsHandler : MonoBehaviour {


	public void RateUsClicked()
	{
		SoundManager.instance.PlayButtonClickSound ();
		PlayerPrefs.SetInt ("RateUs",1);
		// The dialog hides only after the store URL has been opened.
		Application.OpenURL ("https://play.google.com/store/apps/details?id=com.example.sampleapp&hl=en");
		this.gameObject.SetActive (false);


	}


	public void NotNowClicked()
	{
		SoundManager.instance.PlayButtonClickSound ();
		this.gameObject.SetActive (false);
	}

	public void NeverClicked()
	{
		PlayerPrefs.SetInt ("RateUs",1);
		SoundManager.instance.PlayButtonClickSound ();
		this.gameObject.SetActive (false);
	}

}
