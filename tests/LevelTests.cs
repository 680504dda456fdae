/*
 * Checks how the Game scene scrolls and builds its level: background parallax, how slices are
 * placed and removed, how one zone group hands over to the next, enemy and chicken spawning,
 * clouds and the ending. count tallies live objects by exact name, so clones are looked up under
 * their "(Clone)" names. xs reads the x positions of the named objects.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests : Play
{
  static int count(string name) => Engine.Objects().Count(g => g.name == name);

  static float[] xs(params string[] names) => names.Select(n => find(n).transform.position.x).ToArray();

  [Fact]
  public void WhileTheGoblinRunsEachBackgroundMovesLeftByItsParallax()
  {
    Engine.Load("Game");
    string[] backs = { "Sky", "Mountains", "Trees", "Floor" };
    float[] before = xs(backs);
    // Nothing scrolls for the first 2.9 s; after that, each background moves by -5 × its
    // parallaxFactor per second. A factor of 0.5 gives -2.5.
    seconds(2.9f);
    Assert.Equal(before, xs(backs));

    seconds(0.2f);
    before = xs(backs);
    seconds(1);
    float[] after = xs(backs);
    for (int i = 0; backs.Length > i; ++i)
      Assert.Equal(-5 * find<Background>(backs[i]).parallaxFactor, after[i] - before[i], 1);
  }

  [Fact]
  public void TheActiveGroupKeepsSlicesAheadUpToFiveAndRemovesThoseBehindMinusTen()
  {
    startGame();
    // Twenty samples 0.25 s apart: the ground must always reach x 5 ahead, and nothing may lie
    // left of -14, which is 4 units of slack past -10.
    for (int i = 0; 20 > i; ++i)
    {
      seconds(0.25f);
      float[] grounds = GameObject.FindGameObjectsWithTag("Ground").Select(g => g.transform.position.x).ToArray();
      Assert.True(grounds.Max() >= 5);
      Assert.True(grounds.Min() >= -10 - 4);
    }
  }

  [Fact]
  public void WhenAGroupHasPlacedItsSlicesTheNextStartsWhereItEnded()
  {
    Engine.Load("Game");
    Transform first = find("Zone Group 1").transform, boss = find("Zone Group Boss").transform;
    Engine.Frame();
    // After one frame, the first slice sits at x 0.
    Assert.Equal(0, first.GetChild(0).position.x);
    seconds(3.1f);
    HashSet<Transform> placed = new HashSet<Transform>();
    while (!boss.gameObject.activeSelf)
    {
      // Every child seen while the boss group is inactive is collected, so slices that are removed
      // later still count toward the 12.
      for (int i = 0; first.childCount > i; ++i) placed.Add(first.GetChild(i));
      Engine.Frame();
    }

    Assert.Equal(12, placed.Count);
    // The boss group's first slice starts 4 units after the first group's last slice.
    Assert.Equal(4, boss.GetChild(0).position.x - first.GetChild(first.childCount - 1).position.x, 3);

    GameObject nearer = Object.Instantiate(find<ZoneGroup>("Zone Group 1").slices[0], Vector3.zero, Quaternion.identity);
    nearer.tag = "Ground";
    nearer.GetComponent<ZoneSlice>().size = 1;
    // The expected value uses only the rightmost Ground x plus 4, not the size of 1 given to the
    // extra slice.
    Assert.Equal(GameObject.FindGameObjectsWithTag("Ground").Max(g => g.transform.position.x) + 4, find<ZoneGroup>("Zone Group Boss").getNextPos());
  }

  [Fact]
  public void ASliceSpawnsNoneToTwoEnemiesPickedByWeight()
  {
    Engine.Load("Game");
    GameObject slice = find<ZoneGroup>("Zone Group 1").slices[0];
    // With the first entry weighted 3, Paladins are expected to be about half of all spawns.
    slice.GetComponent<ZoneSlice>().enemies[0].factor = 3;
    ZoneSlice copy = Object.Instantiate(slice, Vector3.zero, Quaternion.identity).GetComponent<ZoneSlice>();

    int[] waves = new int[3];
    int paladins = 0, all = 0;
    for (int i = 0; 300 > i; ++i)
    {
      int before = Engine.Objects().Count(), paladinsBefore = count("Paladin(Clone)");
      copy.spawn();
      int spawned = Engine.Objects().Count() - before;
      // spawned indexes waves[3], so one spawn call must add 0 to 2 objects and nothing else.
      ++waves[spawned];
      all += spawned;
      paladins += count("Paladin(Clone)") - paladinsBefore;
    }

    Assert.True(waves[0] > 50 && waves[1] > 50);
    Assert.InRange(paladins / (float)all, 0.4f, 0.6f);
  }

  [Fact]
  public void ZoneLaysItsFloorScaledToItsSize()
  {
    Engine.Load("Game");
    Engine.Frame();

    GameObject ground = find("Ground(Clone)");
    Assert.Same(find("Floor").transform, ground.transform.parent);
    // The floor is scaled to 100 and its texture repeats 25 times.
    Assert.Equal(100, ground.transform.localScale.x);
    Assert.Equal(25, ground.GetComponent<Renderer>().material.mainTextureScale.x);
  }

  [Fact]
  public void TheChickenSpawnerSendsAWaveEachPeriodTenToFourteenUnitsRight()
  {
    Engine.Load("Game");
    // With the zones off, only the chicken spawner adds objects.
    find("Zones").SetActive(false);

    seconds(3.9f);
    Assert.Equal(0, count("Chicken(Clone)"));
    seconds(0.2f);
    GameObject[] wave = Engine.Objects().Where(g => g.name == "Chicken(Clone)").ToArray();
    Assert.InRange(wave.Length, 1, 2);
    // The lower bound 10 - 6 × 0.2 allows for chickens walking left for 0.2 s after they spawn.
    Assert.All(wave, c => Assert.InRange(c.transform.position.x, 10 - 6 * 0.2f, 14));

    seconds(4);
    Assert.True(count("Chicken(Clone)") > wave.Length);
  }

  [Fact]
  public void CloudsSpawnAtOnceThenEachIntervalUnderTheirParentAndGoOnceUnseenLeft()
  {
    Engine.Load("Game");
    Transform clouds = find("Clouds").transform;
    Engine.Frame();
    // One cloud appears on the first frame and a second one by 6.1 s.
    Assert.Equal(1, clouds.childCount);
    seconds(6.1f);
    Assert.Equal(2, clouds.childCount);

    GameObject cloud = find<RandomSpawner>("Clouds").prefabs[0];
    GameObject left = Object.Instantiate(cloud, new Vector3(-10, 3, 0), Quaternion.identity);
    GameObject right = Object.Instantiate(cloud, new Vector3(12, 3, 0), Quaternion.identity);
    Engine.Frame();
    // A cloud at -10 is destroyed on the next frame, while one at 12 is kept.
    Assert.False(left);
    Assert.True(right);
  }

  [Fact]
  public void TheHiddenDesktopIsGoneFromTheStart()
  {
    Engine.Load("Game");
    Assert.Null(find("Desktop"));
  }

  [Fact]
  public void AtTheEndingTheBackgroundsStopTheGoblinRunsOffAndTheScoreBoardShows()
  {
    Engine.Load("Game");
    find<ZoneGroup>("Zone Group 1").sliceCount = 2;
    // unInfinite lets the boss group end, so the level can reach its End state.
    find<ZoneGroup>("Zone Group Boss").unInfinite();
    seconds(3.1f);
    GameRuler ruler = GameRuler.instance();
    ruler.addScore(250);
    while (GameRuler.State.End != ruler.state) Engine.Frame();
    // When End is reached, the object tagged Ending stands between 2.9 and 3.
    Assert.InRange(GameObject.FindWithTag("Ending").transform.position.x, 2.9f, 3);

    float sky = find("Sky").transform.position.x, goblin = find("Goblin").transform.position.x;
    seconds(1);
    Assert.Equal(sky, find("Sky").transform.position.x);
    // After the end, the sky stays still while the goblin runs 5 units in a second.
    Assert.Equal(goblin + 5, find("Goblin").transform.position.x, 1);
    // The score board is still hidden 1 s into the ending and shows the score and chicken count by
    // 5.1 s.
    Assert.Null(find("Score Board"));
    seconds(4.1f);
    Assert.Equal("" + ruler.getScore(), find<UnityEngine.UI.Text>("Score Board Score").text);
    Assert.Equal("" + ruler.getChicken(), find<UnityEngine.UI.Text>("Score Board Chickens").text);
  }
}
