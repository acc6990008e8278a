/*
 * Keeps a row of five heart images in step with the player's lives by reapplying sprites every
 * frame. A stored unlimited-life purchase overrides everything else: all hearts show as on and the
 * heart button changes sprite. Otherwise the life count from InitScript decides how many hearts
 * are on. The stored maximum of lives decides whether the fourth and fifth slots are part of the
 * meter (on or off) or are drawn as not used.
 */
using UnityEngine;
using UnityEngine.UI;

public class LifeController : MonoBehaviour {
    public Sprite HeartOn;
    public Sprite HeartOff;
    public Sprite HeartNotUsed;
    public Sprite UnlimitedHeartBtn;
    /// <summary>
    /// Must hold at least five objects that each have an Image, because indices 0 to 4 are read
    /// directly.
    /// </summary>
    public GameObject[] Heart;
    public GameObject HeartBtn;
    void OnEnable() {

    }
    void Start()
    {
    }
    // Update is called once per frame
    void Update () {
        // Polling every frame means a change in lives or in the purchase flag shows up on the next
        // frame, but it also repeats the GetComponent lookups each time.
        SetHeartImages();
    }
    public void SetHeartImages() {
        // Only the exact string "true" counts as purchased; any other stored value, including an
        // absent key, falls through to the life-count display.
        if (PlayerPrefs.GetString(SharedPreferences.isUnlimitedLifePurchased) == "true") {
            HeartBtn.GetComponent<Image>().sprite = UnlimitedHeartBtn;
            // All five slots are turned on regardless of the life count or the stored maximum.
            for (int i = 0; i < 5; i++)
            {
                Heart[i].GetComponent<Image>().sprite = HeartOn;
            }
        }
        else {
            ShowHearts();
        }
    }
    public void ShowHearts() {
        // Only life counts 0 to 5 have a case; any other value matches nothing and leaves the
        // sprites from the previous frame. For example, 2 lives with a maximum of 5 gives on, on,
        // off, off, off, and with any other maximum it gives on, on, off, not used, not used.
        switch (InitScript.Instance.GetLife()) {
            case 0:
                Heart[0].GetComponent<Image>().sprite = HeartOff;
                Heart[1].GetComponent<Image>().sprite = HeartOff;
                Heart[2].GetComponent<Image>().sprite = HeartOff;
                // Slots 3 and 4 join the meter only when the stored maximum is exactly 5; any
                // other value, including an unset key read as 0, marks them as not used.
                if (PlayerPrefs.GetInt(SharedPreferences.NoOfMaximumLife) == 5)
                {
                    Heart[3].GetComponent<Image>().sprite = HeartOff;
                    Heart[4].GetComponent<Image>().sprite = HeartOff;
                }
                else {
                    Heart[3].GetComponent<Image>().sprite = HeartNotUsed;
                    Heart[4].GetComponent<Image>().sprite = HeartNotUsed;
                }
                break;
            case 1:
                Heart[0].GetComponent<Image>().sprite = HeartOn;
                Heart[1].GetComponent<Image>().sprite = HeartOff;
                Heart[2].GetComponent<Image>().sprite = HeartOff;
                if (PlayerPrefs.GetInt(SharedPreferences.NoOfMaximumLife) == 5)
                {
                    Heart[3].GetComponent<Image>().sprite = HeartOff;
                    Heart[4].GetComponent<Image>().sprite = HeartOff;
                }
                else
                {
                    Heart[3].GetComponent<Image>().sprite = HeartNotUsed;
                    Heart[4].GetComponent<Image>().sprite = HeartNotUsed;
                }
                break;
            case 2:
                Heart[0].GetComponent<Image>().sprite = HeartOn;
                Heart[1].GetComponent<Image>().sprite = HeartOn;
                Heart[2].GetComponent<Image>().sprite = HeartOff;
                if (PlayerPrefs.GetInt(SharedPreferences.NoOfMaximumLife) == 5)
                {
                    Heart[3].GetComponent<Image>().sprite = HeartOff;
                    Heart[4].GetComponent<Image>().sprite = HeartOff;
                }
                else
                {
                    Heart[3].GetComponent<Image>().sprite = HeartNotUsed;
                    Heart[4].GetComponent<Image>().sprite = HeartNotUsed;
                }
                break;
            case 3:
                Heart[0].GetComponent<Image>().sprite = HeartOn;
                Heart[1].GetComponent<Image>().sprite = HeartOn;
                Heart[2].GetComponent<Image>().sprite = HeartOn;
                if (PlayerPrefs.GetInt(SharedPreferences.NoOfMaximumLife) == 5)
                {
                    Heart[3].GetComponent<Image>().sprite = HeartOff;
                    Heart[4].GetComponent<Image>().sprite = HeartOff;
                }
                else
                {
                    Heart[3].GetComponent<Image>().sprite = HeartNotUsed;
                    Heart[4].GetComponent<Image>().sprite = HeartNotUsed;
                }
                break;
            // With a maximum other than 5, lives 3, 4 and 5 all look the same: three hearts on and
            // two not used.
            case 4:
                Heart[0].GetComponent<Image>().sprite = HeartOn;
                Heart[1].GetComponent<Image>().sprite = HeartOn;
                Heart[2].GetComponent<Image>().sprite = HeartOn;
                if (PlayerPrefs.GetInt(SharedPreferences.NoOfMaximumLife) == 5)
                {
                    Heart[3].GetComponent<Image>().sprite = HeartOn;
                    Heart[4].GetComponent<Image>().sprite = HeartOff;
                }
                else
                {
                    Heart[3].GetComponent<Image>().sprite = HeartNotUsed;
                    Heart[4].GetComponent<Image>().sprite = HeartNotUsed;
                }
                break;
            case 5:
                Heart[0].GetComponent<Image>().sprite = HeartOn;
                Heart[1].GetComponent<Image>().sprite = HeartOn;
                Heart[2].GetComponent<Image>().sprite = HeartOn;
                if (PlayerPrefs.GetInt(SharedPreferences.NoOfMaximumLife) == 5)
                {
                    Heart[3].GetComponent<Image>().sprite = HeartOn;
                    Heart[4].GetComponent<Image>().sprite = HeartOn;
                }
                else
                {
                    Heart[3].GetComponent<Image>().sprite = HeartNotUsed;
                    Heart[4].GetComponent<Image>().sprite = HeartNotUsed;
                }
                break;
        }
    }
}
