/*
 * A Button that, while useTweenOnPress is true, calls Pro11Helper.ButtonInteractTween with true on
 * pointer down and with false on pointer up or pointer exit, each after the base Button handles
 * the event.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ClickableRow : Button, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler {

  public bool useTweenOnPress = true;

  public override void OnPointerDown(PointerEventData ped) {
    base.OnPointerDown(ped);

    if (this.useTweenOnPress) {
      Pro11Helper.ButtonInteractTween(this.gameObject, true);
    }
  }

  public override void OnPointerUp(PointerEventData ped) {
    base.OnPointerUp(ped);
    if (this.useTweenOnPress) {
      Pro11Helper.ButtonInteractTween(this.gameObject, false);
    }
  }

  public override void OnPointerEnter(PointerEventData ped) {
    base.OnPointerEnter(ped);
  }

  /// <summary>
  /// The exit handler also calls the tween with false, so a row the pointer leaves while still held
  /// gets the same call as a release.
  /// </summary>
  public override void OnPointerExit(PointerEventData ped) {
    base.OnPointerExit(ped);
    if (this.useTweenOnPress) {
      Pro11Helper.ButtonInteractTween(this.gameObject, false);
    }
  }
}
