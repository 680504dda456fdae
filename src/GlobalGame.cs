/*
 * Lazily creates one persistent game-wide object that routes scene changes through AutoFade and
 * quits on Escape. instance() builds it on the first call, and later calls return the same
 * component. Its Update only runs once something has asked for the instance.
 */
using UnityEngine;

/// <summary>
/// Created on first use by instance() and kept across level loads; no scene copy is needed.
/// </summary>
public class GlobalGame : MonoBehaviour
{
  static GlobalGame g_;

  public static GlobalGame instance()
  {
    // Unity's object truth test also treats a destroyed component as missing, so a new one is
    // built in that case.
    if (! g_)
    {
      GameObject obj = new GameObject();
      obj.name = "Global Game";
      DontDestroyOnLoad(obj);
      obj.transform.position = Vector3.zero;
      obj.transform.rotation = Quaternion.identity;

      g_ = obj.AddComponent<GlobalGame>();
      g_.start_();
    }

    return g_;
  }

  void Update ()
  {
    // Fires on key release, so holding Escape does nothing until the key is let go.
    if (Input.GetKeyUp(KeyCode.Escape))
    {
      exit();
    }
  }

  void start_()
  {
    Application.targetFrameRate = 60;
  }

  public void goToGame()
  {
    AutoFade.LoadLevel("Game", 0.2f, 0.2f, Color.black);
  }
  public void goToGameSlowly()
  {
    // Same target as goToGame, with 1.4 in place of the first 0.2 duration.
    AutoFade.LoadLevel("Game", 1.4f, 0.2f, Color.black);
  }

  public void goToMenu()
  {
    AutoFade.LoadLevel("MainMenu", 0.2f, 0.2f, Color.black);
  }
  public void goToMenuSlowly()
  {
    AutoFade.LoadLevel("MainMenu", 1.4f, 0.2f, Color.black);
  }

  public void exit()
  {
    AutoFade.LoadLevel("Exit", 0.2f, 0.001f, Color.black);
  }
}
