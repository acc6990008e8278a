using UnityEngine;

/// <summary>
/// The ingredients' controller. itemIsInHand is true while the player holds a product: only then does
/// ProductMover tint the server plate.
/// </summary>
public class IngredientsController : MonoBehaviour {
    public static bool itemIsInHand;
}
