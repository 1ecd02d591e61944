/*
 * Holds the robot level's AudioSources and reaches other scripts through the static instance that
 * Awake sets. One-shot sounds call Play directly. Looping sounds go through SetSound with an
 * on/off flag. Every source field must be assigned before use, and Levels.GamePlay does this by
 * reflection.
 */
using UnityEngine;

/// <summary>
/// Plays the level's sounds. Each one-shot sound is played from the start; the looping ones
/// (SetX) are started only when not already playing, or stopped.
/// </summary>
public class SoundManager : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so each SoundManager that wakes later replaces the one stored here.
	/// </summary>
	public static SoundManager instance;

	public AudioSource dialogueBoxSound;
	public AudioSource buttonClickSound;
	public AudioSource levelCompleteSound;
	public AudioSource levelFailSound;
	public AudioSource coinSound;
	public AudioSource stampSound;
	public AudioSource robotDeathSound;
	public AudioSource ouchSound;
	public AudioSource warningBeepSound;
	public AudioSource gpSound;
	public AudioSource cutScene3Sound;
	public AudioSource cutScene4Sound;
	public AudioSource miniGunFiredSound;

	public bool levelCompleted;
	public bool playerDied;
	public bool playRocketSoundOnce;

	void Awake()
	{
		instance = this;
	}

	public void PlayDialogueBoxSound()
	{
		dialogueBoxSound.Play();
	}

	public void PlayButtonClickSound()
	{
		buttonClickSound.Play();
	}

	public void PlayLevelCompleteSound()
	{
		levelCompleteSound.Play();
	}

	public void PlayLevelFailSound()
	{
		levelFailSound.Play();
	}

	public void PlaycoinSound()
	{
		coinSound.Play();
	}

	public void PlayStampSound()
	{
		stampSound.Play();
	}

	public void PlayRobotDeathSound()
	{
		robotDeathSound.Play();
	}

	public void PlayOuchSound()
	{
		ouchSound.Play();
	}

	public void PlayWarningBeepSound(bool check)
	{
		SetSound(warningBeepSound, check);
	}

	public void SetGp(bool check)
	{
		SetSound(gpSound, check);
	}

	public void SetCutScene3(bool check)
	{
		SetSound(cutScene3Sound, check);
	}

	public void SetCutScene4(bool check)
	{
		SetSound(cutScene4Sound, check);
	}

	public void SetMiniGunFiredSound(bool check)
	{
		SetSound(miniGunFiredSound, check);
	}

	/// <summary>
	/// Both the false branch and the true branch act on the same source. With true, a source that
	/// is already playing is left alone, so calling SetGp(true) every frame does not restart the
	/// loop. With false, the source stops even if it was never started.
	/// </summary>
	void SetSound(AudioSource sound, bool check)
	{
		if (!check)
		{
			sound.Stop();
		}
		else if (!sound.isPlaying)
		{
			sound.Play();
		}
	}
}
