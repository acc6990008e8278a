using UnityEngine;

/// <summary>
/// The restaurant map. selectedRestaurant (0 to 4) picks the kitchen and its Resources folder
/// "Prefabs/Restaurant-r".
/// </summary>
public class MapController : MonoBehaviour {
    public static int selectedRestaurant;
}
