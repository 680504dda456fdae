// Stand-in for the Unity engine (UnityEngine.dll): value types, maths, random numbers, curves,
// time, input, screen, application, log and player prefs. See README.md.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
  public struct Vector3
  {
    public float x, y, z;

    public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }

    public static Vector3 zero => new Vector3(0, 0, 0);
    public static Vector3 right => new Vector3(1, 0, 0);
    public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);

    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
    public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
  }

  public struct Vector2
  {
    public float x, y;

    public Vector2(float x, float y) { this.x = x; this.y = y; }
  }

  /// <summary>A rotation, kept as its Euler angles in degrees.</summary>
  public struct Quaternion
  {
    internal Vector3 euler_;

    public static Quaternion identity => new Quaternion();
  }

  public struct Color
  {
    public float r, g, b, a;

    public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }

    public static Color black => new Color(0, 0, 0);
    public static Color white => new Color(1, 1, 1);
  }

  public static class Mathf
  {
    public const float PI = (float)Math.PI;

    public static float Abs(float f) => Math.Abs(f);
    public static float Sin(float f) => (float)Math.Sin(f);
    public static float Cos(float f) => (float)Math.Cos(f);
    public static float Min(float a, float b) => Math.Min(a, b);
    public static float Floor(float f) => (float)Math.Floor(f);
    public static int FloorToInt(float f) => (int)Math.Floor(f);
  }

  public static class Random
  {
    static System.Random rng_ = new System.Random();

    public static void InitState(int seed) => rng_ = new System.Random(seed);

    /// <summary>The upper bound is excluded; an empty range gives min.</summary>
    public static int Range(int min, int max) => min < max ? rng_.Next(min, max) : min;

    /// <summary>Both bounds are included.</summary>
    public static float Range(float min, float max) => min + (max - min) * rng_.Next(0x1000001) / 0x1000000;
  }

  public struct Keyframe
  {
    public float time, value;

    public Keyframe(float time, float value) { this.time = time; this.value = value; }
  }

  /// <summary>Linear between its keys, clamped outside them.</summary>
  public class AnimationCurve
  {
    readonly Keyframe[] keys_;

    public AnimationCurve(params Keyframe[] keys) { keys_ = keys; }

    public float Evaluate(float time)
    {
      if (keys_.Length == 0) return 0;
      if (time <= keys_[0].time) return keys_[0].value;
      for (int i = 1; keys_.Length > i; ++i)
      {
        Keyframe a = keys_[i - 1], b = keys_[i];
        if (time <= b.time) return a.value + (b.value - a.value) * (time - a.time) / (b.time - a.time);
      }
      return keys_[keys_.Length - 1].value;
    }
  }

  /// <summary>A frame lasts 1/60 s of game time, scaled by timeScale.</summary>
  public static class Time
  {
    public static float timeScale = 1;
    public static float deltaTime => timeScale / 60f;
    public static float timeSinceLevelLoad { get; internal set; }
  }

  public enum KeyCode { Escape }

  /// <summary>Buttons and keys by name, pressed and released by the host (Engine.Press, Engine.Release).</summary>
  public static class Input
  {
    static HashSet<string> downs_ = new HashSet<string>(), ups_ = new HashSet<string>();
    internal static HashSet<string> nextDowns_ = new HashSet<string>(), nextUps_ = new HashSet<string>();

    public static bool GetButtonDown(string name) => downs_.Contains(name);
    public static bool GetButtonUp(string name) => ups_.Contains(name);
    public static bool GetKeyUp(KeyCode key) => ups_.Contains(key.ToString());

    /// <summary>What the host pressed and released since the last frame counts for this frame.</summary>
    internal static void next_()
    {
      (downs_, nextDowns_, ups_, nextUps_) = (nextDowns_, downs_, nextUps_, ups_);
      nextDowns_.Clear();
      nextUps_.Clear();
    }
  }

  public static class Screen
  {
    public static int width => 1280;
    public static int height => 720;
  }

  public static class Application
  {
    public static int targetFrameRate;

    /// <summary>Loads at the end of the frame.</summary>
    public static void LoadLevel(string name) => Engine.pending_ = name;

    public static void Quit()
    {
      Console.WriteLine("quit");
      Engine.quit = true;
    }

    /// <summary>No browser here: the address is printed.</summary>
    public static void OpenURL(string url) => Console.WriteLine("open " + url);
  }

  public static class Debug
  {
    public static void Log(object message) => Console.Error.WriteLine(message);
  }

  /// <summary>Kept for the run only.</summary>
  public static class PlayerPrefs
  {
    static readonly Dictionary<string, string> values_ = new Dictionary<string, string>();

    public static void SetString(string key, string value) => values_[key] = value;
    public static string GetString(string key) => values_.TryGetValue(key, out string v) ? v : "";
    public static bool HasKey(string key) => values_.ContainsKey(key);
  }

  [AttributeUsage(AttributeTargets.Field)]
  public class HeaderAttribute : Attribute
  {
    public HeaderAttribute(string header) { }
  }

  [AttributeUsage(AttributeTargets.Field)]
  public class SerializeField : Attribute { }
}
