using UnityEngine;
using System.Collections;

public class ShakeCamera : MonoBehaviour
{
	public float shakeIntensity;
	public bool isShakeRunning;

	public void DoShake()
	{
		StartCoroutine(Shake());
	}

	/// <summary>
	/// The camera jitters by shakeIntensity, dying away within half a second, then goes back to
	/// where it was.
	/// </summary>
	IEnumerator Shake()
	{
		isShakeRunning = true;
		Vector3 originPosition = transform.position;
		float shake = shakeIntensity;
		while (shake > 0)
		{
			transform.position = originPosition + new Vector3(Random.Range(-shake, shake), Random.Range(-shake, shake), 0);
			shake -= shakeIntensity * 2 * Time.deltaTime;
			yield return null;
		}
		transform.position = originPosition;
		isShakeRunning = false;
	}
}
