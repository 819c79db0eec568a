/*
 * A MonoBehaviour that implements AppMarketHelperCallback, so it can be handed to the app market
 * helper as the receiver of its setup, billing, license, inventory, purchase and consume
 * callbacks. In this code every member body is empty or returns a fixed value. The callbacks
 * passed to startInventory and startPurchase are never stored or invoked here, so callers waiting
 * on them get no result.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class KotodamaRakutenShop : MonoBehaviour, AppMarketHelperCallback {

	void Awake(){
    }

	void OnEnable () {
	}

	void OnDisable() {
	}

    public void startInventory(System.Action<HttpRecvData_purchase_PurchaseRakuten> callbackAct) {
    }

    public void queryInventory(){
    }

    public void startPurchase(string productId, System.Action<HttpRecvData_purchase_PurchaseRakuten> callbackAct) {
    }

    /// <summary>
    /// The license check is always reported as failed.
    /// </summary>
    public bool checkLicense() {
        return( false );
    }

	// コールバック実装クラスに実装する場合のメソッド : ヘルパー準備完了時に呼び出されます
	public void OnAppMarketSetupFinished(){
	}

	// コールバック実装クラスに実装する場合のメソッド : ヘルパーからのエラーコールバック
	public void OnAppMarketError( string action, string message ){
	}

	// コールバック実装クラスに実装する場合のメソッド : 課金機能初期化時に呼び出されます ( 自動 )
	public void OnInitBIllingFinished( IabResult result ){
    }

	// コールバック実装クラスに実装する場合のメソッド : 契約商品情報問い合わせ(商品一覧)時に呼び出されます
	public void OnIabQuerySkuDetailsFinished( IabResult result, Dictionary<string, IabSkuDetails> skuDetailsDictionary ){
	}

	// コールバック実装クラスに実装する場合のメソッド : ライセンス認証機能初期化時に呼び出されます ( 自動 )
	public void OnInitLicenseFinished(){
    }

	// コールバック実装クラスに実装する場合のメソッド : ライセンスチェック結果タイミング時に呼び出されます ( 自動 )
	public void OnLicenseCheckFinished( bool isSucceed, bool isLicensed ){
	}

	// コールバック実装クラスに実装する場合のメソッド : 未消費商品一覧取得・購入商品情報取得(商品管理画面)出力時に呼び出されます
	public void OnIabQueryInventoryFinished( IabResult result, IabInventory inventory ){
	}

	// コールバック実装クラスに実装する場合のメソッド : 購入結果タイミング
	public void OnIabPurchaseFinished( IabResult result, IabPurchase purchase ){
	}

	// コールバック実装クラスに実装する場合のメソッド : サブスクリプション購入結果タイミング
	public void OnIabSubscriptionPurchaseFinished( IabResult result, IabPurchase purchase ){
	}

	// コールバック実装クラスに実装する場合のメソッド : 消費完了
	public void OnIabConsumeFinished( IabResult result, IabPurchase purchase ){
	}

    /// <summary>
    /// Returns 0 whatever recvData contains.
    /// </summary>
    public int onFinish_purchase_Purchase( HttpRecvData_purchase_PurchaseRakuten recvData ){
        return( 0 );
    }
}
