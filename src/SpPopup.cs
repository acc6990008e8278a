/*
 * Starts purchase 11 through Purchaser, or destroys the popup when closed.
 */
using UnityEngine;

public class SpPopup : MonoBehaviour
{
  public void BuySpecialOffer()
  {
    Debug.LogError("BUY SPECIAL OFFER");
    Purchaser.insatnce.BuyItesms(11);
  }

  public void CloseSpPopup()
  {
    Destroy(gameObject);
  }
}
