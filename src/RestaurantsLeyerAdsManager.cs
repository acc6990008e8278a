/*
 * UI hook that forwards a button press to the ad manager's normal ads.
 */
using UnityEngine;

public class RestaurantsLeyerAdsManager : MonoBehaviour {

	public void showAds()
	{
		AdManager.Instance.ShowNormalAds();
	}
}
