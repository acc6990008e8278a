using UnityEngine;

/// <summary>
/// The kitchen-upgrade panel, on the object named "KitchenUpgradeController". The kitchen's upgrade
/// level is mainIngredientsMaxCounts[restaurant, 0] (1 before any upgrade), which MainGameController
/// reads as the main bases' MaxCount when a level starts. Level 1 -> 2 costs 1000 coins, 2 -> 3 costs
/// 1000 coins and 5 diamonds; 3 is the last level.
/// </summary>
public class KitchenUpgradeController : MonoBehaviour {

    static readonly int[] coinsPrice = { 1000, 1000 };
    static readonly int[] diamondsPrice = { 0, 5 };

    /// <summary>Buys the next level when the player's coins and diamonds cover its price.</summary>
    public void UpgradeButton() {
        string levelKey = SharedPreferences.mainIngredientsMaxCounts[MapController.selectedRestaurant, 0];
        int level = PlayerPrefs.GetInt(levelKey, 1);
        int coins = PlayerPrefs.GetInt(SharedPreferences.coinsCount, 0);
        int diamonds = PlayerPrefs.GetInt(SharedPreferences.diamondsCount, 0);
        if (level < 1 || level > coinsPrice.Length || coins < coinsPrice[level - 1] || diamonds < diamondsPrice[level - 1]) {
            return;
        }
        PlayerPrefs.SetInt(SharedPreferences.coinsCount, coins - coinsPrice[level - 1]);
        PlayerPrefs.SetInt(SharedPreferences.diamondsCount, diamonds - diamondsPrice[level - 1]);
        PlayerPrefs.SetInt(levelKey, level + 1);
    }
}
