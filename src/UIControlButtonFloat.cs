using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Touch button that triggers one PlayerControl action, chosen by type, when pressed, passing
/// sideFactor along.
/// </summary>
public class UIControlButtonFloat : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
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

      case Type.Jump:
            playerControl.startJump(sideFactor);
      break;

      case Type.Dash:
            // Uses the default allowDuringJump of false, so this button cannot dash mid-jump.
            playerControl.startDash(sideFactor);
      break;

      case Type.Attack:
            playerControl.startAttack(sideFactor);
      break;
    }
  }

  /// <summary>
  /// Only Move needs a release; jump, dash and attack are one-shot actions on press.
  /// </summary>
  public void OnPointerUp(PointerEventData eventData)
  {
    switch(type)
    {
      case Type.Move:
        playerControl.stopMoving(sideFactor);
      break;
    }
  }
}
