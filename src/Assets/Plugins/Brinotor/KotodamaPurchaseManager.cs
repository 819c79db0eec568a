/*
 * Runs one Google shop operation at a time, either an inventory query or a purchase. Each run
 * creates a temporary GameObject with a KotodamaGoogleShop component. A coroutine waits until the
 * helper reports it is initialized and then starts the operation. The helper's completion callback
 * destroys the temporary object and passes the result to the caller's onFinish. Because obj,
 * helper and onFinish are shared fields, starting a second operation before the first completes
 * overwrites them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;

public class KotodamaPurchaseManager : SingletonMonoBehaviour<KotodamaPurchaseManager> {
    private GameObject obj;
    private KotodamaGoogleShop helper;
    private System.Action<HttpRecvData_purchase_PurchaseAndroid> onFinish;
    private string objName = "KotodamaGoogleShopObj";

    public void inventory(System.Action<HttpRecvData_purchase_PurchaseAndroid> onFinish) {
        this.onFinish = onFinish;

        obj = new GameObject();
        obj.name = objName;
        helper = obj.AddComponent<KotodamaGoogleShop>();

        StartCoroutine(initialiseIABinventory());
    }
    private IEnumerator initialiseIABinventory() {
        while (!helper.initialized) yield return 0;
        helper.startInventory(onFinishInventory);
    }
    public void onFinishInventory(HttpRecvData_purchase_PurchaseAndroid recvData) {
        Debug.Log("IABTEST:in onFinishInventory(" + JsonMapper.ToJson(recvData) + ")");
        // The object is destroyed and the field cleared before onFinish runs, so a callback that
        // starts another operation gets a fresh object.
        Object.Destroy(obj);
        obj = null;
        onFinish(recvData);
    }

    public void purchase(string productId, System.Action<HttpRecvData_purchase_PurchaseAndroid> onFinish) {
        this.onFinish = onFinish;

        obj = new GameObject();
        obj.name = objName;
        helper = obj.AddComponent<KotodamaGoogleShop>();

        StartCoroutine(initialiseIABpurchase(productId));
    }
    private IEnumerator initialiseIABpurchase(string productId) {
        while (!helper.initialized) yield return 0;
        helper.startPurchase(productId, onFinishPurchase);
    }
    public void onFinishPurchase(HttpRecvData_purchase_PurchaseAndroid recvData) {
        Debug.Log("IABTEST:in onFinishPurchase(" + JsonMapper.ToJson(recvData) + ")");
        Object.Destroy(obj);
        obj = null;
        onFinish(recvData);
    }
}
