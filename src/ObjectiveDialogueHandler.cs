/*
 * Shows a level objective in a dialogue box and, on OK, resumes time and tells listeners which
 * dialogue closed so gameplay controls can return.
 */
using UnityEngine;
using UnityEngine.UI;

public class ObjectiveDialogueHandler : MonoBehaviour
{

	string objectiveText;
	public Text objectiveTextField;

	public delegate void ShowGamePlayControls(GameObject dialogueReference);
	public static event ShowGamePlayControls ShowControls;

	void Start()
	{
		
		SoundManager.instance.PlayDialogueBoxSound();
	}

	public void SetObjectiveText(string text)
	{
		objectiveText = text;
		objectiveTextField.text = objectiveText;
	}

	public void OkButtonClicked()
	{
		SoundManager.instance.PlayButtonClickSound();
		// Sets normal game speed whatever the scale was before.
		Time.timeScale = 1;
		if (ShowControls != null)
			ShowControls(gameObject);
	}

}
