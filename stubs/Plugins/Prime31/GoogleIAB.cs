// Stand-in for the Prime31 Google in-app billing plug-in (GoogleIAB, GoogleIABManager's events,
// GooglePurchase, GoogleSkuInfo, Prime31.Utils, namespace P31RestKit). Written from the scripts'
// calls. It answers unpaid: billing is there and the store lists the products asked for (with no
// price: it knows none), but it sells nothing: an inventory query gives only the purchases it
// holds, a purchase is never paid (it ends as cancelled, -1005) and so none completes by itself.
// Only a test's own call to GoogleIAB.TestPurchase may set one. Answers come on a later frame, as
// the native plug-in's do.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class GooglePurchase
{
	public string orderId { get; set; }
	public string productId { get; set; }
	public string originalJson { get; set; }
	public string signature { get; set; }
	public override string ToString() { return "<GooglePurchase> orderId: " + orderId + ", productId: " + productId; }
}

public class GoogleSkuInfo
{
	public string productId { get; set; }
	public string price { get; set; }
	public long priceAmountMicros { get; set; }
	public override string ToString() { return "<GoogleSkuInfo> productId: " + productId + ", price: " + price; }
}

public static class GoogleIABManager
{
#pragma warning disable CS0067	// never raised: billing is always there and the inventory query never fails
	public static event Action billingSupportedEvent;
	public static event Action<string> billingNotSupportedEvent;
	public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static event Action<string> queryInventoryFailedEvent;
	public static event Action<string, string> purchaseCompleteAwaitingVerificationEvent;
	public static event Action<GooglePurchase> purchaseSucceededEvent;
	public static event Action<string, int> purchaseFailedEvent;
	public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
	public static event Action<string> consumePurchaseFailedEvent;
#pragma warning restore CS0067

	internal static void BillingSupported() { billingSupportedEvent?.Invoke(); }
	internal static void QueryInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus) { queryInventorySucceededEvent?.Invoke(purchases, skus); }
	internal static void PurchaseCompleteAwaitingVerification(string data, string signature) { purchaseCompleteAwaitingVerificationEvent?.Invoke(data, signature); }
	internal static void PurchaseSucceeded(GooglePurchase purchase) { purchaseSucceededEvent?.Invoke(purchase); }
	internal static void PurchaseFailed(string error, int response) { purchaseFailedEvent?.Invoke(error, response); }
	internal static void ConsumePurchaseSucceeded(GooglePurchase purchase) { consumePurchaseSucceededEvent?.Invoke(purchase); }
	internal static void ConsumePurchaseFailed(string error) { consumePurchaseFailedEvent?.Invoke(error); }
}

public static class GoogleIAB
{
	/// <summary>The response of a purchase that was not paid for (the scripts read it as cancelled).</summary>
	public const int NotPaid = -1005;

	static readonly List<GooglePurchase> s_owned = new List<GooglePurchase>();

	public static void init(string publicKey)
	{
		NativeCallbacks.Later(GoogleIABManager.BillingSupported);
	}

	public static void setAutoVerifySignatures(bool shouldVerify) { }

	public static void unbindService() { }

	public static void queryInventory(IEnumerable<string> skus)
	{
		var wanted = new HashSet<string>(skus ?? new string[0]);
		List<GooglePurchase> owned = s_owned.Where(p => wanted.Contains(p.productId)).ToList();
		List<GoogleSkuInfo> listed = wanted.Select(id => new GoogleSkuInfo { productId = id, price = string.Empty }).ToList();
		NativeCallbacks.Later(() => GoogleIABManager.QueryInventorySucceeded(owned, listed));
	}

	public static void purchaseProduct(string sku, string developerPayload)
	{
		NativeCallbacks.Later(() => GoogleIABManager.PurchaseFailed("the purchase of " + sku + " was not paid", NotPaid));
	}

	public static void consumeProduct(string sku)
	{
		GooglePurchase purchase = s_owned.FirstOrDefault(p => p.productId == sku);
		if (purchase != null) s_owned.Remove(purchase);
		NativeCallbacks.Later(() =>
		{
			if (purchase != null) GoogleIABManager.ConsumePurchaseSucceeded(purchase);
			else GoogleIABManager.ConsumePurchaseFailed("the item " + sku + " is not owned");
		});
	}

	/// <summary>For tests only: completes a purchase as the store would after payment (the purchase is then owned until consumed).</summary>
	public static void TestPurchase(GooglePurchase purchase)
	{
		s_owned.Add(purchase);
		NativeCallbacks.Later(() =>
		{
			GoogleIABManager.PurchaseCompleteAwaitingVerification(purchase.originalJson, purchase.signature);
			GoogleIABManager.PurchaseSucceeded(purchase);
		});
	}
}

namespace Prime31
{
	public static class Utils
	{
		/// <summary>Logs an object, or each item of a list.</summary>
		public static void logObject(object obj)
		{
			var list = obj as IEnumerable;
			if (list == null || obj is string) { UnityEngine.Debug.Log(obj); return; }
			foreach (object item in list) UnityEngine.Debug.Log(item);
		}
	}
}

// The scripts import this namespace of the plug-in's kit and use nothing from it.
namespace P31RestKit { }
