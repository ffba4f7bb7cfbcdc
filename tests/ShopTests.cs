/*
 * Shop tests on the shared scene, pressing shop buttons through InProcessGame.Press. Relock clears
 * every purchase before each test and between the steps of the paid test, and Unlocked reports
 * whether any purchase took effect. The paid test sets the static BillingStore.answerPaid, then
 * restores it in finally, along with the ad and protection flags and the hidden Remove Ads
 * buttons, so that later tests see an unpaid store even after a failed assertion.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Shop items go to the store stand-in, which answers unpaid unless a test makes it answer paid.
/// </summary>
[Collection("game")]
public class ShopTests
{
	readonly InProcessGame game;
	readonly string[] items = { "Button - Invincible Mode", "Button - Fun Mode", "Button - Kids Mode", "Button - All Modes", "Button - 1 Remove Ads", "Button - Unlock Levels", "Button - Unlock Cars", "Button - Unlimited Protection", "Button - Restore" };

	public ShopTests(InProcessGame game)
	{
		this.game = game;
		game.Menu();
		Relock();
	}

	void Relock()
	{
		game.gm.removeAds = false;
		game.gm.crashProtectionBought = false;
		PlayerPrefsX.SetBoolArray("ModesUnlocked", new bool[3]);
		game.gm.unlockedCars = new[] { 1, 0, 0 };
		foreach (int[] car in game.gm.levelsUnlocked)
		{
			// Index 0 is kept, so each car's first level stays open while the rest lock.
			System.Array.Clear(car, 1, car.Length - 1);
		}
		game.gui.EnterShop();
	}

	bool Unlocked()
	{
		return game.gm.removeAds || game.gm.crashProtectionBought || game.gm.IsModeUnlocked(GameManager.GameModes.baby) || game.gm.IsModeUnlocked(GameManager.GameModes.fun)
			|| game.gm.IsModeUnlocked(GameManager.GameModes.kids) || game.gm.IsCarUnlocked(1) || game.gm.levelsUnlocked[0][11] == 1;
	}

	[Fact]
	public void UnpaidPurchasesAndRestoreChangeNothing()
	{
		foreach (string item in items)
		{
			InProcessGame.Press(item);
		}
		Assert.False(Unlocked());
	}

	[Fact]
	public void PaidPurchasesApplyTheirItems()
	{
		BillingStore.answerPaid = true;
		// Both Remove Ads buttons are fetched before any purchase hides them, so finally can show
		// them again.
		GameObject shopButton = game.gui.panelShop.transform.Find("Content").Find("Button - 1 Remove Ads").gameObject;
		GameObject pauseButton = game.gui.panelPause.transform.Find("Content").Find("Button - 1 Remove Ads").gameObject;
		try
		{
			InProcessGame.Press("Button - Fun Mode");
			// Buying a mode also removes ads, but unlocks only that mode.
			Assert.True(game.gm.IsModeUnlocked(GameManager.GameModes.fun) && game.gm.removeAds);
			Assert.False(game.gm.IsModeUnlocked(GameManager.GameModes.kids));
			InProcessGame.Press("Button - Kids Mode");
			InProcessGame.Press("Button - Invincible Mode");
			Assert.True(game.gm.IsModeUnlocked(GameManager.GameModes.kids) && game.gm.IsModeUnlocked(GameManager.GameModes.baby));
			Relock();
			InProcessGame.Press("Button - All Modes");
			// All Modes also opens car 2 and its last level, index 11.
			Assert.True(game.gm.IsModeUnlocked(GameManager.GameModes.fun) && game.gm.IsCarUnlocked(2) && game.gm.levelsUnlocked[2][11] == 1);
			Relock();
			InProcessGame.Press("Button - 1 Remove Ads");
			Assert.True(game.gm.removeAds);
			game.gui.EnterShop();
			// Re-entering the shop after the purchase leaves no active Remove Ads button.
			Assert.Null(GameObject.Find("Button - 1 Remove Ads"));
			Relock();
			InProcessGame.Press("Button - Unlock Levels");
			Assert.Equal(1, game.gm.levelsUnlocked[0][11]);
			game.gui.EnterShop();
			InProcessGame.Press("Button - Unlock Cars");
			Assert.True(game.gm.IsCarUnlocked(1) && game.gm.IsCarUnlocked(2));
			game.gui.EnterShop();
			InProcessGame.Press("Button - Unlimited Protection");
			// Unlimited Protection removes ads too.
			Assert.True(game.gm.crashProtectionBought && game.gm.removeAds);

			game.StartMission(0);
			game.gui.Pause();
			// The pause panel hides its Remove Ads button as well.
			Assert.Null(GameObject.Find("Button - 1 Remove Ads"));
		}
		finally
		{
			BillingStore.answerPaid = false;
			game.gm.removeAds = false;
			game.gm.crashProtectionBought = false;
			shopButton.SetActive(true);
			pauseButton.SetActive(true);
		}
	}
}
