/// <summary>
/// The drink button of cup 1 (DrinkID 1).
/// </summary>
public class DrinkButtons_1 : DrinkButton {

    public static DrinkButtons_1 Instance;

    void Awake() {
        Instance = this;
    }
}
