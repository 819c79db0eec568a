/*
 * Runs the shop scene as a step machine with two fields: requestStep for the page asked for, and
 * nowStep for the page shown. RequestStep ends the current page on ShopGameObject and records the
 * new request. Update waits until ShopGameObject is no longer IsActive, then calls UpdateStep to
 * start the requested page. Requesting ScencEnd ends the scene and moves to nextScene, which
 * EndWork stores.
 */
using UnityEngine;
using System.Linq;
using Brinotor;

/*
 * ショップメイン
 */
[RequireComponent(typeof(ShopGameObject))]
public class ShopMain : MonoBehaviour {
	/// <summary>
	/// Public so other code can set it; any value that differs from nowStep is started by the next
	/// UpdateStep.
	/// </summary>
	public ShopStep requestStep = ShopStep.Top;		// リクエスト中のシーン
	
	ShopGameObject shopGameObject;		// ShopScnene宣言
	/// <summary>
	/// Starts at None, so if Start matches no case, requestStep's default Top differs and the first
	/// Update opens the top page.
	/// </summary>
	ShopStep nowStep;					// 現在のシーン
	GameScene nextScene;				// 次に行きたいシーン

	/*
	 * シーン段階
	 */
	public enum ShopStep {
		None = 0,
		Top,			// トップページ
		StellaShop,		// ステラカタログ
		CrystalShop,	// クリスタルカタログ
		EventsShop,		// イベントカタログ
		BoxDressShop,	// 衣装BOXカタログ
		BoxEventsShop,	// イベントBOXカタログ
		SendHttp,		// データ送信
		ScencEnd,		// シーン終了
	};
	
	/*
	 * 初期
	 */
	void Awake () {
		// Without player status, the component removes itself before it caches ShopGameObject.
		if (KotodamaCommon.myStatus == null) {
			Destroy (this);
			return;
		}

		shopGameObject = GetComponent<ShopGameObject>();
	}

	void OnDestroy() {
		Debug.Log ("Destroy");
	}

	void Start() {
		KotodamaSound.PlayBGM (KotodamaSound.BgmList.BGM0001);

		KotodamaCommon.uiTutorial.SceneStepOpen(GameSceneStep.ShopTop, null);

		// 遷移してきた部屋によって開始ページを分ける
		switch (SingletonMonoBehaviour<GameMain>.instance.changeSceneStep) {
            case GameSceneStep.ShopTop:
                shopGameObject.TopStepStart();
                requestStep = ShopStep.Top;
                nowStep = requestStep;
			    break;
		    case GameSceneStep.ShopCoin:
                shopGameObject.StellaStepStart();
                requestStep = ShopStep.StellaShop;
                nowStep = requestStep;
			    break;
		    case GameSceneStep.ShopCrystal:
                shopGameObject.CrystalStepStart();
                requestStep = ShopStep.CrystalShop;
                nowStep = requestStep;
			    break;
		    case GameSceneStep.ShopEvent:
                shopGameObject.EventsStepStart();
                requestStep = ShopStep.EventsShop;
                nowStep = requestStep;
			    break;
		}
	}
	
	//------------------------------------------------------------
	// ステージ遷移.
	void Update () {
		// アニメ終了チェック
		if(shopGameObject.IsActive == true) {
			return;
		}

		UpdateStep();
	}
	
	//------------------------------------------------------------
	/*
	 * ステージの遷移
	 */
	public void UpdateStep() {
		if( requestStep == nowStep ) {
			return;
		}

		// Set before the switch, so a step with no case, such as SendHttp, is still marked as
		// current.
		nowStep = requestStep;

		// 指定したシーンに遷移
		switch (nowStep) {
		case ShopStep.Top:
			shopGameObject.TopStepStart();
			break;
		case ShopStep.StellaShop:
			shopGameObject.StellaStepStart();
			break;
		case ShopStep.CrystalShop:
			shopGameObject.CrystalStepStart();
			break;
		case ShopStep.EventsShop:
			shopGameObject.EventsStepStart();
			break;
		case ShopStep.BoxDressShop:
			shopGameObject.BoxDressStepStart();
			break;
		case ShopStep.BoxEventsShop:
			shopGameObject.BoxEventsStepStart();
			break;
		case ShopStep.ScencEnd:
			shopGameObject.SceneEnd();
			// nextScene must already be set by EndWork, or this loads the field's default value.
			SingletonMonoBehaviour<GameMain>.instance.CallScene(nextScene);
			break;
		default:
			break;
		}
	}

	/*
	 * ステージのリクエスト
	 */
	void RequestStep(ShopStep change_step) {
		// アニメーション中でしたら入らない
		if(shopGameObject.IsActive == true) {
			return;
		}

		// Repeated clicks for the same request do nothing, so the current page's end call and the
		// sound run once.
		if( requestStep == change_step ) {
			return;
		}

		// ステージリクエスト遷移
		requestStep = change_step;

		// ステージ遷移前に
		switch( nowStep ) {
		case ShopStep.Top:
			shopGameObject.TopStepEnd();
			break;
		case ShopStep.StellaShop:
			shopGameObject.StellaStepEnd();
			break;
		case ShopStep.CrystalShop:
			shopGameObject.CrystalStepEnd();
			break;
		case ShopStep.EventsShop:
			shopGameObject.EventsStepEnd();
			break;
		case ShopStep.BoxDressShop:
			shopGameObject.BoxDressStepEnd();
			break;
		case ShopStep.BoxEventsShop:
			shopGameObject.BoxEventsStepEnd();
			break;
		}

		if (requestStep == ShopStep.ScencEnd) {
			KotodamaSound.PlaySE (KotodamaSound.SeList.FixOk);
		} else {
			KotodamaSound.PlaySE (KotodamaSound.SeList.Select);
		}
	}

	// リクエストされているかチェック
	public bool CheckStep(ShopMain.ShopStep _step) {
		// Counts a step that is pending as well as one already shown, so callers see a transition
		// as soon as it is requested.
		if(requestStep == _step || nowStep == _step) {
			return true;
		}
		return false;
	}
	
	/*
	 * シーン終了で次のシーンへ遷移
	 */
	void EndWork(GameScene next) {
		if(shopGameObject.IsActive == true) {
		return;
	}
		// 次のアニメーションへ
		shopGameObject.uiRootAnimCtrl.SetBool("End_bool", true);

		// 遷移先が戻るシーンの時はScene_complete
		nextScene = next;
		
		// 遷移先のシーンで遷移しますので，ここで履歴をクリアしたい
		RequestStep ( ShopStep.ScencEnd );
		SingletonMonoBehaviour<GameMain>.instance.toShop.Clear ();
	}
	
	//------------------------------------------------------------
	/*
	 * 戻るボタン
	 */
	public void BackButtonClick() {
		if(shopGameObject.IsActive == true) {
		return;
	}
		// On the top page, back leaves the shop at once through the scene history, without going
		// through the step machine; on any other page it returns to the top.
		if(nowStep == ShopStep.Top) {
			KotodamaSound.PlaySE (KotodamaSound.SeList.FixOk);
			shopGameObject.TopStepEnd();	// トップページ終了
			shopGameObject.uiRootAnimCtrl.SetBool("End_bool", true);

			shopGameObject.SceneEnd ();
			SingletonMonoBehaviour<GameMain>.instance.toShop.ReturnScene ();
		}
		else {
			RequestStep(ShopStep.Top);
		}
	}

	/*
	 * おうちへ戻るボタン
	 */
	public void HomeButtonClick() {
		EndWork(GameScene.home);
	}

	/*
	 * トップページクリック
	 */
	public void ShopTopComponentClick(ShopProgress.ShopCategory categ) {
		// Category buttons work only on the top page.
		if(nowStep != ShopStep.Top) {
			return;
		}
	
		// トップページのボタンを押した時の遷移
		switch(categ) {
		case ShopProgress.ShopCategory.sCoin:		// ステラ
			RequestStep(ShopStep.StellaShop);
			break;
			
		case ShopProgress.ShopCategory.sCrystal:	// クリスタル
			RequestStep(ShopStep.CrystalShop);
			break;
			
		case ShopProgress.ShopCategory.sEvent:	// イベント
			RequestStep(ShopStep.EventsShop);
			break;

		case ShopProgress.ShopCategory.sBoxDress:	// 衣装BOX
			RequestStep(ShopStep.BoxDressShop);
			break;
			
		case ShopProgress.ShopCategory.sBoxEvent:	// イベントBOX
			RequestStep(ShopStep.BoxEventsShop);
			break;
		}
	}
}
