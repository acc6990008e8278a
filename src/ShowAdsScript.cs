using UnityEngine;
using UnityEngine.UI;

public class ShowAdsScript : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
		Debug.Log ("^^^ CALLING SHOW ADS ^^^");
		AdManager.Instance.ShowStartupAds ();
    }

    // Update is called once per frame
    void Update()
    {

    }

	public void callMoreCoinsFun()
	{
		Debug.LogError ("^^^ CALLING MORE COINS ^^^");
		// Empty the "Reward" key before MoreCoins runs so it never starts with the previous value.
		PlayerPrefs.SetString("Reward", string.Empty);
		AdManager.Instance.MoreCoins ();
	}
}
