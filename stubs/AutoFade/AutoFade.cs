// Stand-in for the outside script AutoFade, written from its caller GlobalGame: fades to a colour,
// loads the level and fades back, on an object that survives the load. It keeps the fade's colour
// and alpha and draws nothing. See README.md.
using UnityEngine;
using System.Collections;

public class AutoFade : MonoBehaviour
{
  /// <summary>The fade's colour; its alpha goes from 0 to 1 before the load and back to 0 after it.</summary>
  public Color color;

  public static void LoadLevel(string levelName, float fadeOutTime, float fadeInTime, Color color)
  {
    GameObject obj = new GameObject();
    obj.name = "AutoFade";
    DontDestroyOnLoad(obj);

    AutoFade fade = obj.AddComponent<AutoFade>();
    fade.color = new Color(color.r, color.g, color.b, 0);
    fade.StartCoroutine(fade.fade_(levelName, fadeOutTime, fadeInTime));
  }

  IEnumerator fade_(string levelName, float fadeOutTime, float fadeInTime)
  {
    for (float t = 0; fadeOutTime > t; t += Time.deltaTime)
    {
      color.a = t / fadeOutTime;
      yield return 0;
    }
    color.a = 1;

    Application.LoadLevel(levelName);
    yield return 0;

    for (float t = 0; fadeInTime > t; t += Time.deltaTime)
    {
      color.a = 1 - t / fadeInTime;
      yield return 0;
    }

    Destroy(gameObject);
  }
}
