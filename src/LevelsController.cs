using UnityEngine;

/// <summary>
/// The level map. selectedLevel is 0-based: level 0 is the basic tutorial.
/// </summary>
public class LevelsController : MonoBehaviour {
    public static int selectedLevel;
}
