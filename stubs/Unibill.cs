// Stand-in for the Unibill store, a billing service: it answers unpaid, and only a test may mark an item bought.
using System;
using System.Collections.Generic;

public enum UnibillState { SUCCESS, SUCCESS_WITH_ERRORS, CRITICAL_ERROR }

public class PurchasableItem
{
	public string Id;
	public string localizedPriceString;
}

public static class Unibiller
{
	public static event Action<UnibillState> onBillerReady;
	public static event Action<PurchasableItem> onPurchaseComplete;
	public static event Action<PurchasableItem> onPurchaseFailed;
	public static event Action<bool> onTransactionsRestored;

	static Dictionary<string, string> prices = new Dictionary<string, string>();
	static List<string> bought = new List<string>();

	/// Host: the price the store shows for an item.
	public static void SetPrice(string id, string price) { prices[id] = price; }
	/// Tests only: the item counts as paid.
	public static void MarkBought(string id) { if (!bought.Contains(id)) bought.Add(id); }

	public static void Initialise() { if (onBillerReady != null) onBillerReady(UnibillState.SUCCESS); }

	public static PurchasableItem GetPurchasableItemById(string id)
	{
		string p;
		return new PurchasableItem { Id = id, localizedPriceString = prices.TryGetValue(id, out p) ? p : "" };
	}

	public static int GetPurchaseCount(string id) { return bought.Contains(id) ? 1 : 0; }

	public static void initiatePurchase(string id)
	{
		Action<PurchasableItem> e = bought.Contains(id) ? onPurchaseComplete : onPurchaseFailed;
		if (e != null) e(GetPurchasableItemById(id));
	}

	public static void restoreTransactions()
	{
		foreach (string id in bought)
			if (onPurchaseComplete != null) onPurchaseComplete(GetPurchasableItemById(id));
		if (onTransactionsRestored != null) onTransactionsRestored(true);
	}
}
