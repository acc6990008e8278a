using UnityEngine;

public class AWPopup : MonoBehaviour
{
  private GameObject ObjectsToDisable;
  void Start()
  {
    // We will disable the arrows for the delivery boys, so they don't overlap the popup.
    ObjectsToDisable = GameObject.Find("StaticSceneObjects");
    // Requires an active StaticSceneObjects object in the scene.
    ObjectsToDisable.SetActive(false);
  }

  public void BuyAllWorld()
  {
    Purchaser.insatnce.BuyItesms(16);
  }

  public void CloseAwPopup()
  {
    // Re-shows what Start hid; the popup is only deactivated, not destroyed.
    ObjectsToDisable.SetActive(true);
    gameObject.SetActive(false);
  }
}
