/*
 * Root of the card menu scene. It wires the home and back buttons to CardGeneralMain and gives the
 * top menu its select delegate. It switches pages by setting the root animator's step integer,
 * updating the scroll label and starting the matching child page, and each EndStep ends that page.
 * IsActive reports whether the root animation or any checked child page is still running. Update
 * turns every collected camera off while the card detail scene is shown.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

using Brinotor;

public class CardGeneralGameObject : MonoBehaviour {

	/// <summary>
	/// Read from the same GameObject in Awake, so CardGeneralMain must sit beside this component.
	/// </summary>
	private CardGeneralMain cgMain;

	//アニメーション変数名の定義
	const string STEP_INT_NAME = "Step_int";
	const string END_BOOL_NAME = "End_bool";


	public GameObject uiRootObject;

	/// <summary>
	/// Added to uiRootObject in Awake rather than assigned in the inspector.
	/// </summary>
	[HideInInspector]
	public AnimatorPlayController uiRootAnimCtrl;

	public UIButton homeButton;
	public UIButton backButton;

	public CardGeneralTopMenu uiTopMenu;
	public CardGeneralDeckList uiDeckList;
	public CardGeneralDeckList2 uiDeckList2;
	public CardGeneralCardList uiCardList;
	public CardGeneralEtcList uiCardEtc;
	public CardGeneralDeckMakeList uiDeckCardList;

	public UiLabelScroll scrollLabel;	

	public SystemWindowController systemWindow;

	public CardYard favoriteCardYard;
	
	public List<Camera> cameraList = new List<Camera>();
	public List<UICamera> uiCameraList = new List<UICamera>();
	public bool isCardDetail = false;

	//子供が全部終了しているかどうか
	public bool IsActive {
		get {
			if(uiRootAnimCtrl.IsActive) { return true; }
			if(uiTopMenu.IsSceneChildActive2)  { return true; }
			if(uiDeckList2.IsSceneChildActive2) { return true; }
			if(uiCardList.IsSceneChildActive2) { return true; }
			if(uiCardEtc.IsSceneChildActive2) { return true; }
			if(uiDeckCardList.IsSceneChildActive2) { return true; }
			return false;
		}
	}

	void Awake () {

		//自分のスクリプト
		cgMain = gameObject.GetComponent<CardGeneralMain> ();

		//アニメ管理な初期化
		uiRootAnimCtrl = uiRootObject.AddComponent<AnimatorPlayController> ();

		//各ボタンのなっとく
		EventDelegate.Add(homeButton.onClick, cgMain.HomeButtonClick);
		EventDelegate.Add(backButton.onClick, cgMain.BackButtonClick);

		//各ページへのDelegete
		uiTopMenu.selectDelegate = cgMain.Step1SelectDelegate;

		// The true argument also collects cameras on inactive children.
		foreach(Camera cs in uiRootObject.transform.GetComponentsInChildren<Camera>(true).ToList()) {
			cameraList.Add(cs);
		}

		foreach(UICamera ui in uiRootObject.transform.GetComponentsInChildren<UICamera>(true).ToList()) {
			uiCameraList.Add(ui);
		}

	}

	void OnDestroy() {
		Debug.Log("Destroy");

	}

	void Update() {

		// Acts only when IsSceneDisp changes: cameras turn off while the detail scene shows and
		// back on after.
		if(isCardDetail == CardModelMain.IsSceneDisp) {
			return;
		}

		isCardDetail = CardModelMain.IsSceneDisp;
		foreach(var camera in cameraList) {
			camera.enabled = !isCardDetail;
		}

		foreach(var camera in uiCameraList) {
			camera.enabled = !isCardDetail;
		}

	}

	public void EndScene() {
		uiRootAnimCtrl.SetBool (END_BOOL_NAME,true);
		Debug.Log ("EndScene");
	}
	

	public void ChangStep1() {

		if (favoriteCardYard) {
			favoriteCardYard.Init (KotodamaCommon.myCardDeck.GetFavoriteCard ());
		}

		Debug.Log ("ChangStep1");
		//アニメーションを遷移させる
		uiRootAnimCtrl.SetInteger (STEP_INT_NAME, 1);

		scrollLabel.SetText (50581001);

		uiTopMenu.StartSceneChild ();
	}
	
	public void EndStep1() {
		uiTopMenu.EndSceneChild ();
		Debug.Log ("EndStep1");
	}



	/// <summary>
	/// Uses step value 6. selectDeckNo is set before StartSceneChild so the page starts on that
	/// deck.
	/// </summary>
	public void ChangStep2(int banner_idx) {
		Debug.Log ("ChangStep2");
		//アニメーションを遷移させる
		uiRootAnimCtrl.SetInteger (STEP_INT_NAME, 6);

		scrollLabel.SetText (50582001);

		uiDeckList2.selectDeckNo = banner_idx;

		uiDeckList2.StartSceneChild ();
	}
	
	public void EndStep2() {
		uiDeckList2.EndSceneChild ();
		Debug.Log ("EndStep2");
	}

	/// <summary>
	/// Returns true only when not editing. While editing it blocks the back action: if the deck
	/// check fails it asks through the system window with DeckEditCancel as the callback, otherwise
	/// it cancels the edit directly.
	/// </summary>
	public bool Step2BackCheck () {
		Debug.Log ("Step2BackCheck");

		if (uiDeckList2.EditMode) {
			if (!KotodamaCommon.myCardDeck.UserDeckCheck()){
				systemWindow.SystemWindowOpen(58002020, uiDeckList2.DeckEditCancel);
				return false;
			}else{
				uiDeckList2.DeckEditCancel(1);
				return false;
			}
		}
		return true;
	}

	public void ChangStep3() {
		Debug.Log ("ChangStep3");
		//アニメーションを遷移させる
		uiRootAnimCtrl.SetInteger (STEP_INT_NAME, 3);

		scrollLabel.SetText (50584001);

		uiCardList.StartSceneChild ();
	}
	
	public void EndStep3() {
		uiCardList.EndSceneChild ();
		Debug.Log ("EndStep3");
	}
	
	
	/// <summary>
	/// Any ex_mode other than sell or convert gets the level-up scroll text.
	/// </summary>
	public void ChangStep4(int ex_mode) {
		Debug.Log ("ChangStep4");
		//アニメーションを遷移させる

		uiRootAnimCtrl.SetInteger (STEP_INT_NAME, 4);

		if (ex_mode == CardGeneralEtcList.MODE_CARD_SELL) {
			scrollLabel.SetText (50585001);
		}else if (ex_mode == CardGeneralEtcList.MODE_CARD_CONVERT) {
			scrollLabel.SetText (50586001);
		}else{
			scrollLabel.SetText (50587001);
		}

		uiCardEtc.StartSceneChild (ex_mode);
	}
	
	public void EndStep4() {
		uiCardEtc.EndSceneChild ();
		Debug.Log ("EndStep4");
	}



	public void ChangStep5() {
		Debug.Log ("ChangStep5");
		//アニメーションを遷移させる
		uiRootAnimCtrl.SetInteger (STEP_INT_NAME, 5);

		scrollLabel.SetText (50583001);

		uiDeckCardList.StartSceneChild ();
	}
	
	public void EndStep5() {
		uiDeckCardList.EndSceneChild ();
		Debug.Log ("EndStep5");
	}
}
