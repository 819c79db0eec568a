/*
 * Keeps a fade state and timer that survive scene loads. Starting a fade sets the state, the
 * duration and the end action. Update runs the timer only while fading, moves FadeOut to Close or
 * FadeIn to Wait once the time passes, and calls the end action once.
 */
using UnityEngine;
using System;

/// <summary>
/// 画面フェード（シーン切り替えの幕）
/// シーンが変わっても残り、フェードの時間が過ぎたら終了アクションを呼ぶ
/// 幕の絵（種類ごとのアニメーション）はここには無いので、状態と時間だけを持つ
/// </summary>
public class Fadecontroller : SingletonMonoBehaviour<Fadecontroller>
{
	// フェードアウトの種類（アニメーショントリガー名）
	public enum FadeOutName
	{
		FadeOut0001_trg,
		FadeOut0002_trg,
		FadeOut0003_trg,
		FadeOut0004_trg,
		FadeOut0005_trg,
		FadeOut0006_trg,
		FadeOut0007_trg,
	}

	enum FadeState
	{
		Wait,		// 幕なし
		FadeOut,	// 幕を下ろし中
		Close,		// 幕が下りている
		FadeIn,		// 幕を上げ中
	}

	FadeState state = FadeState.Wait;
	float fadeTime;
	float nowTime;
	Action endAction;

	void Awake()
	{
		// Any copy that is not the singleton instance destroys itself, so only one object is kept
		// across scenes.
		if (this != Fadecontroller.instance) {
			Destroy (this.gameObject);
			return;
		}

		DontDestroyOnLoad (this.gameObject);
	}

	void Update()
	{
		if (!IsActive) return;

		nowTime += Time.deltaTime;
		if (nowTime < fadeTime) return;

		state = (state == FadeState.FadeOut) ? FadeState.Close : FadeState.Wait;

		// The action is cleared before it runs, so a callback that starts a new fade keeps the
		// action it sets.
		Action end_action = endAction;
		endAction = null;
		if (end_action != null) end_action();
	}

	/// <summary>
	/// フェード中
	/// </summary>
	public bool IsActive
	{
		get { return state == FadeState.FadeOut || state == FadeState.FadeIn; }
	}

	/// <summary>
	/// 待機中（幕がなく画面が見えている）
	/// </summary>
	public bool IsWaitCheck
	{
		get { return state == FadeState.Wait; }
	}

	/// <summary>
	/// 幕を上げる
	/// </summary>
	public void FadeIn(float time, Action end_action = null)
	{
		StartFade(FadeState.FadeIn, time, end_action);
	}

	/// <summary>
	/// 種類を指定して幕を下ろす
	/// </summary>
	public void FadeOut(FadeOutName fade_name, float time, Action end_action)
	{
		StartFade(FadeState.FadeOut, time, end_action);
	}

	/// <summary>
	/// 先頭 pattern_num 種類からランダムで幕を下ろす
	/// </summary>
	public void RandFadeOut(float time, Action end_action, int pattern_num = 7)
	{
		// Random.Range with ints excludes the top, so the default 7 picks one of the seven names.
		FadeOut((FadeOutName)UnityEngine.Random.Range(0, pattern_num), time, end_action);
	}

	/// <summary>
	/// 声たった用の幕を下ろす
	/// </summary>
	public void KoettaFadeOut(float time, Action end_action)
	{
		StartFade(FadeState.FadeOut, time, end_action);
	}

	void StartFade(FadeState fade_state, float time, Action end_action)
	{
		// A new fade replaces a running one and drops its end action uncalled; a time of 0
		// finishes on the next Update.
		state = fade_state;
		fadeTime = time;
		nowTime = 0;
		endAction = end_action;
	}
}
