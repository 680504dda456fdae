/*
 * Spawns one ground object for this zone when it starts, stretched and retiled to the zone's size.
 */
using UnityEngine;

public class Zone : MonoBehaviour
{
  public float size = 200;
  public bool hasBoss;
  public float startXPos;
  public EnemySpawner spawner;

  public GameObject groundPrefab;
  public GameObject groundParent;

  // Use this for initialization
  void Start()
  {
    // x is fixed at 10; y comes from the prefab and z from this object.
    GameObject ground = (Instantiate(groundPrefab, new Vector3(10, groundPrefab.transform.position.y, gameObject.transform.position.z), Quaternion.identity) as GameObject);
    ground.transform.parent = groundParent.transform;
    // Width scale is half the size and texture tiling is size / 8, so size 200 gives scale 100 and
    // 25 repeats.
    ground.transform.localScale = new Vector3(size / 2, ground.transform.localScale.y, ground.transform.localScale.z);
    ground.GetComponent<Renderer>().material.mainTextureScale = new Vector2(size / 8f, 1);
  }
}
