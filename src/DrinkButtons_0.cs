/// <summary>
/// The drink button of cup 0 (DrinkID 0).
/// </summary>
public class DrinkButtons_0 : DrinkButton {

    public static DrinkButtons_0 Instance;

    void Awake() {
        Instance = this;
    }
}
