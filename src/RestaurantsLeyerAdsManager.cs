using UnityEngine;

public class RestaurantsLeyerAdsManager : MonoBehaviour {

	/// <summary>
	/// The body is empty, so calling this has no effect.
	/// </summary>
	public void showAds()
	{
	}
}
