// The scenes, built in code with the plain values that Unity's scene files would hold; no logic
// beyond setting objects up. The tests build their scenes with these builders too.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
  public const int PlayerLayer = 8, AxeLayer = 9, EnemyLayer = 10, EnemyProjectileLayer = 11;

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
    AudioSource camAudio = cam.AddComponent<AudioSource>();
    GameRuler ruler = cam.AddComponent<GameRuler>();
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
    GameObject ui = obj_("UI");

    add_<PlayerLife>(goblin, l =>
    {
      l.audioSource = goblin.GetComponent<AudioSource>();
      l.hitClip = clip_("goblin hit");
      l.deathClip1 = clip_("goblin death 1");
      l.deathClip2 = clip_("goblin death 2");
      l.deathClip3 = clip_("goblin death 3");
      GameObject[] hearts = Enumerable.Range(1, 5).SelectMany(n => new[] { obj_("Heart " + n + " Full", 0, 0, ui), obj_("Heart " + n + " Empty", 0, 0, ui) }).ToArray();
      (l.lifeHeart1Full, l.lifeHeart1Empty, l.lifeHeart2Full, l.lifeHeart2Empty, l.lifeHeart3Full) = (hearts[0], hearts[1], hearts[2], hearts[3], hearts[4]);
      (l.lifeHeart3Empty, l.lifeHeart4Full, l.lifeHeart4Empty, l.lifeHeart5Full, l.lifeHeart5Empty) = (hearts[5], hearts[6], hearts[7], hearts[8], hearts[9]);
      l.enemyLayer = layer_(EnemyLayer);
      l.enemyProjectile = layer_(EnemyProjectileLayer);
      l.chickenTag = new SingleUnityTag();
      l.chickenTag.Set("Chicken");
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
    board.SetActive(false);
  }

  static GameObject goblin_()
  {
    GameObject goblin = obj_("Goblin", 0, -0.5f, null, PlayerLayer);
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
    goblin.AddComponent<Collider>().size = new Vector3(1, 1.5f, 1);
    AudioSource audio = goblin.AddComponent<AudioSource>();

    GameObject axe = obj_("Axe", 0.9f, -0.5f, goblin, AxeLayer);
    axe.AddComponent<Collider>().size = new Vector3(1.2f, 1, 1);

    PlayerControl control = add_<PlayerControl>(goblin, c =>
    {
      c.axeHitbox = axe;
      c.jumpArc = curve_(0, 0, 0.5f, 1, 1, 0);
      c.dashSpeedArc = curve_(0, 1, 1, 0);
      c.audioSource = audio;
      c.attackClip = clip_("goblin attack");
      c.attackClipMinor1 = clip_("goblin attack minor 1");
      c.attackClipMinor2 = clip_("goblin attack minor 2");
      c.slashClip = clip_("axe slash");
    });
    return goblin;
  }

  /////////////////////////////////// Helpers //////////////////////////////////

  static GameObject obj_(string name, float x = 0, float y = 0, GameObject parent = null, int layer = 0, string tag = "Untagged")
  {
    GameObject g = new GameObject { name = name, layer = layer, tag = tag };
    g.transform.position = new Vector3(x, y, 0);
    if (null != parent) g.transform.parent = parent.transform;
    return g;
  }

  static T add_<T>(GameObject g, Action<T> set) where T : Component, new()
  {
    T c = g.AddComponent<T>();
    set(c);
    return c;
  }

  static Text text_(string name, GameObject parent) => add_<Text>(obj_(name, 0, 0, parent), t => t.text = "0");

  static SingleUnityLayer layer_(int index)
  {
    SingleUnityLayer l = new SingleUnityLayer();
    l.Set(index);
    return l;
  }

  static AudioClip clip_(string name) => new AudioClip { name = name };

  /// <summary>Keys as time, value pairs.</summary>
  static AnimationCurve curve_(params float[] keys) =>
    new AnimationCurve(Enumerable.Range(0, keys.Length / 2).Select(i => new Keyframe(keys[2 * i], keys[2 * i + 1])).ToArray());
}
