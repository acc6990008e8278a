// Stand-in for iTween (the tweening library, global namespace): PunchPosition and PunchScale, the two
// members the game calls. Nothing moves here; as the library does, each call adds an iTween component
// to its target, which records what was asked and ends when the punch's time is over.
using UnityEngine;

public class iTween : MonoBehaviour
{
    public string type;
    public string method;
    public Vector3 amount;
    public float time;

    public static void PunchPosition(GameObject target, Vector3 amount, float time) { Punch(target, "position", amount, time); }
    public static void PunchScale(GameObject target, Vector3 amount, float time) { Punch(target, "scale", amount, time); }

    static void Punch(GameObject target, string method, Vector3 amount, float time)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.type = "punch";
        tween.method = method;
        tween.amount = amount;
        tween.time = time;
        Destroy(tween, time);
    }
}
