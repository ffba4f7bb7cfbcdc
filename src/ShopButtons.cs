/*
 * Starts the purchase of the configured shop item when pressed, after stopping the GUI count
 * clock. Crash protection is earned by showing a rewarded ad; any other item is bought through
 * BillingStore using its Android product ID. A successful purchase hands the returned product ID
 * to ShopController to consume.
 */
using UnityEngine;

public class ShopButtons : MonoBehaviour
{
    public PluginsConfiguration.ShopItems product;
	
	
    public void PromtProduct()
    {	
        if (product==PluginsConfiguration.ShopItems.protection) 
		{
			SingletonBehaviour<AdsManager>.instance.ShowAd(AdsManager.AdPlacement.RewardCrashProtection);
        }
		else if (product==PluginsConfiguration.ShopItems.removeAds) 
		{
			BuyProduct();
        }
        else
        {	
			BuyProduct();
        }
    }
    void OnPress(bool pressed)
    {	
        if (pressed)
		{
			SingletonBehaviour<GUIController>.instance.StopCountClock();
			PromtProduct();
		}
    }
	
    /// <summary>
    /// The listener is removed first so one dialog triggers at most one purchase; YES buys, NO only
    /// logs.
    /// </summary>
    void OnDialogClose(CEvent e)
    {
        //Remove the delegate;
        e.dispatcher.removeEventListener("complete", OnDialogClose);
        
		switch ((MNDialogResult)e.data)
        {
        	case MNDialogResult.YES:
            	BuyProduct();
            	break;

        	case MNDialogResult.NO:
            	Debug.Log ("Nobuttonpressed");
            	break;
        }
    }
	
	void BuyProduct()
	{
        if (product==PluginsConfiguration.ShopItems.protection ) 
		{
			SingletonBehaviour<AdsManager>.instance.ShowAd(AdsManager.AdPlacement.RewardCrashProtection);
		}
		else
		{
			BillingStore.Purchase(PluginsConfiguration.shopProductsAndroid[product], OnPurchaseCompleted);
		}
	}
	
    /// <summary>
    /// Failed purchases are ignored; only a success reaches ShopController.
    /// </summary>
    void OnPurchaseCompleted(bool succeded, string productId)
    {
		if(succeded == true)
		{
        	SingletonBehaviour<ShopController>.instance.ConsumeProduct(productId);
		}
    }
}
