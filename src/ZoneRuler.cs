/*
 * Runs zone groups one after another: only the first starts active, and when the current one
 * reports isDone the next is activated and kickstarted just past the previous group's furthest
 * ground. zoneGroups needs at least one entry.
 */
using UnityEngine;

public class ZoneRuler : MonoBehaviour
{
  public ZoneGroup[] zoneGroups;
  int actZoneGroupIndex_;

  void Start()
  {
    zoneGroups[0].kickstart(Vector3.zero);

    for (int i = 1; zoneGroups.Length > i; ++i)
    {
      // Inactive groups run no Update, so they generate nothing before their turn.
      zoneGroups[i].gameObject.SetActive(false);
    }
  }

  void Update()
  {
    if (zoneGroups.Length <= actZoneGroupIndex_)
      return;

    if (zoneGroups[actZoneGroupIndex_].isDone())
    {
      ++actZoneGroupIndex_;

      if (zoneGroups.Length > actZoneGroupIndex_)
      {
        zoneGroups[actZoneGroupIndex_].gameObject.SetActive(true);
        zoneGroups[actZoneGroupIndex_].kickstart(new Vector3(zoneGroups[actZoneGroupIndex_ - 1].getNextPos(), 0, 0));
      }
    }
  }

}
