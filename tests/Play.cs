using System;
using System.IO;
using System.Linq;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A run of the game as the example starts it: the engine forgotten, the example's scenes
/// registered, a fixed seed, and what the game prints kept.
/// </summary>
public abstract class Play : IDisposable
{
  readonly TextWriter out_ = Console.Out;
  readonly StringWriter printed_ = new StringWriter();

  protected Play()
  {
    Console.SetOut(printed_);
    Console.SetError(TextWriter.Null);
    Engine.Reset();
    Scenes.Register();
    UnityEngine.Random.InitState(7);
  }

  public void Dispose() => Console.SetOut(out_);

  protected string printed => printed_.ToString();

  protected int sounds(string clip) => printed.Split('\n').Count(l => l.TrimEnd() == "sound " + clip);

  protected static void seconds(float s) => Engine.Frames((int)Math.Round(s * 60));

  protected static GameObject find(string name) => Engine.Objects().FirstOrDefault(g => g.name == name);

  protected static T find<T>(string name) where T : Component => find(name).GetComponent<T>();

  /// <summary>The Game scene after its intro, with the goblin and the UI shown.</summary>
  protected static void startGame()
  {
    Engine.Load("Game");
    seconds(3.1f);
  }

  ZoneSlice slice_;

  /// <summary>The game after its intro with no ground or spawner, so that only the enemies a test places come.</summary>
  protected void quietGame()
  {
    Engine.Load("Game");
    slice_ = find<ZoneGroup>("Zone Group 1").slices[0].GetComponent<ZoneSlice>();
    find("Zones").SetActive(false);
    find("Chicken Spawner").SetActive(false);
    seconds(3.1f);
  }

  /// <summary>One of the level's enemies, placed at x on its own height.</summary>
  protected GameObject enemy(string name, float x)
  {
    GameObject prefab = slice_.enemies.First(e => e.enemyPrefab.name == name).enemyPrefab;
    return UnityEngine.Object.Instantiate(prefab, new Vector3(x, prefab.transform.position.y, 0), Quaternion.identity);
  }

  protected static Transform goblin => find("Goblin").transform;
}
