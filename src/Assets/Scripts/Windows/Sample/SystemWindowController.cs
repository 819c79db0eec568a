/*
 * Shows a confirmation window with a title, a message and either one close button or a Yes/No
 * pair, and reports the player's choice through a callback. Awake adds an AnimatorPlayController
 * and wires the three buttons, so every open call depends on Awake having run first. Each
 * SystemWindowOpen overload ends in one of two string versions, which set the labels, store the
 * callback in selectEndAction and fire an open trigger. The click handlers then fire the close
 * trigger and pass 0 or 1 to that stored callback.
 */
using UnityEngine;
using System;

public class SystemWindowController : MonoBehaviour {

	// 確認OPENトリガー
	private const string OPEN_ONE_TRG = "OneBtn_trg";
	/// <summary>
	/// Which open trigger fires depends on whether a second button label was supplied: an empty
	/// str_btn2 picks the one-button trigger.
	/// </summary>
	private const string OPEN_TWO_TRG = "TwoBtn_trg";

	// 確認CLOSEトリガー
	private const string CLOSE_TRG = "Wait_trg";

	// 確認タイトル文字
	public UILabel SystemLabel;
	public UILabel SystemLabelArticle;

	// 確認閉じるボタン
	public GameObject SystemClose;

	// 確認はいボタン
	public GameObject SystemYes;

	// 確認いいえボタン
	public GameObject SystemNo;

	// 確認画面のアニメーション制御
	private AnimatorPlayController systemAnimCtrl;

	/* ***************************************************************
	* AWAKE
	* state初期化
	* ****************************************************************/
	void Awake()
	{
		// アニメーション初期化
		systemAnimCtrl = this.transform.gameObject.AddComponent <AnimatorPlayController>();

		// ボタンorイベントの追加
		EventDelegate.Add( SystemClose.GetComponent<UIButton>().onClick, SystemCloseClick);
		// Each of the three button objects must carry a UIButton, or GetComponent returns null and
		// Awake throws.
		EventDelegate.Add(SystemYes.GetComponent<UIButton>().onClick, SystemYesClick);
		EventDelegate.Add(SystemNo.GetComponent<UIButton>().onClick, SystemNoClick);
	}

	// CSVのテキストで呼ぶことが多いので・・・
	public void	SystemWindowOpen( int text_id )
	{
		// With a null callback, a click only closes the window and nobody is notified.
		SystemWindowOpen(text_id, null);
	}
	public void	SystemWindowOpen( int text_id , Action<int> sel_end_action)
	{
		// Text columns 1 to 4 of the entry become the title, message, first button and second
		// button; if column 4 is empty, the one-button layout is used.
		SystemWindowOpen( SingletonMonoBehaviour<AllCsvList>.instance.GetText( text_id ,1) ,
						  SingletonMonoBehaviour<AllCsvList>.instance.GetText( text_id ,2) ,
						  SingletonMonoBehaviour<AllCsvList>.instance.GetText( text_id ,3) ,
						  SingletonMonoBehaviour<AllCsvList>.instance.GetText( text_id ,4) ,sel_end_action);
	}


	public void SystemWindowOpen(string str_title, string str_info, string str_btn1)
	{
		SystemWindowOpen(str_title, str_info, str_btn1, null);
	}
	// text_ID デフォルトのウィンドウの表示
	public void	SystemWindowOpen( string str_title , string str_info , string str_btn1 , Action<int> sel_end_action)
	{
		// SE
		KotodamaSound.PlaySE( OpenSE );

		// テキストをセット
		SystemLabelArticle.text = str_title;
		SystemLabel.text = str_info;

		// Overwrites any earlier callback, so only the most recently opened window's callback is
		// called.
		selectEndAction = sel_end_action;

		// ボタン1個タイプ
		SystemClose.transform.FindChild("Label").GetComponent<UILabel>().text = str_btn1;

		// 1個だけのアニメーションを起動！
		systemAnimCtrl.SetTrigger(OPEN_ONE_TRG);
	}

	// text_ID デフォルトのウィンドウの表示
	public void SystemWindowOpen(string str_title, string str_info, string str_btn1, string str_btn2, Action<int> sel_end_action)
	{
		// SE
		KotodamaSound.PlaySE(OpenSE);

		// テキストをセット
		SystemLabelArticle.text = str_title;
		SystemLabel.text = str_info;

		selectEndAction = sel_end_action;

		// str_btn2 must not be null, because CompareTo is called on it; only an empty string
		// selects the single close button.
		if (str_btn2.CompareTo(string.Empty) == 0)
		{
			// ボタン1個タイプ
			SystemClose.transform.FindChild("Label").GetComponent<UILabel>().text = str_btn1;

			// 1個だけのアニメーションを起動！
			systemAnimCtrl.SetTrigger(OPEN_ONE_TRG);
		}
		else
		{
			// ボタン２個タイプ
			SystemYes.transform.FindChild("Label").GetComponent<UILabel>().text = str_btn1;
			// Label str_btn1 goes on Yes, which reports 1, and str_btn2 goes on No, which reports
			// 0.
			SystemNo.transform.FindChild("Label").GetComponent<UILabel>().text = str_btn2;

			// 2個だけのアニメーションを起動！
			systemAnimCtrl.SetTrigger(OPEN_TWO_TRG);
		}
	}

	// 閉じる選択肢をクリック
	void SystemCloseClick()
	{
		// SE
		KotodamaSound.PlaySE( CloseSE );

		systemAnimCtrl.SetTrigger( CLOSE_TRG );
		// The close trigger is set before the callback runs, so a callback that reopens the window
		// sets its open trigger after this close.
		if (selectEndAction != null) selectEndAction(0);
	}

	
	// OKが押されたら・・・！！
	void SystemYesClick()
	{
		// SE
		KotodamaSound.PlaySE( YesSE );

		systemAnimCtrl.SetTrigger( CLOSE_TRG );
		if (selectEndAction != null) selectEndAction(1);
	}
	
	// Noが押されたら
	void SystemNoClick()
	{
		// SE
		KotodamaSound.PlaySE( NoSE );

		systemAnimCtrl.SetTrigger( CLOSE_TRG );
		// Close and No both report 0, so callers cannot tell them apart; only Yes reports 1.
		if (selectEndAction != null) selectEndAction(0);
	}

	public bool IsActive {
		get {
			// False before Awake has created the controller.
			if( systemAnimCtrl == null ) return false;
			if( systemAnimCtrl.IsWaitCheck ) return false;

			return true;
		}
	}

	// SE　OPEN
	public KotodamaSound.SeList OpenSE = KotodamaSound.SeList.Select;

	// SE　CLOSE
	public KotodamaSound.SeList CloseSE = KotodamaSound.SeList.Ok;

	// SE　YES
	public KotodamaSound.SeList YesSE = KotodamaSound.SeList.FixOk;

	// SE　NO
	public KotodamaSound.SeList NoSE = KotodamaSound.SeList.Cancel;

	/// <summary>
	/// Shared between the open methods that set it and the three click handlers that call it.
	/// </summary>
	Action<int> selectEndAction;

	/* ***************************************************************
	 * START
	 * 初めてのUpdateメソッドが呼ばれる直前に呼ばれる
	 * ****************************************************************/
	void Start () {
	
	}
	
	/* ***************************************************************
	 * UPDATE
	 * 毎フレーム呼ばれる関数。動的な（動きのある）作用はほとんどここで処理。
	 * ****************************************************************/
	void Update () {
	
	}

	/// <summary>
	/// ゲーム中のアイコンリソース読み込み関係のエラーメッセージ表示
	/// </summary>
	public void SystemWindowOpenItemResouceError(int textid, int kind, int prm1, int prm2, Action<int> sel_end_action = null)
	{
		string core = SingletonMonoBehaviour<AllCsvList>.instance.GetText(textid, 2);
		// The message comes from column 2, with the placeholder @param1@ replaced by the icon text
		// built from kind, prm1 and prm2.
		core = core.Replace("@param1@", KotodamaIconKind.Text(kind, prm1, prm2));

		// Uses the one-button form with column 3 as the button label; column 4 is not read.
		SystemWindowOpen(
				SingletonMonoBehaviour<AllCsvList>.instance.GetText(textid, 1),
				core,
				SingletonMonoBehaviour<AllCsvList>.instance.GetText(textid, 3),
				sel_end_action);
	}

}
