/*
 * Shows one of two loading indicators during a request, and a retry/quit window when it fails. The
 * error window hides the indicators before handing the choice to the caller.
 */
using UnityEngine;
using System;

/// <summary>
/// 通信中の表示と通信エラーの確認ウィンドウ
/// </summary>
public class UiHttpAccess : MonoBehaviour
{
	// 通信中アニメーションの種類
	public enum LoadingAnim
	{
		Normal,		// 画面を暗くして表示
		Simple,		// アイコンのみ
	}

	// 通信中表示（通常）
	public GameObject loadingNormalObj;

	// 通信中表示（シンプル）
	public GameObject loadingSimpleObj;

	// 通信エラーの確認ウィンドウ
	public SystemWindowController errorWindow;

	// エラーの文言
	const string ERROR_TITLE = "通信エラー";
	const string ERROR_INFO = "通信に失敗しました。\n再接続しますか？";
	const string ERROR_RETRY = "再接続";
	const string ERROR_QUIT = "終了";

	void Awake()
	{
		// Both indicators stay hidden until AccessStart.
		loadingNormalObj.SetActive(false);
		loadingSimpleObj.SetActive(false);
	}

	/// <summary>
	/// 通信開始（通信中表示を出す）
	/// </summary>
	public void AccessStart(LoadingAnim anim = LoadingAnim.Normal)
	{
		// Exactly one indicator is turned on and the other off, so changing mode needs no
		// AccessEnd first.
		loadingNormalObj.SetActive(anim == LoadingAnim.Normal);
		loadingSimpleObj.SetActive(anim == LoadingAnim.Simple);
	}

	/// <summary>
	/// 通信終了（通信中表示を消す）
	/// </summary>
	public void AccessEnd()
	{
		loadingNormalObj.SetActive(false);
		loadingSimpleObj.SetActive(false);
	}

	/// <summary>
	/// 通信エラー　1:再接続 0:終了 を返す
	/// </summary>
	public void AccessErrorMessage(Action<int> sel_end_action)
	{
		errorWindow.SystemWindowOpen(ERROR_TITLE, ERROR_INFO, ERROR_RETRY, ERROR_QUIT, (sel) => {
			// The indicator is hidden before the caller's handler runs, so a retry can call
			// AccessStart again.
			AccessEnd();
			sel_end_action(sel);
		});
	}
}
