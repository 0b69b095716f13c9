// Stand-in for Prime31's GoogleIAB (Google Play in-app billing): records requests and answers unpaid.
using System.Collections.Generic;

public class GoogleIAB
{
	// Test hooks: what the game asked of the store.
	public static readonly List<string[]> InventoryQueries = new List<string[]>();
	public static readonly List<string> PurchaseRequests = new List<string>();
	public static readonly List<string> ConsumeRequests = new List<string>();

	public static void init(string publicKey)
	{
	}

	// The answer (GoogleIABManager.RaiseQueryInventorySucceeded/Failed) comes only when raised.
	public static void queryInventory(string[] skus)
	{
		InventoryQueries.Add(skus);
	}

	// Nothing is paid here: the request is recorded and fails at once. Only a test's own
	// GoogleIABManager.RaisePurchaseSucceeded makes a purchase succeed.
	public static void purchaseProduct(string sku)
	{
		PurchaseRequests.Add(sku);
		GoogleIABManager.RaisePurchaseFailed("Purchase not made: no billing here (" + sku + ")");
	}

	public static void consumeProduct(string sku)
	{
		ConsumeRequests.Add(sku);
	}
}
