/*
 * Store tests for the gate popup's purchase and restore buttons, and for the way a gate decides to
 * open. Purchases go through Unibiller, and Checkout and choose-item events go to the tracker.
 */
using System.Linq;
using com.cooladata.tracking.sdk.unity;
using UnityEngine;
using Xunit;

public class StoreTests : MenuTest
{
	[Fact]
	public void UnpaidEpisodeUnlockIsLoggedAndADialogSaysSoUntilOK()
	{
		Run("frames 5");
		PopUp(2);
		Click(-450, -200);
		// Nothing is bought, so the world 3 unlock logs its choice and fails.
		Assert.Contains("Choose item => episode_id:3  level_id:1  gate_type:Hard  item_purchased:World3  localised_price:1.99", Log);
		Assert.Equal("Purchase failed", MenuPopup.i.MsgText.text);
		Assert.True(MenuPopup.i.OKButton.activeSelf);
		Click(0, -200);
		Run("frames 60");
		Assert.True(MenuPopup.i.transform.position.y > 1600);
		Assert.True(Button(3, 1).Lock.activeSelf);
	}

	/// The only test that marks an item bought (the store keeps it for the process).
	[Fact]
	public void RefreshGateOpensBySavedStateStarsPurchaseOrAllHardAndAPurchaseOpensItsGate()
	{
		Run("frames 5");
		Gate soft = Settings.GetGate(new LevelNumber(2, 1)), hard = Settings.GetGate(new LevelNumber(3, 1));
		Settings.StarsCollected = 29;
		soft.RefreshGate();
		// 29 stars are one short of the soft gate's 30.
		Assert.False(soft.isOpen);
		Settings.StarsCollected = 30;
		soft.RefreshGate();
		Settings.StarsCollected = 0;
		soft.RefreshGate();
		// Once opened at 30 stars, the gate stays open with 0 stars, from its saved state.
		Assert.True(soft.isOpen);
		hard.RefreshGate();
		Assert.False(hard.isOpen);
		Assert.Equal("$1.99", hard.localisedPrice);
		Settings.AllHardOpen = true;
		Gate noStars = new Gate { WorldId = 4, Level = 1 };
		noStars.RefreshGate();
		// A gate built by hand without stars stays closed even with AllHardOpen on.
		Assert.False(noStars.isOpen);
		hard.RefreshGate();
		Assert.True(hard.isOpen);
		Settings.AllHardOpen = false;

		PopUp(4);
		Click(450, -200);
		// With nothing bought, restore only says so.
		Assert.Equal("Nothing to restore", MenuPopup.i.MsgText.text);
		Click(0, -200);
		PopUp(0);
		Unibiller.MarkBought("com.game.world5");
		Click(-450, -200);
		Run("frames 60");
		TrackedEvent checkout = CoolaDataTracker.getInstance().events.Last(e => e.Name == "Checkout");
		Assert.Equal("World5", checkout.Parameters["item_purchased"]);
		Assert.Equal("1.99", checkout.Parameters["localised_price"]);
		Assert.False(Button(5, 1).Lock.activeSelf);
		Assert.True(MenuPopup.i.transform.position.y > 1600);
		PlayerPrefs.DeleteKey("GateOpen_5-1");
		Gate bought = Settings.GetGate(new LevelNumber(5, 1));
		bought.RefreshGate();
		// With the saved key deleted, the purchase alone reopens the gate and saves the key again.
		Assert.True(bought.isOpen);
		Assert.Equal(1, PlayerPrefs.GetInt("GateOpen_5-1"));
	}
}
