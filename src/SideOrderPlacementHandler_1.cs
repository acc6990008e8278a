/*
 * While a side order is parented under this spot, the spot loops the cooking sound until that
 * child reports cooked, then stops it.
 */
using UnityEngine;

public class SideOrderPlacementHandler_1 : MonoBehaviour {

	public bool isSideOrderSpotEmpty;

	public AudioSource cookingSfx;

	private void Start () {
		isSideOrderSpotEmpty = true;
	}
	
	private void Update () {
		if (transform.childCount > 0) {
			if (transform.GetComponentInChildren<SideOrderCookHandler_1> ().isSideOrderCooked) {
				AudioController.Instance.StopEffect (cookingSfx);
			} else {
				AudioController.Instance.PlayEffectInLoop (cookingSfx);
			}
		}
	}
}
