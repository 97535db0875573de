/*
 * Links the popup's purchase buttons to Unibiller and applies what the store reports back. Awake
 * sets the static Instance and starts billing, and OnEnable and OnDisable attach and detach the
 * click and store handlers. A click records the gate and item in Choose, logs the choice, then
 * starts a purchase or a restore. PurchaseComplete opens what was bought, logs checkout with the
 * recorded gate and item, refreshes the gates and the menu, then raises ClickOK.
 */
using UnityEngine;

/// <summary>
/// Answers the popup's store buttons through Unibiller and opens what was bought. Lives in the
/// Persistency scene.
/// </summary>
public class InappManager : MonoBehaviour {

	public static InappManager Instance;
	/// <summary>
	/// False until Unibiller reports ready with any state other than CRITICAL_ERROR.
	/// </summary>
	public bool initilasied;

	#region Current Purchase
	Gate currGate;
	Analytics.ItemType currItem;
	/// <summary>
	/// Counts PurchaseComplete calls since the last Restore; a zero at TransactionsRestored means
	/// nothing came back.
	/// </summary>
	int restoredCount;
	#endregion

	void Awake ()
	{
		Instance = this;
		// BillerReady is attached before Initialise, so a ready report made during that call still
		// reaches it.
		Unibiller.onBillerReady += BillerReady;
		Unibiller.Initialise();
	}

	void OnEnable ()
	{
		EventManager.ClickEpisodeUnlock += EpisodeUnlock;
		EventManager.ClickAllEpisodeUnlock += AllEpisodeUnlock;
		EventManager.ClickRemoveAdsUnlock += RemoveAdsUnlock;
		EventManager.ClickRestore += Restore;
		Unibiller.onPurchaseComplete += PurchaseComplete;
		Unibiller.onPurchaseFailed += PurchaseFailed;
		Unibiller.onTransactionsRestored += TransactionsRestored;
	}

	void OnDisable ()
	{
		EventManager.ClickEpisodeUnlock -= EpisodeUnlock;
		EventManager.ClickAllEpisodeUnlock -= AllEpisodeUnlock;
		EventManager.ClickRemoveAdsUnlock -= RemoveAdsUnlock;
		EventManager.ClickRestore -= Restore;
		Unibiller.onPurchaseComplete -= PurchaseComplete;
		Unibiller.onPurchaseFailed -= PurchaseFailed;
		Unibiller.onTransactionsRestored -= TransactionsRestored;
		Unibiller.onBillerReady -= BillerReady;
	}

	public static int GetPurchaseCount (string id)
	{
		return Unibiller.GetPurchaseCount(id);
	}

	void BillerReady (UnibillState state)
	{
		initilasied = state != UnibillState.CRITICAL_ERROR;
	}

	#region Clicks
	void EpisodeUnlock ()
	{
		Buy(MenuPopup.i.currGate.InAppId, Analytics.ItemType.World);
	}

	void AllEpisodeUnlock ()
	{
		Buy(C.BuyAllPurchId, Analytics.ItemType.All);
	}

	void RemoveAdsUnlock ()
	{
		Buy(C.NoAdsPurchId, Analytics.ItemType.NoAds);
	}

	void Restore ()
	{
		restoredCount = 0;
		Choose(Analytics.ItemType.Restore);
		Unibiller.restoreTransactions();
	}

	void Buy (string id, Analytics.ItemType item)
	{
		Choose(item);
		Unibiller.initiatePurchase(id);
	}

	/// <summary>
	/// Keeps the popup's gate and the item for the Checkout log.
	/// </summary>
	void Choose (Analytics.ItemType item)
	{
		currGate = MenuPopup.i.currGate;
		currItem = item;
		Analytics.LogChooseItem(currGate, item);
	}
	#endregion

	#region Store Answers
	void PurchaseComplete (PurchasableItem item)
	{
		restoredCount++;
		// The buy-all id opens everything and the no-ads id removes ads. Any other id opens every
		// gate whose InAppId matches it.
		if(item.Id == C.BuyAllPurchId)
			Settings.AllHardOpen = true;
		else if(item.Id == C.NoAdsPurchId)
			Settings.NoAds = true;
		else
			foreach(Gate gate in Settings.gates)
				if(gate.InAppId == item.Id)
					gate.OpenGate();
		// currGate and currItem come from the last click, including for items that come back
		// through a restore.
		Analytics.LogCheckout(currGate, currItem);
		Settings.RefreshAllGates();
		EventManager.RaiseRefreshMenu();
		EventManager.RaiseClickOK();
	}

	void PurchaseFailed (PurchasableItem item)
	{
		EventManager.RaiseDialogOSF("Purchase failed");
	}

	void TransactionsRestored (bool success)
	{
		// Restore brings each bought item through PurchaseComplete first.
		if(restoredCount == 0)
			EventManager.RaiseDialogOSF("Nothing to restore");
	}
	#endregion
}
