/*
 * Every spawnPaddTime seconds, spawns a random number of enemies picked by weight from enemies.
 * Each is placed about 12 units right of the spawner, at its prefab's own y and z. The weights are
 * summed once in Start.
 */
using UnityEngine;

public class EnemySpawner : MonoBehaviour 
{
	
	//////////////////////////// Types /////////////////////////////
	
	[System.Serializable]
	public class SpawnInfo {
		public GameObject enemyPrefab;
		public float factor = 1.0f;
	}
	
	//////////////////////// Instance Inspector ////////////////////////////

	public SpawnInfo[] enemies;
	
	public float spawnPaddTime = 1.0f;
	
	public int minEnemiesToSpawn = 1;
	public int maxEnemiesToSpawn = 1;
	
	///////////////////////// Member ///////////////////////////////////////
	
	float factorTotal_ = 0;
	public float actTime_;
	
	////////////////////////////////////////////////////////////////////////
	
	void Start() {
		foreach( SpawnInfo i in enemies) {
			factorTotal_ += i.factor;
		}
	}
	
	void Update () {
		actTime_ += Time.deltaTime;
		
		if (spawnPaddTime > actTime_) {
			return;
		}
		// Subtracting the period keeps leftover time, but at most one batch spawns per frame.
		actTime_ -= spawnPaddTime;
		
		// The +1 offsets the excluded upper bound: min 1 and max 3 give 1, 2 or 3 enemies.
		for(int n = Random.Range( minEnemiesToSpawn, maxEnemiesToSpawn + 1), i = 0; n > i; ++i) {			
			SpawnInfo s = null;
			
			// E.g. factors 1 and 3 give a total of 4; a roll of 2.5 misses slot 0 (0 to 1) and
			// matches slot 1 (1 to 4).
			float factor = Random.Range( 0, factorTotal_);
			
			float actFactor = 0;
			for (int j = 0; enemies.Length > j; ++j) {
				// Both bounds are inclusive, so every roll matches; a boundary goes to the lower slot.
				if (actFactor <= factor && factor <= (actFactor + enemies[j].factor)) {
					s = enemies[j];
					break;
				}
				actFactor += enemies[j].factor;
			}
			
			// No match happens with an empty array, where the total is 0; the rest of the batch is
			// then skipped.
			if (null == s) {
				return;
			}
			
			Instantiate(
				s.enemyPrefab, 
				new Vector3( this.gameObject.transform.position.x + 12 + Random.Range(-2f,2f), s.enemyPrefab.transform.position.y, s.enemyPrefab.transform.position.z),
				Quaternion.identity
			);
			
		}
	}
}
