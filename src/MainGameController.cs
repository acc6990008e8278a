using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The level's kitchen state, on the object named "GameController". mainIngredientsInfo holds, by
/// factoryID - 1, how many main bases, appetizer bases, main dishes and appetizer dishes are out
/// and how many may be; sideOrderInfo the same for side orders. The statics outlive a scene, so
/// Awake resets them when a level starts. It also holds the level's queue of customer orders.
/// </summary>
public class MainGameController : MonoBehaviour {

    public class ItemInfo {
        public bool CanCreate = true;
        public int CurrentCount;
        public int MaxCount = 1;
    }

    public static ItemInfo[] mainIngredientsInfo = NewInfo(4);
    public static ItemInfo[] sideOrderInfo = NewInfo(1);
    public static int deliveryQueueItems;
    public static List<int> deliveryQueueItemsContent = new List<int>();

    public GameObject kitchenUpgradePanel;
    private Queue<string> ordersQueue;

    void Awake() {
        mainIngredientsInfo = NewInfo(4);
        sideOrderInfo = NewInfo(1);
        deliveryQueueItems = 0;
        deliveryQueueItemsContent = new List<int>();
        for (int i = 0; i < mainIngredientsInfo.Length; i++) {
            mainIngredientsInfo[i].MaxCount = PlayerPrefs.GetInt(SharedPreferences.mainIngredientsMaxCounts[MapController.selectedRestaurant, i], 1);
        }
        string[] orders = GameData.customersOrder[LevelsController.selectedLevel];
        ordersQueue = new Queue<string>(orders ?? new string[0]);
    }

    /// <summary>
    /// The next customer's order of the level, or null once every customer has had one.
    /// </summary>
    public string TakeNextOrder() {
        return ordersQueue.Count > 0 ? ordersQueue.Dequeue() : null;
    }

    public void UpgradeClickedFromKitchenUGTutorial() {
        kitchenUpgradePanel.SetActive(true);
    }

    static ItemInfo[] NewInfo(int count) {
        ItemInfo[] info = new ItemInfo[count];
        for (int i = 0; i < count; i++) {
            info[i] = new ItemInfo();
        }
        return info;
    }
}
