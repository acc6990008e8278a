/// <summary>
/// The drink button of cup 2 (DrinkID 2).
/// </summary>
public class DrinkButtons_2 : DrinkButton {

    public static DrinkButtons_2 Instance;

    void Awake() {
        Instance = this;
    }
}
