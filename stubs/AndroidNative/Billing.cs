// Stand-ins for Stan's Assets "Android Native" in-app billing (the plug-in and Google Play's store are
// not on this machine). The store answers unpaid: LoadStore and RetrieveProducDetails report success on
// the next frame with an empty inventory, and Purchase fails (BillingResult.isSuccess false, response 3,
// billing unavailable). Only a test's own call to SetPurchaseResultForTest makes Purchase succeed; a
// successful purchase is put in the inventory until Consume takes it out.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GooglePurchaseTemplate
{
	public string SKU;
	public string orderId;
	public string originalJson;
}

public class BillingResult
{
	// Google Play billing response codes
	public const int BILLING_RESPONSE_RESULT_OK = 0;
	public const int BILLING_RESPONSE_RESULT_BILLING_UNAVAILABLE = 3;
	public const int BILLING_RESPONSE_RESULT_ITEM_NOT_OWNED = 8;

	readonly int _response;
	readonly string _message;
	readonly GooglePurchaseTemplate _purchase;

	public BillingResult(int response, string message, GooglePurchaseTemplate purchase = null)
	{
		_response = response;
		_message = message;
		_purchase = purchase;
	}

	public int response { get { return _response; } }
	public string message { get { return _message; } }
	public GooglePurchaseTemplate purchase { get { return _purchase; } }
	public bool isSuccess { get { return _response == BILLING_RESPONSE_RESULT_OK; } }
}

public class AndroidInventory
{
	readonly List<GooglePurchaseTemplate> purchases = new List<GooglePurchaseTemplate>();

	public List<GooglePurchaseTemplate> Purchases
	{
		get { return purchases; }
	}

	public bool IsProductPurchased(string SKU)
	{
		return purchases.Exists(p => p.SKU == SKU);
	}
}

public class AndroidInAppPurchaseManager : SA_Singleton<AndroidInAppPurchaseManager>
{
	public static event Action<BillingResult> ActionBillingSetupFinished = delegate { };
	public static event Action<BillingResult> ActionRetrieveProducsFinished = delegate { };
	public static event Action<BillingResult> ActionProductPurchased = delegate { };
	public static event Action<BillingResult> ActionProductConsumed = delegate { };

	static bool purchaseSucceedsForTest;
	static string orderIdForTest;
	static string originalJsonForTest;
	static int testOrderCount;

	/// <summary>
	/// Test hook: with success true, later Purchase calls succeed with the given receipt (or a made-up
	/// one: orderId "TEST-ORDER-n" and a JSON receipt naming the product); with false the store goes
	/// back to answering unpaid. Nothing but a test calls this.
	/// </summary>
	public static void SetPurchaseResultForTest(bool success, string orderId = null, string originalJson = null)
	{
		purchaseSucceedsForTest = success;
		orderIdForTest = orderId;
		originalJsonForTest = originalJson;
	}

	readonly AndroidInventory inventory = new AndroidInventory();

	public AndroidInventory Inventory
	{
		get { return inventory; }
	}

	public void LoadStore()
	{
		Debug.Log("AndroidInAppPurchaseManager.LoadStore");
		AnswerLater(delegate { ActionBillingSetupFinished(new BillingResult(BillingResult.BILLING_RESPONSE_RESULT_OK, "Setup successful.")); });
	}

	public void RetrieveProducDetails()
	{
		Debug.Log("AndroidInAppPurchaseManager.RetrieveProducDetails");
		AnswerLater(delegate { ActionRetrieveProducsFinished(new BillingResult(BillingResult.BILLING_RESPONSE_RESULT_OK, "Inventory refresh done.")); });
	}

	public void Purchase(string SKU)
	{
		Debug.Log("AndroidInAppPurchaseManager.Purchase " + SKU);
		if (!purchaseSucceedsForTest)
		{
			AnswerLater(delegate {
				ActionProductPurchased(new BillingResult(BillingResult.BILLING_RESPONSE_RESULT_BILLING_UNAVAILABLE,
					"Billing is not available: no purchase is possible on this machine."));
			});
			return;
		}
		testOrderCount++;
		GooglePurchaseTemplate purchase = new GooglePurchaseTemplate();
		purchase.SKU = SKU;
		purchase.orderId = orderIdForTest ?? "TEST-ORDER-" + testOrderCount;
		purchase.originalJson = originalJsonForTest ?? System.Text.Json.JsonSerializer.Serialize(new Dictionary<string, object> {
			{ "orderId", purchase.orderId }, { "productId", SKU }, { "purchaseState", 0 } });
		inventory.Purchases.Add(purchase);
		AnswerLater(delegate { ActionProductPurchased(new BillingResult(BillingResult.BILLING_RESPONSE_RESULT_OK, "Purchase successful.", purchase)); });
	}

	public void Consume(string SKU)
	{
		Debug.Log("AndroidInAppPurchaseManager.Consume " + SKU);
		GooglePurchaseTemplate owned = inventory.Purchases.Find(p => p.SKU == SKU);
		if (owned == null)
		{
			AnswerLater(delegate { ActionProductConsumed(new BillingResult(BillingResult.BILLING_RESPONSE_RESULT_ITEM_NOT_OWNED, "Item not owned.")); });
			return;
		}
		inventory.Purchases.Remove(owned);
		AnswerLater(delegate { ActionProductConsumed(new BillingResult(BillingResult.BILLING_RESPONSE_RESULT_OK, "Consumed.", owned)); });
	}
}
