/*
 * Drives the Game scene up to the boss and checks how the boss enters, attacks and dies. meetBoss
 * cuts the first zone group to two slices, switches off the chicken spawner and gives the goblin
 * 99 hearts, so both tests reach the boss quickly and live through its attacks. angle and
 * fromAngle convert ball velocities to degrees and back, so the fired balls can be matched against
 * a fan of six directions.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class BossTests : Play
{
  /// <summary>A short first group and no chickens, up to the frame the boss appears; the goblin has hearts to spare.</summary>
  GameObject meetBoss(out Transform firstBossSlice)
  {
    Engine.Load("Game");
    // Two slices end the first group early, so the boss group follows it sooner.
    find<ZoneGroup>("Zone Group 1").sliceCount = 2;
    Transform group = find("Zone Group Boss").transform;
    find("Chicken Spawner").SetActive(false);
    seconds(3.1f);
    find<PlayerLife>("Goblin").life = 99;
    while (null == find("Boss(Clone)")) Engine.Frame();
    // Child 0 of the boss group is read on the frame the boss appears, when it is the first slice
    // that group placed.
    firstBossSlice = group.GetChild(0);
    return find("Boss(Clone)");
  }

  static double angle(Vector3 v)
  {
    // Atan2 gives (-180, 180]; positive results drop by 360 so up-left directions stay next to the
    // fan's range. For example, (-1, 0.176) gives about 170, which becomes -190.
    double a = System.Math.Atan2(v.y, v.x) * 180 / System.Math.PI;
    return a > 0 ? a - 360 : a;
  }

  /// <summary>
  /// Each fan vector has the length of (-4, -4), which is √32 ≈ 5.657. fromAngle(-190) ≈ (-5.57,
  /// 0.98).
  /// </summary>
  static Vector3 fromAngle(float angle) => new Vector3(Mathf.Cos(angle / 180 * Mathf.PI), Mathf.Sin(angle / 180 * Mathf.PI), 0) * new Vector3(-4, -4, 0).magnitude;

  [Fact]
  public void TheBossSlidesInThenFiresAFanWithAGapAndAScatterOfBallsThatExplodeOnTheGoblin()
  {
    Transform boss = meetBoss(out Transform slice).transform;
    // The first boss slice must sit between 2.9 and 3 units to the right of the goblin.
    Assert.InRange(slice.position.x - goblin.position.x, 3 - 0.1f, 3);
    Assert.Equal(5, boss.position.x, 1);
    Engine.Press("MoveRight");
    seconds(0.85f);
    Engine.Release("MoveRight");

    List<EnemyBall> balls = new List<EnemyBall>();
    float firstScale = 0;
    bool exploded = false;
    // 240 frames at timeScale 1 are 4 s, since deltaTime is timeScale/60.
    for (int i = 0; 60 * 4 > i; ++i)
    {
      Engine.Frame();
      // New balls are appended in spawn order, so the first five form the first volley and the
      // next five the second.
      foreach (EnemyBall b in Object.FindObjectsOfType<EnemyBall>().Where(b => !balls.Contains(b)))
      {
        // The first ball's scale is read on its first frame, and it must be below 0.1.
        if (0 == balls.Count) firstScale = b.transform.localScale.x;
        balls.Add(b);
      }
      // b tests false once destroyed, so a ball that is already gone is skipped.
      exploded |= balls.Any(b => b && "Small Ball - Explode" == b.gameObject.GetComponent<Animator>().clip);
      // By frame 10 the boss has slid from 5 to 3.
      if (10 == i) Assert.Equal(3, boss.position.x);
    }

    Assert.True(firstScale < 0.1f);
    Vector3[] fan = Enumerable.Range(0, 6).Select(k => fromAngle(-190 + 17.5f * k)).ToArray();
    // FindIndex gives -1 for a ball whose speed matches no fan direction within 0.01.
    int[] fired = balls.Take(5).Select(b => System.Array.FindIndex(fan, v => (v - b.speed).magnitude < 0.01f)).ToArray();
    // The first volley needs five different outcomes that include both edge directions, so its gap
    // can't be at either end.
    Assert.Equal(5, fired.Distinct().Count());
    Assert.Contains(0, fired);
    Assert.Contains(5, fired);
    Assert.All(balls.Skip(5).Take(5), b => Assert.InRange(angle(b.speed), -190, -85));
    // The second five stay between -190 and -85 degrees, and at least one of them is off the fan.
    Assert.Contains(balls.Skip(5).Take(5), b => fan.All(v => (v - b.speed).magnitude > 0.01f));
    Assert.True(balls.Count > 10);

    Assert.Contains(balls, b => b && 0.6f == b.transform.localScale.x);
    Assert.True(exploded);
    Assert.True(find<PlayerLife>("Goblin").life < 99);
  }

  /// <summary>A swing from where the axe reaches the boss and the goblin does not touch it.</summary>
  static void strike()
  {
    goblin.position = new Vector3(1, -0.5f, 0);
    Engine.Press("Attack");
    seconds(0.3f);
  }

  [Fact]
  public void EachAxeHitCostsTheBossALifeUnlessItBlinksAndAtTheLastItScoresEndsItsGroupAndExplodesAway()
  {
    // Boss life goes 2, 2, 1, 0 over four strikes: the second strike lands while the boss is
    // blinking and costs nothing.
    EnemyBossHero boss = meetBoss(out _).GetComponent<EnemyBossHero>();
    seconds(1.1f);
    float score = GameRuler.instance().getScore();

    strike();
    Assert.Equal(2, boss.life);
    Assert.Equal(1, sounds("boss hit"));
    Renderer body = boss.gameObject.GetComponent<Renderer>();
    bool blinked = false;
    for (int i = 0; 20 > i; ++i)
    {
      Engine.Frame();
      blinked |= body.material.color.a < 1;
    }
    Assert.True(blinked);
    strike();
    Assert.Equal(2, boss.life);

    seconds(1);
    strike();
    Assert.Equal(1, boss.life);
    seconds(1.1f);
    // The group after the boss stays inactive until the boss's last life is gone.
    GameObject last = find<ZoneRuler>("Zones").zoneGroups[2].gameObject;
    Assert.False(last.activeSelf);
    strike();

    Assert.Equal(0, boss.life);
    Assert.Equal(1, sounds("boss death"));
    Assert.Equal(score + 1000, GameRuler.instance().getScore());
    Assert.True(last.activeSelf);
    Vector3 at = boss.transform.position;
    seconds(1);
    // After dying, the boss flies right and more than 0.5 up within one second.
    Assert.True(boss.transform.position.x > at.x && boss.transform.position.y > at.y + 0.5f);
    Assert.NotNull(find("Explosion(Clone)"));
    Assert.True(sounds("explosion") > 5);
    seconds(1.1f);
    // Destroyed by 2.1 s after death, the boss object tests false.
    Assert.False(boss);
  }
}
