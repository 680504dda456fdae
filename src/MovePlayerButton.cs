/*
 * Moves the player while a touch button is held: press starts movement and release stops it, with
 * a negative sideFactor meaning left and any other value right.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MovePlayerButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
  public PlayerControl playerControl;
  public float sideFactor;

  public void OnPointerDown(PointerEventData eventData)
  {
    playerControl.startMoving(sideFactor);
  }

  public void OnPointerUp(PointerEventData eventData)
  {
    playerControl.stopMoving(sideFactor);
  }
}
