/*
 * Checks the goblin's key and touch controls, its axe, the enemies it meets, and what damage and
 * death do to it. Each test starts from quietGame and reads the goblin's position, the sound
 * counts and the on-screen texts. leftMargin is the goblin's starting x and its left limit, and
 * its negation is the right limit.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FightTests : Play
{
  const float leftMargin = -7.111f;

  [Fact]
  public void KeysMoveJumpAndDashTheGoblinWithinTheScreenMargins()
  {
    quietGame();
    // Holding MoveLeft at the start changes nothing, because the goblin already stands at the left
    // limit.
    Assert.Equal(leftMargin, goblin.position.x, 2);

    Engine.Press("MoveLeft");
    seconds(0.5f);
    Engine.Release("MoveLeft");
    Assert.Equal(leftMargin, goblin.position.x, 2);

    Engine.Press("MoveRight");
    seconds(0.5f);
    // 0.5 s of MoveRight moves the goblin 3 units, which is 6 units per second.
    Assert.Equal(leftMargin + 3, goblin.position.x, 1);
    seconds(3);
    Engine.Release("MoveRight");
    Engine.Frame();
    // 3.5 s of running would pass the right limit, so the goblin stops at -leftMargin.
    Assert.Equal(-leftMargin, goblin.position.x, 2);

    Engine.Press("Jump");
    seconds(0.3f);
    // A jump peaks near 1.5 after 0.3 s and is back on the ground at -0.5 by 0.7 s.
    Assert.Equal(1.5f, goblin.position.y, 0.15f);
    seconds(0.4f);
    Assert.Equal(-0.5f, goblin.position.y);

    Engine.Press("DashLeft");
    seconds(0.7f);
    // A dash covers about 2.4 units in 0.7 s.
    Assert.Equal(-leftMargin - 2.4f, goblin.position.x, 0.1f);
    Engine.Press("DashRight");
    seconds(0.7f);
    Assert.Equal(-leftMargin, goblin.position.x, 2);

    find<PlayerControl>("Goblin").stopAbilityToControl();
    float x = goblin.position.x;
    Engine.Press("MoveLeft");
    Engine.Press("Jump");
    seconds(0.5f);
    // x and y are compared together, so a move or a jump after stopAbilityToControl fails the
    // assert.
    Assert.Equal(new[] { x, -0.5f }, new[] { goblin.position.x, goblin.position.y });
  }

  [Fact]
  public void TouchControlsMoveJumpDashAndAttack()
  {
    quietGame();
    Engine.Touch("Move Right", true);
    seconds(0.5f);
    Engine.Touch("Move Right", false);
    seconds(0.5f);
    // The touch button moves at the key speed and stops when released: 0.5 s held then 0.5 s
    // released still gives +3.
    Assert.Equal(leftMargin + 3, goblin.position.x, 1);

    Image pad = find<Image>("Pad Left");
    Engine.Touch("Pad Left", true);
    // The pad's sprite swaps when pressed and swaps back on release.
    Assert.Equal("pad pushed", pad.overrideSprite.name);
    seconds(0.25f);
    Engine.Touch("Pad Left", false);
    Assert.Equal("pad", pad.overrideSprite.name);
    // 0.25 s on Pad Left takes the goblin back 1.5, again 6 units per second.
    Assert.Equal(leftMargin + 1.5f, goblin.position.x, 1);

    Engine.Touch("Jump", true);
    seconds(0.3f);
    Assert.Equal(1.5f, goblin.position.y, 0.15f);
    seconds(0.4f);

    Engine.Touch("Dash", true);
    seconds(0.7f);
    Assert.Equal(leftMargin + 1.5f + 2.4f, goblin.position.x, 0.1f);

    Engine.Touch("Attack", true);
    // The attack clip is set the moment the touch comes in, with no frame in between.
    Assert.Equal("Goblin - Attack", find<Animator>("Goblin").clip);
  }

  [Fact]
  public void TheAxeSwingKillsTheEnemyItTouchesScoresItAndLeavesAHitEffect()
  {
    quietGame();
    // The paladin stands 2.6 units ahead of the goblin, inside the swing's reach.
    GameObject paladin = enemy("Paladin", -4.5f);
    Engine.Press("Attack");
    Engine.Frame();
    // The slash sound plays on the first frame, but the Axe object only exists from some time
    // before 0.1 s and is gone by 0.3 s.
    Assert.Equal(1, sounds("axe slash"));
    Assert.Null(find("Axe"));

    seconds(0.1f);
    Assert.NotNull(find("Axe"));
    Assert.Equal("Paladin - Death", paladin.GetComponent<Animator>().clip);
    Assert.Equal("100", find<Text>("Score").text);
    GameObject effect = find("Hit Effect(Clone)");
    // The hit effect appears at y -0.46, between the goblin and the paladin.
    Assert.Equal(-0.46f, effect.transform.position.y);
    Assert.InRange(effect.transform.position.x, -6.2f, -5);

    seconds(0.2f);
    Assert.Null(find("Axe"));
    Assert.Equal(5, find<PlayerLife>("Goblin").life);

    seconds(0.5f);
    float x = paladin.transform.position.x;
    // The dead paladin is thrown left past -7 and then stays still.
    Assert.True(x < -7);
    Assert.False(effect);
    seconds(0.5f);
    Assert.Equal(x, paladin.transform.position.x);
  }

  [Fact]
  public void EachFreshSwingRollsItsVoiceAndAlwaysSlashes()
  {
    quietGame();
    PlayerControl control = find<PlayerControl>("Goblin");
    // Each round calls startAttack twice to check that a call during a swing doesn't slash again;
    // hackFalseIsAttacking then makes the next call a fresh swing.
    for (int i = 0; 240 > i; ++i)
    {
      control.startAttack();
      control.startAttack();
      control.hackFalseIsAttacking();
    }

    Assert.Equal(240, sounds("axe slash"));
    // Out of 240 swings the voices are expected near 20, 20 and 100, with ranges wide enough to
    // allow for randomness.
    Assert.InRange(sounds("goblin attack minor 1"), 10, 30);
    Assert.InRange(sounds("goblin attack minor 2"), 10, 30);
    Assert.InRange(sounds("goblin attack"), 80, 120);
  }

  [Fact]
  public void TheArcherShootsOnlyWhileSeenAndItsArrowArcsAndHits()
  {
    quietGame();
    // The archer at x 12 is out of view and must not shoot; Single below checks for that.
    enemy("Archer", 12);
    GameObject archer = enemy("Archer", -2.6f);
    seconds(0.45f);
    // The seen archer walks from -2.6 to about -3.5 before it shoots.
    Assert.Equal(-3.5f, archer.transform.position.x, 1);
    Assert.Null(find("Arrow(Clone)"));

    seconds(0.1f);
    Transform arrow = find("Arrow(Clone)").transform;
    Assert.Single(Engine.Objects(), g => g.name == "Arrow(Clone)");
    float y = arrow.position.y, angle = arrow.eulerAngles.z;
    seconds(0.1f);
    // The arrow first rises and tilts up, then drops below its launch height.
    Assert.True(arrow.position.y > y && arrow.eulerAngles.z > angle);
    seconds(0.2f);
    Assert.True(arrow.position.y < y);

    seconds(0.3f);
    Assert.Equal(4, find<PlayerLife>("Goblin").life);
    Assert.Equal(1, sounds("goblin hit"));
  }

  [Fact]
  public void TheJellyfishSwingsOnASine()
  {
    quietGame();
    Transform jellyfish = enemy("Jellyfish", 5).transform;
    seconds(0.2f);
    // The jellyfish is near 2 at 0.2 s and near -2 at 0.6 s, while drifting left at 3 units per
    // second: 5 - 1.8 = 3.2.
    Assert.Equal(2, jellyfish.position.y, 1);
    seconds(0.4f);
    Assert.Equal(-2, jellyfish.position.y, 1);
    Assert.Equal(5 - 3 * 0.6f, jellyfish.position.x, 1);
  }

  [Fact]
  public void TheChickenClucksOnceSeenDiesOnATouchAndCountsWithoutHurting()
  {
    quietGame();
    GameObject chicken = enemy("Chicken", 12);
    seconds(0.4f);
    // Clucking starts between 0.4 s and 0.9 s after spawning and happens only once.
    Assert.Equal(0, sounds("chicken cluck"));
    seconds(0.5f);
    Assert.Equal(1, sounds("chicken cluck"));

    seconds(2.8f);
    Assert.Equal(1, sounds("chicken death"));
    Assert.Equal("1", find<Text>("Chickens").text);
    // A chicken that touches the goblin adds 1 chicken and 10 points, and costs no heart and no
    // knockback.
    Assert.Equal("10", find<Text>("Score").text);
    Assert.Equal(5, find<PlayerLife>("Goblin").life);
    Assert.Equal(leftMargin, goblin.position.x, 2);
    Assert.False(chicken);
    Assert.Equal(1, sounds("chicken cluck"));
  }

  [Fact]
  public void AHitCostsAHeartBlinksKnocksBackAndGuardsForAWhile()
  {
    quietGame();
    Engine.Press("MoveRight");
    seconds(1);
    Engine.Release("MoveRight");
    Engine.Frame();
    float x = goblin.position.x;
    enemy("Paladin", x + 4);
    seconds(0.4f);

    PlayerLife life = find<PlayerLife>("Goblin");
    Assert.Equal(4, life.life);
    Assert.Equal(1, sounds("goblin hit"));
    // Losing heart 5 swaps its Full object for its Empty one.
    Assert.Null(find("Heart 5 Full"));
    Assert.NotNull(find("Heart 5 Empty"));
    Assert.NotNull(find("Heart 4 Full"));
    seconds(0.6f);
    // The hit knocks the goblin back 0.6 units.
    Assert.Equal(x - 0.6f, goblin.position.x, 1);

    Renderer body = find<Renderer>("Goblin");
    bool blinked = false;
    enemy("Paladin", goblin.position.x + 3);
    // For 40 frames after the hit the goblin blinks, and the next paladin takes no heart.
    for (int i = 0; 40 > i; ++i)
    {
      Engine.Frame();
      blinked |= body.material.color.a < 1;
    }
    Assert.True(blinked);
    Assert.Equal(4, life.life);

    seconds(1);
    // Once the guard ends, alpha is back at 1 and the next hit costs a heart again.
    Assert.Equal(1, body.material.color.a);
    enemy("Paladin", goblin.position.x + 3);
    seconds(0.5f);
    Assert.Equal(3, life.life);
  }

  [Fact]
  public void WithNoHeartLeftTheGoblinDiesTheGameSlowsAndTheScoreShows()
  {
    quietGame();
    find<PlayerLife>("Goblin").life = 1;
    enemy("Paladin", 0);
    seconds(1);

    // A fatal hit plays exactly one of the three death voices and no hit sound.
    Assert.Equal(1, Enumerable.Range(1, 3).Sum(n => sounds("goblin death " + n)));
    Assert.Equal(0, sounds("goblin hit"));
    Assert.Equal("Goblin - Death", find<Animator>("Goblin").clip);
    // At timeScale 0.25 each frame moves game time by 1/240 s.
    Assert.Equal(0.25f, Time.timeScale);
    Assert.NotNull(find("Score Board"));

    float y = goblin.position.y;
    Engine.Press("Jump");
    seconds(0.5f);
    Assert.Equal(y, goblin.position.y);
  }

  [Fact]
  public void InputManagerLogsAShortJumpAsPressAndAHeldOneAsLongPress()
  {
    quietGame();
    StringWriter log = new StringWriter();
    // Debug.Log writes to Console.Error, so redirecting it captures the input manager's log.
    System.Console.SetError(log);

    Engine.Press("Jump");
    Engine.Frame();
    Engine.Release("Jump");
    seconds(0.1f);
    // A press released after one frame is logged as Press; a press held 0.2 s is logged as
    // LongPress.
    Assert.Contains(" Jump Press ", log.ToString());
    Assert.DoesNotContain(" Jump LongPress ", log.ToString());

    Engine.Press("Jump");
    seconds(0.2f);
    Assert.Contains(" Jump LongPress ", log.ToString());
  }
}
