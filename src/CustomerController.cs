using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A customer at the counter, tagged "customer". It takes its order from the level's queue, e.g.
/// "2M,1D": two main plates and a drink (A appetizer plate, S side order). The kitchen's handlers
/// read the isCloseEnough flags on a drop, hand over what was dropped and read, then clear, the
/// verdict flags. A received item that the order still wants pays its price into coinsCount.
/// </summary>
public class CustomerController : MonoBehaviour {

    public bool isCloseEnoughToDelivery;
    public bool isCloseEnoughToDrinkDelivery;
    public bool isCloseEnoughToSideOrderDelivery;

    public bool wasMainOrderCorrect;
    public bool wasMainOrderInCorrect;
    public bool wasDrinkOrderCorrect;
    public bool wasDrinkOrderInCorrect;
    public bool wasSideOrderCorrect;
    public bool wasSideOrderInCorrect;

    public string order;
    private Dictionary<char, int> itemsWanted = new Dictionary<char, int>();
    private MainGameController gameController;

    void Start() {
        gameController = GameObject.Find("GameController").GetComponent<MainGameController>();
        TakeNextOrder();
    }

    void Update() {
        isCloseEnoughToDelivery = IsCloseTo("servingPlate");
        isCloseEnoughToDrinkDelivery = IsCloseTo("drinkOrder");
        isCloseEnoughToSideOrderDelivery = IsCloseTo("sideOrder");
    }

    bool IsCloseTo(string itemTag) {
        foreach (GameObject item in GameObject.FindGameObjectsWithTag(itemTag)) {
            if (Vector3.Distance(item.transform.position, transform.position) < 1) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// A plate's items: 1/2 bases, 3 main dish, 4 appetizer dish, 5 to 7 dressings. It is a main
    /// plate if it holds 3 and an appetizer plate if it holds 4.
    /// </summary>
    public void receiveOrder(List<int> plateItems) {
        char kind = plateItems.Contains(3) ? 'M' : plateItems.Contains(4) ? 'A' : ' ';
        if (Take(kind)) {
            foreach (int item in plateItems) {
                Pay(item);
            }
            wasMainOrderCorrect = true;
            NextOrderIfServed();
        } else {
            wasMainOrderInCorrect = true;
        }
    }

    public void receiveDrinkOrder() {
        Receive('D', 8, ref wasDrinkOrderCorrect, ref wasDrinkOrderInCorrect);
    }

    public void receiveSideOrder() {
        Receive('S', 9, ref wasSideOrderCorrect, ref wasSideOrderInCorrect);
    }

    void Receive(char kind, int itemID, ref bool correct, ref bool inCorrect) {
        if (Take(kind)) {
            Pay(itemID);
            correct = true;
            NextOrderIfServed();
        } else {
            inCorrect = true;
        }
    }

    bool Take(char kind) {
        int count;
        if (!itemsWanted.TryGetValue(kind, out count) || count < 1) {
            return false;
        }
        itemsWanted[kind] = count - 1;
        return true;
    }

    void Pay(int itemID) {
        int coins = PlayerPrefs.GetInt(SharedPreferences.coinsCount, 0);
        PlayerPrefs.SetInt(SharedPreferences.coinsCount, coins + (int)GameData.pricePerItem[itemID - 1]);
    }

    void NextOrderIfServed() {
        foreach (int count in itemsWanted.Values) {
            if (count > 0) {
                return;
            }
        }
        TakeNextOrder();
    }

    /// <summary>
    /// Takes the queue's next order, or leaves once the queue is empty.
    /// </summary>
    void TakeNextOrder() {
        order = gameController.TakeNextOrder();
        itemsWanted.Clear();
        if (order == null) {
            gameObject.SetActive(false);
            return;
        }
        foreach (string part in order.Split(',')) {
            string item = part.Trim();
            char kind = item[item.Length - 1];
            int count;
            itemsWanted.TryGetValue(kind, out count);
            itemsWanted[kind] = count + int.Parse(item.Substring(0, item.Length - 1));
        }
    }
}
