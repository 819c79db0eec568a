/*
 * Tracks tutorial progress as the user's tutoProgress compared with the end number in the general
 * settings. The static part decides which buttons are allowed at the current step and substep, and
 * moves the step on. The instance part shows paged explanation windows. SceneStepOpen records the
 * step and scene where a window appeared, and TutorialStepUpdateCheck later sends step+1 once,
 * when called for that same scene.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;
using Brinotor;

/// <summary>
/// チュートリアル
/// 進行は u_User.tutoProgress（m_GeneralSetting.tutoEndProgNo で終了）
/// シーンステップごとの説明ウィンドウは m_TutorialWindowControl、押せるボタンは m_TutorialButtonControl
/// マスタに該当する行が無ければ何もしない
/// </summary>
public class TutorialSystem : MonoBehaviour
{
	// 説明ウィンドウ
	public GameObject windowObj;

	// 説明文
	public UILabel windowLabel;

	// 次へ（最後のページで閉じる）
	public UIButton nextButton;

	// バックキーの確認ウィンドウ
	public SystemWindowController systemWindow;

	// バックキーの文言
	const string BACK_KEY_TITLE = "確認";
	const string BACK_KEY_INFO = "アプリを終了しますか？";
	const string BACK_KEY_YES = "はい";
	const string BACK_KEY_NO = "いいえ";

	// 表示中の説明文（テキストID）
	List<int> pageTextIdList = new List<int>();
	int nowPage;
	Action windowEndAction;

	// 説明ウィンドウを出したステップとシーン（このシーンでの操作でステップが進む）
	static int openTutorialStep = -1;
	static GameScene openScene;

	// サブステップ（シーン切り替えでクリア）
	static int subStep = 0;

	void Awake()
	{
		EventDelegate.Add(nextButton.onClick, NextButtonClick);
		windowObj.SetActive(false);
	}

	//--------------------------------------------------------------
	#region 進行
	/// <summary>
	/// チュートリアルの進行番号
	/// </summary>
	public static int TutorialStep
	{
		get { return KotodamaDataManager.u_user.tutoProgress; }
	}

	/// <summary>
	/// チュートリアル中
	/// </summary>
	public static bool TutorialFlag
	{
		// For example, progress 9 against an end number of 10 means the tutorial is still running.
		get { return TutorialStep < KotodamaDataManager.m_general.tutoEndProgNo; }
	}

	/// <summary>
	/// ログインボーナスを確認してよいか（チュートリアル中は行わない）
	/// </summary>
	public static bool LoginBonusCheck
	{
		get { return !TutorialFlag; }
	}

	/// <summary>
	/// 説明を出したシーンでの操作（サーバー送信の直前）ならステップを進める
	/// 進行は次の通信に乗せて送る
	/// </summary>
	public static void TutorialStepUpdateCheck(GameScene scene)
	{
		// The step only advances for the scene where the window was shown.
		if (openTutorialStep < 0 || openScene != scene) {
			return;
		}
		if (!TutorialFlag || openTutorialStep != TutorialStep) {
			return;
		}
		// Resetting to -1 makes each shown window advance the step at most once. The check above
		// also skips it if progress has changed since the window opened.
		openTutorialStep = -1;
		KotodamaHttpAccessor.setTutoProgress(TutorialStep + 1);
	}

	/// <summary>
	/// 押したボタンが今のサブステップのものなら次のサブステップへ
	/// </summary>
	public static void SubStepAdd(string btn_name)
	{
		// Only a button allowed at the current substep counts, so the substeps advance through the
		// listed buttons in order.
		if (ButtonControl(btn_name) != null) {
			subStep++;
		}
	}

	public static void SubStepClear()
	{
		subStep = 0;
	}
	#endregion

	//--------------------------------------------------------------
	#region ボタン
	/// <summary>
	/// 今のステップで押せるボタンの設定（押せなければnull）
	/// </summary>
	public static m_TutorialButtonControl ButtonControl(string btn_name)
	{
		// Name, step and substep must all match. A null result means the button is blocked at a
		// restricting step.
		return KotodamaDataManager.getMst<m_TutorialButtonControl>()
			.Where(p => p.btnName == btn_name && p.tutorialStep == TutorialStep && p.subStep == subStep)
			.FirstOrDefault();
	}

	/// <summary>
	/// 今のステップがボタンを制限するか
	/// </summary>
	internal static bool IsButtonStep
	{
		get {
			// Any row for this step and substep makes the step restrictive. Without one, all
			// buttons stay usable.
			return KotodamaDataManager.getMst<m_TutorialButtonControl>()
				.Any(p => p.tutorialStep == TutorialStep && p.subStep == subStep);
		}
	}
	#endregion

	//--------------------------------------------------------------
	#region ウィンドウ
	/// <summary>
	/// 説明ウィンドウ表示中
	/// </summary>
	public static bool IsWindowOpen { get; private set; }

	/// <summary>
	/// シーンステップに入った時の説明ウィンドウ（無ければすぐ終了）
	/// </summary>
	public void SceneStepOpen(GameSceneStep step, Action end_action = null)
	{
		List<int> text_list = new List<int>();
		// Outside the tutorial the list stays empty, so end_action runs at once.
		if (TutorialFlag) {
			text_list = KotodamaDataManager.getMst<m_TutorialWindowControl>()
				.Where(p => p.sceneStep == (int)step && p.tutorialStep == TutorialStep && p.subStep == subStep)
				.Select(p => p.textId)
				.ToList();
		}

		// With no matching rows, end_action is called synchronously and no window appears.
		if (text_list.Count == 0) {
			if (end_action != null) end_action();
			return;
		}

		openTutorialStep = TutorialStep;
		openScene = SingletonMonoBehaviour<GameMain>.instance.nowScene;
		OpenPages(text_list, end_action);
	}

	/// <summary>
	/// テキストIDの説明ウィンドウ
	/// </summary>
	public void WindowOpen(int text_id, Action end_action)
	{
		OpenPages(new List<int>() { text_id }, end_action);
	}

	void OpenPages(List<int> text_list, Action end_action)
	{
		// The caller's list is kept as is, not copied.
		pageTextIdList = text_list;
		windowEndAction = end_action;
		nowPage = 0;
		SetPage();
		windowObj.SetActive(true);
		IsWindowOpen = true;
		KotodamaSound.PlaySE(KotodamaSound.SeList.Select);
	}

	void SetPage()
	{
		windowLabel.text = SingletonMonoBehaviour<AllCsvList>.instance.GetText(pageTextIdList[nowPage], 1);
	}

	void NextButtonClick()
	{
		// Clicks while no window is open are ignored.
		if (!IsWindowOpen) return;

		nowPage++;
		if (nowPage < pageTextIdList.Count) {
			KotodamaSound.PlaySE(KotodamaSound.SeList.Select);
			SetPage();
			return;
		}

		// 最後のページで閉じる
		KotodamaSound.PlaySE(KotodamaSound.SeList.Ok);
		windowObj.SetActive(false);
		IsWindowOpen = false;

		// The action is cleared before it is invoked, so a callback that opens a new window keeps
		// its own end action.
		Action end_action = windowEndAction;
		windowEndAction = null;
		if (end_action != null) end_action();
	}

	/// <summary>
	/// バックキーの確認（1:はい 0:いいえ）
	/// </summary>
	public void SystemWindowBackKey(Action<int> sel_end_action)
	{
		systemWindow.SystemWindowOpen(BACK_KEY_TITLE, BACK_KEY_INFO, BACK_KEY_YES, BACK_KEY_NO, sel_end_action);
	}

	/// <summary>
	/// 画像のページをバナーに並べる（ページ数はテキストの列数）
	/// </summary>
	public static void WindowBannerSet(ScrollBanner banner, int text_id)
	{
		// The page count is the text's column count minus one, and never below zero. A text with 4
		// columns gives 3 pages.
		int page_num = System.Math.Max(0, SingletonMonoBehaviour<AllCsvList>.instance.GetTextNoMax(text_id) - 1);
		banner.SetBannerList(page_num);

		List<GameObject> items = banner.GetBannerItemObjects();
		for (int i = 0; i < items.Count; i++) {
			SingletonMonoBehaviour<ResourceLoader>.instance.LoadResourceAsync(
				KotodamaCommon.TutorialImageName(text_id, i + 1), ImageLoadDelegate, items[i], CacheLevel.Normal);
		}
	}

	static void ImageLoadDelegate(GameObject target_obj, ResourceData resData)
	{
		if (resData.obj && target_obj) {
			GameObject image = UnityEngine.Object.Instantiate(resData.obj) as GameObject;
			NguiSupport.SetParent(image, target_obj.transform);
		}
	}
	#endregion
}
