/*
 * Plays a cutscene on start, then spawns a wave of enemies at chosen spawn points and shows the
 * objective. After hiding the live environment and traffic, the coroutine enables the group two
 * objects and waits out the cutscene. It then calls ManageEnemies, which picks positions and
 * instantiates one enemy prefab per pick. Listeners learn the wave size through SetEnemiesToKill
 * before ShowLevelObjective fires.
 */
using UnityEngine;
using System.Collections;

public class RobotBattleHandler : MonoBehaviour
{
	public delegate void ShowObjective();
	public static event ShowObjective ShowLevelObjective;
	
	public delegate void EnemiesCount(int count);
	public static event EnemiesCount SetEnemiesToKill;
	
	public GameObject enemyPrefab;
	public GameObject[] spawnPositions;
	
	public int minimumEnemiesToSpawn;
	public int maximumEnemiesToSpawn;
	/// <summary>
	/// Indices used by the previous wave; only the first lastEnemiesCount entries are read.
	/// </summary>
	public int[] lastSpawnPosition;
	private int lastEnemiesCount = 1;
	public int numberOfEnemiesToSpawn;
	/// <summary>
	/// Filled by SelectSpawnPositions and read by SpawnEnemy; this array and lastSpawnPosition need
	/// room for the largest wave.
	/// </summary>
	public int[] newPositions;
	private bool  positionMatched;
	
	public GameObject cutScene;
	
	public float group2ActiveTime;
	public float cutSceneLength;
	
	public GameObject[] group2Objects;
	
	public GameObject liveEnvironment;
	public GameObject traffic;
	
	void Start()
	{
		StartCoroutine(HandlerCutScene());
	}
	/// <summary>
	/// Picks spawn indices that avoid every index the previous wave used, when it used some and left
	/// some unused. Indices may repeat within one wave.
	/// </summary>
	void SelectSpawnPositions()
	{
		// The upper bound is exclusive, so with minimum 2 and maximum 5 a wave has 2 to 4 enemies.
		numberOfEnemiesToSpawn = Random.Range(minimumEnemiesToSpawn, maximumEnemiesToSpawn);
		bool canAvoid = false;
		// Avoidance is tried only if some spawn index lies outside the previous wave; for example,
		// with 4 points and a last wave of {0,2}, each draw is repeated until it lands on 1 or 3.
		for(int k = 0; k < spawnPositions.Length; k++)
		{
			if(lastEnemiesCount > 0 && System.Array.IndexOf(lastSpawnPosition, k, 0, lastEnemiesCount) < 0)
				canAvoid = true;
		}
		for(int i = 0; i < numberOfEnemiesToSpawn; i++)
		{
			positionMatched = canAvoid;
			newPositions[i] = Random.Range(0, spawnPositions.Length);
			
			// This runs only when canAvoid found a spawn position that the last wave left unused.
			while(positionMatched)
			{
				for(int j = 0; j <  lastEnemiesCount; j++)
				{
					if(newPositions[i] == lastSpawnPosition[j])
					{
						positionMatched = true; 
						newPositions[i] = Random.Range(0, spawnPositions.Length);
						break;
					} 
					else
					{
						positionMatched = false;
					}
				}
			}
						
		}
		
		// Saved so that the next call avoids these indices.
		for(int i = 0; i < numberOfEnemiesToSpawn; i++)
		{
			lastSpawnPosition[i] = newPositions[i];
		}
		lastEnemiesCount = numberOfEnemiesToSpawn;
		
		if (SetEnemiesToKill != null)
			SetEnemiesToKill(numberOfEnemiesToSpawn);
	}
	
	void SpawnEnemy()
	{
		for(int i = 0; i < numberOfEnemiesToSpawn; i++)
		{
			Instantiate(enemyPrefab, spawnPositions[newPositions[i]].transform.position , spawnPositions[newPositions[i]].transform.rotation);
		}
	}
	
	public void ManageEnemies()
	{
		SelectSpawnPositions();
		SpawnEnemy();
	}
	
	IEnumerator HandlerCutScene()
	{
		SoundManager.instance.SetCutScene3(true);
		
		liveEnvironment.SetActive(false);
		traffic.SetActive(false);

		yield return new WaitForSeconds(group2ActiveTime);
		
		for(int i = 0; i < group2Objects.Length; i ++)
		{
			group2Objects[i].SetActive(true);
		}
		
		yield return new WaitForSeconds(cutSceneLength);
		
		ManageEnemies();
		
		cutScene.SetActive(false);
		if (ShowLevelObjective != null)
			ShowLevelObjective();
		
		liveEnvironment.SetActive(true);
		traffic.SetActive(true);
		SoundManager.instance.SetCutScene3(false);
	}
}
