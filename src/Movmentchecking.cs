using UnityEngine;

/// <summary>
/// The one-drag-at-a-time lock on every draggable kitchen item. A drag clears check on every
/// instance and sets its own; a drop sets all of them again.
/// </summary>
public class Movmentchecking : MonoBehaviour {
    public bool check = true;
}
