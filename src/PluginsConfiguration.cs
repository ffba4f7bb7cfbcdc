/*
 * Holds static shop tables keyed by the ShopItems enum: a description, an iOS product id, a dialog
 * title and an Android product id for each item. iOS ids are a base name plus prefixIAP, while
 * Android ids are fixed strings. ShopController maps an incoming product id back to a ShopItems
 * value by searching the Android table. Nothing here changes at run time except prefixIAP, which
 * is writable.
 */
using UnityEngine;
using System.Collections.Generic;


public class PluginsConfiguration
{
    public static readonly string googleIAPKey = string.Empty;

    /// <summary>
    /// This suffix is appended to each iOS id. Static field initializers run in declaration order,
    /// so it is already set when shopProductsIOS is built, and changing it later does not alter
    /// those ids.
    /// </summary>
    public static string prefixIAP = "_sw";

    /// <summary>
    /// Each dictionary below has one entry per value, so a new item needs an entry in all four. The
    /// Android ids must stay distinct because the reverse lookup in ShopController keeps the first
    /// match.
    /// </summary>
    public enum ShopItems { modeBaby, modeFun, modeKids, removeAds, protection, unlockLevel, modeAll, unlockCar, unlimitedProtection }; //Edit here your In-App purchases

    //Shop product description

    public static readonly Dictionary<ShopItems, string> shopProductsDescription = new Dictionary<ShopItems, string>()
    {
        {ShopItems.modeBaby, "Crash all you want! In this game mode, you are invincible! Plus, you get all ADS removed!"},
        {ShopItems.modeFun, "Get more time, plus 15 crash and game over protections! Plus, you get all ADS removed."},
        {ShopItems.modeKids, "Get 20 Crash Protections and more time! Plus, you get all ADS removed!"},
        {ShopItems.modeAll, "Unlock all cranes & INVINCIBLE, KIDS, and FUN game modes. Plus, you get all ADS removed!"},
        {ShopItems.removeAds, "Remove ADS"},
        {ShopItems.protection, "Get a pack of 3 Crash Protections so you can crash up to three times and not have to worry about anything! Have fun!"},
        {ShopItems.unlockLevel, "STOP! You have not completed this level! Would you like to buy one Unlock All Levels in-app purchase? This will immediately unlock all levels for you!"},
        {ShopItems.unlockCar, "Unlock all cars and choose the ride you like!"},
        {ShopItems.unlimitedProtection, "Drive as crazy as you want! Now you NEVER have to worry about crashing ever again! You get UNLIMITED crash protections PLUS you get ALL ADS REMOVED!"},
    };

    //Shop product in-game name (iOS)

    public static readonly Dictionary<ShopItems, string> shopProductsIOS = new Dictionary<ShopItems, string>()
    {
        {ShopItems.modeBaby, "invincible_mode" + prefixIAP},
        {ShopItems.modeFun, "mode_fun" + prefixIAP},
        {ShopItems.modeKids, "mode_kids" + prefixIAP},
        {ShopItems.modeAll, "all_mode" + prefixIAP},
        {ShopItems.removeAds, "remove_ads" + prefixIAP},
        {ShopItems.protection, "crash_protection" + prefixIAP},
        {ShopItems.unlockLevel, "unlock_levels" + prefixIAP},
        {ShopItems.unlockCar, "unlock_car" + prefixIAP},
        {ShopItems.unlimitedProtection, "unlimited_protection" + prefixIAP}
    };

    //Shop product title

    public static readonly Dictionary<ShopItems, string> shopProductsTitle = new Dictionary<ShopItems, string>()
    {
        {ShopItems.modeBaby, "Do you want to unlock Invincible Mode?"},
        {ShopItems.modeFun, "Do you want to unlock Fun Mode?"},
        {ShopItems.modeKids, "Do you want to unlock Kids Mode?"},
        {ShopItems.modeAll, "Do you want to unlock Ultimate Mode?"},
        {ShopItems.removeAds, "Do you want to remove ads?"},
        {ShopItems.protection, "Do you want to purchase Crash Protection?"},
        {ShopItems.unlockLevel, "Do you want to UNLOCK ALL LEVELS?"},
        {ShopItems.unlockCar, "Do you want Unlock all cars?"},
        {ShopItems.unlimitedProtection, "Do you want to purchase UNLIMITED CRASH PROTECTON?"},
    };

    //If you're using other platforms other than IOS or Android you will need to create a key for it. This list is for Google shop.
    public static readonly Dictionary<ShopItems, string> shopProductsAndroid = new Dictionary<ShopItems, string>()
    {
        {ShopItems.modeBaby, "mode_invincible_free"},
        {ShopItems.modeFun, "mode_fun_free"},
        {ShopItems.modeKids, "mode_kids_free"},
        {ShopItems.modeAll, "mode_ultimate_free"},
        {ShopItems.removeAds, "remove_ads_free"},
        {ShopItems.protection, "crash_protection_free"},
        {ShopItems.unlockLevel, "levels_free"},
        {ShopItems.unlockCar, "cars_free"},
        {ShopItems.unlimitedProtection, "unlimited_protection_free"},
    };
}
