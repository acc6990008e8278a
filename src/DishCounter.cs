using UnityEngine;

/// <summary>
/// The kitchen's stock of each dish part, set on its object in the scene. A kitchen without a
/// counter has no stock.
/// </summary>
public class DishCounter : MonoBehaviour {

    static DishCounter instance;

    public int mainDishPart01;
    public int mainDishPart02;
    public int appetizerPart01;
    public int appetizerPart02;

    void Awake() {
        instance = this;
    }

    public static int GetMainDishPart01() {
        return instance == null ? 0 : instance.mainDishPart01;
    }

    public static int GetMainDishPart02() {
        return instance == null ? 0 : instance.mainDishPart02;
    }

    public static int GetAppetizerPart01() {
        return instance == null ? 0 : instance.appetizerPart01;
    }

    public static int GetAppetizerPart02() {
        return instance == null ? 0 : instance.appetizerPart02;
    }
}
