/*
 * Spawns a boss once, when the first child under this object comes within 3 units in x of the
 * player, and hands it the ZoneGroup on the same object.
 */
using UnityEngine;

public class ZoneBoss : MonoBehaviour
{
  public GameObject player;
  public GameObject bossPrefab;

  GameObject bossInstance_;

  bool bossAppearedYet_;

  // Update is called once per frame
  void Update()
  {
    if (0 == gameObject.transform.childCount)
      return;

    if (! bossAppearedYet_)
    {
      if (null == bossInstance_)
      {
        // Child 0 at x 7 with the player at 5 gives 2, which is under 3, so the boss appears at
        // (5, 0, 0).
        if (3f > gameObject.transform.GetChild(0).position.x - player.transform.position.x)
        {
          bossInstance_ = (Instantiate(bossPrefab, new Vector3(5, 0, 0), Quaternion.identity) as GameObject);
          bossInstance_.GetComponent<EnemyBossHero>().zoneGroup = gameObject.GetComponent<ZoneGroup>();
          bossAppearedYet_ = true;
        }
      }
    }
  }
}
