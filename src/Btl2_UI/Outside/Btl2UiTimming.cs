/*
 * Holds inspector-editable float settings for battle UI effect timing: title skip speed, and waits
 * for card reload, draw and movement, skill effects, voice end and round end.
 */
using UnityEngine;

//演出タイミング制御系共通設定クラス

public class Btl2UiTimming : SingletonMonoBehaviour<Btl2UiTimming> {


	public float SkipTitleSpeed = 1.3f;//連続タイトルスキップスピード
	public float CardReload_wait = 0.2f;// 対戦札リロード待ち時間

	public float CardDraw_wait = 1.0f;// ドロー待ち時間

	public float CardMoveDelay_wait = 0.1f;// カード移動時にどれだけ待たせるか
	public float CardMoveFrame_wait = 0.3f;// カード移動時どれだけ掛けて移動するか

	public float SkillEffectTrg_wait = 0.2f;// 特技演出間待ち時間
	public float SkillDrainScoreUp_wait = 2.0f;// ドレインスコアアップ待ち時間
	public float SkillEffectWaitTime_wait = 1.0f;// 特技演出Wait値
	public float SkillEffectMoveTime_wait = 1.0f;// 特技演出Move値


	public float VoiceEnd_wait = 0.5f;// ボイス終了後待ち

	public float RoundEnd_wait = 1.0f;// ラウンド終了後待ち
}
