/*
 * Runs a Unity shop screen with three kinds of lists: a category top list, normal lineup lists and
 * box gacha lists, each built through a ScrollViewItemControll and driven by animator parameters.
 * ShopMain, a required sibling component, calls the public StepStart and StepEnd methods to switch
 * screens, and item taps come back through SelectItem or SelectBoxComponent. A normal tap runs
 * PurchaseConfirm, which stores the lineup in mShop, sets chargeFlg and sets the confirm window's
 * animator ints; the confirm button then runs ChargeCheck, which either opens the charge window or
 * sends shop_Buy. Box taps open a check window whose confirm callback sends shop_BoxGacha or
 * shop_BoxReset. Lineup ids the user opens move from the new lists into update lists, which
 * SceneEnd sends with shop_Look.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using ShopCategory = ShopProgress.ShopCategory;
using ShopStep = ShopMain.ShopStep;
using UniLinq;

/// <summary>
/// ショップ画面ロジック
/// </summary>
[RequireComponent(typeof(ShopMain))]
[RequireComponent(typeof(ShopInfomation))]
[RequireComponent(typeof(ShopInfomation2))]
public class ShopGameObject : MonoBehaviour
{
	/// <summary>
	/// Base text id for the resource label; UpdateCoin adds the resource kind to it, so coin uses
	/// RESOURCE_ID + 1 and crystal uses RESOURCE_ID + 3.
	/// </summary>
	private const int RESOURCE_ID = 50110000;
    private const int MAIN_INDEX_ID = 55001007;
    private const int INDEX_ID = 59000010;
    private const int HELP_TEXT_ID = 50590000;
    /// <summary>
    /// Help bar text id for a step, e.g. HelpTextId(1001) gives 50590000 + 1001 = 50591001.
    /// </summary>
    private int HelpTextId(int ex_id){return HELP_TEXT_ID + ex_id;}
	/// <summary>
	/// Animator parameter names: STEP_INT and BAR_SIZE_CHANGE_BOOL are set on uiRootAnimCtrl, the
	/// other three on checkAnimCtrl.
	/// </summary>
	private const string STEP_INT = "Step_int";
	private const string BAR_SIZE_CHANGE_BOOL = "BarSizeChange_bool";
    private const string OPEN_FLG = "Open_bool";        //購入:開くボタン状態
    /// <summary>
    /// PurchaseConfirm sets this to 1 when the confirm button can proceed (buy or charge) and to 2
    /// for sold out, over limit or shortage.
    /// </summary>
    private const string BUTTON_INT = "ButtonVisible_int";  //購入:ボタン状態
	/// <summary>
	/// PurchaseConfirm sets this to 1 only when the lineup's prize set has more than one row, which
	/// is shown through shopInfo2; otherwise it is 0.
	/// </summary>
	private const string TYPE_INT = "ItemType_int";     //購入:ウィンドウのタイプ

	private ShopMain shopMain;
	private ShopInfomation shopInfo;
    private ShopInfomation2 shopInfo2;

    public AnimatorPlayController uiRootAnimCtrl;
	public SystemWindowController systemWindow;
	public UIButton backButton;
	public UIButton homeButton;
	public UIButton SpecButton;
	public ChargeWindowController chargeWinCtrl;
	public UIButton ChargeButton;
	[Space(20)]
	public GameObject resourceIcon;
	public UiLabelTextId resourceText;
    [Space(20)]
    public ScrollViewItemControll shopTopList;
    [Space(10)]
    public ScrollViewItemControll shopListView;
    [Space(10)]
    public ScrollViewItemControll shopBoxList;

	[Space(50)]
    public AnimatorPlayController checkAnimCtrl;    //ショップ用をそのまま使う
	public UIButton checkButton;	//yes
    public UIButton checkButton2;	//yes
	public RewardWindowController2 rewardCtrl2;	//報酬表示用
	[Space(50)]
	public UiLabelTextId mainIndexText;
	public UiLabelTextId indexText;
	public UiLabelScroll helpBar;
	public KotodamaWebViewer webViewer;
    [Space(50)]
    public ShopBoxCheckWindow boxCheckWindow;
    public WindowController boxCheckWindowCtrl;
    public ShopBoxResultWindow boxResultWindow;
    public WindowController boxResultWindowCtrl;
    public GameObject boxResourceIcon;
    public UiLabelTextId boxResourceText;
    
	/// <summary>
	/// Category currently shown; TopStepStart compares it with Top to skip rebuilding the top list
	/// when it is already on Top.
	/// </summary>
	private ShopCategory nowCategory;
	/// <summary>
	/// Lineup list last passed to SetScrollView; EventsStepStart reads its first entry to get the
	/// event resource kind.
	/// </summary>
	private List<m_ShopLineup> mShopLineUpList;
	/// <summary>
	/// Lineup chosen in PurchaseConfirm; ChargeCheck later uses its id and its time window for
	/// shop_Buy.
	/// </summary>
	private m_ShopLineup mShop;
	private ShopComponent3 selectComp3;
    private ShopBoxComponent selectBoxComp;

    /// <summary>
    /// Set only by PurchaseConfirm when a coin-kind item cannot be afforded; ChargeCheck uses it to
    /// open the charge window and then clears it.
    /// </summary>
    private bool chargeFlg;
    /// <summary>
    /// Resource kind of the event shop, which UpdateCoin uses for the sEvent icon and amount;
    /// EventsStepEnd clears it to 0.
    /// </summary>
    private int eventKind;

    /// <summary>
    /// The new lists hold ids still marked new. When one is tapped, its id moves into the matching
    /// update list, and SceneEnd sends the update lists to the server.
    /// </summary>
    private List<int> newList = new List<int>();        //通常ロットリスト取得（New用）
    private List<int> boxNewList = new List<int>();     //BOXロットリスト取得（New用）
    private List<int> updateNewList = new List<int>();  //更新アイテムリスト
    private List<int> updateBoxNewList = new List<int>();  //更新アイテムリスト

	/// <summary>
	/// Category as an int, used for the title text offset and for comparisons.
	/// </summary>
	private int nowCategoryI{get{return (int)nowCategory;}}

    public bool IsActive
    {
        get
        {
            // True when any of these six controllers reports IsActive; the tap and button handlers
            // return early in that case.
            if (uiRootAnimCtrl.IsActive) return true;
            if (systemWindow.IsActive) return true;
            if (shopTopList.IsActive) return true;
            if (shopListView.IsActive) return true;
            if (shopBoxList.IsActive) return true;
            if (checkAnimCtrl.IsActive) return true;
            return false;
        }
    }
        


	private void Awake()
	{
		// The three components are fetched from the same GameObject, which the RequireComponent
		// attributes make sure exist.
		shopMain = GetComponent<ShopMain>();
		shopInfo = GetComponent<ShopInfomation>();
        shopInfo2 = GetComponent<ShopInfomation2>();

		//TopListButton
		EventDelegate.Add(backButton.onClick, 	shopMain.BackButtonClick);
		EventDelegate.Add(homeButton.onClick, 	shopMain.HomeButtonClick);
		EventDelegate.Add(SpecButton.onClick, 	SpecButtonClick);
		//CoinListButton
		EventDelegate.Add(checkButton.onClick, 	ChargeCheck);
		// Both confirm buttons lead to ChargeCheck, which decides between charging and buying from
		// chargeFlg.
		EventDelegate.Add(checkButton2.onClick, ChargeCheck);
	}
	private void Start()
	{   KotodamaSound.PlayVoice( KotodamaSound.VoiceList.Scene016 );
        // The new-id lists must be loaded before UpdateTop, because UpdateTop marks each category
        // by looking its lineup ids up in them.
        newList = ShopProgress.ShopNewLineupList();
        boxNewList = ShopProgress.BoxNewLineupList();
		UpdateTop();
	}
    public void SceneEnd()
    {
        // A request is sent only when at least one opened id was collected; otherwise leaving the
        // scene sends nothing.
        if (updateNewList.Count > 0 || updateBoxNewList.Count > 0)
        {
            KotodamaHttpAccessor.shop_Look(updateNewList,updateBoxNewList, OnFinishshop_Look);
        }
    }
    private int OnFinishshop_Look(HttpRecvData_shop_Look recvData)
    {
        // The response is only logged, and the update lists are not cleared here.
        Debug.Log("OnFinishshop_Look");
        return 0;
    }
    
    #region Select　アイテム

    ///<summary>通常のディテールコンポーネント機能</summary>
    private void SelectItem(ShopComponent3 s3comp)
	{   if(IsActive) return;
		// Taps are ignored while ShopMain is on the Top step.
		if (shopMain.CheckStep(ShopStep.Top)) return;
		KotodamaSound.PlaySE(KotodamaSound.SeList.Ok);	

        //通信
		selectComp3 = s3comp;

        //ショップ詳細
        m_ShopLineup shop = selectComp3.mShopLineup;

        #region 通信用データ

        //new
        if (newList.IndexOf(shop.id) != -1)
        {
            // On the first tap the id leaves newList and is queued for shop_Look; later taps no
            // longer find it in newList, so it is queued only once per entry.
            newList.Remove(shop.id);
            updateNewList.Add(shop.id);
        }
        #endregion


        //イベントコイン用表示と更新
        if (nowCategoryI == (int)ShopCategory.sEvent)
        {
            // In the event shop the header resource follows the tapped item's resource kind before
            // the confirm window opens.
            eventKind = shop.resourceKind;
			UpdateCoin();
        }

        //購入へ
        PurchaseConfirm(shop);
		//購入ウィンドウオープン
		checkAnimCtrl.SetBool(OPEN_FLG, true);
		Debug.Log("PUSH");
	}
    #endregion

    #region 購入確認
    /// <summary>購入確認:スロットを渡す</summary>
    private void PurchaseConfirm(m_ShopLineup _mShopLineup)
    {
        mShop = _mShopLineup;
        // Cleared on every confirm so a charge state from an earlier item does not carry over to
        // this one.
        chargeFlg = false;
        int kind = mShop.resourceKind;

        // ユーザーデータ取得
        u_Point uPoint = KotodamaDataManager.getUser<u_Point>().Where(p => p.kind == kind).FirstOrDefault();

        // 所持量チェック
        int uKindNum = 0;
        // Kinds 1, 2 and 3 read the user's totals from KotodamaDataManager; any other kind uses
        // the u_Point of that kind, or 0 when the user has none.
        switch (kind)
        {
		case 1: uKindNum = KotodamaDataManager.coin; break;//ユーザーコイン
		case 2: uKindNum = KotodamaDataManager.money; break;//ユーザーマネー
		case 3: uKindNum = KotodamaDataManager.crystal; break;//ユーザークリスタル
        default:
            if (uPoint != null) uKindNum = uPoint.vol;
            break;
        }

        // 商品交換数取得
        int prizeVol = ShopPrizeSetting.GetPrizeVol (_mShopLineup);

        // 損失計算
        uKindNum -= prizeVol;

        // 損失が発生した場合
        if (uKindNum >= 0)
        {
            // This branch runs when the balance minus the price is zero or more, e.g. 500 held and
            // a price of 300 leaves 200 and comes here, while a price of 600 leaves -100 and goes
            // to the else. Sold out is checked first, so it wins over the item-limit check.
            if (ShopProgress.IsSoldOut(_mShopLineup))
            {
                //SoldOut
                shopInfo.SoldOutInfomation(_mShopLineup);
                checkAnimCtrl.SetInteger(TYPE_INT, 0);
                checkAnimCtrl.SetInteger(BUTTON_INT, 2);
            }    
            //限界アイテム所持チェック
            else
            {
				// Collects every prize set row for this lineup; each Item-kind prize is checked
				// against the general maxItemNum before the purchase info is shown.
				List<m_PrizeSet> mPrizeSetLine = KotodamaDataManager.getMst<m_PrizeSet>().FindAll(p => p.no == _mShopLineup.prizeSetId);
				if(mPrizeSetLine != null)
				{
                    m_GeneralSetting userGeneral = KotodamaDataManager.m_general;

					foreach(var mPrizeSet in mPrizeSetLine)
					{
						int prizeId = mPrizeSet.prizeId;
						m_Prize mPrize = KotodamaDataManager.getMst<m_Prize>().Where(p => p.id == prizeId).FirstOrDefault();

						// Only prizes of kind Item are limit-checked: prm1 is the item id and prm2
						// the amount added; items the user does not hold yet are skipped.
						if (mPrize != null && mPrize.kind == (int)PrizeKind.Item)
						{

							//受け渡しするアイテム数
							int mTItemId = mPrize.prm1;
							int mTItemPlus = mPrize.prm2;

							//マスターアイテム情報
							m_Item mItem = KotodamaDataManager.getMst<m_Item>().Where(p => p.id == mTItemId).FirstOrDefault();
							//ユーザーアイテム情報
							u_Item uItem = KotodamaDataManager.getUser <u_Item>().Where(p => p.itemId == mItem.id).FirstOrDefault();
							//対象アイテムをユーザーが所持しているかチェック									
							if(uItem != null)
							{
								//限界所持数超え
								if (userGeneral.maxItemNum < uItem.num + mTItemPlus)
								{
									//OverFlow
									shopInfo.OverLimitInfomation(_mShopLineup);
									checkAnimCtrl.SetInteger(TYPE_INT, 0);
									checkAnimCtrl.SetInteger(BUTTON_INT, 2);
									// Stops at the first prize that would overflow, e.g.
									// maxItemNum 99 with 95 held and 5 added gives 100, which is
									// more than 99, so the over-limit info is shown and the
									// purchase info never is.
									return;
								}
							}

						}
					}
				}
				//単品セット　m_PrizeSet　と　複数セット１
				if (mPrizeSetLine.Count == 1)
				{
					//アイテム追加可能
					shopInfo.PurchaseInfomation(_mShopLineup);
					// Exactly one prize set row uses shopInfo's layout with TYPE_INT 0; any other
					// row count, zero included, uses shopInfo2 with TYPE_INT 1.
					checkAnimCtrl.SetInteger(TYPE_INT, 0);
					checkAnimCtrl.SetInteger(BUTTON_INT, 1);
				}
				//複数セット２
				else
				{
					//アイテム追加可能
					shopInfo2.PurchaseInfomation(_mShopLineup);
					checkAnimCtrl.SetInteger(TYPE_INT, 1);
					checkAnimCtrl.SetInteger(BUTTON_INT, 1);
				}     
            }         
        }
        //交換リソース不足
        else
        {
            //残り商品数0か？
            if (ShopProgress.IsSoldOut(_mShopLineup))
            {
                // The user cannot afford the item, but sold out still takes priority over the
                // shortage message.
                shopInfo.SoldOutInfomation(_mShopLineup);
                checkAnimCtrl.SetInteger(TYPE_INT, 0);
                checkAnimCtrl.SetInteger(BUTTON_INT, 2);
            }
            //ショップがコインなら
            else if (kind == (int)ShopCategory.sCoin)
            {
                // When the resource kind equals ShopCategory.sCoin's int value, the button stays
                // enabled and chargeFlg makes the confirm open the charge window instead of
                // buying.
                shopInfo.ChargeInfomation(_mShopLineup);
                checkAnimCtrl.SetInteger(TYPE_INT, 0);
                checkAnimCtrl.SetInteger(BUTTON_INT, 1);
                chargeFlg = true;
            }
            else
            {
                // Shortage of any other resource disables the confirm, the same as the sold-out
                // state.
                shopInfo.ShortageInfomation(_mShopLineup);
                checkAnimCtrl.SetInteger(TYPE_INT, 0);
                checkAnimCtrl.SetInteger(BUTTON_INT, 2);
            }
        }
    }

    ///<summary>通常品の購入処理</summary>
    private void ChargeCheck()
    {
        // ChargeCheck depends on PurchaseConfirm having run first, since it reads chargeFlg and
        // mShop.
        if (IsActive) return;
        //コインのチャージフラグ
        if (chargeFlg)
        {
            chargeWinCtrl.OpenChargeWindow();
            chargeFlg = false;
        }
        else if (KotodamaDataManager.CheckNowTime(mShop.fromTime, mShop.toTime))
        {
            // The buy request is sent only when the current time is inside mShop's fromTime to
            // toTime window; otherwise a system message opens.
            KotodamaHttpAccessor.shop_Buy(mShop.id, OnFinishShop_Receive);

        }
        else
        {
            systemWindow.SystemWindowOpen(50359016);
        }
        // The confirm window closes in all three branches, including after opening the charge
        // window.
        checkAnimCtrl.SetBool(OPEN_FLG, false);
    }

    private int OnFinishShop_Receive(HttpRecvData_shop_Buy recvData)
    {
        // A non-zero r or a missing showPrizeBuy shows the failure message; otherwise common
        // prizes and then bought prizes go to the reward window.
        if ((int)recvData.r != 0)
        {
            systemWindow.SystemWindowOpen(50359018);    //[失敗][購入に失敗しました]
        }
        else
        {
            if (recvData.showPrizeBuy == null)
            {
                systemWindow.SystemWindowOpen(50359018);    //[失敗][購入に失敗しました]
            }
            else
            {
                List<ShowPrize> rewarList = new List<ShowPrize>();

                if (recvData.showPrizeCommon != null)
                    rewarList.AddRange(recvData.showPrizeCommon);

                if (recvData.showPrizeBuy != null)
                    rewarList.AddRange(recvData.showPrizeBuy);

                // When both lists arrive but are empty, the completion message opens instead of
                // the reward window.
                if (rewarList.Count > 0)
                {
                    rewardCtrl2.Open();
                    rewardCtrl2.SetPrizeList(rewarList, null, null);
                }
                else
                {
                    systemWindow.SystemWindowOpen(50359017);    //[完了][購入が完了しました]
                }
            }
        }

        //リソースを更新
        UpdateCoin();

        // ラインナップリスト再取得
        selectComp3.UpdateMarket();

        Debug.Log("********** RECEIVE **********");
        return 0;
    }

    #endregion

	private void SpecButtonClick()
	{   if(IsActive) return;
		// Opens the trade-law page in the web viewer; like the other handlers it is ignored while
		// IsActive.
		webViewer.OpenWindow(m_BrowserUrl.Id.TradeLaw);
	}


    #region 切り替え処理

    //初期起動ショップ
	/// <summary>シーンの初期化:ショップの表示メニュー</summary>
	public void TopStepStart()
	{

		// Help text, root step 1 and title are set on every call, but the top list is rebuilt only
		// when coming from another category.
		helpBar.SetText(HelpTextId(1001));

		//ウインドウを開く
		uiRootAnimCtrl.SetInteger(STEP_INT, 1);
		
		mainIndexText.SetTextId (MAIN_INDEX_ID);

		if (nowCategory == ShopCategory.Top) return;
		nowCategory = ShopCategory.Top;

		UpdateTop();
		Debug.Log("TOP");
	}
	public void TopStepEnd(){
		shopTopList.ItemOut();
	}

	/// <summary>
	/// Builds two parallel lists, categories and "has a new lineup" flags; entry i of both goes to
	/// scroll item i, so the two must stay the same length and order.
	/// </summary>
	private void UpdateTop()
	{
        //表示情報
        List<ShopCategory> te_sc = new List<ShopCategory>();
        List<bool> te_b = new List<bool>();
        //イベントの表示可否
        List<m_ShopLineup> sl = ShopProgress.GetLineup2ShopCategory(ShopCategory.sEvent);
        // Event and event box appear only when they have lineups, while coin, crystal and dress
        // box always appear, so the list has 3 to 5 entries; with no event lineups it is sCoin,
        // sCrystal, sBoxDress.
        if (sl.Count > 0)
        {
            // The flag is true when at least one lineup id of the category is still in newList.
            te_b.Add(sl.ToList().Where(p => newList.Contains(p.id)).Count() > 0);
            te_sc.Add(ShopCategory.sEvent);
        }
        //イベントガチャの表示可否
        List<m_BoxGacha> bul = ShopProgress.GetLineup2BoxCategory(ShopCategory.sBoxEvent);
        if (bul.Count > 0)
        {
            te_b.Add(bul.ToList().Where(p => boxNewList.Contains(p.id)).Count() > 0);
            te_sc.Add(ShopCategory.sBoxEvent);
        }
        //コインの表示可否
        sl = ShopProgress.GetLineup2ShopCategory(ShopCategory.sCoin); //ラインアップ情報
        te_b.Add(sl.ToList().Where(p => newList.Contains(p.id)).Count() > 0);
        te_sc.Add(ShopCategory.sCoin);
        //クリスタルの表示可否
        sl = ShopProgress.GetLineup2ShopCategory(ShopCategory.sCrystal);
        te_b.Add(sl.ToList().Where(p => newList.Contains(p.id)).Count() > 0);
        te_sc.Add(ShopCategory.sCrystal);
        //コーデBOXの表示可否
        bul = ShopProgress.GetLineup2BoxCategory(ShopCategory.sBoxDress);
        te_b.Add(bul.ToList().Where(p => boxNewList.Contains(p.id)).Count() > 0);
        te_sc.Add(ShopCategory.sBoxDress);


        //スクロールビュー作成
        shopTopList.CreateScrollViewItem("ShopTopList",te_sc.Count);

        List<GameObject> content = shopTopList.ItemList;
        for (int i = 0; i < content.Count; i++)
        {
            GameObject go = content[i];
            ShopTopComponent top = go.GetComponent<ShopTopComponent>();
            top.Init(te_sc[i],te_b[i], shopMain.ShopTopComponentClick);
        }

        shopTopList.ItemIn();
	}
    #endregion



	/// <summary>IABレスポンス後</summary>
	private void onFinishInventory(HttpRecvData_purchase_PurchaseAndroid recvData)
	{
        // レスポンスによって、異なる処理をする
        // 購入済みの場合
        if (recvData.r == 0)
        {
            // 指定商品購入済み
            if (recvData.showPrizeBuy != null)
            {
                // This message opens only when r is 0 and showPrizeBuy is present; the coin
                // display below refreshes whatever r is.
                systemWindow.SystemWindowOpen(50300120);	// 購入済みメッセージ
            }
        }

        // 共通表示
        UpdateCoin();

        Debug.Log("IABTEST: FINISH " + JsonMapper.ToJson(recvData));
	}
	#region 【コイン】


		#region 報酬　購入確認

		/// <summary>シーンの初期化:ショップの表示メニュー　コインの購入</summary>
		public void StellaStepStart()
		{
			// Coin step: uses root step 2 with shopListView; the charge and spec buttons are shown
			// here but hidden in the crystal and event steps.
			helpBar.SetText(HelpTextId(2001));

			//ウインドウを開く
			uiRootAnimCtrl.SetInteger(STEP_INT, 2);

            nowCategory = ShopCategory.sCoin;
			// Title id is INDEX_ID plus the category's int value.
			indexText.SetTextId (INDEX_ID + nowCategoryI);
			ChargeButton.gameObject.SetActive(true);
			SpecButton.gameObject.SetActive(true);


            // iconSet is true only on entering a step; later calls from taps or buy responses
            // update just the amount text.
            UpdateCoin(true);
			SetScrollView(ShopProgress.GetLineup2ShopCategory(ShopCategory.sCoin));
		}


		/// <summary>シーンの初期化:ショップの表示メニュー　コインの購入</summary>
		public void StellaStepEnd()
		{
            shopListView.ItemOut();
		}

		#endregion

	#endregion
	#region 【クリスタル】
	/// <summary>シーンの初期化:ショップの表示メニュー　プレシャスメニュー</summary>
	/// 
	public void CrystalStepStart()
	{
		helpBar.SetText(HelpTextId(2001));

		//ウインドウを開く
		uiRootAnimCtrl.SetInteger(STEP_INT, 2);
        // Same layout as the coin step, but with crystal lineups and without the charge and spec
        // buttons.
        nowCategory = ShopCategory.sCrystal;
		indexText.SetTextId (INDEX_ID + nowCategoryI);
		ChargeButton.gameObject.SetActive(false);
		SpecButton.gameObject.SetActive(false);

        UpdateCoin(true);
        SetScrollView(ShopProgress.GetLineup2ShopCategory(ShopCategory.sCrystal));
	}

	/// <summary>シーンの初期化:ショップの表示メニュー　プレシャスメニュー</summary>
	/// 
	public void CrystalStepEnd()
	{
        shopListView.ItemOut();
	}

	#endregion

	#region 【イベント】
	/// <summary>シーンの初期化:ショップの表示メニュー　イベントメニュー</summary>
	/// 
	public void EventsStepStart()
	{
		helpBar.SetText(HelpTextId(2001));

		//ウインドウを開く
		uiRootAnimCtrl.SetInteger(STEP_INT, 2);
        nowCategory = ShopCategory.sEvent;
        // The event title uses this fixed id instead of INDEX_ID plus the category.
        indexText.SetTextId(59000013);
        ChargeButton.gameObject.SetActive(false);
        SpecButton.gameObject.SetActive(false);
       
        //更新で共通パーツを取ってくる
        SetScrollView(ShopProgress.GetLineup2ShopCategory(ShopCategory.sEvent));
        //コイン種類が必要
        eventKind = mShopLineUpList[0].resourceKind;

		// SetScrollView must run first because it fills mShopLineUpList, whose first entry gives
		// eventKind before UpdateCoin draws the icon; UpdateTop lists the event category only when
		// it has lineups.
		UpdateCoin(true);
	}

	/// <summary>シーンの初期化:ショップの表示メニュー　プレシャスメニュー</summary>
	/// 
	public void EventsStepEnd()
	{
        shopListView.ItemOut();
        // Clearing eventKind keeps a later category from reusing the event resource kind.
        eventKind = 0;
	}

    #endregion

    #region 【BOXガチャ】
    /// <summary>シーンの初期化:ショップの表示メニュー　BOX</summary>
    /// 
    public void BoxDressStepStart()
    {
        Debug.Log("BoxDressStepStart");
        helpBar.SetText(HelpTextId(2001));

        //ウインドウを開く
        uiRootAnimCtrl.SetInteger(STEP_INT, 3);
        nowCategory = ShopCategory.sBoxDress;
        indexText.SetTextId(INDEX_ID + nowCategoryI);
        ChargeButton.gameObject.SetActive(true);
        SpecButton.gameObject.SetActive(true);

        //更新で共通パーツを取ってくる
        List<m_BoxGacha> bul = ShopProgress.GetLineup2BoxCategory(ShopCategory.sBoxDress);
        shopBoxList.CreateScrollViewItem(bul.Count);

        List<GameObject> content = shopBoxList.ItemList;
        for (int i = 0; i < content.Count; i++)
        {
            GameObject go = content[i];
            ShopBoxComponent sb = go.GetComponent<ShopBoxComponent>();
            sb.Init(bul[i], SelectBoxComponent);
        }
        shopBoxList.ItemIn();
        // The box resource bar follows the first box in the list and is left untouched when the
        // list is empty.
        if (bul.Count > 0) UpdateBoxResource(bul[0]);
    }

    /// <summary>シーンの初期化:ショップの表示メニュー　コーデBOX</summary>
    /// 
    public void BoxDressStepEnd()
    {
        shopBoxList.ItemOut();
        Debug.Log("BoxDressStepEnd");
    }

    /// <summary>シーンの初期化:ショップの表示メニュー　イベントBOXメニュー</summary>
    /// 
    public void BoxEventsStepStart()
    {
        Debug.Log("BoxEventsStepStart");
        helpBar.SetText(HelpTextId(2001));

        //ウインドウを開く
        uiRootAnimCtrl.SetInteger(STEP_INT, 3);
        nowCategory = ShopCategory.sBoxDress;
        indexText.SetTextId(INDEX_ID + nowCategoryI);
        ChargeButton.gameObject.SetActive(true);
        SpecButton.gameObject.SetActive(true);
        //更新で共通パーツを取ってくる
        List<m_BoxGacha> bul = ShopProgress.GetLineup2BoxCategory(ShopCategory.sBoxEvent);
        shopBoxList.CreateScrollViewItem(bul.Count);

        List<GameObject> content = shopBoxList.ItemList;
        for (int i = 0; i < content.Count; i++)
        {
            GameObject go = content[i];
            ShopBoxComponent sb = go.GetComponent<ShopBoxComponent>();
            sb.Init(bul[i], SelectBoxComponent);
        }
        shopBoxList.ItemIn();

        // UpdateTop lists the event box category only when it has lineups, so this step is reached
        // with at least one entry.
        UpdateBoxResource(bul[0]);
    }

    /// <summary>シーンの初期化:ショップの表示メニュー　プレシャスメニュー</summary>
    /// 
    public void BoxEventsStepEnd()
    {
        shopBoxList.ItemOut();
        Debug.Log("BoxEventsStepEnd");
    }

    #region Select　アイテム

    ///<summary>BOX用コンポーネント</summary>
    public void SelectBoxComponent(ShopBoxComponent sbc)
    {
        // Checks run in a fixed order: lineup view, which opens even outside the period, then the
        // period check, then reset, then resource shortage, and only then the buy confirmation.
        if (IsActive) return;
        if (shopMain.CheckStep(ShopStep.Top)) return;
        KotodamaSound.PlaySE(KotodamaSound.SeList.Ok);

        //Boxのコンポーネント
        selectBoxComp = sbc;
        ShopBoxComponent.BtttonClickState bbs = selectBoxComp.btnClickState;
        m_BoxGacha mbg = selectBoxComp.mBoxGacha;
        Debug.Log("SelectBoxComponent=" + bbs);

        #region 通信用データ
        
        if (boxNewList.IndexOf(mbg.id)!=-1)
        {
            boxNewList.Remove(mbg.id);
            // Same new-to-update move as SelectItem, for box ids, so SceneEnd can report them.
            updateBoxNewList.Add(mbg.id);
        }
        #endregion

        //ラインナップ
        if (bbs == ShopBoxComponent.BtttonClickState.LineUp)
        {
            // The lineup page receives the box id as a string parameter.
            webViewer.OpenWindow(m_BrowserUrl.Id.ShopBoxGachaLineup, mbg.id.ToString());
            return;
        }
        // 期間チェック
        if (!KotodamaDataManager.CheckNowTime(mbg.startTime, mbg.endTime))
        {
            // Outside the box's start to end window every button except LineUp ends at the
            // time-limit window.
            boxCheckWindow.TimeLimit(selectBoxComp);
            boxCheckWindowCtrl.Open();
            return;
        }
        //月末リセット
        if (bbs == ShopBoxComponent.BtttonClickState.Reset)
        {
            // The two sold-out modes only show an explanation, Reset mode sends the reset request,
            // and any other mode does nothing.
            if(selectBoxComp.btnMode == ShopBoxComponent.ButtonMode.SoldOutLimit)
            {
                boxCheckWindow.SoldOutLimit(selectBoxComp);
                boxCheckWindowCtrl.Open();
            }
            else if (selectBoxComp.btnMode == ShopBoxComponent.ButtonMode.SoldOutMonth)
            {
                boxCheckWindow.SoldOutMonth(selectBoxComp);
                boxCheckWindowCtrl.Open();
            }
            else if (selectBoxComp.btnMode == ShopBoxComponent.ButtonMode.Reset)
            { 
                KotodamaHttpAccessor.shop_BoxReset(mbg.id, onFinishShopBoxReset);
            }
            
            return;
        }

        //リソースが不足しているとき
        if (selectBoxComp.btnResource == ShopBoxComponent.ButtonResource.Coin)
        {
            // uResourceBuyMax 0 means not even one draw is affordable: coin boxes offer a charge
            // through CoinChargeFix, while other resources show an error.
            if (selectBoxComp.uResourceBuyMax == 0)
            {
                //コインチャージチェック
                boxCheckWindow.ChargeCheck(selectBoxComp,CoinChargeFix);
                boxCheckWindowCtrl.Open();
                return;
            }
        }
        else
        {
            if (selectBoxComp.uResourceBuyMax == 0)
            {
                boxCheckWindow.BuyError(selectBoxComp);
                boxCheckWindowCtrl.Open();
                return;
            }
        }

        // BoxGachaBuyFix runs only after the user confirms in the check window.
        boxCheckWindow.BuyCheck(selectBoxComp,BoxGachaBuyFix);
        boxCheckWindowCtrl.Open();
    }

    private void CoinChargeFix()
    {
        // The check window is closed before the charge window opens, so the two are not shown
        // together.
        boxCheckWindowCtrl.Close();
        chargeWinCtrl.OpenChargeWindow();
    }

    private void BoxGachaBuyFix()
    {
        boxCheckWindowCtrl.Close();

        ShopBoxComponent.BtttonClickState bbs = selectBoxComp.btnClickState;
        m_BoxGacha mbg = selectBoxComp.mBoxGacha;
        // The Item button draws once; any other button draws uResourceBuyMax times, e.g. 10 when
        // ten draws are affordable.
        int countNum = bbs == ShopBoxComponent.BtttonClickState.Item ? 1 : selectBoxComp.uResourceBuyMax;

        //何かしらの影響で月末カウントが越えていた場合の処理
        if (selectBoxComp.MonthlyOverError())
        {
            //リセット
            KotodamaHttpAccessor.shop_BoxReset(mbg.id, onFinishShopBoxResetExtra);
            // When MonthlyOverError is true, a reset is sent instead of the draw, and its callback
            // refreshes every box.
            return;
        }
        //ガチャ
        KotodamaHttpAccessor.shop_BoxGacha(mbg.id, (int)selectBoxComp.btnResource,countNum, onFinishShopBoxGacha);
    }

    private int onFinishShopBoxGacha(HttpRecvData_shop_BoxGacha recvData)
    {
        // Every box component and the resource bar are refreshed before r is checked, so the
        // display updates even when the draw failed.
        Debug.Log("onFinishShopBoxGacha");
        //情報を再度チェック
        List < GameObject > content = shopBoxList.ItemList;
        for (int i = 0; i < content.Count; i++)
        {
            GameObject go = content[i];
            ShopBoxComponent sb = go.GetComponent<ShopBoxComponent>();
            sb.UpdateComponent();
        }
        //リソースの更新
        UpdateBoxResource(selectBoxComp.mBoxGacha);

        if ((int)recvData.r != 0)
        {
            systemWindow.SystemWindowOpen(50359018);    //[失敗][購入に失敗しました]
        }
        else
        {
            if (recvData.showPrizeGachaResult == null)
            {
                systemWindow.SystemWindowOpen(50359018);    //[失敗][購入に失敗しました]
            }
            else
            {
                List<ShowPrize> rewarList = new List<ShowPrize>();
                if (recvData.showPrizeCommon != null)
                    rewarList.AddRange(recvData.showPrizeCommon);

                if (recvData.showPrizeGachaResult != null)
                    rewarList.AddRange(recvData.showPrizeGachaResult);

                if (rewarList.Count > 0)
                {
                    rewardCtrl2.Open();
                    rewardCtrl2.CosLevelupSkipBool(true);
                    // The result window opens from the reward window's callback, and only when
                    // more than one prize id came back.
                    rewardCtrl2.SetPrizeList(rewarList, null, () => {
                        //10連時に出すウィンドウー(2014/12/16　暫定最終対応　前の処理が相当複雑になるとこの状態)
                        if (recvData.prizeIdArr.Count > 1)
                        {
                            boxResultWindow.SetPrizeList(recvData.prizeIdArr);
                            boxResultWindowCtrl.Open();
                        }
                    });
                }
                else
                {
                    systemWindow.SystemWindowOpen(50359017);    //[完了][購入が完了しました]
                }

            }
        }
        return 1;
    }

    private int onFinishShopBoxReset(HttpRecvData_shop_BoxReset recvData)
    {
        Debug.Log("onFinishShopBoxReset");
        // A normal reset refreshes only the selected component, while the Extra reset below
        // refreshes all of them.
        systemWindow.SystemWindowOpen(50359031);
        selectBoxComp.UpdateComponent();
        UpdateBoxResource(selectBoxComp.mBoxGacha);
        return 1;
    }

    private int onFinishShopBoxResetExtra(HttpRecvData_shop_BoxReset recvData)
    {
        Debug.Log("onFinishShopBoxResetExtra");
        // Opens a different message from the normal reset, then refreshes every box, as after a
        // draw.
        systemWindow.SystemWindowOpen(50359032);
        //情報を再度チェック
        List<GameObject> content = shopBoxList.ItemList;
        for (int i = 0; i < content.Count; i++)
        {
            GameObject go = content[i];
            ShopBoxComponent sb = go.GetComponent<ShopBoxComponent>();
            sb.UpdateComponent();
        }
        //リソースの更新
        UpdateBoxResource(selectBoxComp.mBoxGacha);
        return 1;
    }
    #endregion

    #endregion



    #region 【ラインナップ】

    //ラインナップ変更時の挙動
    private void SetScrollView(List<m_ShopLineup> m_shop_lineup)
    {
		//ラインナップ情報
		mShopLineUpList = m_shop_lineup;
        
        // One list item is created per lineup entry, and item i is bound to lineup i.
        shopListView.CreateScrollViewItem(mShopLineUpList.Count);
        
		List<GameObject> content = shopListView.ItemList;
		for (int i = 0; i < content.Count; i++)
		{
			GameObject go = content[i];
			ShopComponent3 comp3 = go.GetComponent<ShopComponent3>();
			// Every component receives the same newList instance and SelectItem as its tap
			// callback.
			comp3.Init(mShopLineUpList[i], nowCategory, newList, SelectItem);
		}
        shopListView.ItemIn();
    }
    //必要リソースの更新
    private void UpdateCoin(bool iconSet=false)
    {
        // Coin and crystal use the fixed kinds 1 and 3, which match PurchaseConfirm's switch;
        // event uses eventKind and writes the held amount into the label; Top and the box
        // categories leave the label as it is.
        switch (nowCategory)
        {
            case ShopCategory.sCoin:
                if(iconSet) KotodamaIconKind.IconSet(resourceIcon, KotodamaIconKind.IconName(1, 0, 0));
                resourceText.SetTextId(RESOURCE_ID + 1);
                break;
            case ShopCategory.sCrystal:
                if(iconSet) KotodamaIconKind.IconSet(resourceIcon, KotodamaIconKind.IconName(3, 0, 0));
                resourceText.SetTextId(RESOURCE_ID + 3);
                break;
            case ShopCategory.sEvent:
                if (iconSet) KotodamaIconKind.IconSet(resourceIcon, KotodamaIconKind.IconName(eventKind, 0, 0));
                resourceText.SetTextId(50200000);
                resourceText.LabelReplaceP1ReWrite(KotodamaIconKind.IconNum(eventKind, 0));
                break;
        }
    }

    /// <summary>BOXリソース</summary>
    private void UpdateBoxResource(m_BoxGacha mbg)
    {
        // A non-zero itemId wins and gives an Item kind with that id; otherwise pointKind is used.
        // When both are 0 the bar-size flag is set and the icon and text are left unchanged; e.g.
        // itemId 0 with pointKind 5 shows kind 5 with item id 0.
        int pointKind = 0;
        int pointItemId = 0;
        if (mbg.itemId != 0)
        {
            pointKind = (int)PrizeKind.Item; pointItemId = mbg.itemId;
        }else{
        if (mbg.pointKind != 0)
            pointKind = mbg.pointKind;
        }

        if (pointKind == 0)
        {
            uiRootAnimCtrl.SetBoolNoCheck(BAR_SIZE_CHANGE_BOOL, true);
        }
        else
        {
            uiRootAnimCtrl.SetBoolNoCheck(BAR_SIZE_CHANGE_BOOL, false);
            KotodamaIconKind.IconSet(boxResourceIcon, KotodamaIconKind.IconName(pointKind, pointItemId, 0));
            boxResourceText.SetTextId(50200000);
            boxResourceText.LabelReplaceP1ReWrite(KotodamaIconKind.IconNum(pointKind, pointItemId));
        }
    }

    #endregion
}
