/*
 * Drives the two panels of the transfer-code screen and validates the password the player enters.
 * CodeIssueMain calls TopStepStart, IssueStepStart and the matching End methods as its steps
 * change. SelectButtonClick calls InputCheck before account_Regist, and the server reply returns
 * control to CodeIssueMain through ChangeIssueStep. CheckIssueCode tells CodeIssueMain at start-up
 * whether a usable code already exists.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

public class CodeIssueGameObject : MonoBehaviour
{
	private const int HELP_TEXT_ID = 50606001;

	// 連結している親
	private CodeIssueMain codeIssueMain;

	// アニメーションコントローラー
	public AnimatorPlayController uiRootAnimCtrl;
	
	// Button用
	public UIButton backButton;
	public UIButton homeButton;
	public UIButton SelectButton;

	// 表示物格納オブジェクト
	public GameObject step1Object;
	public GameObject step2Object;
	public UIInput passwardInput;
	public UIInput rePasswardInput;

	public UiLabelTextId issueTimeText;
	public UiLabelTextId passConfirmText;
	public UiLabelTextId passErrorText;
	// Window
	public SystemWindowController systemWindow; 

	// ヘルプ
	public UiLabelScroll helpBar;

	// パスワード文字数制限
	public int passSizeMin = 6;
	/// <summary>
	/// These are inclusive bounds for isStringLength; with the defaults, lengths 6 through 12 pass.
	/// </summary>
	public int passSizeMax = 12;

	/// <summary>
	/// Both properties read the input's label text, and every check below compares these values.
	/// </summary>
	public string passwardText
	{
		get { return passwardInput.label.text; }
	}

	public string rePasswardText
	{
		get { return rePasswardInput.label.text; }
	}

	/// <summary>
	/// Adds ex_id to the base help id, so ex_id 2 gives 50606003.
	/// </summary>
	int HelpTextId(int ex_id)
	{
		return HELP_TEXT_ID + ex_id;
	}

	public bool IsActive
	{
		// Mirrors uiRootAnimCtrl; CodeIssueMain holds step changes and button handling while this
		// is true.
		get { if(uiRootAnimCtrl.IsActive == true) return true; return false;}
	}

	/// <summary>
	/// Awake時
	/// </summary>
	void Awake()
	{
		// 変数取得
		codeIssueMain = GetComponent<CodeIssueMain>();
		
		EventDelegate.Add(backButton.onClick, codeIssueMain.BackButtonClick);	// 戻る
		EventDelegate.Add(homeButton.onClick, codeIssueMain.HomeButtonClick);	// ホームへ
		EventDelegate.Add(SelectButton.onClick, codeIssueMain.SelectButtonClick);	// 決定
	}

	/// <summary>
	/// 破棄時
	/// </summary>
	void OnDestroy()
	{
		Debug.Log("Destroy");
	}

	/// <summary>
	/// /初期化
	/// </summary>
	void Start()
	{
	}
	
	void Update()
	{
		// フォーカスされた時 再入力欄の状態をチェック
		if (passwardInput.isSelected || rePasswardInput.isSelected)
		{
			// The mismatch label only updates while one of the two fields is focused; otherwise it
			// keeps its last state.
			if (passwardText != rePasswardText)
			{
				passErrorText.gameObject.SetActive(true);
			}
			else
			{
				passErrorText.gameObject.SetActive(false);
			}
		}
	}

	public void TopStepStart()
	{
		helpBar.SetText(HELP_TEXT_ID);
		step2Object.SetActive(false);
		step1Object.SetActive(true);
	}

	public void TopStepEnd()
	{
		step1Object.SetActive(false);
	}

	public void IssueStepStart()
	{
		helpBar.SetText(HELP_TEXT_ID);
		// Issue is requested from Start only after CheckIssueCode found a record, or after a
		// registration reply.
		u_Account accountdata = KotodamaDataManager.getUser<u_Account>().FirstOrDefault();

		issueTimeText.LabelDateTime(accountdata.pwLimitTime);
		passConfirmText.SetLabelText(accountdata.pw);

		step1Object.SetActive(false);
		step2Object.SetActive(true);
	}
	
	public void IssueStepEnd()
	{
		step2Object.SetActive(false);
	}

	/// <summary>
	/// 引継ぎデータの確認
	/// </summary>
	public bool CheckIssueCode()
	{
		u_Account accountdata = KotodamaDataManager.getUser<u_Account>().FirstOrDefault();

		if (accountdata == null)
		{
			Debug.Log("引き継ぎ発行されていません");
			return false;
		}

		// Returns true only when a record exists, its code is enabled and CheckNowTime accepts
		// pwLimitTime; only the expired case opens a window.
		if (!accountdata.pwEnable) //引き継ぎセキュリティコードが無効だった場合
		{
			Debug.Log("既に使用済みのデータです。");
			return false;	//使用済みの為、ページ遷移
		}

		// 制限時間が過ぎていないか
		if (!KotodamaDataManager.CheckNowTime(0, accountdata.pwLimitTime)) //引き継ぎセキュリティコードの期限が過ぎていた場合
		{
			systemWindow.SystemWindowOpen(60006064);
			Debug.Log("引き継ぎ発行期限が切れています");
			return false;	//期限切れの為、ページ遷移
		}

		return true;
	}

	/// <summary>
	/// 入力チェック
	/// </summary>
	public bool InputCheck()
	{
		// パスワード未入力
		if (string.IsNullOrEmpty(passwardText))
		{
			systemWindow.SystemWindowOpen(60006060);
			Debug.Log("パスワードが入力されていません");
			return false;
		}

		// 再確認のパスワード未入力
		if (string.IsNullOrEmpty(rePasswardText))
		{
			systemWindow.SystemWindowOpen(60006062);
			Debug.Log("確認用パスワードが入力されていません");
			return false;
		}

		// 半角文字列だけかどうか
		if (isOneByteChar(passwardText) == false)
		{
			systemWindow.SystemWindowOpen(60006061);
			Debug.Log("全角に引っ掛かりました");
			return false;
		}

		// 使っちゃいけない記号が入ってないか
		if (isWrongString(passwardText) == false)
		{
			systemWindow.SystemWindowOpen(60006061);
			Debug.Log("不正な文字が含まれています");
			return false;
		}

		// 入力値比較
		if (String.Compare(passwardText, rePasswardText) != 0)
		{
			// Only reached once both fields are non-empty and the password holds only letters and
			// digits.
			systemWindow.SystemWindowOpen(60006062);
			Debug.Log("パスワードが一致しません");
			return false;
		}

		// 文字数判定
		if (isStringLength(passwardText)==false)
		{
			// Length is checked last, so a matching 'abc12' (5 characters) passes every earlier
			// check and fails here with passSizeMin 6.
			systemWindow.SystemWindowOpen(60006060);
			Debug.Log("文字数制限に引っ掛かりました");
			return false;
		}

		return true;
	}

	/// <summary>
	/// 引継ぎ登録
	/// </summary>
	public void account_Regist()
	{
		// パスワードからアカウント引継ぎ登録
		KotodamaHttpAccessor.account_Regist(passwardText, OnFinishaccount_Regist);
	}

	/// <summary>
	/// (受信後処理)引継ぎ登録
	/// </summary>
	private int OnFinishaccount_Regist(HttpRecvData_account_Regist recvData)
	{
		// 引継ぎ発行ステップへ
		codeIssueMain.ChangeIssueStep();
		// ChangeIssueStep requests the Issue step, and IssueStepStart then reads the stored
		// account record into the labels.
		return 0;
	}

	private bool isOneByteChar(string str)
	{
		// UTF-8 encodes only U+0000 to U+007F as one byte each, so byte count equals char count
		// only for all-ASCII text: 'abc' gives 3 and 3, while 'aé' gives 3 bytes for 2 chars and
		// returns false.
		Encoding sjisEnc = Encoding.GetEncoding("utf-8");
		Byte[] bytes = sjisEnc.GetBytes(str);
		if (bytes.Length == str.Length)
		{
			return true;
		}
		return false;
	}

	private bool isStringLength(string str)
	{
		if (passSizeMin <= str.Length && str.Length <= passSizeMax)
		{
			return true;
		}
		return false;
	}

	private bool isWrongString(string str)
	{
		//NGワードが存在した場合、falseを返す
		if (str.IndexOf('\n') != -1 || str.IndexOf('.') != -1 || str.IndexOf(' ') != -1 || str.IndexOf('\\') != -1)
		{
			return false;
		}

		// The anchored pattern also rejects the empty string, because + needs at least one letter
		// or digit.
		if(!System.Text.RegularExpressions.Regex.Match(str,@"^[a-zA-Z0-9]+$").Success)
		{
			return false;
		}

		// すべてのチェックをクリアした時
		return true;

	}
}
