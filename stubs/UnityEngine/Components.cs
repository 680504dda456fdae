// Stand-in for the Unity engine (UnityEngine.dll, UnityEngine.UI, UnityEngine.EventSystems): the
// engine's components and UI types. Nothing is drawn or heard. See README.md.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
  /// <summary>Orthographic.</summary>
  public class Camera : Component
  {
    public float orthographicSize = 5;

    /// <summary>The active camera whose object is tagged MainCamera.</summary>
    public static Camera main => Engine.live_().Where(g => g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => null != c);

    float halfWidth_ => orthographicSize * Screen.width / Screen.height;

    public Vector3 ScreenToWorldPoint(Vector3 p)
    {
      Vector3 o = transform.position;
      return new Vector3(o.x + (p.x / Screen.width - 0.5f) * 2 * halfWidth_, o.y + (p.y / Screen.height - 0.5f) * 2 * orthographicSize, p.z);
    }

    internal bool sees_(Vector3 p) => Math.Abs(p.x - transform.position.x) <= halfWidth_ && Math.Abs(p.y - transform.position.y) <= orthographicSize;
  }

  public class Material
  {
    public Color color = Color.white;
    public Vector2 mainTextureScale = new Vector2(1, 1);
  }

  public class Renderer : Component
  {
    public Material material = new Material();

    /// <summary>The object is active and its position lies inside the main camera's view.</summary>
    public bool isVisible => gameObject.live_ && Camera.main is Camera c && c.sees_(transform.position);

    internal override void copied_() => material = new Material { color = material.color, mainTextureScale = material.mainTextureScale };
  }

  /// <summary>A box of this size centred on its object.</summary>
  public class Collider : Component
  {
    public Vector3 size = new Vector3(1, 1, 1);

    internal bool overlaps_(Collider o)
    {
      Vector3 a = transform.position, b = o.transform.position;
      return Math.Abs(a.x - b.x) < (size.x + o.size.x) / 2 && Math.Abs(a.y - b.y) < (size.y + o.size.y) / 2;
    }
  }

  public struct ContactPoint
  {
    public Vector3 point;
  }

  public class Collision
  {
    public GameObject gameObject;
    public Collider collider;
    public ContactPoint[] contacts;
  }

  public class AudioClip : Object { }

  public class Sprite : Object { }

  public class AudioSource : Component
  {
    public void PlayOneShot(AudioClip clip, float volumeScale = 1) => Console.WriteLine("sound " + clip.name);
  }

  /// <summary>Plays the clips the scene builder gave it; each event calls its method on every script of the object.</summary>
  public class Animator : Component
  {
    class Clip
    {
      public string name;
      public float length;
      public bool loop;
      public (float time, string method)[] events;
    }

    List<Clip> clips_ = new List<Clip>();
    Clip clip_;
    float time_;
    int plays_;

    /// <summary>For the scene builder.</summary>
    public Animator AddClip(string name, float length, bool loop, params (float time, string method)[] events)
    {
      clips_.Add(new Clip { name = name, length = length, loop = loop, events = events });
      return this;
    }

    /// <summary>The clip playing, for the host.</summary>
    public string clip => clip_?.name;

    public void Play(string name)
    {
      clip_ = clips_.FirstOrDefault(c => c.name == name) ?? clip_;
      time_ = 0;
      ++plays_;
    }

    internal override void awake_()
    {
      if (null == clip_ && clips_.Count > 0) Play(clips_[0].name);
    }

    /// <summary>A looping clip wraps and fires again; a non-looping one holds at its end.</summary>
    internal void advance_(float dt)
    {
      if (null == clip_ || (!clip_.loop && time_ >= clip_.length)) return;
      float from = time_;
      time_ += dt;
      while (true)
      {
        bool end = time_ >= clip_.length;
        if (!fire_(from, end ? clip_.length : time_, end)) return;
        if (!end) return;
        if (!clip_.loop || 0 >= clip_.length) { time_ = clip_.length; return; }
        time_ -= clip_.length;
        from = 0;
      }
    }

    /// <summary>False when an event played another clip.</summary>
    bool fire_(float from, float to, bool end)
    {
      int plays = plays_;
      foreach ((float time, string method) e in clip_.events)
      {
        if (e.time < from || e.time > to || (e.time == to && !end)) continue;
        Engine.send_(gameObject, e.method);
        if (plays != plays_) return false;
      }
      return true;
    }
  }
}

namespace UnityEngine.UI
{
  public class Text : Component
  {
    public string text = "";
  }

  public class Image : Component
  {
    public Sprite overrideSprite;
  }
}

namespace UnityEngine.EventSystems
{
  public class PointerEventData { }

  public interface IPointerDownHandler
  {
    void OnPointerDown(PointerEventData eventData);
  }

  public interface IPointerUpHandler
  {
    void OnPointerUp(PointerEventData eventData);
  }
}
