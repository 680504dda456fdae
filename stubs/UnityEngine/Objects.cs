// Stand-in for the Unity engine (UnityEngine.dll): objects, game objects, components, transforms
// and behaviours with their coroutines. See README.md.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
  /// <summary>A destroyed object compares equal to null and tests false.</summary>
  public class Object
  {
    public string name;
    internal bool destroyed_;

    static bool dead_(Object o) => (object)o == null || o.destroyed_;

    public static bool operator ==(Object a, Object b) => dead_(a) ? dead_(b) : (object)a == b;
    public static bool operator !=(Object a, Object b) => !(a == b);
    public static implicit operator bool(Object o) => !dead_(o);
    public override bool Equals(object o) => base.Equals(o);
    public override int GetHashCode() => base.GetHashCode();

    /// <summary>Takes effect at the end of the frame.</summary>
    public static void Destroy(Object o) => Engine.doomed_.Add(o);
    public static void DestroyImmediate(Object o) => Engine.destroy_(o);

    public static void DontDestroyOnLoad(Object o) => ((o as Component)?.gameObject ?? (GameObject)o).kept_ = true;

    /// <summary>Copies the object with its children and components into the scene, and wakes it.</summary>
    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) => Engine.instantiate_(original, position, rotation);

    public static T[] FindObjectsOfType<T>() where T : Component => Engine.live_().SelectMany(g => g.components_.OfType<T>()).ToArray();
  }

  public class GameObject : Object
  {
    public string tag = "Untagged";
    public int layer;
    public readonly Transform transform = new Transform();
    internal readonly List<Component> components_ = new List<Component>();
    internal bool active_ = true, kept_, inScene_;

    /// <summary>Joins the current scene.</summary>
    public GameObject()
    {
      name = "New Game Object";
      transform.gameObject_ = this;
      inScene_ = true;
      Engine.objects_.Add(this);
    }

    public bool activeSelf => active_;
    public bool activeInHierarchy => active_ && (null == transform.parent_ || transform.parent_.gameObject_.activeInHierarchy);
    internal bool live_ => !destroyed_ && inScene_ && activeInHierarchy;

    public void SetActive(bool value)
    {
      active_ = value;
      if (value)
        Engine.wake_(this);
      else
        foreach (MonoBehaviour b in Engine.tree_(this).SelectMany(g => g.components_.OfType<MonoBehaviour>()))
          b.StopAllCoroutines();
    }

    public T GetComponent<T>() where T : Component => components_.OfType<T>().FirstOrDefault();

    public T AddComponent<T>() where T : Component, new()
    {
      T c = new T();
      c.gameObject_ = this;
      components_.Add(c);
      Engine.wake_(this);
      return c;
    }

    public static GameObject FindWithTag(string tag) => Engine.live_().FirstOrDefault(g => g.tag == tag);
    public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.live_().Where(g => g.tag == tag).ToArray();
  }

  public class Component : Object
  {
    internal GameObject gameObject_;
    internal bool awoken_;

    public GameObject gameObject => gameObject_;
    public Transform transform => gameObject_.transform;
    public string tag { get => gameObject_.tag; set => gameObject_.tag = value; }

    /// <summary>The engine's own part of waking: an Animator starts its first clip.</summary>
    internal virtual void awake_() { }
    /// <summary>After Instantiate copied the fields: a Renderer takes its own material.</summary>
    internal virtual void copied_() { }
  }

  /// <summary>World position is the parent's position plus the local one; no rotation or scale in the hierarchy.</summary>
  public class Transform : Component
  {
    internal Transform parent_;
    internal readonly List<Transform> children_ = new List<Transform>();
    internal Vector3 local_;

    public Vector3 localScale = new Vector3(1, 1, 1);
    public Vector3 eulerAngles;

    public Quaternion rotation { get => new Quaternion { euler_ = eulerAngles }; set => eulerAngles = value.euler_; }

    public Vector3 position
    {
      get => null == parent_ ? local_ : parent_.position + local_;
      set => local_ = null == parent_ ? value : value - parent_.position;
    }

    /// <summary>Keeps the world position.</summary>
    public Transform parent
    {
      get => parent_;
      set
      {
        Vector3 p = position;
        parent_?.children_.Remove(this);
        parent_ = value;
        value?.children_.Add(this);
        position = p;
      }
    }

    public int childCount => children_.Count;
    public Transform GetChild(int index) => children_[index];
  }

  public class WaitForSeconds
  {
    internal readonly float seconds_;

    public WaitForSeconds(float seconds) { seconds_ = seconds; }
  }

  public class MonoBehaviour : Component
  {
    internal class Routine
    {
      public string name;
      public IEnumerator it;
      public int frame;
      public double until;
      public bool done;
    }

    internal bool started_;
    internal readonly List<Routine> routines_ = new List<Routine>();

    /// <summary>Runs at once up to its first yield.</summary>
    public void StartCoroutine(IEnumerator routine) => start_(null, routine);
    public void StartCoroutine(string methodName) => start_(methodName, Engine.call_(this, methodName) as IEnumerator);
    public void StartCoroutine(string methodName, object value) => start_(methodName, Engine.call_(this, methodName, value) as IEnumerator);

    public void StopCoroutine(string methodName) => stop_(routines_.Where(r => r.name == methodName).ToList());
    public void StopAllCoroutines() => stop_(routines_.ToList());

    void stop_(List<Routine> routines)
    {
      foreach (Routine r in routines)
      {
        r.done = true;
        routines_.Remove(r);
      }
    }

    void start_(string name, IEnumerator it)
    {
      if (null == it || !gameObject_.live_) return;
      Routine r = new Routine { name = name, it = it };
      routines_.Add(r);
      step_(r);
    }

    /// <summary>A yield of WaitForSeconds resumes once that much game time has passed, any other the next frame.</summary>
    internal void step_(Routine r)
    {
      bool more = false;
      try { more = r.it.MoveNext(); }
      catch (System.Exception e) { Engine.log_(gameObject_, e); }
      r.frame = Engine.frame_;
      r.until = more && r.it.Current is WaitForSeconds w ? Engine.clock_ + w.seconds_ : 0;
      if (!more || r.done) stop_(new List<Routine> { r });
    }
  }
}
