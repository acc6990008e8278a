/*
 * Runs a step-by-step kitchen upgrade tutorial. startUGTutorial sets step 0, and each nextStep
 * advances the step and redraws the panel through get1stUpgrade. Step 2 tries the upgrade against
 * the restaurant's current level, coins and diamonds, which are kept fresh from PlayerPrefs every
 * frame. Step 3 marks the tutorial done and hides the panel. Every step first locks the Next
 * button until its fill animation completes.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class TutorialKitchenUpgrade : MonoBehaviour {

	public GameObject upgradeBtn;
	public GameObject arrow;
	public GameObject Kitchen_UG_Img;
	private Text Kitchen_UG_Text;
	private GameObject Kitchen_UG_Button ;

	public GameObject[] buttons;
	public GameObject UGBtn;
	/// <summary>
	/// Current tutorial step. Steps past 3 match no case, so only the shared setup runs for them.
	/// </summary>
	int UGstepId;

	int 	current;
	int 	userCoins;
	int 	userDiamonds;
	public GameObject BuyCoinsPopup;

	// Use this for initialization
	void Start ()
	{
		Kitchen_UG_Text = Kitchen_UG_Img.transform.Find ("Text").gameObject.GetComponent<Text> ();
		Kitchen_UG_Button = Kitchen_UG_Img.transform.Find ("Next").gameObject;
		current = PlayerPrefs.GetInt (SharedPreferences.mainIngredientsMaxCounts [MapController.selectedRestaurant, 0], 1);
		userCoins = PlayerPrefs.GetInt (SharedPreferences.coinsCount, 0);
		userDiamonds = PlayerPrefs.GetInt (SharedPreferences.diamondsCount, 0);
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Re-read every frame so that step 2 sees coins and diamonds spent or bought while the
		// tutorial is open.
		current = PlayerPrefs.GetInt (SharedPreferences.mainIngredientsMaxCounts [MapController.selectedRestaurant, 0], 1);
		userCoins = PlayerPrefs.GetInt (SharedPreferences.coinsCount, 0);
		userDiamonds = PlayerPrefs.GetInt (SharedPreferences.diamondsCount, 0);
	}

	public void startUGTutorial() {
		Debug.LogError ("***startUGTutorial***");
		UGstepId = 0;
		get1stUpgrade (UGstepId);
	}

	void get1stUpgrade(int id) {
		// Runs on every step, including 3: the button relock, the arrow reset and the
		// MainGameController call all happen before the switch.
		NextButtonStyle ();
		arrow.SetActive (false);
		GameObject.Find ("GameController").GetComponent<MainGameController>().UpgradeClickedFromKitchenUGTutorial();
		switch (id) {
		case 0:
			Kitchen_UG_Img.SetActive(true);
			Kitchen_UG_Text.text = "Congratz!! You have successfully completed the 3rd level\nTap next to continue";
			break;
		case 1:
			Kitchen_UG_Text.text = "You can use Coins To Get Your First Upgrade\nTap next to continue";
			arrow.SetActive(true);
			iTween.PunchPosition(arrow, new Vector3(0,40,0), 15);
			break;
		case 2:
			iTween.PunchScale(UGBtn, new Vector3(0.5f, 0.5f, 0), 1f);
			// Level 1 needs 1000 coins, and level 2 needs 1000 coins and 5 diamonds. Any other
			// level counts as fully upgraded. For example, 1200 coins and 3 diamonds at level 2
			// open the buy popup.
			if (current == 1) {
				if (userCoins >= 1000) {
					GameObject.Find ("KitchenUpgradeController").GetComponent<KitchenUpgradeController>().UpgradeButton();
					Kitchen_UG_Text.text = "Successfully Upgraded... Enjoy The Game\nTap next to close the tutorial";
				} else {
					Kitchen_UG_Text.text = "Can't Possible... You don't have enough Coins to Upgrade.\n Buy Now!";
					BuyCoinsPopup.SetActive (true);
				}
			} else if (current == 2) {
				if (userCoins >= 1000 && userDiamonds >= 5) {
					GameObject.Find ("KitchenUpgradeController").GetComponent<KitchenUpgradeController>().UpgradeButton();
					Kitchen_UG_Text.text = "Successfully Upgraded... Enjoy The Game\nTap next to close the tutorial";
				} else {
					Kitchen_UG_Text.text = "Can't Possible... You don't have enough Coins and Diamonds to Upgrade.\n Buy Now!";
					BuyCoinsPopup.SetActive (true);
				}
			} else {
				Kitchen_UG_Text.text = "You are already Fully Upgraded. Enjoy the Next Level.";
			}
			break;
		case 3:
			PlayerPrefs.SetString ("UGTutorialEnabled", "false");
			PlayerPrefs.SetString("kitchenUGTut","false");
			Kitchen_UG_Img.SetActive(false);
			break;
		}
	}

	public void nextStep()
	{
		UGstepId = UGstepId + 1;
		get1stUpgrade (UGstepId);
	}

	void NextButtonStyle ()
	{
		// Resetting the fill to 0 and disabling the button keeps a tap from skipping a step before
		// the fill finishes.
		Kitchen_UG_Button.GetComponent<Image> ().fillAmount = 0;
			Kitchen_UG_Button.GetComponent<Button> ().interactable = false;
			StartCoroutine (fillIt ());
	}
	IEnumerator fillIt ()
	{
		// The fill rises by 0.1 every 0.15 seconds, so about ten steps, roughly 1.5 seconds, pass
		// before the button becomes clickable.
		while (Kitchen_UG_Button.GetComponent<Image> ().fillAmount != 1) {
			yield return new WaitForSeconds (0.15f);
			Kitchen_UG_Button.GetComponent<Image> ().fillAmount += 0.1f;
		}
		Kitchen_UG_Button.GetComponent<Button> ().interactable = true;
	}
}
