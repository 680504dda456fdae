// The start: the host's part. Registers the scenes, loads MainMenu, then reads commands, one a
// line, until the input ends or the game quits.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

Scenes.Register();
Engine.Load("MainMenu");

for (string line; !Engine.quit && null != (line = Console.ReadLine());)
{
  string[] words = line.Trim().Split(' ', 2);
  string arg = words.Length > 1 ? words[1].Trim() : "";
  switch (words[0])
  {
    case "frames" when int.TryParse(arg, out int count): Engine.Frames(count); break;
    case "down": Engine.Press(arg); break;
    case "up": Engine.Release(arg); break;
    case "click": if (!Engine.Click(arg)) Console.WriteLine("nothing here has " + arg); break;
    case "touch": case "untouch": if (!Engine.Touch(arg, "touch" == words[0])) Console.WriteLine("nothing here is " + arg); break;
    case "show": show(); break;
    case "": break;
    default: Console.WriteLine("commands: frames N, down NAME, up NAME, click METHOD, touch NAME, untouch NAME, show"); break;
  }
}

/// The scene's name, then each active object: name, x, y, whether it is seen, its clip and its text.
static void show()
{
  Console.WriteLine(Engine.scene);
  foreach (GameObject g in Engine.Objects())
  {
    Vector3 p = g.transform.position;
    string line = g.name + " " + p.x.ToString("F2", CultureInfo.InvariantCulture) + " " + p.y.ToString("F2", CultureInfo.InvariantCulture);
    Renderer r = g.GetComponent<Renderer>();
    if (null != r && r.isVisible) line += " visible";
    Animator a = g.GetComponent<Animator>();
    if (null != a && null != a.clip) line += " " + a.clip;
    Text t = g.GetComponent<Text>();
    if (null != t) line += " \"" + t.text + "\"";
    Console.WriteLine(line);
  }
}
