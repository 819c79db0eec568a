/*
 * Runs Google Play billing for the shop and reports each outcome through one caller-supplied
 * callback. OnEnable subscribes handlers to GoogleIABManager events, OnDisable removes them and
 * unbinds, and Start initialises GoogleIAB. startInventory and startPurchase store the callback,
 * and the flow then goes: inventory or purchase success, a server check through
 * KotodamaHttpAccessor.purchase_Purchase, onFinish_purchase_Purchase saving the server reply and
 * consuming the product, and consumePurchaseSucceededEvent passing that saved reply to the
 * callback. Every failure event builds a fresh reply that carries only an error code and calls the
 * callback at once.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Security.Cryptography;
using UnityEngine;
using LitJson;

public class KotodamaGoogleShop : MonoBehaviour
{
	/// <summary>
	/// Only one callback is held; each startInventory or startPurchase call replaces the previous
	/// one, and all event handlers report to whichever was set last.
	/// </summary>
	private Action<HttpRecvData_purchase_PurchaseAndroid> callbackAct;
	/// <summary>
	/// Server reply kept between onFinish_purchase_Purchase and the consume success event, which
	/// hands it to callbackAct; it is cleared before each server call.
	/// </summary>
	private HttpRecvData_purchase_PurchaseAndroid recvData;

	public string productId = string.Empty;
	/// <summary>
	/// Set only by billingSupportedEvent; nothing in this class reads it.
	/// </summary>
	public bool initialized = false;

	void Start() {
		Debug.Log("IABTEST:in Start()");
			GoogleIAB.init("YOUR_GOOGLE_PLAY_LICENSE_PUBLIC_KEY");
	}

	void OnEnable() {
		Debug.Log("IABTEST:in OnEnable()");
		// Listen to all events
		GoogleIAB.enableLogging(false);
		// With automatic signature checks off, the raw purchase JSON and signature go to the app
		// server instead, in purchaseSucceededEvent and queryInventorySucceededEvent.
		GoogleIAB.setAutoVerifySignatures(false);
		GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += purchaseCompleteAwaitingVerificationEvent;
		GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
	}
	
	
	void OnDisable() {
		Debug.Log("IABTEST:in OnDisable()");
		// Remove all event handlers
		GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent -= billingNotSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent -= purchaseCompleteAwaitingVerificationEvent;
		GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
		
		// Unbind so we don't get any more callbacks. Do not call if you are sharing the helper class
		// with other classes.
		GoogleIAB.unbindService();
	}
	
	public void startInventory(Action<HttpRecvData_purchase_PurchaseAndroid> callbackAct){
		Debug.Log("IABTEST:in startInventory()");
		this.callbackAct = callbackAct;
		queryInventory();
	}

	public void startPurchase(string productId,Action<HttpRecvData_purchase_PurchaseAndroid> callbackAct){
		Debug.Log("IABTEST:in startPurchase()");
		this.productId = productId;
		this.callbackAct = callbackAct;
		// The user id goes to purchaseProduct as a string second argument alongside the product
		// id.
		GoogleIAB.purchaseProduct(productId,KotodamaDataManager.userId.ToString());
	}

	#region Event Handlers
	
	// These methods get called as events from IABHelper fire
	void billingSupportedEvent() {
		Debug.Log("IABTEST:in billingSupportedEvent()");
		initialized = true;
	}


	public void queryInventory() {
		Debug.Log("IABTEST:in queryInventory()");
		// Queries every product id listed in the m_ShopPurchaseLineup master.
		List<m_ShopPurchaseLineup> mst = KotodamaDataManager.getMst<m_ShopPurchaseLineup>();
		List<string> skus = new List<string>();
		foreach(m_ShopPurchaseLineup m in mst){
			skus.Add(m.productId);
		}
		GoogleIAB.queryInventory(skus.ToArray());
	}

	void queryInventorySucceededEvent(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus) {
		Debug.Log("IABTEST:in queryInventorySucceededEvent()");
		// Only purchases[0] is sent to the server per query; any other purchases are not handled
		// in this call.
		if(purchases.Count > 0){
			Debug.Log("IABTEST:Access To App Server");
			recvData = null;
			KotodamaHttpAccessor.purchase_Purchase(
				purchases[0].originalJson,
				purchases[0].signature,
				onFinish_purchase_Purchase
			);
		}
		else{
			Debug.Log("IABTEST:End");
			// No pending purchase: report Success with an otherwise empty reply so the caller can
			// continue.
			this.recvData = new HttpRecvData_purchase_PurchaseAndroid();
			this.recvData.r = HttpRecvDataBase.RCode.Success;
			callbackAct(this.recvData);
		}
	}

	// You should verify this purchase on your server, interface is the same
	// as the iOS IAP.
	void purchaseSucceededEvent(GooglePurchase purchase) {
		Debug.Log("IABTEST:in purchaseSucceededEvent(略)");
		recvData = null;
		KotodamaHttpAccessor.purchase_Purchase(
			purchase.originalJson,
			purchase.signature,
			onFinish_purchase_Purchase
		);
	}

	// If you are using your own verification, this event will fire instead
	// Parameters are the raw data string and signature
	void purchaseCompleteAwaitingVerificationEvent(string purchaseData, string signature) {
		Debug.Log("IABTEST:in purchaseCompleteAwaitingVerificationEvent");
	}



	public int onFinish_purchase_Purchase(HttpRecvData_purchase_PurchaseAndroid recvData)
	{
		Debug.Log("IABTEST:in onFinish_purchase_Purchase("+JsonMapper.ToJson(recvData)+")");
		this.recvData = recvData;
		// Consumes the productId from the server reply, not the productId field set by
		// startPurchase; the callback fires only after the consume succeeds.
		GoogleIAB.consumeProduct(recvData.productId);
		return 0;
	}


	void consumePurchaseSucceededEvent(GooglePurchase purchase) {
		Debug.Log("IABTEST:in consumePurchaseSucceededEvent("+purchase.originalJson+")");
		callbackAct(recvData);
	}
	
	void billingNotSupportedEvent(string error) {
		Debug.Log("IABTEST:in billingNotSupportedEvent("+error+")");
		recvData = new HttpRecvData_purchase_PurchaseAndroid();
		// Each failure handler replaces recvData with a reply holding only its own RCode:
		// PurchaseUnable here, then PurchaseInventoryFailed, PurchaseFailed and
		// PurchaseConsumeFailed below.
		recvData.r = HttpRecvDataBase.RCode.PurchaseUnable;
		callbackAct(recvData);
	}
	void queryInventoryFailedEvent(string error) {
		Debug.Log("IABTEST:in queryInventoryFailedEvent("+error+")");
		recvData = new HttpRecvData_purchase_PurchaseAndroid();
		recvData.r = HttpRecvDataBase.RCode.PurchaseInventoryFailed;
		callbackAct(recvData);
	}
	void purchaseFailedEvent(string error, int response) {
		Debug.Log("IABTEST:in purchaseFailedEvent("+error+","+response+")");
		recvData = new HttpRecvData_purchase_PurchaseAndroid();
		recvData.r = HttpRecvDataBase.RCode.PurchaseFailed;
		callbackAct(recvData);
	}
	void consumePurchaseFailedEvent(string error) {
		Debug.Log("IABTEST:in consumePurchaseFailedEvent("+error+")");
		recvData = new HttpRecvData_purchase_PurchaseAndroid();
		recvData.r = HttpRecvDataBase.RCode.PurchaseConsumeFailed;
		callbackAct(recvData);
	}


	#endregion
}
