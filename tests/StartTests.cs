/*
 * Drives the example's scenes through Play's harness: it loads a scene, clicks buttons or presses
 * keys, and advances time in seconds at 60 frames each. It then checks the current scene, the quit
 * flag, which objects exist, the camera, and the lines the game printed.
 */
using UnityEngine;
using Xunit;

public class StartTests : Play
{
  /// <summary>
  /// Splitting on a whole "scene X" line gives one more piece than there are matches, hence the
  /// minus one; the trailing NewLine keeps a longer scene name from counting.
  /// </summary>
  int loadsOf(string scene) => printed.Split("scene " + scene + System.Environment.NewLine).Length - 1;

  [Fact]
  public void PlayFadesOutLoadsTheGameAndFadesIn()
  {
    Engine.Load("MainMenu");
    Engine.Click("goToGame");

    // At 0.1 s the fade is about half done and the menu is still loaded, and by 0.3 s the Game
    // scene is loaded.
    seconds(0.1f);
    Assert.Equal("MainMenu", Engine.scene);
    Assert.InRange(find<AutoFade>("AutoFade").color.a, 0.4f, 0.6f);

    seconds(0.2f);
    Assert.Equal("Game", Engine.scene);
    Assert.Contains("scene Game", printed);

    seconds(0.3f);
    Assert.Null(find("AutoFade"));
  }

  [Fact]
  public void ExitFromTheMenuQuits()
  {
    Engine.Load("MainMenu");
    Engine.Click("exit");
    seconds(1);

    Assert.True(Engine.quit);
    // Carriage returns are removed so the check holds whatever line ending the platform's NewLine
    // writes.
    Assert.EndsWith("scene Exit\nquit\n", printed.Replace("\r", ""));
  }

  [Fact]
  public void EscapeInTheGameAfterTheMenuQuits()
  {
    Engine.Load("MainMenu");
    Engine.Click("goToGame");
    seconds(1);
    Engine.Press("Escape");
    Engine.Release("Escape");
    seconds(1);

    Assert.Equal("Exit", Engine.scene);
    Assert.True(Engine.quit);
  }

  [Fact]
  public void EachCreditLinkOpensItsOwnAddress()
  {
    Engine.Load("MainMenu");
    string[] links = { "misaraWebsite", "misaraFacebook", "misaraLinkedIn", "misaraTumblr", "misaraTwitter", "selravexBlog", "selravexTwitter" };
    foreach (string link in links) Engine.Click(link);

    // Skips the first printed line, leaving one line per click; the set count then shows that all
    // seven addresses differ.
    string[] opened = printed.Split('\n', System.StringSplitOptions.RemoveEmptyEntries)[1..];
    Assert.Equal(7, opened.Length);
    Assert.All(opened, line => Assert.StartsWith("open http", line));
    Assert.Equal(7, new System.Collections.Generic.HashSet<string>(opened).Count);
  }

  [Fact]
  public void TheIntroMovesAndZoomsTheCameraThenShowsTheGoblinAndTheUI()
  {
    Engine.Load("Game");
    Camera camera = Camera.main;
    Assert.Equal(-4, camera.transform.position.x);
    Assert.Equal(3, camera.orthographicSize);
    Assert.Null(find("Goblin"));

    seconds(0.5f);
    Assert.Contains("sound king help", printed);

    seconds(1.5f);
    Assert.Equal(-2, camera.transform.position.x, 1);
    Assert.Equal(4, camera.orthographicSize, 1);

    seconds(1.1f);
    Assert.Equal(new[] { 0f, 0f, -10f }, new[] { camera.transform.position.x, camera.transform.position.y, camera.transform.position.z });
    Assert.Equal(5, camera.orthographicSize);
    Assert.NotNull(find("Goblin"));
    Assert.NotNull(find("Score"));
    Assert.Null(find("Score Board"));
  }

  [Theory]
  [InlineData("restartLevel", "Game", 0.2f)]
  [InlineData("endGame", "Game", 0.2f)]
  [InlineData("goToMenu", "MainMenu", 0.2f)]
  [InlineData("endGameSlowly", "Game", 1.4f)]
  [InlineData("goToMenuSlowly", "MainMenu", 1.4f)]
  public void ScoreBoardButtonsLoadTheirSceneAfterTheirFade(string button, string scene, float fade)
  {
    startGame();
    int loads = loadsOf(scene);
    Engine.Click(button);

    // Checks 0.05 s on each side of the fade, for example at 1.35 s and 1.45 s for a 1.4 s fade:
    // no new load before it ends and exactly one after.
    seconds(fade - 0.05f);
    Assert.Equal(loads, loadsOf(scene));
    seconds(0.1f);
    Assert.Equal(loads + 1, loadsOf(scene));
    Assert.Equal(scene, Engine.scene);
  }
}
