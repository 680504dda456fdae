/*
 * Handlers for the menu buttons: the two scene buttons forward to the shared GlobalGame instance,
 * and the remaining methods each open one fixed external page through Application.OpenURL.
 */
using UnityEngine;

public class MainMenuRuler : MonoBehaviour
{
  public void goToGame()
  {
    // Going through instance() means the menu scene needs no GlobalGame object placed in it.
    GlobalGame.instance().goToGame();
  }

  public void exit()
  {
    GlobalGame.instance().exit();
  }

  public void misaraWebsite()
  {
    Application.OpenURL("http://artist-portfolio.example");
  }
  public void misaraFacebook()
  {
    Application.OpenURL("http://facebook.com/artistprofile");
  }
  public void misaraLinkedIn()
  {
    Application.OpenURL("https://fr.linkedin.com/pub/artist-profile");
  }
  public void misaraTumblr()
  {
    Application.OpenURL("http://artist-gallery.example/");
  }
  public void misaraTwitter()
  {
    Application.OpenURL("https://twitter.com/ArtistProfile");
  }

  public void selravexBlog()
  {
    Application.OpenURL("http://developer-blog.example");
  }
  public void selravexTwitter()
  {
    Application.OpenURL("https://twitter.com/DeveloperProfile");
  }
}
