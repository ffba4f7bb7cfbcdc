// Stand-in for the ad network: no ad is shown. An interstitial is logged unless ads are removed; a
// rewarded video counts as watched to the end and credits GUIController, as the ad plug-in calls back.
using UnityEngine;

public class AdsManager : SingletonBehaviour<AdsManager>
{
	public enum AdPlacement
	{
		GamePass,
		GameOver,
		RewardUnlockCar1,
		RewardUnlockCar2,
		RewardCrashProtection
	}

	public void HideBannerAd()
	{
		// The stand-in never shows a banner.
	}

	public void ShowAd(AdPlacement placement)
	{
		if (placement == AdPlacement.GamePass || placement == AdPlacement.GameOver)
		{
			if (!SingletonBehaviour<GameManager>.instance.removeAds)
			{
				Debug.Log("Ad: " + placement);
			}
			return;
		}
		Debug.Log("Ad: " + placement + " watched to the end");
		SingletonBehaviour<GUIController>.instance.gameObject.SendMessage("RVAdCredited", 1);
	}
}
