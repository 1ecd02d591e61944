using UnityEngine;

/// <summary>
/// Values shared across the robot levels. They are static, so they outlive a scene.
/// </summary>
public class GameConstants : MonoBehaviour {

	public static int currentLevel;
	// The last level the game names (PersonSwitchingHandler handles up to 16).
	public static int TotalLevels = 16;
	public static bool levelFailed;
	public static bool levelComplete;
	public static bool isShowingWarning;
	public static bool PlayLevel;
	// 0 for time-out, 1 for health loss.
	public static int reasonOfFailure;
	public static int levelFailCount;

}
