using UnityEngine;

/// <summary>
/// The button under one drink cup. A tap switches the cup's prep script on, which fills the cup;
/// the cup switches itself off through DisableDrinkPrepScript once it is served. The cup handles
/// the customer's verdict when it is on again.
/// </summary>
public class DrinkButton : MonoBehaviour {

    public Behaviour drinkPrepScript;

    public void OnDrinkButtonPressed() {
        drinkPrepScript.enabled = true;
    }

    public void DisableDrinkPrepScript() {
        drinkPrepScript.enabled = false;
    }
}
