using UnityEngine;

namespace UnityStandardAssets.Effects
{
	public class ParticleSystemMultiplier : MonoBehaviour {
	// a simple script to scale the size, speed and lifetime of a particle system

	public float multiplier = 1f;

	void Start () {
		var systems = GetComponentsInChildren<ParticleSystem> ();
		foreach (ParticleSystem system in systems) {
			system.startSize *= multiplier;
			system.startSpeed *= multiplier;
			// Lifetime scales by the midpoint of multiplier and 1, e.g. multiplier 3 gives
			// lifetime times 2 while size and speed triple.
			system.startLifetime *= Mathf.Lerp (multiplier, 1, 0.5f);

			// Clearing and replaying makes the scaled values apply from the first particle.
			system.Clear ();
			system.Play ();

		}
	}
}
}
