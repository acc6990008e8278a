using UnityEngine;

/// <summary>
/// The game's settings, filled in on its object in the scene: the remote-settings servers and this
/// app's entry (SBR) there, the default ad network IDs, the store ID and whether this is the pro
/// version. Instance is the one of the loaded scene.
/// </summary>
public class GameDataUniversalPlugin : MonoBehaviour {

    public static GameDataUniversalPlugin Instance;

    public string SBR;
    public string serverUrl1;
    public string serverUrl2;
    public string serverUrl3;
    public string kAdMobID;
    public string kAppLovinID;
    public string kChartboostID;
    public string kChartboostSig;
    public string kUnityAdID;
    public string unityAdID;
    public string appleGameID;
    public bool isProVersion;

    void Awake() {
        Instance = this;
    }
}
