// Stand-in for Prime31's Google Play in-app billing plugin (GoogleIAB, GoogleIABManager, GooglePurchase, GoogleSkuInfo).
// Nothing can be paid here: init and inventory queries succeed with no products owned,
// every purchase and consume fails with "billing is not available here". Answers come at once, as events.
using System;
using System.Collections.Generic;

public static class GoogleIAB {
	public const string NotAvailable = "billing is not available here";
	private const int BILLING_RESPONSE_RESULT_BILLING_UNAVAILABLE = 3;

	public static void init(string publicKey) {
		GoogleIABManager.fireBillingSupported();
	}

	public static void enableLogging(bool shouldEnable) {
	}

	public static void setAutoVerifySignatures(bool shouldVerify) {
	}

	public static void unbindService() {
	}

	public static void queryInventory(string[] skus) {
		GoogleIABManager.fireQueryInventorySucceeded(new List<GooglePurchase>(), new List<GoogleSkuInfo>());
	}

	public static void purchaseProduct(string sku, string developerPayload) {
		GoogleIABManager.firePurchaseFailed(NotAvailable, BILLING_RESPONSE_RESULT_BILLING_UNAVAILABLE);
	}

	public static void consumeProduct(string sku) {
		GoogleIABManager.fireConsumePurchaseFailed(NotAvailable);
	}
}

public static class GoogleIABManager {
// The success events of purchases are never raised here, but the game subscribes to them.
#pragma warning disable 0067
	public static event Action billingSupportedEvent;
	public static event Action<string> billingNotSupportedEvent;
	public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static event Action<string> queryInventoryFailedEvent;
	public static event Action<string, string> purchaseCompleteAwaitingVerificationEvent;
	public static event Action<GooglePurchase> purchaseSucceededEvent;
	public static event Action<string, int> purchaseFailedEvent;
	public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
	public static event Action<string> consumePurchaseFailedEvent;
#pragma warning restore 0067

	internal static void fireBillingSupported() {
		if(billingSupportedEvent != null) billingSupportedEvent();
	}

	internal static void fireQueryInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus) {
		if(queryInventorySucceededEvent != null) queryInventorySucceededEvent(purchases, skus);
	}

	internal static void firePurchaseFailed(string error, int response) {
		if(purchaseFailedEvent != null) purchaseFailedEvent(error, response);
	}

	internal static void fireConsumePurchaseFailed(string error) {
		if(consumePurchaseFailedEvent != null) consumePurchaseFailedEvent(error);
	}
}

public class GooglePurchase {
	public string originalJson { get; private set; }
	public string signature { get; private set; }
}

public class GoogleSkuInfo {
}
