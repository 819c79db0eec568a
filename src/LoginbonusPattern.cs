/*
 * Fills in and runs one login bonus prefab. Init takes effect only on its first call: it lays out
 * the sheet's prize icons, then either the today and tomorrow windows or the last-day window, the
 * popup prizes, the character and its comment, and hooks both close buttons. After that, Update
 * follows the animator. At the stepWait tag it swaps the comment for the announcement text, and at
 * stepStart it gives each icon its received, today or upcoming animation. Once a close button has
 * set End_bool and the animator reports waiting, it calls the end callback a single time.
 * todayIdx, today's 0-based position in the sheet list, links these steps.
 */
using UnityEngine;


using System.Collections.Generic;

using UniLinq;



public class LoginbonusPattern : MonoBehaviour {



	/* --- Animationパラメータ名 --- */

	private const string END_BOOL            = "End_bool";

	private const string ONOFF_BOOL          = "ONOFF_bool" ;

	private const string PLAY_TRG            = "Play_trg" ;

	private const string TOMMOROWNON_BOOL    = "TommorowNon_bool" ;

	private const string SKIP_TRG            = "Skip_trg" ;



	/* --- 外部参照 --- */

	public AnimatorPlayController animCtrl ;



	/* --- パブリックメンバ --- */

	public List<GameObject>		sheetPrizeYardList = new List<GameObject>() ;

	public GameObject			prizeIconPrefab ;

	public GameObject           popWindowPrizeIconPrefab ;

	public UiLabelTextId		charaCommentLabel ;

	public GameObject			prizeItemPrefab ;

	public GameObject           prizeItemYardToday ;

	public GameObject           prizeItemYardTomorrow ;

	public GameObject           prizeItemYardLastday ;

	public UiLabelTextId        lastDayPrizeLabel;

	public UiLabelTextId        toDayPrizeLabel;

	public UiLabelTextId        tomorrowPrizeLabel;

	public GameObject			popWindowAYard ;

	public GameObject			popWindowBYard ;

	public GameObject           chara01 ;

	public GameObject           chara02 ;

	public GameObject           chara03 ;

	public GameObject           chara04 ;

	public UIButton             CloseBtn01;

	public UIButton             CloseBtn02;





	/* --- プライベートメンバ --- */

	private List<PrizeItem> sheetPrizeList = new List<PrizeItem>() ;

	private m_LoginBonus mLoginBonus ;

	private List<m_LoginBonusPrize> mLoginBonusPrizeList ;

	/// <summary>
	/// Set by isLastBonus only for a normal bonus on its sheet's last row; it holds the next
	/// sheet's rows, or sheet 1's rows when no next sheet exists, and supplies tomorrow's prize.
	/// </summary>
	private List<m_LoginBonusPrize> nextmLoginBonusPrizeList;

	/// <summary>
	/// Kept in step with the sheet icons: entry i belongs to prize row i, which StartCheckAnimation
	/// relies on when comparing i with todayIdx.
	/// </summary>
	private List<AnimatorPlayController> prizeItemAniControllerList = new List<AnimatorPlayController>() ;

	private int todayIdx ;

	private int TAG_STEPWAIT = Animator.StringToHash( "stepWait" ) ;

	private int TAG_STEPSTART = Animator.StringToHash( "stepStart") ;

	/// <summary>
	/// Before Init has run, Update returns immediately, and a second Init call does nothing.
	/// </summary>
	private bool isInit ;

	/// <summary>
	/// Nulled after its one call so the end callback cannot fire twice.
	/// </summary>
	private System.Action EndAction ;



	private bool endClickFlag ;

	private bool specialBonusFlag ;

	/// <summary>
	/// stepWaitFlag and stepStartFlag make each animator step handler run at most once per pattern,
	/// however many frames TagCheck matches.
	/// </summary>
	private bool stepWaitFlag ;

	private bool stepStartFlag ;

	private int charaNo ;

	

	private const int CHARANO_01 = 1 ;

	private const int CHARANO_02 = 2 ;

	private const int CHARANO_03 = 3 ;



	//ボーナスカテゴリ

	private const int BONUS_CATE_NORMAL = 0			;//通常ログボ

	

	//ボーナスコメント

	private const int BONUS_COMMENT_ID = 60100000 ;

	

	//ボーナスアナウンス

	private const int BONUS_ANNOUNCE_ID = 60009003 ;



	//キャラプレゼント担当（通常）

	private const int BONUS_LABEL_NORMAL_ID = 60009001 ;



	//キャラプレゼント担当（スペシャル）

	private const int BONUS_LABEL_SPECIAL_ID = 60009002 ;



	//ボタンラベル(OK)

	private const int BUTTON_LABEL_OK_ID = 50300001 ;





	/* --- パブリックメソッド --- */



	/// <summary>

	/// 初期化

	/// </summary>

	public void Init( m_LoginBonus m_loginBonus , List<m_LoginBonusPrize> m_loginBonusPrize_list , int day ,System.Action end_action )

	{



		// 未初期化時のみ初期化する

		if( isInit )

		{

			return ;

		}

		

		isInit = true ;



		mLoginBonusPrizeList = m_loginBonusPrize_list ;

       	mLoginBonus          = m_loginBonus ;

		// Any category other than 0 counts as special; this changes the window labels and skips
		// the next-sheet lookup in isLastBonus.
		specialBonusFlag     = ( mLoginBonus.cate != BONUS_CATE_NORMAL ) ;

        charaNo = Brinotor.KotodamaCommon.NowCharaNo;

        
		// day is 1-based within the sheet list, so day 3 gives todayIdx 2, the sheet's third row.
		todayIdx             = day - 1 ;



		SetLoginBonusPrizeList() ;

		

		// SetNextItemWindow runs isLastBonus, which sets nextmLoginBonusPrizeList before the
		// tomorrow item reads it.
		SetNextItemWindow() ;

		

		/* ポップアップのプレゼントセット */

		SetPopWindowPrize() ;

		

		/* キャラクターセット */

		SetChara() ;



		/* キャラクターコメント */

		SetCharaCommentLabel() ;



		/* アニメーションのフラグ設定 */

		animCtrl.SetBool( END_BOOL , false ) ;

		

		// ボタンコールバック登録

		EventDelegate.Add( CloseBtn01.onClick , CloseBtn ) ;

		// Both buttons share CloseBtn, so either one ends the pattern.
		EventDelegate.Add( CloseBtn02.onClick , CloseBtn ) ;



		EndAction = end_action ;



	}



	private void CloseBtn ()

	{

		endClickFlag = true ;

		// Setting End_bool only starts the closing animation; Update calls EndAction later, once
		// the animator reports IsWaitCheck.
		animCtrl.SetBool( END_BOOL , true ) ;	

	}

	/* --- プライベートメソッド --- */



	/// <summary>

	/// キャラクターコメントセット

	/// </summary>

	private void SetCharaCommentLabel()

	{

		// 準備待機後

		if( stepWaitFlag )

		{

			// After the stepWait tag, every bonus shows the same announcement text id; charaNo is
			// passed as the text number in both branches.
			charaCommentLabel.SetTextId( BONUS_ANNOUNCE_ID ) ;

			charaCommentLabel.SetTextNo( charaNo ) ;

		}

		// 準備待機前

		else

		{

			// Each bonus has its own comment id, offset by its id: bonus id 3 gives 60100003.
			charaCommentLabel.SetTextId( BONUS_COMMENT_ID + mLoginBonus.id ) ;

			charaCommentLabel.SetTextNo( charaNo ) ;

		}

	}



	/// <summary>

	/// ポップウィンドウ用プライズ作成

	/// </summary>

	private void SetPopWindowPrize()

	{



		// Both popup items show today's prize set: one uses the popup icon prefab in yard A and
		// one uses the regular item prefab in yard B.
		m_LoginBonusPrize todayPrize = mLoginBonusPrizeList[ todayIdx ] ;

		GameObject itemA = createPrefabSetParent( popWindowAYard , popWindowPrizeIconPrefab ) ;

		PrizeItem prozeItemA = itemA.GetComponent<PrizeItem>() ;

		prozeItemA.InitPrizeSet( todayPrize.prizeSetNo ) ;





		GameObject itemB = createPrefabSetParent( popWindowBYard , prizeItemPrefab ) ;

		PrizeItem prozeItemB = itemB.GetComponent<PrizeItem>() ;

		prozeItemB.InitPrizeSet( todayPrize.prizeSetNo ) ;



	}

	private void SetNextItemWindow()

	{

		//本日がシートの最終日かどうか判定

		bool lastDayFlag = isLastBonus() ;

		

		// Reaches true only for a special bonus on its sheet's last row, because isLastBonus
		// forces false for normal bonuses.
		if( lastDayFlag ){

			//LastDayWindow 表示

			//ToDayWindow 表示OFF

			//NextDayWindow 表示OFF

			animCtrl.SetBool( TOMMOROWNON_BOOL , true );

			GameObject itemC = createPrefabSetParent( prizeItemYardLastday , prizeItemPrefab ) ;

			PrizeItem prozeItemC = itemC.GetComponent<PrizeItem>() ;

			prozeItemC.InitPrizeSet( mLoginBonusPrizeList[ todayIdx ].prizeSetNo ) ;



			//LastDayラベル

			if( specialBonusFlag ){

				lastDayPrizeLabel.SetTextId( BONUS_LABEL_SPECIAL_ID ) ;

			} else {

				lastDayPrizeLabel.SetTextId( BONUS_LABEL_NORMAL_ID ) ;

			}

			lastDayPrizeLabel.SetTextNo( 1 );

		} else {

			//LastDayWindow 表示OFF

			//ToDayWindow 表示

			//NextDayWindow 表示

			animCtrl.SetBool( TOMMOROWNON_BOOL , false );

			//ToDayprize作成

			GameObject itemD = createPrefabSetParent( prizeItemYardToday , prizeItemPrefab ) ;

			PrizeItem prozeItemD = itemD.GetComponent<PrizeItem>() ;

			prozeItemD.InitPrizeSet( mLoginBonusPrizeList[ todayIdx ].prizeSetNo ) ;



			//NextDayprize作成

			GameObject itemE = createPrefabSetParent( prizeItemYardTomorrow , prizeItemPrefab ) ;

			PrizeItem prozeItemE = itemE.GetComponent<PrizeItem>() ;



			if( nextmLoginBonusPrizeList != null ){

				// When today ends a normal bonus's sheet, tomorrow is the first row of the next
				// sheet, or of sheet 1 when the sheets wrap around.
				prozeItemE.InitPrizeSet( nextmLoginBonusPrizeList[0].prizeSetNo ) ;

			} else {

				// Otherwise tomorrow is the next row of the same sheet; todayIdx + 1 is then in
				// range because today is not the sheet's last row.
				prozeItemE.InitPrizeSet( mLoginBonusPrizeList[ todayIdx + 1 ].prizeSetNo ) ;

			}



			//ToDayラベル

			//NextDayラベル

			if( specialBonusFlag ){

				toDayPrizeLabel.SetTextId( BONUS_LABEL_SPECIAL_ID );

				tomorrowPrizeLabel.SetTextId( BONUS_LABEL_SPECIAL_ID );

			} else {

				toDayPrizeLabel.SetTextId( BONUS_LABEL_NORMAL_ID );

				tomorrowPrizeLabel.SetTextId( BONUS_LABEL_NORMAL_ID );

			}

			toDayPrizeLabel.SetTextNo( 1 );

			tomorrowPrizeLabel.SetTextNo( 2 );

			

		}

	

	}



	//本日がシートの最終日かどうか判定

	private bool isLastBonus(){



		//本日が含まれるシートの一番大きい日付が最終日の場合はTrue

		bool lastDayFlag = ( todayIdx + 1 ) == mLoginBonusPrizeList.Count ;

		

		//スペシャルボーナス

		if( specialBonusFlag ) {

			// Special bonuses never look for a next sheet: on their last row this returns true and
			// the last-day window is shown.
			return lastDayFlag ;

		}



		//通常ログボの場合は、今のシートの次の日が最後の日だったら、次シート追加、前シートから持ってくる

		if( lastDayFlag ){	



			//指定LogingBonusIDより同じsheetNoの次シートを表示

			//探す順番は次が普通、１日目が来ちゃったら特別対応

			List<m_LoginBonusPrize> next_m_lb_prize_list = KotodamaDataManager.getMst<m_LoginBonusPrize>().Where( p=>p.loginBonusId == mLoginBonus.id && p.sheetNo == mLoginBonusPrizeList[0].sheetNo + 1 ).ToList();



			//でも次のシートが無い場合（６日目以降のシートが無いので、救済）

			if( next_m_lb_prize_list == null || next_m_lb_prize_list.Count == 0 ) {

				// With no rows for the next sheet number, the lookup wraps to sheet 1; with sheets
				// 1 to 5, finishing sheet 5 shows sheet 1's first prize as tomorrow.
				next_m_lb_prize_list = KotodamaDataManager.getMst<m_LoginBonusPrize>().Where( p=>p.loginBonusId == mLoginBonus.id && p.sheetNo == 1 ).ToList();

			}



			// The result is then forced to false, so a normal bonus always uses the today and
			// tomorrow windows, even on its sheet's last row.
			nextmLoginBonusPrizeList = next_m_lb_prize_list;

			

			//次の日リストがからっぽ以外だったらLastDayではなく、ToDayデーターを読込

			lastDayFlag = false ;



		} else {

			// Cleared so SetNextItemWindow takes tomorrow from the current sheet.
			nextmLoginBonusPrizeList = null;

		}



		return lastDayFlag;

	}



	/// <summary>

	/// ログインボーナスのセット

	/// </summary>

	private void SetLoginBonusPrizeList()

	{

		int idx = 0 ;

		foreach( GameObject sheetPrizeYard in sheetPrizeYardList )

		{

			m_LoginBonusPrize mlbPrize = mLoginBonusPrizeList[ idx ] ;

			GameObject item = createPrefabSetParent( sheetPrizeYard , prizeIconPrefab ) ;

			PrizeItem item_init = item.GetComponent<PrizeItem>() ;

			item_init.InitPrizeSet( mlbPrize.prizeSetNo ) ;

			sheetPrizeList.Add( item_init ) ;



			prizeItemAniControllerList.Add( item.GetComponent<AnimatorPlayController>()) ;

			idx += 1 ;

			// Slots and prize rows pair up by index: with 7 slots and 5 rows, slots 0 to 4 get
			// icons, the loop breaks when idx reaches 5, and the remaining slots stay empty.
			if( idx >= mLoginBonusPrizeList.Count )

			{

				break ;

			}

		}	

	

	}





	

	/// <summary>

	/// キャラクターのセット

	/// </summary>

	/// 

	private void SetChara()

	{

		// Only the object for the current character number is activated; number 4 is allowed to
		// have no chara04 object, and any other number activates none.
		switch( charaNo )

		{

			case CHARANO_01 :

				chara01.SetActive( true ) ;

				break ;

			case CHARANO_02 :

				chara02.SetActive( true ) ;

				break ;

			case CHARANO_03 :

				chara03.SetActive( true ) ;

				break ;

			case 4 :		// 主人公用

                if (chara04 != null)
                {
					chara04.SetActive( true ) ;

				}

				break ;

		}

	}

	

	/// <summary>

	/// プレハブ作成

	/// </summary>

	private GameObject createPrefabSetParent( GameObject tgt_yard , GameObject prefab )

	{

		GameObject item = Instantiate( prefab ) as GameObject ;

		NguiSupport.SetParent( item , tgt_yard.transform ) ;

		return item ;

	}

	



	/// <summary>

	/// アニメーションON/OFF設定

	/// </summary>

	private void setPrizeItemAnimatorFlag( AnimatorPlayController prizeItemAniController , bool onOff , bool play )

	{

		// Both parameters are written with SetBool, Play_trg included.
		prizeItemAniController.SetBool( ONOFF_BOOL , onOff ) ;

		prizeItemAniController.SetBool( PLAY_TRG , play ) ;

	}

	

	/// <summary>

	/// 報酬アイコンのアニメーション開始

	/// </summary>

	private void StartCheckAnimation()

	{

		// With todayIdx 2, icons 0 and 1 are switched on without playing as already received, icon
		// 2 plays, and later icons stay off.
		for( int idx = 0 ; idx < prizeItemAniControllerList.Count ; idx++ )

		{

			// 報酬受け取り済みの場合

			if( idx < todayIdx )

			{

				setPrizeItemAnimatorFlag( prizeItemAniControllerList[ idx ] , true , false ) ;

			}

			// 本日受け取る報酬の場合

			else if( idx == todayIdx )

			{

				setPrizeItemAnimatorFlag( prizeItemAniControllerList[ idx ] , false , true ) ;

			}

			// 翌日以降の報酬の場合

			else 

			{

				setPrizeItemAnimatorFlag( prizeItemAniControllerList[ idx ] , false , false ) ;

			}



		}



	}
    private void Start()
    {
    }


	/// <summary>

	/// 状態更新

	/// </summary>

	private void Update()

	{

		if( ! isInit )

		{

			return ;

		}

		//準備待機中

		if( ! stepWaitFlag && animCtrl.TagCheck( TAG_STEPWAIT ) )

		{

			// The comment switch waits for this tag, so the bonus-specific comment set in Init is
			// shown until then.
			stepWaitFlag = true ;

			SetCharaCommentLabel() ;

		}

		//準備開始

		if( ! stepStartFlag && animCtrl.TagCheck( TAG_STEPSTART ) )

		{

			stepStartFlag = true ;

			StartCheckAnimation() ;

		}

		//終了確認

		if( animCtrl.IsWaitCheck 

			&& endClickFlag

			&& EndAction != null )

		{

			// Requires both the close click and the animator's wait state; LoginbonusMain then
			// starts the next bonus or leaves the scene.
			EndAction() ;

			EndAction = null ;

		}

		

		// スキップ処理

		if( Controller.instance.TouchUp )

		{

			// Sent on every touch release, whatever step the pattern is in, and without a state
			// check.
			animCtrl.SetTriggerNoCheck( SKIP_TRG );

		}

	}





}
