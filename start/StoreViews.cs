using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The store's views that the game loads from Resources, in their plainest working form (no art):
/// the store popup with its counters and combo buttons, and the restore notice with its button.
/// </summary>
public static class StoreViews
{
    public static void Register()
    {
        GameObject store = Host.Asset("StorePopUpNew 1");
        CoinsStore coinsStore = store.AddComponent<CoinsStore>();
        coinsStore.coinsText = Host.Asset("Coins", store.transform).AddComponent<Text>();
        coinsStore.GemsText = Host.Asset("Gems", store.transform).AddComponent<Text>();
        for (int i = 1; i <= 3; i++)
            Host.Asset("Buy", Host.Asset("Combo" + i, store.transform).transform).AddComponent<Button>();
        Host.RegisterResource("StorePopUpNew 1", store);

        GameObject restored = Host.Asset("RestoreSucessPopUp");
        Host.Asset("OK", restored.transform).AddComponent<Button>();
        Host.RegisterResource("RestoreSucessPopUp", restored);
    }
}
