/*
 * Applies store purchases to game state. RestorePurchases passes RestorePurchasesCompleted to
 * BillingStore.Restore as a callback that takes a product id. That id goes through
 * ConsumeProduct(string), which finds the matching ShopItems value among the Android ids, and then
 * ConsumeProduct(ShopItems). The switch there grants modes, levels, cars, ad removal or crash
 * protections on GameManager, and closes or advances GUIController panels.
 */
using UnityEngine;
using System.Linq;


public class ShopController : SingletonBehaviour<ShopController>
{
    public int levelToUnlock = -1;


    void Awake()
    {

     
    }

    // Use this for initialization
    void Start()
    {
        
    }

    #region Restore purchases
    public void RestorePurchases()
    {
        // The callback receives a product id and applies it through the same path as a fresh
        // purchase.
        BillingStore.Restore(RestorePurchasesCompleted);
    }

	void RestorePurchasesCompleted (string productId) 
	{
        ConsumeProduct(productId);
    }
    #endregion

    #region Update shop state
    public void ConsumeProduct(string productId)
    {
        // Searches shopProductsAndroid by value and takes the key of the first entry whose id
        // equals productId.
        ConsumeProduct(PluginsConfiguration.shopProductsAndroid.Where(item => item.Value == productId).Select(item => item.Key).FirstOrDefault());
    }


    public void ConsumeProduct(PluginsConfiguration.ShopItems shopItem)
    {
        switch (shopItem)
        {
            // Each single-mode purchase also sets removeAds.
            case PluginsConfiguration.ShopItems.modeBaby:
                SingletonBehaviour<GameManager>.instance.removeAds = true;
                SingletonBehaviour<GameManager>.instance.UnlockMode(GameManager.GameModes.baby);
                break;
            case PluginsConfiguration.ShopItems.modeFun:
                SingletonBehaviour<GameManager>.instance.removeAds = true;
                SingletonBehaviour<GameManager>.instance.UnlockMode(GameManager.GameModes.fun);
                break;
            case PluginsConfiguration.ShopItems.modeKids:
                SingletonBehaviour<GameManager>.instance.removeAds = true;
                SingletonBehaviour<GameManager>.instance.UnlockMode(GameManager.GameModes.kids);
                break;
            // This bundle grants ad removal, all three modes, every level and every car.
            case PluginsConfiguration.ShopItems.modeAll:
                SingletonBehaviour<GameManager>.instance.removeAds = true;
                SingletonBehaviour<GameManager>.instance.UnlockMode(GameManager.GameModes.baby);
                SingletonBehaviour<GameManager>.instance.UnlockMode(GameManager.GameModes.kids);
                SingletonBehaviour<GameManager>.instance.UnlockMode(GameManager.GameModes.fun);
                SingletonBehaviour<GameManager>.instance.UnlockAllLevels();
                SingletonBehaviour<GameManager>.instance.UnlockAllCars();
                break;
            case PluginsConfiguration.ShopItems.removeAds:
                SingletonBehaviour<GameManager>.instance.removeAds = true;
                break;
            case PluginsConfiguration.ShopItems.protection:
                // Adds 5 protections and saves the total under "ProtectionFromMode" plus the
                // selected mode's enum name, so each mode keeps its own count.
                SingletonBehaviour<GameManager>.instance.crashProtectionsFromMode += 5;
                PlayerPrefs.SetInt("ProtectionFromMode" + SingletonBehaviour<GameManager>.instance.selectedMode, SingletonBehaviour<GameManager>.instance.crashProtectionsFromMode);
                SingletonBehaviour<GUIController>.instance.CloseVideoPanels();

                // During a run, the buy-protections panel is closed and the Continue panel shown.
                if (SingletonBehaviour<GameManager>.instance.inGame)
                {
                    SingletonBehaviour<GUIController>.instance.CloseBuyProtections();
                    SingletonBehaviour<GUIController>.instance.ShowContinue();
                }
                break;
            case PluginsConfiguration.ShopItems.unlockLevel:
                UnlockLevel();
                break;
            case PluginsConfiguration.ShopItems.unlockCar:
                SingletonBehaviour<GameManager>.instance.UnlockAllCars();
                SingletonBehaviour<GUIController>.instance.CloseVideoPanels();
                break;
            case PluginsConfiguration.ShopItems.unlimitedProtection:
                SingletonBehaviour<GameManager>.instance.removeAds = true;
                // Sets the unlimited flag, then immediately uses a continue through GUIController.
                SingletonBehaviour<GameManager>.instance.crashProtectionBought = true;
                SingletonBehaviour<GUIController>.instance.UseContinue();
                SingletonBehaviour<GUIController>.instance.CloseVideoPanels();
                break;
        }
    }

    void UnlockLevel()
    {
        SingletonBehaviour<GameManager>.instance.UnlockAllLevels();

        SingletonBehaviour<GUIController>.instance.CloseVideoPanels();

        // From the failed-level summary the player moves on to the next level; otherwise the level
        // selection is prepared.
        if (SingletonBehaviour<GUIController>.instance.panelSummaryFailed.activeSelf)
        {
            SingletonBehaviour<GUIController>.instance.NextLevel();
        }
        else
        {
            SingletonBehaviour<GUIController>.instance.PrepareLevelSelection();
        }
    }
    #endregion
}
