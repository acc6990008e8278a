/*
 * Loads remote ad and rating settings in two stages and stores them in PlayerPrefs. Up to three
 * list URLs are tried in order until one answers, and `optionCounter` records which one is being
 * tried. The answer is parsed into `sbrUrls`, which picks the URL of a second plist. That plist is
 * parsed into `sbrSettings` and written key by key, with a fallback for each missing key, and
 * `didSBRFinish` is then set to 1. If all three list URLs fail, `setDefaultValuesIfWrongURL`
 * writes fixed values instead and leaves `didSBRFinish` untouched.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class DoRatting : MonoBehaviour {

	/// <summary>
	/// Chooses the list URL for the next attempt: 1 is serverUrl1, 2 is serverUrl2, 3 is
	/// serverUrl3, and any higher value means the defaults are written.
	/// </summary>
	private int optionCounter;

	/// <summary>
	/// The current first-stage request, replaced on each retry; `startRattingToSelectedSBR`
	/// receives it and reads its text.
	/// </summary>
	WWW www;

	/// <summary>
	/// Maps an SBR number to the URL of its settings plist; it is replaced as a whole by each
	/// parse, not merged.
	/// </summary>
	Dictionary<string, string> sbrUrls = new Dictionary<string, string>();
	/// <summary>
	/// The parsed second plist, which is the only input to `getAdsInformation`.
	/// </summary>
	Dictionary<string, string> sbrSettings = new Dictionary<string, string>();

	public void Awake () {
		// Keeps this object alive across scene loads so a pending download is not cut off by a
		// scene change.
		DontDestroyOnLoad (this.gameObject);
	}

	// Use this for initialization
	void Start () {
		// Only the first object returned with the "SBR" tag stays active. If this object is not
		// that one, it is deactivated here, and its own `StartRatting` call below then does
		// nothing.
		GameObject[] sbrInstances = GameObject.FindGameObjectsWithTag ("SBR");
		if (sbrInstances.Length > 1) {
			for (int i = 1; i < sbrInstances.Length; i++) {
				sbrInstances [i].SetActive (false);
			}
		}

		StartRatting ();
	}
	
	/// <summary>
	/// Starts the whole chain again from the first URL. Calling it again resets the attempt counter
	/// but does not stop a coroutine that is already running.
	/// </summary>
	public void StartRatting() {
		optionCounter = 1;//1 wont me incremented for first server URL

		// Unity refuses to start a coroutine on an inactive object, so a duplicate deactivated in
		// Start starts no download.
		if (this.gameObject.activeInHierarchy) {
			StartCoroutine(startRatting(GameDataUniversalPlugin.Instance.serverUrl1));
		}
	}

	/// <summary>
	/// Downloads one list URL. On success the response goes to the second stage; on error the next
	/// URL is tried by a new coroutine. Trace: url1 fails, the counter becomes 2 and url2 is tried;
	/// url2 fails, the counter becomes 3 and url3 is tried; url3 fails, the counter becomes 4 and
	/// the defaults are written.
	/// </summary>
	IEnumerator startRatting(string url) {
		www = new WWW(url);
		yield return www;
		if (string.IsNullOrEmpty(www.error)) {
			StartCoroutine (startRattingToSelectedSBR (www));
			Debug.Log ("--->> Ratting 1st Success  <<---");
		} else {
			Debug.Log (www.error);
			optionCounter++;
			if (optionCounter == 2) {
				StartCoroutine(startRatting(GameDataUniversalPlugin.Instance.serverUrl2));
			} else if (optionCounter == 3) {
				StartCoroutine (startRatting (GameDataUniversalPlugin.Instance.serverUrl3));
			} else {
				// Reached only once the third server has failed too.
				Debug.LogError ("All SBR URLs are WRONG");

				setDefaultValuesIfWrongURL ();
			}
		}

	}

	/// <summary>
	/// Parses the list and fetches the settings plist for this build's SBR. The number "53" is used
	/// when the configured SBR is not a key in the list.
	/// </summary>
	IEnumerator startRattingToSelectedSBR(WWW www) {
		sbrUrls = parsePlist(www.text);

		string mySBR = "53";
		if (sbrUrls.ContainsKey (GameDataUniversalPlugin.Instance.SBR)) {
			mySBR = GameDataUniversalPlugin.Instance.SBR;
		}
		Debug.LogError ("Your SBR# is: \t" + mySBR);

		// If neither the configured SBR nor "53" is a key, this indexer throws
		// KeyNotFoundException, and the coroutine ends before any setting is stored.
		string url = sbrUrls [mySBR];

		WWW wwwFinal = new WWW (url);
		yield return wwwFinal;
		// When this second request fails, nothing is written, no defaults are applied and the
		// completion flag stays unset.
		if (string.IsNullOrEmpty (wwwFinal.error)) {

			sbrSettings = parsePlist (wwwFinal.text);

			Debug.Log ("--->> Ratting 2nd Success  <<---");
			Debug.LogError ("Final PLIST IS: \t" + wwwFinal.text);
			getAdsInformation (sbrSettings);
		}
	}

	/// <summary>
	/// For each known key, takes the plist value or a built-in fallback and stores it in
	/// PlayerPrefs. Each fallback has a counterpart in `setDefaultValuesIfWrongURL`. The method
	/// returns true once everything has been written.
	/// </summary>
	bool getAdsInformation(Dictionary<string, string> dictionary) {

		int cb;
		if (dictionary.ContainsKey ("CB")) {
				// int.Parse throws on text that is not numeric. A bad CB, AL or AM aborts the
				// method before anything is written.
				cb = int.Parse (dictionary ["CB"]);
				Debug.Log ("CB is in the PLIST");
		} else {
			cb = 2;
			Debug.LogError ("CB is not in the PLIST or plist is null");
		}

		int al;
		if (dictionary.ContainsKey ("AL")) {
				al = int.Parse (dictionary ["AL"]);
				Debug.Log ("AL is in the PLIST");
		} else {
			al = 1;
			Debug.LogError ("AL is not in the PLIST or plist is null");
		}

		int am;
		if (dictionary.ContainsKey ("AM")) {
			am = int.Parse (dictionary ["AM"]);
			Debug.Log ("AM is in the PLIST");
		} else {
			am = 3;
			Debug.LogError ("AM is not in the PLIST or plist is null");
		}

		// These three are written before the ID and counter keys are parsed. A later parse failure
		// therefore leaves these already stored, but not the later keys or the completion flag.
		PlayerPrefs.SetInt (SharedPreferences.CB, cb);
		PlayerPrefs.SetInt (SharedPreferences.AL, al);
		PlayerPrefs.SetInt (SharedPreferences.AM, am);


		// A missing ad ID falls back to the matching field on `GameDataUniversalPlugin.Instance`,
		// not to a literal.
		string applovinid;
		if (dictionary.ContainsKey ("AL_ID")) {
			applovinid = dictionary ["AL_ID"];
			Debug.Log ("AL_ID is in PLIST.");
		} else {
			applovinid = GameDataUniversalPlugin.Instance.kAppLovinID;
			Debug.LogError ("AL_ID is not in PLIST or plist is null.");
		}

		string unityadsid;
		if (dictionary.ContainsKey ("UnityAds_ID")) {
			unityadsid = dictionary ["UnityAds_ID"];
			Debug.Log ("UnityAds_ID is in PLIST.");
		} else {
			unityadsid = GameDataUniversalPlugin.Instance.kUnityAdID;
			Debug.LogError ("UnityAds_ID is not in PLIST or plist is null.");
		}

		string admobidinterstitial;
		if (dictionary.ContainsKey ("Admob_ID_FullScreen")) {
			admobidinterstitial = dictionary ["Admob_ID_FullScreen"];
			Debug.Log ("Admob_ID_FullScreen is in PLIST.");
		} else {
			admobidinterstitial = GameDataUniversalPlugin.Instance.kAdMobID;
			Debug.LogError ("Admob_ID_FullScreen is not in PLIST or plist is null.");
		}

		string cbid;
		if (dictionary.ContainsKey ("CB_ID")) {
			cbid = dictionary ["CB_ID"];
			Debug.Log ("CB_ID is in PLIST.");
		} else {
			cbid = GameDataUniversalPlugin.Instance.kChartboostID;
			Debug.LogError ("CB_ID is not in PLIST or plist is null.");
		}

		string cbsig;
		if (dictionary.ContainsKey ("CB_SIG")) {
			cbsig = dictionary ["CB_SIG"];
			Debug.Log ("CB_SIG is in PLIST.");
		} else {
			cbsig = GameDataUniversalPlugin.Instance.kChartboostSig;
			Debug.LogError ("CB_SIG is not in PLIST or plist is null.");
		}

		PlayerPrefs.SetString (SharedPreferences.AppLovin_ID, applovinid);
		PlayerPrefs.SetString (SharedPreferences.UnityAds_ID, unityadsid);
		PlayerPrefs.SetString (SharedPreferences.AdMobInterstitial_ID, admobidinterstitial);
		PlayerPrefs.SetString (SharedPreferences.Chartboost_ID, cbid);
		PlayerPrefs.SetString (SharedPreferences.Chartboost_SIG, cbsig);



		Debug.Log ("AL_ID is: \t" + applovinid);
		Debug.Log ("UNITYID is: \t" + unityadsid);
		Debug.Log ("ADMOBID is: \t" + admobidinterstitial);
		Debug.Log ("CB_ID is: \t" + cbid);
		// Only whether the signature is present is logged, so its value never reaches the log.
		Debug.Log ("CB_SIG is: \t" + (string.IsNullOrEmpty (cbsig) ? "<empty>" : "<set>"));


		int videoAdCounter;
		if (dictionary.ContainsKey ("videoAdCounter")) {
			// A non-numeric value here throws after the ad IDs have already been saved, so those
			// keys are updated while the counters keep their old values.
			videoAdCounter = int.Parse (dictionary ["videoAdCounter"]);
			Debug.Log ("videoAdCounter is in PLIST.");
		} else {
			videoAdCounter = 5;
			Debug.LogError ("videoAdCounter is not in PLIST or plist is null.");
		}

		int rateCounter;
		if (dictionary.ContainsKey ("rateCounter")) {
			rateCounter = int.Parse (dictionary ["rateCounter"]);
			Debug.Log ("rateCounter is in PLIST.");
		} else {
			rateCounter = 9;
			Debug.LogError ("rateCounter is not in PLIST or plist is null.");
		}

		int cycleCounterafterNO;
		if (dictionary.ContainsKey ("alertcounterafterno")) {
			cycleCounterafterNO = int.Parse (dictionary ["alertcounterafterno"]);
			Debug.Log ("alertcounterafterno is in PLIST.");
		} else {
			cycleCounterafterNO = 9;
			Debug.LogError ("alertcounterafterno is not in PLIST or plist is null.");
		}

		int SOcounter;
		if (dictionary.ContainsKey ("SOcounter")) {
			SOcounter = int.Parse (dictionary ["SOcounter"]);
			Debug.Log ("SOcounter is in PLIST.");
		} else {
			SOcounter = 5;
			Debug.LogError ("SOcounter is not in PLIST or plist is null.");
		}

		// Flags such as this are kept as the raw plist text, and "NO" is the fallback. Readers
		// compare strings; nothing converts them to bool.
		string CanRate;
		if (dictionary.ContainsKey ("CanRate_")) {
			CanRate = dictionary ["CanRate_"];
			Debug.Log ("CanRate_ is in PLIST.");
		} else {
			CanRate = "NO";
			Debug.LogError ("CanRate_ is not in PLIST or plist is null.");
		}

		string RateText;
		if (dictionary.ContainsKey ("Rate_text")) {
			RateText = dictionary ["Rate_text"];
			Debug.Log ("Rate_text is in PLIST.");
		} else {
			RateText = "Leave us a review its a big part for us";
			Debug.LogError ("Rate_text is not in PLIST or plist is null.");
		}

		string showThreeAds;
		if (dictionary.ContainsKey ("showThreeAds")) {
			showThreeAds = dictionary ["showThreeAds"];
			Debug.Log ("showThreeAds is in PLIST.");
		} else {
			showThreeAds = "NO";
			Debug.LogError ("showThreeAds is not in PLIST or plist is null.");
		}

		string newRemoveAdsText;
		if (dictionary.ContainsKey ("AdsPopUpText")) {
			newRemoveAdsText = dictionary ["AdsPopUpText"];
			Debug.Log ("AdsPopUpText is in PLIST.");
		} else {
			newRemoveAdsText = "We'r displaying Ads in order to keep Our Bakery Food Game FREE to play. You can remove ads forever and support our efforts for only $0.99.";
			Debug.LogError ("AdsPopUpText is not in PLIST or plist is null.");
		}

		int newRemoveAdsCounter;
		if (dictionary.ContainsKey ("AdsPopUpCounter")) {
			newRemoveAdsCounter = int.Parse (dictionary ["AdsPopUpCounter"]);
			Debug.Log ("AdsPopUpCounter is in PLIST.");
		} else {
			newRemoveAdsCounter = 5;
			Debug.LogError ("AdsPopUpCounter is not in PLIST or plist is null.");
		}

		string newPopupTitle;
		if (dictionary.ContainsKey ("custom_popup_name")) {
			newPopupTitle = dictionary ["custom_popup_name"];
			Debug.Log ("custom_popup_name is in PLIST.");
		} else {
			newPopupTitle = "2017 Soccer physics 2";
			Debug.LogError ("custom_popup_name is not in PLIST or plist is null.");
		}

		string newPopupText;
		if (dictionary.ContainsKey ("custom_popup_text")) {
			newPopupText = dictionary ["custom_popup_text"];
			Debug.Log ("custom_popup_text is in PLIST.");
		} else {
			newPopupText = "2017 Soccer Physics game for those who love Soccer and looking for exciting entertainment";
			Debug.LogError ("custom_popup_text is not in PLIST or plist is null.");
		}

		string newPopupURL;
		if (dictionary.ContainsKey ("custom_popup_url")) {
			newPopupURL = dictionary ["custom_popup_url"];
			Debug.Log ("custom_popup_url is in PLIST.");
		} else {
			newPopupURL = "https://apps.example/app/id0000000000";
			Debug.LogError ("custom_popup_url is not in PLIST or plist is null.");
		}

		string newCustomPopupCanShow;
		if (dictionary.ContainsKey ("CanshowCustomPopup")) {
			newCustomPopupCanShow = dictionary ["CanshowCustomPopup"];
			Debug.Log ("CanshowCustomPopup is in PLIST.");
		} else {
			newCustomPopupCanShow = "NO";
			Debug.LogError ("CanshowCustomPopup is not in PLIST or plist is null.");
		}

		// The counters and texts are written together, and only after every one of them has
		// parsed.
		PlayerPrefs.SetInt (SharedPreferences.videoAdCounter, videoAdCounter);
		PlayerPrefs.SetInt (SharedPreferences.rateCounter, rateCounter);
		PlayerPrefs.SetInt (SharedPreferences.alertcounterafterno, cycleCounterafterNO);
		PlayerPrefs.SetInt (SharedPreferences.SOcounter, SOcounter);
		PlayerPrefs.SetString (SharedPreferences.canRate, CanRate);
		PlayerPrefs.SetString (SharedPreferences.SBR_text, RateText);
		PlayerPrefs.SetString (SharedPreferences.showThreeAds, showThreeAds);
		PlayerPrefs.SetString (SharedPreferences.newRemoveAdsText, newRemoveAdsText);
		PlayerPrefs.SetInt (SharedPreferences.newRemoveAdsCounter, newRemoveAdsCounter);
		PlayerPrefs.SetString (SharedPreferences.customPopupTitle, newPopupTitle);
		PlayerPrefs.SetString (SharedPreferences.customPopupText, newPopupText);
		PlayerPrefs.SetString (SharedPreferences.customPopupURL, newPopupURL);
		PlayerPrefs.SetString (SharedPreferences.canShowCustomPopup, newCustomPopupCanShow);

		// Reads the stored values back, so the log shows what PlayerPrefs actually holds.
		Debug.Log ("> RateCounter:\t" + PlayerPrefs.GetInt (SharedPreferences.rateCounter));
		Debug.Log ("> AlertCounterafterno:\t" + PlayerPrefs.GetInt (SharedPreferences.alertcounterafterno));
		Debug.Log ("> VideoAdCounter:\t" + PlayerPrefs.GetInt (SharedPreferences.videoAdCounter));
		Debug.Log ("> CanRate :\t" + PlayerPrefs.GetString (SharedPreferences.canRate));
		Debug.Log ("> Rate_TEXT:\t" + PlayerPrefs.GetString (SharedPreferences.SBR_text));
		Debug.Log ("> SOCounter :\t" + PlayerPrefs.GetInt (SharedPreferences.SOcounter));
		Debug.Log ("> ShowthreeAds :\t" + PlayerPrefs.GetString (SharedPreferences.showThreeAds));
		Debug.Log ("> NewRemoveAdsText :\t" + PlayerPrefs.GetString (SharedPreferences.newRemoveAdsText));
		Debug.Log ("> NewRemoveAdsCounter :\t" + PlayerPrefs.GetInt (SharedPreferences.newRemoveAdsCounter));

		// Set only on this path, after all the writes above, so readers can use it to tell that
		// remote settings were applied.
		PlayerPrefs.SetInt (SharedPreferences.didSBRFinish, 1);

		return true;
	}


	/// <summary>
	/// A text-splitting reader for flat plists, not an XML parser. Splitting on the opening tags
	/// makes each piece start with one element's content. For example,
	/// "&lt;key&gt;CB&lt;/key&gt;&lt;integer&gt;2&lt;/integer&gt;" splits into "", "CB&lt;/key&gt;"
	/// and "2&lt;/integer&gt;", which gives {CB: "2"}.
	/// </summary>
	Dictionary<string, string> parsePlist(string plistText) {
		List<string> keys = new List<string>();
		List<string> values = new List<string>();
		Dictionary<string, string> dict = new Dictionary<string, string>();

		string key = string.Empty;
		string value = string.Empty;

		string[] openingTags = new string[] { "<key>", "<string>", "<integer>" };//this seprator will be used to split our given string like <key> <b> title </b> </key> openingTags has 3 elements where you can splir it uner <key> <string> <integer> tags which results into multuple KEYS and corresponding VALUES through for loop you can get according to given keys
		string[] pieces = plistText.Split(openingTags, System.StringSplitOptions.None);
		foreach (string piece in pieces) {
			// Keys and values are collected in separate lists and paired later by position.
			if (piece.Contains ("</key>")) {
				key = piece.Replace ("</key>", string.Empty);
				key = key.Trim ();
				keys.Add (key);
			}
			// Only <string> and <integer> values are collected. A key whose value is any other
			// element adds no value, so every later key is paired with the value one place further
			// on.
			if (piece.Contains ("</string>")) {
				// The last value of the dict carries the closing tags that follow it. It is cut at
				// the first "</", so "abc</string></dict></plist>" gives "abc". An empty last
				// value gives index 0, and no value is added for it.
				if (piece.Contains ("</dict>")) {
					int closingTagIndex = piece.IndexOf ("</");
					string newString = piece;
					if (closingTagIndex > 0) {
						newString = newString.Substring (0, closingTagIndex);
						newString = newString.Trim ();
						values.Add (newString);
					}
				} else {
					// Only the closing tag is removed and the text is trimmed. Entities such as
					// &amp; stay encoded.
					value = piece.Replace ("</string>", string.Empty);
					value = value.Trim ();
					values.Add (value);
				}
			} else if (piece.Contains ("</integer>")) {
				if (piece.Contains ("</dict>")) {
					int closingTagIndex = piece.IndexOf ("</");
					string newString = piece;
					if (closingTagIndex > 0) {
						newString = newString.Substring (0, closingTagIndex);
						newString = newString.Trim ();
						values.Add (newString);
					}
				} else {
					value = piece.Replace ("</integer>", string.Empty);
					value = value.Trim ();
					values.Add (value);
				}
			}
		}
		// A duplicate key makes Add throw ArgumentException. Fewer values than keys makes
		// values[i] throw ArgumentOutOfRangeException.
		for (int i = 0; i < keys.Count; i++) {
			dict.Add (keys [i], values [i]);
		}
		return dict;
	}

	/// <summary>
	/// Runs only after all three list URLs have failed. It writes the same set of keys as
	/// `getAdsInformation` but takes no remote input, and it does not set `didSBRFinish`.
	/// </summary>
	void setDefaultValuesIfWrongURL () {
		// The ad IDs come from `GameDataUniversalPlugin.Instance`, the same source
		// `getAdsInformation` uses for a missing ID.
		PlayerPrefs.SetString (SharedPreferences.AppLovin_ID, GameDataUniversalPlugin.Instance.kAppLovinID);
		PlayerPrefs.SetString (SharedPreferences.UnityAds_ID, GameDataUniversalPlugin.Instance.kUnityAdID);
		PlayerPrefs.SetString (SharedPreferences.AdMobInterstitial_ID, GameDataUniversalPlugin.Instance.kAdMobID);
		PlayerPrefs.SetString (SharedPreferences.Chartboost_ID, GameDataUniversalPlugin.Instance.kChartboostID);
		PlayerPrefs.SetString (SharedPreferences.Chartboost_SIG, GameDataUniversalPlugin.Instance.kChartboostSig);


		// These numbers and texts are the literal fallbacks of `getAdsInformation`. A change to a
		// fallback there has a counterpart here.
		PlayerPrefs.SetInt (SharedPreferences.videoAdCounter, 5);
		PlayerPrefs.SetInt (SharedPreferences.rateCounter, 9);
		PlayerPrefs.SetInt (SharedPreferences.alertcounterafterno, 9);
		PlayerPrefs.SetInt (SharedPreferences.SOcounter, 5);
		PlayerPrefs.SetString (SharedPreferences.canRate, "NO");
		PlayerPrefs.SetString (SharedPreferences.SBR_text, "Leave us a review its a big part for us");
		PlayerPrefs.SetString (SharedPreferences.showThreeAds, "NO");
		PlayerPrefs.SetString (SharedPreferences.newRemoveAdsText, "We'r displaying Ads in order to keep Our Bakery Food Game FREE to play. You can remove ads forever and support our efforts for only $0.99.");
		PlayerPrefs.SetInt (SharedPreferences.newRemoveAdsCounter, 5);
		PlayerPrefs.SetString (SharedPreferences.customPopupTitle, "2017 Soccer Physics 2");
		PlayerPrefs.SetString (SharedPreferences.customPopupText, "2017 Soccer Physics game for those who love Soccer and looking for exciting entertainment");
		PlayerPrefs.SetString (SharedPreferences.customPopupURL, "https://apps.example/app/id0000000000");
		PlayerPrefs.SetString (SharedPreferences.canShowCustomPopup, "NO");


		// The same CB, AL and AM defaults (2, 1 and 3) that `getAdsInformation` uses when those
		// keys are absent.
		PlayerPrefs.SetInt (SharedPreferences.CB, 2);
		PlayerPrefs.SetInt (SharedPreferences.AL, 1);
		PlayerPrefs.SetInt (SharedPreferences.AM, 3);

		// Logged as errors so that the default path stands out from the normal path in the
		// console.
		Debug.LogError ("Default VideoAdCount is: \t" + PlayerPrefs.GetInt (SharedPreferences.videoAdCounter));
		Debug.LogError ("Default RateCOunter is: \t" + PlayerPrefs.GetInt (SharedPreferences.rateCounter));
		Debug.LogError ("Default AlertAfterNO is: \t" + PlayerPrefs.GetInt (SharedPreferences.alertcounterafterno));
		Debug.LogError ("Default SOCounter is: \t" + PlayerPrefs.GetInt (SharedPreferences.SOcounter));
		Debug.LogError ("Default CANRATE is: \t" + PlayerPrefs.GetString (SharedPreferences.canRate));
		Debug.LogError ("Default SBR_Text is: \t" + PlayerPrefs.GetString (SharedPreferences.SBR_text));
		Debug.LogError ("Default ShowThreeAds is: \t" + PlayerPrefs.GetString (SharedPreferences.showThreeAds));
		Debug.LogError ("Default newRemoveAdsCounter is: \t" + PlayerPrefs.GetInt (SharedPreferences.newRemoveAdsCounter));
		Debug.LogError ("Default newRemoveAdsText is: \t" + PlayerPrefs.GetString (SharedPreferences.newRemoveAdsText));

		Debug.LogError ("Default AL_ID is: \t" + PlayerPrefs.GetString (SharedPreferences.AppLovin_ID));
		Debug.LogError ("Default UNITYID is: \t" + PlayerPrefs.GetString (SharedPreferences.UnityAds_ID));
		Debug.LogError ("Default ADMOBID is: \t" + PlayerPrefs.GetString (SharedPreferences.AdMobInterstitial_ID));
		Debug.LogError ("Default CB_ID is: \t" + PlayerPrefs.GetString (SharedPreferences.Chartboost_ID));
		// As on the normal path, only whether the signature is present is logged, never its value.
		Debug.LogError ("Default CB_SIG is: \t" + (string.IsNullOrEmpty (PlayerPrefs.GetString (SharedPreferences.Chartboost_SIG)) ? "<empty>" : "<set>"));
	}

}
