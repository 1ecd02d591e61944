/*
 * Each frame, casts a line from startPosition to this object's first child. When the line hits an
 * object whose name contains "Civ", a half-second scan runs first and sets a lock flag; on later
 * frames the gun spins, shakes the camera, turns on the tracer, muzzle mesh and sound, ejects
 * shells and raises GunBulletsFired with the hit object. A hit on any other object clears the lock
 * and every firing effect, while a cast that hits nothing leaves the previous state unchanged.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class MiniGun_FireScript_Handler : MonoBehaviour
{
	public delegate void BulletsFired(GameObject enemy);
	public static event BulletsFired GunBulletsFired;


	public string enemyTag;
	public string envTag;

	RaycastHit hit;

	public GameObject miniGun_FrontSideRotator;
	public GameObject emptyShellSpawn_location;


	public GameObject emptyshells;

	public GameObject bulletTracer;

	public float customFire_delay;

	public float barrelRotationSpeed;

	public bool firing;
	public bool stopping;

	ParticleSystem pst;

	public bool gunStartFiring;

	bool once;

	public Transform startPosition;

	public GameObject scanner;
	public GameObject targetLocked;

	public GameObject greenCrossHair;
	public GameObject redCrossHair;

	public ShakeCamera cam;

	public delegate void ChangeYAxis(int minY,int maxY);

	public static event ChangeYAxis SetYAxis;

	public Material playerMat;

	Color temp;
	bool isTargetLocked;

	bool onceAgain;

	public Text notifytext;

	void Start()
	{
		
		// bulletTracer must carry a ParticleSystem, because both branches of LateUpdate toggle
		// this cached system's emission module.
		pst = bulletTracer.GetComponent<ParticleSystem>();


	}


	/// <summary>
	/// The scanner shows for 0.5 s and then isTargetLocked is set, so firing begins on the next
	/// LateUpdate that still hits a "Civ" object.
	/// </summary>
	IEnumerator scanTarget()
	{
	

		
		scanner.SetActive (true);
		yield return new WaitForSeconds (0.5f);
		scanner.SetActive (false);
		targetLocked.SetActive (true);
		onceAgain = false;
		isTargetLocked = true;
	
	}

	void LateUpdate()
	{

		if (Physics.Linecast (startPosition.position, transform.GetChild (0).position, out hit))
		{
		
				if (hit.transform.name.Contains ("Civ"))
				{

					// Until the lock is set, onceAgain makes sure only one scan coroutine starts
					// per acquisition, not one per frame.
					if (isTargetLocked) {

						// The shake is only triggered when none is running, so it is not restarted
						// every frame.
						if (!cam.isShakeRunning) {
							cam.shakeIntensity = 0.03f;
							cam.DoShake ();
						}
						greenCrossHair.SetActive (false);
						redCrossHair.SetActive (true);

						fireBarrel_Rotation ();

						firing = true;

						stopping = false;

						// spawnEmptyBullets reschedules itself, so starting it on every frame
						// would stack parallel chains of shells; once allows one chain per burst.
						if (!once) {
							once = true;
							StartCoroutine ("spawnEmptyBullets");
						}


						var em = pst.emission;
						em.enabled = true;


						SoundManager.instance.SetMiniGunFiredSound (true);


						miniGun_FrontSideRotator.transform.GetChild (0).GetComponent<MeshRenderer> ().enabled = true;
					

						// Runs every frame while locked on, so listeners get one event per frame
						// rather than per shot.
						ApplyDamage (hit.transform.gameObject);

						notifytext.text = "Detecting Enemies..";

					
					} else if (!onceAgain) {
						onceAgain = true;
						StartCoroutine ("scanTarget");
					}

				
				} else {

				greenCrossHair.SetActive (true);
				redCrossHair.SetActive (false);
				isTargetLocked = false;
				// The coroutine was started by name, so stopping it by the same string cancels a
				// scan that is still in progress; resetting once and onceAgain makes the next
				// target rescan and restart the shells.
				StopCoroutine ("scanTarget");
				scanner.SetActive (false);
				targetLocked.SetActive (false);
				onceAgain = false;
				once = false;
				firing = false;
				stopping = true;
				SoundManager.instance.SetMiniGunFiredSound (false);

				miniGun_FrontSideRotator.transform.GetChild(0).GetComponent<MeshRenderer>().enabled = false;
				var em1 = pst.emission;
				em1.enabled = false;
			}
		}

		Debug.DrawLine (startPosition.position,transform.GetChild(0).position, Color.red);

	}

	/// <summary>
	/// Spawns one shell every 0.1 s while firing stays true; after firing turns false, the chain
	/// ends at its next tick.
	/// </summary>
	IEnumerator spawnEmptyBullets()
	{

		yield return new WaitForSeconds (0.1f);

	
		if (firing) {
			Instantiate (emptyshells, emptyShellSpawn_location.transform.position, emptyShellSpawn_location.transform.rotation);
			StartCoroutine ("spawnEmptyBullets");
		}



	}

	public void fireButton_State(bool check)
	{
		

		if(check)
		{
			gunStartFiring = true;
		}
		else
		{
			gunStartFiring = false;
		}
	}

	void ApplyDamage(GameObject enemyObject)
	{
		if (!stopping) {
			if (GunBulletsFired != null) {
				GunBulletsFired (enemyObject);
			}
		}
	}

	void fireBarrel_Rotation()
	{
		// Rotation is scaled by deltaTime, so barrelRotationSpeed is degrees per second about the
		// rotator's local forward axis.
		miniGun_FrontSideRotator.transform.Rotate (Vector3.forward, barrelRotationSpeed * Time.deltaTime);
	}
}
