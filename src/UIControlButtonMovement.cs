/*
 * Touch button that shows the pushed sprite while held and, for the Move type, starts and stops
 * player movement; other types only swap the sprite.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UIControlButtonMovement : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
  public Image img;
  public Sprite spritePushed;
  public Sprite spriteNormal;

  public PlayerControl playerControl;
  public Type type;
  public float sideFactor;

  public enum Type
  {
    Move  = 0,
    Jump  = 1,
    Dash  = 2,
    Attack = 3,
  }

  public void OnPointerDown(PointerEventData eventData)
  {
    switch(type)
    {
      case Type.Move:
            playerControl.startMoving(sideFactor);
      break;


    }
    // The sprite swap runs for every type, outside the switch.
    img.overrideSprite = spritePushed;
  }

  public void OnPointerUp(PointerEventData eventData)
  {
    switch(type)
    {
      case Type.Move:
        playerControl.stopMoving(sideFactor);
      break;


    }
    img.overrideSprite = spriteNormal;
  }
}
