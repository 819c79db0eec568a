// Stand-in for the Rakuten app market billing helper's callback interface and result types.
// The game's KotodamaRakutenShop implements the callbacks but never calls the helper, so nothing calls them here.
using System.Collections.Generic;

public interface AppMarketHelperCallback {
	void OnAppMarketSetupFinished();
	void OnAppMarketError(string action, string message);
	void OnInitBIllingFinished(IabResult result);
	void OnIabQuerySkuDetailsFinished(IabResult result, Dictionary<string, IabSkuDetails> skuDetailsDictionary);
	void OnInitLicenseFinished();
	void OnLicenseCheckFinished(bool isSucceed, bool isLicensed);
	void OnIabQueryInventoryFinished(IabResult result, IabInventory inventory);
	void OnIabPurchaseFinished(IabResult result, IabPurchase purchase);
	void OnIabSubscriptionPurchaseFinished(IabResult result, IabPurchase purchase);
	void OnIabConsumeFinished(IabResult result, IabPurchase purchase);
}

public class IabResult {
}

public class IabPurchase {
}

public class IabInventory {
}

public class IabSkuDetails {
}
