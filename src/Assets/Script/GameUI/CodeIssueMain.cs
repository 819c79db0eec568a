/*
 * Runs the transfer-code screen as a small step machine. RequestStep closes the current panel at
 * once and records the next step. Update applies that step through UpdateStep only while
 * CodeIssueGameObject.IsActive is false. The buttons and the registration reply call into this
 * class, and leaving the screen goes through EndWork to the ScencEnd step, which loads the stored
 * scene.
 */
using UnityEngine;
using System.Linq;
using Brinotor;

/// <summary>
/// 引継ぎコード発行管理
/// </summary>
[RequireComponent(typeof(CodeIssueGameObject))]
public class CodeIssueMain : MonoBehaviour
{
	// ステップ化
	public enum CodeIssueStep
	{
		None = 0,
		Top,
		Issue,
		SendHttp,
		ScencEnd,
	}

	// 連結しているゲームオブジェクト
	private CodeIssueGameObject codeIssueGameObject;

	// ステップ管理
	private CodeIssueStep nowStep = CodeIssueStep.None;
	/// <summary>
	/// nowStep is the step on show and requestStep is the pending one, and UpdateStep acts only
	/// when they differ.
	/// </summary>
	private CodeIssueStep requestStep = CodeIssueStep.None;

	// 遷移先
	private GameScene nextScene;



	/// <summary>
	/// Awake時
	/// </summary>
	void Awake()
	{
		Seiyu seiyu = KotodamaCommon.myStatus.GetSeiyu();

		// 変数取得
		codeIssueGameObject = GetComponent<CodeIssueGameObject>();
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
		KotodamaSound.PlayBGM(KotodamaSound.BgmList.BGM0001);

		if (codeIssueGameObject.CheckIssueCode())
		{
			RequestStep(CodeIssueStep.Issue);
		}
		else
		{
			RequestStep(CodeIssueStep.Top);
		}
	}

	void Update()
	{
		if (codeIssueGameObject.IsActive == true)
		{
			return;
		}
		
		UpdateStep();
	}

	public void UpdateStep()
	{
		if (requestStep == nowStep)
		{
			return;
		}
		
		// nowStep is set before the switch, so a step with no case here, such as SendHttp, is
		// applied once without a start call.
		nowStep = requestStep;
		
		switch (nowStep)
		{
		case CodeIssueStep.Top:
			// キー移行待機に
			codeIssueGameObject.TopStepStart();
			break;
			
		case CodeIssueStep.Issue:
			codeIssueGameObject.IssueStepStart();
			break;
			
		case CodeIssueStep.ScencEnd:
			// Reached only after IsActive turns false, so the ending animation started in EndWork
			// can play before the scene change.
			SingletonMonoBehaviour<GameMain>.instance.CallScene(nextScene);
			break;
		}
	}

	// 基本的にはステップ移行時以外使わない
	private void RequestStep(CodeIssueStep change_step)
	{
		if (codeIssueGameObject.IsActive == true)
		{
			return;
		}
		
		// Repeating the pending step is ignored, so no panel is closed again and no sound plays.
		if (requestStep == change_step)
		{
			return;
		}
		
		// ステップ終了処理
		switch (nowStep)
		{
		// For example, moving from Top to Issue hides step1 here, and step2 is shown on a later
		// Update.
		case CodeIssueStep.Top:
			codeIssueGameObject.TopStepEnd();
			break;
			
		case CodeIssueStep.Issue:
			codeIssueGameObject.IssueStepEnd();
			break;
		}

		requestStep = change_step;

		// ステップ移行によって鳴らす音を分ける
		if (requestStep == CodeIssueStep.ScencEnd)
			KotodamaSound.PlaySE(KotodamaSound.SeList.FixOk);
		else
			KotodamaSound.PlaySE(KotodamaSound.SeList.Select);
	}

	// 終了処理
	void EndWork(GameScene next)
	{
		// Home and Back both rely on this guard, so a click during an animation does nothing.
		if (codeIssueGameObject.IsActive == true)
		{
			return;
		}
		
		// 終了アニメを再生
		codeIssueGameObject.uiRootAnimCtrl.SetBool("End_bool", true);
		// 遷移先を記憶しておく
		nextScene = next;
		// 終了ステップに移行
		RequestStep(CodeIssueStep.ScencEnd);

	}

	/// <summary>
	/// 戻るボタンを押した時
	/// </summary>
	public void BackButtonClick()
	{
		if (codeIssueGameObject.IsActive == true)
		{
			return;
		}
		
		EndWork(GameScene.home);
	}
	
	/// <summary>
	/// ホームボタンを押した時
	/// </summary>
	public void HomeButtonClick()
	{
		EndWork(GameScene.home);
	}

	/// <summary>
	/// 決定ボタンを押した時
	/// </summary>
	public void SelectButtonClick()
	{
		if (codeIssueGameObject.IsActive == true)
		{
			return;
		}

		// account_Regist runs only after every input check passes; a failing check has already
		// opened its message window.
		if (codeIssueGameObject.InputCheck() == true)
		{
			codeIssueGameObject.account_Regist();
		}
	}

	// 引継ぎ発行ステップへ
	public void ChangeIssueStep()
	{
		RequestStep(CodeIssueStep.Issue);
	}
}
