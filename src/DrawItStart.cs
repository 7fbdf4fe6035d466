/*
 * Runs the scene's start-up once, in a fixed order. It first reads singleton instances and builds
 * the market managers from Resources assets. It then grants the starter product a single time and
 * starts each SDK service whose flag is set. The background and the first screen come last. The
 * store, ad, push, analytics and haptic services are each switched on independently, so any mix of
 * flags works.
 */
using UnityEngine;
using Evrario.Market;
using Evrario.Utils;
using Assests.SDKManager.Scripts;
using Assests.SDKManager.Scripts.Services;
using Assests.SDKManager.Scripts.Services.Ads;
using Assests.SDKManager.Scripts.Services.Analytics;
using Assests.SDKManager.Scripts.Services.HapticFeedback;
using Assests.SDKManager.Scripts.Services.Push;
using Assests.SDKManager.Scripts.Services.Store;
using SaveData = Core.Utils.SaveDataManager;

/// <summary>
/// The start of MainScene: saved data, the native helper's receiver, settings, market data, the SDK
/// services switched on in SDKManagerSetting and the background, then the tutorial or the home screen.
/// </summary>
public class DrawItStart : MonoBehaviour
{
    private void Start()
    {
        // Read only for the side effect of the access; the value is thrown away.
        _ = EvrarioSaveDataManager.Instance;
        // The lookup is by name, so a helper kept alive by DontDestroyOnLoad from an earlier load
        // of this scene is not made twice.
        if (GameObject.Find("UnityHelper") == null)
        {
            GameObject helper = new GameObject("UnityHelper");
            helper.AddComponent<UnityHelper>();
            DontDestroyOnLoad(helper);
        }
        _ = DrawItGameSettingsManager.Instance;

        // The same asset feeds both managers; InventoryItemThemeManager keeps its
        // characterAccessors for clientID lookups.
        ThemeInventoryScriptable themeInventory = Resources.Load<ThemeInventoryScriptable>("Data/ThemeInventory");
        InventoryItemManager.Instance.Initialise(themeInventory);
        InventoryItemThemeManager.Instance.Initialise(themeInventory);
        // ProductManager must be initialised before the starter purchase below can find its
        // product.
        ProductManager.Instance.Initialise(Resources.Load<ProductsScriptable>("Data/Products"));

        // The starter characters and packs, given once.
        if (!SaveData.GetBool("STARTER_GRANTED"))
        {
            // The flag is written only after BuyProduct returns.
            ProductManager.Instance.BuyProduct("drawit_product_starter", null);
            SaveData.SetBool("STARTER_GRANTED", true);
        }

        SDKManagerSetting sdk = SDKManagerSetting.Instance;
        if (sdk.enableStoreManager)
        {
            new GameObject("StoreManager").AddComponent<StoreManager>();
        }
        if (sdk.enableAdManager)
        {
            AdManager.Instance.InitAdsAvailability();
        }
        if (sdk.enablePushNotifications)
        {
            PushNotifications.Instance.Initialize();
            PushNotifications.Instance.GetLanguageCode();
        }
        if (sdk.enableAnalyticsManager)
        {
            _ = AnalyticsManager.Instance;
        }
        if (sdk.enableHapticFeedbackManager)
        {
            _ = HapticFeedbackManager.Instance;
        }

        Instantiate(Resources.Load<GameObject>("Prefabs/Background"));
        // Until COMPLETED_FTUE reads true, the tutorial opens instead of the home screen.
        // ReplaceAllScreens also destroys any screen it still tracks.
        DrawItScreenManager.ReplaceAllScreens(SaveData.GetBool("COMPLETED_FTUE") ?
            DrawItScreenManager.Screen.START_SCREEN : DrawItScreenManager.Screen.TUTORIAL_SCREEN);
    }
}
