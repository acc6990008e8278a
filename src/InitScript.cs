using UnityEngine;

/// <summary>
/// The player's lives, kept in PlayerPrefs: 0 up to NoOfMaximumLife (3 until a life pack raises it
/// to 5). A new player starts with full lives; with unlimited lives none is spent.
/// </summary>
public class InitScript : MonoBehaviour {

    public static InitScript Instance;

    const string Lifes = "Lifes";

    void Awake() {
        Instance = this;
        if (!PlayerPrefs.HasKey(SharedPreferences.NoOfMaximumLife)) {
            PlayerPrefs.SetInt(SharedPreferences.NoOfMaximumLife, 3);
        }
    }

    public int GetLife() {
        return PlayerPrefs.GetInt(Lifes, PlayerPrefs.GetInt(SharedPreferences.NoOfMaximumLife, 3));
    }

    public void AddLife(int count) {
        PlayerPrefs.SetInt(Lifes, Mathf.Min(GetLife() + count, PlayerPrefs.GetInt(SharedPreferences.NoOfMaximumLife, 3)));
    }

    public void SpendLife(int count) {
        if (PlayerPrefs.GetString(SharedPreferences.isUnlimitedLifePurchased) == "true") {
            return;
        }
        PlayerPrefs.SetInt(Lifes, Mathf.Max(GetLife() - count, 0));
    }
}
