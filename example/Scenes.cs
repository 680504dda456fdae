// The scenes, built in code with the plain values that Unity's scene files would hold; no logic
// beyond setting objects up. The tests build their scenes with these builders too.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
  /// <summary>
  /// Layer indices shared by the layer_ fields below: the player and enemies check hits against the
  /// axe and player layers, and PlayerLife against the enemy and projectile layers.
  /// </summary>
  public const int PlayerLayer = 8, AxeLayer = 9, EnemyLayer = 10, EnemyProjectileLayer = 11;

  /// <summary>
  /// Scene names are the keys that Engine.Load takes; the tests load "Game".
  /// </summary>
  public static void Register()
  {
    Engine.AddScene("MainMenu", () =>
    {
      obj_("Main Camera", 0, 0, null, 0, "MainCamera").AddComponent<Camera>();
      obj_("Menu").AddComponent<MainMenuRuler>();
    });
    Engine.AddScene("Exit", () => obj_("Exit").AddComponent<ExitRuler>());
    Engine.AddScene("Game", game_);
  }

  //////////////////////////////////// Game ////////////////////////////////////

  static void game_()
  {
    GameObject cam = obj_("Main Camera", 0, 0, null, 0, "MainCamera");
    cam.transform.position = new Vector3(0, 0, -10);
    cam.AddComponent<Camera>().orthographicSize = 5;
    // GameRuler plays the king help clip through this camera source.
    AudioSource camAudio = cam.AddComponent<AudioSource>();
    GameRuler ruler = cam.AddComponent<GameRuler>();
    // stayTime + time = 3 s of intro; the tests wait 3.1 s before they expect the run to have
    // started.
    add_<IntroCamera>(cam, i =>
    {
      i.positionCurve = curve_(0, 0, 1, 1);
      i.startPos = new Vector3(-4, -1, -10);
      i.zoomCurve = curve_(0, 0, 1, 1);
      i.startZoom = 3;
      i.stayTime = 1;
      i.time = 2;
    });

    GameObject goblin = goblin_();
    level_(goblin);
    PlayerControl control = goblin.GetComponent<PlayerControl>();
    GameObject ui = obj_("UI");

    add_<PlayerLife>(goblin, l =>
    {
      l.audioSource = goblin.GetComponent<AudioSource>();
      l.hitClip = clip_("goblin hit");
      l.deathClip1 = clip_("goblin death 1");
      l.deathClip2 = clip_("goblin death 2");
      l.deathClip3 = clip_("goblin death 3");
      // Hearts come in Full, Empty pairs, so heart n is hearts[2n-2] when full and hearts[2n-1]
      // when empty; for example, hearts[4] is Heart 3 Full.
      GameObject[] hearts = Enumerable.Range(1, 5).SelectMany(n => new[] { obj_("Heart " + n + " Full", 0, 0, ui), obj_("Heart " + n + " Empty", 0, 0, ui) }).ToArray();
      (l.lifeHeart1Full, l.lifeHeart1Empty, l.lifeHeart2Full, l.lifeHeart2Empty, l.lifeHeart3Full) = (hearts[0], hearts[1], hearts[2], hearts[3], hearts[4]);
      (l.lifeHeart3Empty, l.lifeHeart4Full, l.lifeHeart4Empty, l.lifeHeart5Full, l.lifeHeart5Empty) = (hearts[5], hearts[6], hearts[7], hearts[8], hearts[9]);
      l.enemyLayer = layer_(EnemyLayer);
      l.enemyProjectile = layer_(EnemyProjectileLayer);
      l.chickenTag = tag_("Chicken");
    });

    GameObject board = obj_("Score Board", 0, 0, ui);
    ruler.player = goblin;
    ruler.ui = ui;
    ruler.scoreText = text_("Score", ui);
    ruler.chickenScoreText = text_("Chickens", ui);
    ruler.scoreBoard = board;
    ruler.scoreBoardScore = text_("Score Board Score", board);
    ruler.scoreBoardChicken = text_("Score Board Chickens", board);
    ruler.audioSource = camAudio;
    ruler.kingHelpClip = clip_("king help");
    // The board stays hidden until the game shows it at death or at the ending.
    board.SetActive(false);

    // Touch controls
    add_<MovePlayerButton>(obj_("Move Left", 0, 0, ui), b => (b.playerControl, b.sideFactor) = (control, -1));
    add_<MovePlayerButton>(obj_("Move Right", 0, 0, ui), b => (b.playerControl, b.sideFactor) = (control, 1));
    add_<UIControlButtonFloat>(obj_("Jump", 0, 0, ui), b => (b.playerControl, b.type) = (control, UIControlButtonFloat.Type.Jump));
    add_<UIControlButtonFloat>(obj_("Dash", 0, 0, ui), b => (b.playerControl, b.type, b.sideFactor) = (control, UIControlButtonFloat.Type.Dash, 1));
    add_<UIControlButtonFloat>(obj_("Attack", 0, 0, ui), b => (b.playerControl, b.type) = (control, UIControlButtonFloat.Type.Attack));
    foreach ((string name, float side) in new[] { ("Pad Left", -1f), ("Pad Right", 1f) })
    {
      GameObject pad = obj_(name, 0, 0, ui);
      // Each pad gets its own sprites, and it starts on the normal one. The tests check the names
      // "pad" and "pad pushed".
      Sprite normal = new Sprite { name = "pad" }, pushed = new Sprite { name = "pad pushed" };
      Image img = add_<Image>(pad, i => i.overrideSprite = normal);
      add_<UIControlButtonMovement>(pad, b => (b.img, b.spriteNormal, b.spritePushed, b.playerControl, b.sideFactor) = (img, normal, pushed, control, side));
    }

    obj_("Input").AddComponent<InputManager>();
  }

  static GameObject goblin_()
  {
    // y -0.5 is the goblin's height on the ground; a jump ends back at this height.
    GameObject goblin = obj_("Goblin", 0, -0.5f, null, PlayerLayer);
    // At run speed 5, a background with factor f moves left 5·f units per second.
    goblin.AddComponent<Player>().runSpeed = new Vector3(5, 0, 0);
    goblin.AddComponent<Animator>()
      .AddClip("Goblin - Run", 0.5f, true)
      .AddClip("Goblin - Jump", 0.6f, false)
      .AddClip("Goblin - Dash - Back", 0.6f, false)
      .AddClip("Goblin - Dash - Front", 0.6f, false)
      .AddClip("Goblin - Attack", 0.4f, false, (0.1f, "activateAxe"), (0.25f, "deactivateAxe"), (0.4f, "hackFalseIsAttacking"), (0.4f, "fuckingHackToGoBackToRun"))
      .AddClip("Goblin - Hit", 0.3f, false, (0.3f, "fuckingHackToGoBackToRun"))
      .AddClip("Goblin - Death", 1, false);
    goblin.AddComponent<Renderer>();
    // The event at the end of the Hit clip returns the goblin to the run animation.
    goblin.AddComponent<Collider>().size = new Vector3(1, 1.5f, 1);
    AudioSource audio = goblin.AddComponent<AudioSource>();

    // The axe is a child placed 0.9 ahead of the goblin, and enemies tell it apart by AxeLayer.
    GameObject axe = obj_("Axe", 0.9f, -0.5f, goblin, AxeLayer);
    axe.AddComponent<Collider>().size = new Vector3(1.2f, 1, 1);

    PlayerControl control = add_<PlayerControl>(goblin, c =>
    {
      c.axeHitbox = axe;
      // The jump rises to 1 at half time and falls back to 0. The dash speed falls from 1 to 0.
      c.jumpArc = curve_(0, 0, 0.5f, 1, 1, 0);
      c.dashSpeedArc = curve_(0, 1, 1, 0);
      c.audioSource = audio;
      c.attackClip = clip_("goblin attack");
      c.attackClipMinor1 = clip_("goblin attack minor 1");
      c.attackClipMinor2 = clip_("goblin attack minor 2");
      c.slashClip = clip_("axe slash");
    });
    add_<PlayerAttack>(axe, a =>
    {
      a.playerControl = control;
      a.hitEffect = effect_("Hit Effect", 0.3f);
      a.jumpHitEffect = effect_("Jump Hit Effect", 0.3f);
      a.enemyLayer = layer_(EnemyLayer);
    });
    return goblin;
  }

  //////////////////////////////////// Level ///////////////////////////////////

  static void level_(GameObject goblin)
  {
    // Farther layers get smaller factors; for example, Sky at 0.1 moves 0.5 units a second while
    // Trees at 0.6 move 3.
    foreach ((string name, float factor, float y) in new[] { ("Sky", 0.1f, 3f), ("Mountains", 0.3f, 1.5f), ("Trees", 0.6f, 0.5f) })
    {
      GameObject back = obj_(name, 0, y);
      back.AddComponent<Renderer>();
      back.AddComponent<Background>().parallaxFactor = factor;
    }

    GameObject floor = obj_("Floor", 0, -1.5f);
    floor.AddComponent<Background>();
    GameObject ground = obj_("Ground", 0, -1.5f);
    ground.AddComponent<Renderer>();
    // Zone lays instances of the ground template under the floor, so they move with the floor's
    // Background.
    add_<Zone>(floor, z => (z.groundPrefab, z.groundParent) = (Engine.Prefab(ground), floor));

    GameObject chicken = chicken_();
    add_<EnemySpawner>(obj_("Chicken Spawner"), s =>
    {
      // Every 4 s the spawner sends at most 2 chickens.
      s.enemies = new[] { new EnemySpawner.SpawnInfo { enemyPrefab = chicken } };
      s.spawnPaddTime = 4;
      s.maxEnemiesToSpawn = 2;
    });

    GameObject cloud = obj_("Cloud");
    cloud.AddComponent<Renderer>();
    cloud.AddComponent<Background>().parallaxFactor = 0.2f;
    cloud.AddComponent<DieOnExitScreen2D>();
    GameObject clouds = obj_("Clouds");
    // Clouds appear just off the right edge, with x from 9 to 12 and y from 2.5 to 4.
    add_<RandomSpawner>(clouds, r => (r.parent, r.prefabs, r.minPosition, r.maxPosition) = (clouds, new[] { Engine.Prefab(cloud) }, new Vector3(9, 2.5f, 0.1f), new Vector3(12, 4, 0.1f)));

    obj_("Desktop").AddComponent<HiddenDesktop>();

    GameObject zones = obj_("Zones");
    GameObject endSlice = slice_("End Slice");
    // The ending marker rides on the end slice and is found by its "Ending" tag.
    obj_("Ending", 0, 0, endSlice, 0, "Ending");
    // Order matters: ZoneRuler goes through the groups in turn, and the tests reach the end group
    // as zoneGroups[2].
    ZoneGroup[] groups =
    {
      group_("Zone Group 1", zones, 12, slice_("Slice", (paladin_(), 1), (archer_(), 1), (jellyfish_(), 1), (chicken, 1))),
      group_("Zone Group Boss", zones, -1, slice_("Boss Slice")),
      group_("Zone Group End", zones, 1, endSlice),
    };
    // groups[1] is the boss group.
    add_<ZoneBoss>(groups[1].gameObject, z => (z.player, z.bossPrefab) = (goblin, boss_()));
    zones.AddComponent<ZoneRuler>().zoneGroups = groups;
  }

  static ZoneGroup group_(string name, GameObject zones, int sliceCount, GameObject slice) =>
    add_<ZoneGroup>(obj_(name, 0, 0, zones), g => (g.slices, g.sliceCount, g.groundTag) = (new[] { Engine.Prefab(slice) }, sliceCount, tag_("Ground")));

  /// <summary>A ground slice 4 wide that spawns 0 to 2 of these enemies by weight.</summary>
  static GameObject slice_(string name, params (GameObject prefab, float factor)[] enemies)
  {
    // y -1.5 matches the floor, and each slice takes 4 units of x.
    GameObject slice = obj_(name, 0, -1.5f);
    slice.AddComponent<Renderer>();
    slice.AddComponent<Background>();
    add_<ZoneSlice>(slice, s => (s.size, s.enemies) = (4, enemies.Select(e => new ZoneSlice.SpawnInfo { enemyPrefab = e.prefab, factor = e.factor }).ToArray()));
    return slice;
  }

  //////////////////////////////////// Enemies /////////////////////////////////

  /// <summary>An enemy prefab on that layer, with a renderer, a collider of that size and an audio source.</summary>
  static GameObject enemy_(string name, float y, int layer, float width, float height)
  {
    // The result is a scene object; each caller turns it into a prefab once it is complete.
    GameObject e = obj_(name, 0, y, null, layer);
    e.AddComponent<Renderer>();
    e.AddComponent<Collider>().size = new Vector3(width, height, 1);
    e.AddComponent<AudioSource>();
    return e;
  }

  static GameObject paladin_()
  {
    GameObject e = enemy_("Paladin", -0.5f, EnemyLayer, 1, 1.5f);
    e.AddComponent<Animator>().AddClip("Paladin - Run", 0.6f, true).AddClip("Paladin - Death", 0.5f, false, (0.5f, "deathAnimationEnd"));
    add_<EnemyRusher>(e, r => (r.playerLayer, r.axeLayer, r.audioSource, r.hitClip) = (layer_(PlayerLayer), layer_(AxeLayer), e.GetComponent<AudioSource>(), clip_("paladin hit")));
    return Engine.Prefab(e);
  }

  static GameObject archer_()
  {
    // The arrow is built first so the archer can take it as a prefab.
    GameObject arrow = obj_("Arrow", 0, 0, null, EnemyProjectileLayer);
    arrow.AddComponent<Renderer>();
    arrow.AddComponent<Collider>().size = new Vector3(0.6f, 0.2f, 1);
    arrow.AddComponent<EnemyArrow>().playerLayer = layer_(PlayerLayer);

    GameObject e = enemy_("Archer", -0.5f, EnemyLayer, 1, 1.5f);
    // The Walk clip fires an arrow halfway through each 1 s loop.
    e.AddComponent<Animator>().AddClip("Archer - Walk", 1, true, (0.5f, "spawnArrow")).AddClip("Archer - Death", 0.5f, false, (0.5f, "deathAnimationEnd"));
    add_<EnemyArcher>(e, a =>
    {
      (a.playerLayer, a.axeLayer, a.audioSource, a.hitClip) = (layer_(PlayerLayer), layer_(AxeLayer), e.GetComponent<AudioSource>(), clip_("archer hit"));
      (a.arrow, a.hSpeed) = (Engine.Prefab(arrow), 2);
    });
    return Engine.Prefab(e);
  }

  static GameObject jellyfish_()
  {
    GameObject e = enemy_("Jellyfish", 0, EnemyLayer, 1, 1);
    e.AddComponent<Animator>().AddClip("Jellyfish - Swim", 0.8f, true);
    add_<EnemyMedusa>(e, m => (m.playerLayer, m.axeLayer, m.hSpeed) = (layer_(PlayerLayer), layer_(AxeLayer), 3));
    return Engine.Prefab(e);
  }

  static GameObject chicken_()
  {
    GameObject e = enemy_("Chicken", -0.8f, EnemyLayer, 0.6f, 0.6f);
    // PlayerLife compares against this same tag to treat a chicken touch differently from a hit.
    e.tag = "Chicken";
    e.AddComponent<Animator>().AddClip("Chicken - Run", 0.4f, true).AddClip("Chicken - Death", 0.3f, false, (0.3f, "deathAnimationEnd"));
    add_<EnemyChicken>(e, c =>
    {
      (c.playerLayer, c.axeLayer, c.audioSource) = (layer_(PlayerLayer), layer_(AxeLayer), e.GetComponent<AudioSource>());
      (c.liveClip, c.deathClip, c.isChicken, c.scoreOnDeath) = (clip_("chicken cluck"), clip_("chicken death"), true, 10);
    });
    return Engine.Prefab(e);
  }

  /// <summary>An effect that removes itself at the end of its clip.</summary>
  static GameObject effect_(string name, float length)
  {
    GameObject e = obj_(name);
    e.AddComponent<Renderer>();
    // The object destroys itself when its clip ends.
    e.AddComponent<Animator>().AddClip(name, length, false, (length, "selfDestruct"));
    e.AddComponent<EnemyHitEffect>();
    return Engine.Prefab(e);
  }

  //////////////////////////////////// Boss ////////////////////////////////////

  static GameObject ball_(string name, float maxSize)
  {
    // The collider is half the largest size; for example, Small Ball 0.6 gives 0.3 and Big Ball
    // 1.5 gives 0.75.
    GameObject e = enemy_(name, 0, EnemyProjectileLayer, 0.5f * maxSize, 0.5f * maxSize);
    e.AddComponent<Animator>().AddClip(name + " - Fly", 0.3f, true).AddClip(name + " - Explode", 0.3f, false, (0.3f, "deathAnimationEnd"));
    add_<EnemyBall>(e, b => (b.sizeCurve, b.playerLayer, b.maxSize, b.timeToMaxSize) = (curve_(0, 0, 1, 1), layer_(PlayerLayer), maxSize, 0.3f));
    return Engine.Prefab(e);
  }

  static GameObject boss_()
  {
    GameObject e = enemy_("Boss", 0, EnemyLayer, 2, 3);
    // fx is a second source, separate from the one enemy_ added.
    AudioSource fx = e.AddComponent<AudioSource>();
    e.AddComponent<Animator>().AddClip("BossHero - Idle", 1, true).AddClip("BossHero - Hit", 0.3f, false)
      .AddClip("BossHero - Attack", 0.6f, false).AddClip("BossHero - Attack Long 1", 1, false);
    add_<EnemyBossHero>(e, b =>
    {
      (b.audioSource, b.fxAudioSource, b.playerLayer, b.axeLayer) = (e.GetComponent<AudioSource>(), fx, layer_(PlayerLayer), layer_(AxeLayer));
      (b.ballClip, b.explosionClip, b.hitClip, b.deathClip) = (clip_("boss ball"), clip_("explosion"), clip_("boss hit"), clip_("boss death"));
      (b.smallBall, b.bigBall, b.explosionPrefab) = (ball_("Small Ball", 0.6f), ball_("Big Ball", 1.5f), effect_("Explosion", 0.4f));
      (b.finalHPosition, b.finalHPositionMovementSpeed, b.life, b.scoreOnDeath) = (3, 2, 3, 1000);
      (b.numberOfBalls, b.timeBetweenPhases, b.timeBetweenScatter, b.timeForMouthToOpen) = (5, 0.4f, 0.15f, 0.45f);
      (b.invulnerabilityTime, b.slowBlinkTimePadd, b.fastBlinkTimePadd) = (1, 0.12f, 0.08f);
    });
    return Engine.Prefab(e);
  }

  /////////////////////////////////// Helpers //////////////////////////////////

  static GameObject obj_(string name, float x = 0, float y = 0, GameObject parent = null, int layer = 0, string tag = "Untagged")
  {
    GameObject g = new GameObject { name = name, layer = layer, tag = tag };
    g.transform.position = new Vector3(x, y, 0);
    if (null != parent) g.transform.parent = parent.transform;
    return g;
  }

  /// <summary>
  /// set runs before the component is returned, so the callers' lambdas can wire the fields first.
  /// </summary>
  static T add_<T>(GameObject g, Action<T> set) where T : Component, new()
  {
    T c = g.AddComponent<T>();
    set(c);
    return c;
  }

  /// <summary>
  /// Score texts start at "0".
  /// </summary>
  static Text text_(string name, GameObject parent) => add_<Text>(obj_(name, 0, 0, parent), t => t.text = "0");

  static SingleUnityTag tag_(string value)
  {
    SingleUnityTag t = new SingleUnityTag();
    t.Set(value);
    return t;
  }

  static SingleUnityLayer layer_(int index)
  {
    SingleUnityLayer l = new SingleUnityLayer();
    l.Set(index);
    return l;
  }

  /// <summary>
  /// A clip carries only a name, and the tests count sounds by that name.
  /// </summary>
  static AudioClip clip_(string name) => new AudioClip { name = name };

  /// <summary>Keys as time, value pairs.</summary>
  static AnimationCurve curve_(params float[] keys) =>
    new AnimationCurve(Enumerable.Range(0, keys.Length / 2).Select(i => new Keyframe(keys[2 * i], keys[2 * i + 1])).ToArray());
}
