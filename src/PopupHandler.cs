/*
 * Hides every listed object while this popup is enabled and shows them all again when it is
 * disabled.
 */
using UnityEngine;

public class PopupHandler : MonoBehaviour {
  public GameObject [] ObjectsToDisable;
  private void OnEnable() {
    for (int i = 0; i < ObjectsToDisable.Length;i++) {
      ObjectsToDisable[i].SetActive(false);
    }
  }
  private void OnDisable() {
    for (int i = 0; i < ObjectsToDisable.Length; i++) {
      ObjectsToDisable[i].SetActive(true);
    }
  }
}
