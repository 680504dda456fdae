using UnityEngine;

/// <summary>
/// Generates ground slices ahead of x 5, destroys those behind x -10, and stops after sliceCount
/// slices; -1 means no limit.
/// </summary>
public class ZoneGroup : MonoBehaviour
{
  public GameObject[] slices = new GameObject[0];
  public int sliceCount = 60;

  int actSliceCount_;

  float minDistanceForGenerationShit_ = 5;


  public SingleUnityTag groundTag;



  void Awake()
  {

  }

  public void kickstart(Vector3 basePos)
  {
    spawnSlice_(basePos.x);
  }

  void Update()
  {
    // Process
    if (isDone()) return;

    // Create new slices & clean old ones
    float maxPos = 0;

    // Repeats in one frame until the furthest ground reaches x 5 or the group is done, so several
    // slices can be added at once.
    while (true)
    {
      GameObject[] grounds = GameObject.FindGameObjectsWithTag (groundTag.TagValue);
      foreach(GameObject g in grounds)
      {
        // Destroy is deferred to the end of the frame, so these objects are still found by the tag
        // search this frame.
        if (g.transform.position.x < -minDistanceForGenerationShit_ * 2)
        {
          Destroy(g);
        }
        // maxPos starts at 0, so grounds at negative x never lower it.
        if (g.transform.position.x > maxPos)
        {
          maxPos = g.transform.position.x;
        }
      }

      if (minDistanceForGenerationShit_ > maxPos)
      {
        spawnSlice_(getNextPos ());
      }

      if (isDone() || GameObject.FindGameObjectsWithTag (groundTag.TagValue).Length == 0 ||
          minDistanceForGenerationShit_ <= maxPos)
        break;
    }
  }

  void spawnSlice_(float nextPos)
  {
    // Instanciate a slice
    GameObject sliceToSpawn = slices[Random.Range(0, slices.Length)];
    GameObject newSlice = (Instantiate(sliceToSpawn, new Vector3(nextPos, sliceToSpawn.transform.position.y, sliceToSpawn.transform.position.z), Quaternion.identity) as GameObject);
    newSlice.transform.parent = gameObject.transform;
    // The tag lets the next pass and getNextPos see the new slice.
    newSlice.transform.tag = groundTag.TagValue;

    newSlice.GetComponent<ZoneSlice>().spawn();
    ++actSliceCount_;
  }

  public bool isDone()
  {
    // -1 is never done; unInfinite turns it into 0 so the group finishes on the next check.
    return (sliceCount != -1 && sliceCount <= actSliceCount_);
  }

  public float getNextPos()
  {
    // We get the maximum position
    float maxPos = 0;
    // The size used comes from the furthest ground; 1 when none is found at x 0 or beyond. Every
    // tagged ground needs a ZoneSlice.
    float sizeOfSlice = 1;

    GameObject[] grounds = GameObject.FindGameObjectsWithTag (groundTag.TagValue);
    foreach (GameObject g in grounds)
    {
      if (g.transform.position.x >= maxPos)
      {
        maxPos = g.transform.position.x;
        sizeOfSlice = g.GetComponent<ZoneSlice>().size;
      }
    }

    // E.g. furthest ground at 4 and size 2 give 6.
    return (maxPos + sizeOfSlice);
  }

  public void unInfinite()
  {
    if (-1 == sliceCount)
      sliceCount = 0;
  }
}
