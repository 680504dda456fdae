/*
 * Spawns random prefabs at random positions as children of a parent object, once on the first
 * frame and then each time more than atWhatIntervalToSpawn seconds have passed since the last
 * spawn.
 */
using UnityEngine;

public class RandomSpawner : MonoBehaviour
{
  public GameObject parent;
  public GameObject[] prefabs;

  public int howManyToSpawn = 1;
  public float atWhatIntervalToSpawn = 6;
  public float possibleTimeApproximation = 2;

  public Vector3 minPosition = new Vector3(0, 2, 0.1f);
  public Vector3 maxPosition = new Vector3(0, 3, 0.1f);


  float lastSpawnTime_ = 0;

  bool firstTime_ = true;


  void Update()
  {
    if (Time.timeSinceLevelLoad - lastSpawnTime_ > atWhatIntervalToSpawn || firstTime_)
    {
      for (int i = 0; howManyToSpawn > i; ++i)
      {
        // Each axis is drawn independently between the min and max vectors; the defaults give x 0,
        // y between 2 and 3, and z 0.1.
        Vector3 position = new Vector3(Random.Range(minPosition.x, maxPosition.x),
                                       Random.Range(minPosition.y, maxPosition.y),
                                       Random.Range(minPosition.z, maxPosition.z));

        // Integer Random.Range excludes the length, so any prefab can be picked; the array needs
        // at least one entry.
        GameObject monsterToSpawn = Instantiate(prefabs[Random.Range(0, prefabs.Length)], position, Quaternion.identity) as GameObject;
        monsterToSpawn.transform.parent = parent.transform;
      }
      firstTime_ = false;
      lastSpawnTime_ = Time.timeSinceLevelLoad;
    }
  }
}
