using UnityEngine;

public class LevelInfoScript : MonoBehaviour
{
	// Each level's time limit in whole seconds, level 1 first.
	public int[] LevelTimer;
}
