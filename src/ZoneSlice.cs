using UnityEngine;

public class ZoneSlice : MonoBehaviour
{
  [System.Serializable]
  public class SpawnInfo
  {
    public GameObject enemyPrefab;
    public float factor = 1f;
  }

  [Header("Slice")]
  public float size = 1;

  [Header("Enemies")]
  public SpawnInfo[] enemies = new SpawnInfo[0];
  /// <summary>
  /// Counts are inclusive: max + 0.999 before flooring gives max about the same chance as the others,
  /// e.g. 0 and 2 give 0, 1 or 2 enemies.
  /// </summary>
  public float minEnemiesToSpawn;
  public float maxEnemiesToSpawn = 2;
  float enemyFactorTotal_;

  void Awake()
  {
    // Total weight is summed once here; later changes to factors are ignored.
    foreach (SpawnInfo e in enemies)
    {
      enemyFactorTotal_ += e.factor;
    }
  }

  public void spawn()
  {
    int amount = (int)Mathf.Floor(Random.Range(minEnemiesToSpawn, maxEnemiesToSpawn + 0.999f));
    for (int i = 0; amount > i; ++i)
    {
      SpawnInfo info = null;

      // Weighted pick, e.g. factors 1 and 3 choose the second about 3 times in 4.
      float rand = Random.Range(0, enemyFactorTotal_);

      float factorCount = 0;
      for (int j = 0; enemies.Length > j; ++j)
      {
        // Both bounds are inclusive, so every roll matches and only an empty list reaches the
        // return, which spawns none.
        if (factorCount <= rand && rand <= factorCount + enemies[j].factor)
        {
          info = enemies[j];
          break;
        }
        factorCount += enemies[j].factor;
      }

      if (null == info)
      {
        return;
      }

      // x is within ±2 of the slice; y and z come from the prefab, and the enemy is not parented
      // to the slice.
      Instantiate(info.enemyPrefab,
          new Vector3(gameObject.transform.position.x + Random.Range(-2f, 2f), info.enemyPrefab.transform.position.y, info.enemyPrefab.transform.position.z),
          Quaternion.identity);
    }

  }

}
