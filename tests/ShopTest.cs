using UnityEngine;

/// <summary>
/// The scene that the lives, store and ads screens run in: the game's settings, lives, ads,
/// analytics and store objects, a Canvas, the objects the popups switch off, the shipped views.
/// </summary>
public abstract class ShopTest : GameTest
{
    protected GameObject canvas, staticObjects;
    protected MapController map;
    protected LevelsController levels;

    /// <summary>Builds the scene and runs two frames: Starts, then the store's answer to Purchaser.</summary>
    protected void Services()
    {
        StoreViews.Register();
        Host.Build(() =>
        {
            var plugin = new GameObject("GameDataUniversalPlugin").AddComponent<GameDataUniversalPlugin>();
            plugin.unityAdID = "1234567";
            plugin.appleGameID = "987654321";
            new GameObject("Services", typeof(InitScript), typeof(AdManager), typeof(FacebookManager), typeof(Purchaser));
            canvas = new GameObject("Canvas", typeof(Canvas));
            staticObjects = new GameObject("StaticSceneObjects");
            map = new GameObject("MapController").AddComponent<MapController>();
            levels = new GameObject("LevelsController").AddComponent<LevelsController>();
        });
        Host.Step(2);
    }

    /// <summary>A popup under the Canvas; set runs before its Awake and OnEnable, as a prefab's fields are.</summary>
    protected T Popup<T>(System.Action<T> set = null) where T : MonoBehaviour
    {
        T popup = null;
        Host.Build(() =>
        {
            var go = new GameObject(typeof(T).Name);
            go.transform.SetParent(canvas.transform, false);
            popup = go.AddComponent<T>();
            set?.Invoke(popup);
        });
        return popup;
    }

    protected static int Coins { get { return PlayerPrefs.GetInt(SharedPreferences.coinsCount); } }
    protected static int Gems { get { return PlayerPrefs.GetInt(SharedPreferences.diamondsCount); } }
    protected static int Lives { get { return InitScript.Instance.GetLife(); } }
    protected static string Pref(string key) { return PlayerPrefs.GetString(key); }
}
