/*
 * Shows one card on a yard object with overlay icons for busy, choice, lock, breakthrough and
 * level up, and routes touches on it to delegates given by the caller. One of the Init methods
 * must run first: InitYard creates the card prefab once, fills objList in YardList order and wires
 * the button callbacks. Later Init calls only swap the card until CancelInitFlag clears IsInit.
 * SetCard delays the final GraphicSet by SetCardRequestWait frames, counted down in Update. A
 * press with a swap delegate starts the nested drag tracker, which carries the card with the touch
 * and reports the yard under it.
 */
using System.Collections.Generic;
using UnityEngine;
using UniLinq;

public class CardYard : MonoBehaviour {
	private CardPrefab2 cdPrefab2;
	public GameObject CardPrefab;			//カードプレハブのオブジェクト
	public GameObject CardImgYard;			//カードプレハブの収納先
	public GameObject BusyIcon;
	public GameObject BusyChara01Icon;		//下記キャラクター使用アイコンオブジェクト
	public GameObject BusyChara02Icon;		//下記キャラクター使用アイコンオブジェクト
	public GameObject BusyChara03Icon;		//下記キャラクター使用アイコンオブジェクト
	public GameObject ChoiceIcon;
	public GameObject LockIcon;						//ロックアイコン
	public GameObject Breakthrough;					//突破開始用オブジェクト
	public GameObject LevelUp;						//循環成長開始用オブジェクト
	public UiLabelTextId ChoiceLabelId;
	private System.Action<CardYard> clickDelegate;
	private System.Action<CardYard> pressedDelegate;
	private UiButtonPressed pressedBtn;
	private System.Action<CardYard, bool> simplePresseDelegate;
	[HideInInspector]
	public AnimatorPlayController btlanimCtrl;
	private System.Action<CardYard, CardYard, bool> swapPresseDelegate;
	public Vector3	trfPosition;
	[HideInInspector]
	public YardIconBusyMode BusyMode=YardIconBusyMode.All;		//使用カード表示モード
	/// <summary>
	/// InitYard adds entries in the same order as the YardList values, so (int)pos picks the
	/// matching icon; the list stays empty until InitYard runs.
	/// </summary>
	private List<GameObject> objList=new List<GameObject>();	//アイコン整理リスト
	[HideInInspector]
	public int SetCardRequestWait=1;		//setCardの直後にGraphicに確定出力しないflag

	CardPlayControllCheck cardCtrl=new CardPlayControllCheck();

	int SetCardRequest=0;	//SetCard后直接投递会跳过 更换画面图片的关系,延长几帧滞后
	UIDragScrollView uiDscrollView;
	bool IsBattleCollider=false;
	BoxCollider _btl_collider;
	bool YardNotSelect=false;	//カードを選択不可にするFlag

	//広域カードプレハブ突っ込みプロシージャ
	public static CardYard CardYardInit(GameObject card_yard_prefab,GameObject tgt_obj,Brinotor.Card card,System.Action<CardYard> click_delegate,System.Action<CardYard> pressed_delegate, CardYard.YardIconBusyMode busy_mode=YardIconBusyMode.All) {
		// The prefab must carry a CardYard component; Init runs with no swap delegate, so this
		// yard cannot be dragged.
		GameObject yard_obj=(GameObject)GameObject.Instantiate(card_yard_prefab);
		NguiSupport.SetParent(yard_obj, tgt_obj.transform);
		CardYard cd_yard=yard_obj.GetComponent<CardYard>();
		cd_yard.Init(card, click_delegate, pressed_delegate, busy_mode);
		return cd_yard;
	}

	public Brinotor.Card card {
		// Null before the first setup and after CancelInitFlag, even though cdPrefab2 still holds
		// a card.
		get {return (IsInit) ? cdPrefab2.card : null;}
	}

	public CardPrefab2 cardPrefab2 {
		get {return (IsInit) ? cdPrefab2 : null;}
	}

	bool IsInit {
		get;
		set;
	}

	/// <summary>
	/// Objects the yard.
	/// </summary>
	/// <returns>The yard.</returns>
	/// <param name="obj">Object.</param>
	public GameObject CreateObjYard(GameObject obj_prefab, GameObject parent_obj) {
		GameObject out_obj=(GameObject)GameObject.Instantiate(obj_prefab);
		NguiSupport.SetParent(out_obj, parent_obj.transform);
		return out_obj;
	}

	void Update() {
		if(!gameObject.activeSelf) {
			return;
		}

		//setCardの直後にGraphicに確定出力しない
		if(SetCardRequest>0) {
			// GraphicSet runs once, on the frame the count reaches zero; with a wait of 2 it runs
			// on the second Update, and a new SetCard in between restarts the count.
			--SetCardRequest;
			if(SetCardRequest==0) {
				cdPrefab2.GraphicSet(card);
			}
		}
		// In battle mode the collider follows isFront, so the yard only takes touches while that
		// flag is true.
		if(IsBattleCollider) {
			btl_collider.enabled=cdPrefab2.isFront;
		}
		if(swapPresseDelegate!=null) {
			// Update returns true only while a drag is running, so each dragged frame reports the
			// current hit yard, possibly null, as not yet released.
			if(cardCtrl.Update()==true) {
				swapPresseDelegate(this, cardCtrl.HitCdYard, false);
			}
		}
	}

	//現在のカードを入れ替える
	public void SetCard(Brinotor.Card cd){
		//deckBoxのカードは0.0001秒後にGraphicに確定出力しないと
		//SetCardからここに飛んできた際にカードが更新されない
		SetCardRequest=SetCardRequestWait;

		// cdPrefab2 exists only after InitYard, so SetCard fails before the first setup.
		cdPrefab2.SetCard(cd);
		cdPrefab2.GraphicSetReverce();

	}

	public void Init(Brinotor.Card cd) {
		// InitYard returns false once set up, so repeat calls only replace the card.
		if(InitYard(cd, null, null, YardIconBusyMode.None)==false) {
			SetCard(cd);
		}
	}

	public void InitBattle(Brinotor.Card cd, System.Action<CardYard, bool> presse_delegate) {
		if(InitYard(cd, null, null, YardIconBusyMode.None)==false) {
			SetCard(cd);
		} else {
			// Added only on the first setup, so repeat calls do not add more components.
			btlanimCtrl=gameObject.AddComponent<AnimatorPlayController>();
		}
		YardIconSet(CardYard.YardList.Img, true);
		// A non-null simple delegate makes OnPress skip the swap drag.
		simplePresseDelegate=presse_delegate;
		IsBattleCollider=true;
	}

	public void Init(Brinotor.Card cd, System.Action<CardYard> click_delegate, System.Action<CardYard> pressed_delegate, YardIconBusyMode busy_mode=YardIconBusyMode.All, System.Action<CardYard, CardYard, bool> swap_delegate=null) {
		if(InitYard(cd, click_delegate, pressed_delegate, busy_mode)==false) {
			SetCard(cd);
		}
		// Swap delegate and scroll view are set on every call, unlike the click and press
		// delegates, which are only set on the first setup.
		swapPresseDelegate=swap_delegate;
		uiDscrollView=GetComponent<UIDragScrollView>();
	}

	public void DragOff() {
		if(uiDscrollView!=null) {
			uiDscrollView.enabled=false;
		}
	}

	BoxCollider btl_collider {
		get {
			if(_btl_collider==null) {
				_btl_collider=GetComponent<BoxCollider>();
			}
			return _btl_collider;
		}
	}

	void Awake() {
		if(IsInit) {
			return;
		}
		// Keeps an uninitialised yard out of raycasts and touches until InitYard turns the
		// collider on.
		btl_collider.enabled=false;
	}

	//CardYard上のオブジェクトを初期化
	bool InitYard(Brinotor.Card cd, System.Action<CardYard> click_delegate, System.Action<CardYard> pressed_delegate, YardIconBusyMode busy_mode) {
		// Returning false tells each Init to fall back to SetCard alone.
		if(IsInit) {
			return false;
		}
		//いろいろ面倒なのでここで有効にしておく
		btl_collider.enabled=true;

		BusyMode = busy_mode;
		//cdYard上に置くカードプレハブの作成。
		if(cdPrefab2==null) {
			// Skipped when a prefab already exists, as after CancelInitFlag, so the card object is
			// reused.
			GameObject card_obj=CreateObjYard(CardPrefab, CardImgYard);
			cdPrefab2=card_obj.GetComponent<CardPrefab2>();
		}
		//ヒエラルキー整理の為。
		cdPrefab2.NoneDepth();
		// Must come before the icon setup below, which reads cdPrefab2.card.CardId.
		SetCard(cd);

		objList.Add(cdPrefab2.gameObject);
		objList.Add(BusyIcon);
		objList.Add(ChoiceIcon);
		objList.Add(LockIcon);
		objList.Add(Breakthrough);
		objList.Add(LevelUp);
		YardIconBusySet();
		YardIconLockSet();
		YardIconSet(YardList.Choice, false);
		YardIconSet(YardList.Breakthrough, false);
		YardIconSet(YardList.LevelUp, false);

		clickDelegate=click_delegate;
		pressedDelegate=pressed_delegate;
		pressedBtn=GetComponent<UiButtonPressed>();
		// Replaces any earlier actions on the button, so clicks and presses go only to this yard's
		// handlers.
		pressedBtn.clickAction=new System.Action(this.OnClickDelegate);
		pressedBtn.pressedAction=new System.Action(this.OnPressDelegate);
		IsInit=true;
		return true;
	}

	public void CancelInitFlag() {
		// The next Init then runs the full InitYard again.
		IsInit=false;
	}

	// カードのプレハブのスクロールをできるように
	// 現在はSkillScrollPanelのみに対応
	public void AddExtraScrollView(UIScrollView extraScrView) {
		// Adds a new component on every call.
		UIDragScrollView udScroll=gameObject.AddComponent<UIDragScrollView>();
		udScroll.scrollView=extraScrView;
	}

	public void YardIconSet(YardList pos, bool flag) {
		// Throws an out-of-range error before InitYard fills objList.
		objList[(int)pos].SetActive(flag);
	}

	public bool YardIconGetFlag(YardList pos) {
		// Unlike YardIconSet, an index past the list returns false instead of throwing.
		if(objList.Count<=(int)pos) {
			return false;
		}
		return objList[(int)pos].activeSelf;
	}

	//０番までオールオフにする（画像出力）
	public void YardIconAllOff() {
		// Starts at 1 so the card image entry keeps its state.
		for(int i=1;i<objList.Count;i++) {
			objList[i].SetActive(false);
		}
	}

	//lock icon表示設定
	public void YardIconLockSet() {
		YardIconSet(YardList.Lock, Brinotor.KotodamaCommon.myCardDeck.GetLockCard(cdPrefab2.card.CardId));
	}

	//使用中カード表表示フィルター
	public enum YardIconBusyMode {
		None,		// 現在のデッキで使用中でも使用中アイコンを表示しない
		Now,		// 現在のデッキで使用中は使用中アイコンを表示する
		All,		// 他のデッキも含めて使用中は使用中アイコンを表示する
	}

	//使用中カードアイコン表示設定
	public void YardIconBusySet() {
		// In All mode the deck returns a list of numbers; with [2] the Busy icon turns on and only
		// BusyChara02Icon shows, while an empty list hides Busy and leaves the character icons as
		// they were.
		switch(BusyMode) {
		case YardIconBusyMode.None:
			BusyChara01Icon.SetActive(false);
			BusyChara02Icon.SetActive(false);
			BusyChara03Icon.SetActive(false);
			YardIconSet(YardList.Busy, false);
			break;
		case YardIconBusyMode.Now:
			BusyChara01Icon.SetActive(false);
			BusyChara02Icon.SetActive(false);
			BusyChara03Icon.SetActive(false);
			YardIconSet(YardList.Busy, Brinotor.KotodamaCommon.myCardDeck.NowDeckCardCheck(cdPrefab2.card.CardId));
			break;
		case YardIconBusyMode.All:
			List<int> flag_check=Brinotor.KotodamaCommon.myCardDeck.AllDeckCardCheck(cdPrefab2.card.CardId);
			if(flag_check.Count==0) {
				YardIconSet(YardList.Busy, false);
				return ;
			}
			YardIconSet(YardList.Busy, true);
			BusyChara01Icon.SetActive(flag_check.Contains(1));
			BusyChara02Icon.SetActive(flag_check.Contains(2));
			BusyChara03Icon.SetActive(flag_check.Contains(3));
			break;
		}
	}

	public void YardIconChoiceSet(bool flag, int idx) {
		YardIconSet(YardList.Choice, flag);
		if(flag==true) {
			// With textId 0 the number is written as plain text, otherwise it goes through
			// LabelReplaceP1ReWrite; the label is only touched when the icon is shown.
			if(ChoiceLabelId.textId==0) {
				ChoiceLabelId.SetLabelText(idx.ToString());
			} else {
				ChoiceLabelId.LabelReplaceP1ReWrite((int)idx);
			}
		}
	}

	/// <summary>
	/// Cards the infomation.
	/// </summary>
	public void CardInfomation() {
		SingletonMonoBehaviour<GameMain>.instance.addCard.AddScene(cdPrefab2.card.CardId);
	}

	public enum YardList {
		Img,		//カードイラスト表示位置（ロックとかにも使える規模でお願い）
		Busy,		//現在編集中のデッキで使われているカードへ表示
		Choice,		//選択カードに表示
		Lock,		//ロック表示
		Breakthrough,
		LevelUp,
	}


	//CardYardのクリックイベント
	void OnClickDelegate() {
		//カードInformation画面が開いてるならはじく
		if(SingletonMonoBehaviour<GameMain>.instance.addCard.IsSceneChanged==true) {
			return ;
		}

		if(clickDelegate!=null) {
			clickDelegate(this);
		}
	}

	//CardYardのプレスイベント
	void OnPressDelegate() {
		if(pressedDelegate!=null) {
			pressedDelegate(this);
		}
	}
	/// <summary>
	/// NGUI sends OnPress with true on touch down and false on release; a simple delegate takes
	/// priority over the swap drag.
	/// </summary>
	void OnPress(bool flag) {
		if(simplePresseDelegate!=null) {
			simplePresseDelegate(this, flag);
			return ;
		}
		if(swapPresseDelegate!=null) {
			if(flag==true) {
				cardCtrl.Start(this, (uiDscrollView==null) ? null : uiDscrollView.scrollView);
				// The press is reported with this yard as its own target and false.
				swapPresseDelegate(this, this, false);		//TouchをONにしておく
			} else {
				if(cardCtrl.HitCdYard!=null) {
					// On release a hit yard is reported with true; with no hit, all nulls are
					// sent, and End then puts the card back.
					swapPresseDelegate(this, cardCtrl.HitCdYard, true);
				} else {
					//クリーンアップコール
					swapPresseDelegate(null, null, false);
				}
				cardCtrl.End();
			}
		}
	}

	public void YardIconSetCardImage(bool flag) {
		YardIconSet(YardList.Img, flag);
	}

	public bool YardIconGetCardImage() {
		return YardIconGetFlag(YardList.Img);
	}

	public void YardSetNotSel(bool flag) {
		YardNotSelect=flag;
		// A yard flagged here counts as no hit in the drag Check; YardGetSelect returns true when
		// selection is blocked.
		cardPrefab2.DispNoSelectSealIcon(flag);
	}

	public bool YardGetSelect() {
		return YardNotSelect;
	}

	//CP／TPが足りない場合に表示するマークのオンオフ（stay駐機コストが足りないに使う予定）
	public void YardSetCostShortage(bool flag) {
		cardPrefab2.DispCostSealIcon(flag);
	}

	// カードスワップ状態をチェックする
	class CardPlayControllCheck {
		/// <summary>
		/// Holds one drag from Start to End; cdYard and touchObj are null when no drag runs.
		/// </summary>
		UIScrollView uiScrollView;
		CardYard cdYard;
		Transform parentTrf;
		GameObject touchObj;
		Vector3 objInitPos;
		Camera worldCam;
		Transform worldCamChild;
		/// <summary>
		/// The yard under the touch, shown with its Breakthrough icon while hit.
		/// </summary>
		public CardYard HitCdYard;

		public bool IsActive {
			get {return (cdYard!=null) ? true : false;}
		}
		Controller ctrl {
			get {return SingletonMonoBehaviour<Controller>.instance;}
		}

		Vector3 worldCamPos {
			get {return worldCam.ScreenToWorldPoint(ctrl.TouchPosition);}
		}

		public void Start(CardYard cd_yard, UIScrollView s_view) {
			Debug.Log("CardPlayControllCheck:Start");

			if(worldCam==null) {
				// The camera and its TouchCardYard child are looked up once and kept for later
				// drags.
				worldCam=NGUITools.FindCameraForLayer(cd_yard.gameObject.layer);
				worldCamChild=worldCam.transform.FindChild("TouchCardYard");
			}

			touchObj=cd_yard.gameObject;
			cdYard=cd_yard;
			// Saved so End can put the card back in place.
			objInitPos=touchObj.transform.localPosition;
			cdYard.cardPrefab2.HoverDepth();

			//effectを一番手前に
			cdYard.trfPosition=touchObj.transform.position;
			parentTrf=touchObj.transform.parent;
			// Moved under the camera child while dragging; the old parent's scale is copied so the
			// card keeps its size.
			touchObj.transform.parent=worldCamChild;
			NGUITools.MarkParentAsChanged(touchObj);
			touchObj.transform.localScale=parentTrf.localScale;

			uiScrollView=s_view;
			// Turning off the dragged card's collider lets the raycast in Check reach the yards
			// beneath it.
			cdYard.GetComponent<BoxCollider>().enabled=false;
		}

		public void End() {
			Debug.Log("CardPlayControllCheck:End");

			// Each step is guarded, so End without Start only clears the hit yard.
			if(touchObj!=null) {
				touchObj.transform.parent=parentTrf;
				//スケールも戻しておく
				touchObj.transform.localScale=Vector3.one;
				NGUITools.MarkParentAsChanged(touchObj);
				touchObj.transform.localPosition=objInitPos;
				if(uiScrollView!=null) {
					uiScrollView.enabled=true;
					cdYard.uiDscrollView.scrollView=uiScrollView;
					uiScrollView=null;
				}
			}
			if(cdYard!=null) {
				cdYard.cardPrefab2.NoneDepth();
				cdYard.GetComponent<BoxCollider>().enabled=true;
			}
			HitYardEnd();
			
			touchObj=null;
			cdYard=null;
		}

		//---- カード入れ替え用プロシージャ
		//カード入れ替え用のUpdate
		public bool Update() {
			if(touchObj==null) {
				return false;
			}
			Vector3 pos=worldCamPos;
			float cc_w=((float)Screen.width/(float)Screen.height);	//1136*640
			// Keeps the card within 90% of the view; at 1136x640 the aspect is 1.775, so x is
			// clamped to ±1.5975 and y to ±0.9.
			float limit_w=cc_w*0.9f;
			float limit_h=0.9f;
			if(pos.x>limit_w) {
				pos.x=limit_w;
			}
			if(pos.x<-limit_w) {
				pos.x=-limit_w;
			}
			if(pos.y>limit_h) {
				pos.y=limit_h;
			}
			if(pos.y<-limit_h) {
				pos.y=-limit_h;
			}
			Debug.Log("vec:x="+pos.x+"/y="+pos.y+"/z="+pos.z);

			//カードを上に持っていった場合SvCollider所為でドラッグが認識しなくなるので
			//Svを停止させる（ドラッグ解除で再開他スクロールの速度はリセットする）
			if(uiScrollView!=null && pos.y>-0.35f) {
				uiScrollView.enabled=false;
			}

			touchObj.transform.position=pos;
			Check();
			return true;
		}

		//カードヒット対象チェック
		public bool Check() {
			// A hit with no CardYard, or a yard that cannot be selected, counts as null; when the
			// hit changes, the old yard's Breakthrough icon is hidden first.
			Ray ray=worldCam.ScreenPointToRay(ctrl.TouchPosition);
			RaycastHit hit=new RaycastHit();
			if(Physics.Raycast(ray, out hit)) {
				CardYard cd_yard=hit.collider.gameObject.GetComponent<CardYard>();
				if(cd_yard!=null) {
					if(cd_yard.YardGetSelect()) {
						cd_yard=null;
					}
				}
				if(HitCdYard!=cd_yard) {
					HitYardEnd();
					HitCdYard=cd_yard;
				}
				if(HitCdYard!=null) {
					HitCdYard.YardIconSet(CardYard.YardList.Breakthrough, true);
					Debug.Log("hit_cd_yard="+HitCdYard.card.CardName);
					return true;
				}
			} else {
				HitYardEnd();
			}
			return false;
		}

		//初期化のみ（カード入れ替えに戻す場合はCancel()を使う）
		void HitYardEnd() {
			// Only hides the icon and clears the hit; the drag itself goes on.
			if(HitCdYard!=null) {
				HitCdYard.YardIconSet(CardYard.YardList.Breakthrough, false);
				HitCdYard=null;
			}
		}
	}
}
