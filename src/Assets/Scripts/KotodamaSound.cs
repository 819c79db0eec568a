/*
 * A static front for sound. Each play call turns an enum value or a number into a file name
 * through KotodamaCommon and hands it to the SoundPlayer singleton. Each cache call passes the
 * same kind of name to the ResourceLoader singleton to load it ahead. The integer value of each
 * enum member is its file or voice number. Voice names also need a character number, which
 * defaults to KotodamaCommon.NowCharaNo.
 */
using UnityEngine;
using Brinotor;

/// <summary>
/// ことだまのサウンド再生窓口
/// 列挙の番号からファイル名を作り、SoundPlayerに渡す
/// </summary>
public static class KotodamaSound
{
	//--------------------------------------------------------------
	#region リスト
	/// <summary>ＳＥ（番号がファイル番号 SE/se0000）</summary>
	public enum SeList
	{
		/// <summary>
		/// The members after None take consecutive values from 1, so inserting a member shifts the
		/// file number of every later member.
		/// </summary>
		None = 0,		// 無し
		Select,			// 選択
		Ok,				// 決定
		FixOk,			// 確定
		Cancel,			// キャンセル
		Error,			// エラー
		PrizeGet,		// 報酬獲得
		LevelUp,		// レベルアップ
		LessonPlay,		// レッスン開始
		WorkClear,		// おしごと完了
		AdvCoutDown,	// ADVカウントダウン
		BtlStart,		// バトル開始
		BtlAppealStart,	// アピール開始
		BtlTurnChange,	// ターンチェンジ
		BtlBurstChange,	// バースト切替
		BtlBurstMax,	// バーストＭＡＸ
		BtlCardDraw,	// カードドロー
		BtlCostRecovery,// コスト回復
		BtlFinishDraw,	// 引き分け
		BtlPlayGood,	// 好プレイ
		BtlStateGood,	// 状態良化
		BtlStateClear,	// 状態解除
		BtlWin,			// 勝利
		BtlLost,		// 敗北
	}

	/// <summary>ＳＥループ（番号がファイル番号 SELoop/se0000_Loop）</summary>
	public enum SeLoopList
	{
		/// <summary>
		/// The value 24 is the number passed to SeLoopFileName.
		/// </summary>
		BtlScoreChange = 24,	// スコア変動
	}

	/// <summary>ＢＧＭ（番号がファイル番号 BGM/BGM0000_Loop）</summary>
	public enum BgmList
	{
		/// <summary>
		/// Each member's value matches the number in its name, from BGM0001 as 1 up to BGM0014 as
		/// 14.
		/// </summary>
		None = 0,
		BGM0001,
		BGM0002,
		BGM0003,
		BGM0004,
		BGM0005,
		BGM0006,
		BGM0007,
		BGM0008,
		BGM0009,
		BGM0010,
		BGM0011,
		BGM0012,
		BGM0013,
		BGM0014,
	}

	/// <summary>システムボイス（番号がボイス番号、ファイルはキャラごと）</summary>
	public enum VoiceList
	{
		// シーン
		Scene013 = 13,
		Scene014 = 14,
		Scene015 = 15,
		Scene016 = 16,
		Scene020 = 20,
		// バトル
		Battle021 = 21,
		Battle022 = 22,
		Battle023 = 23,
		Battle024 = 24,
		Battle026 = 26,
		Battle027 = 27,
		BattleTutorialClear = 28,
		BattleTutorialFailure = 29,
		// レッスン
		LessonCutIn = 30,
		LessonSRpop = 31,
		LessonURpop = 32,
		LessonResult = 33,
		// おしごと結果
		WorkResultNormal = 40,
		WorkResultGood = 41,
		WorkResultPerfect = 42,
		// レベルアップ
		LevelUp = 50,
		// ログインボーナス
		LoginBonus070 = 70,
		// リーグ
		League071 = 71,
		League999 = 999,
	}
	#endregion

	//--------------------------------------------------------------
	static SoundPlayer player
	{
		// The singleton is resolved again on every access and is not stored.
		get { return SingletonMonoBehaviour<SoundPlayer>.instance; }
	}

	static ResourceLoader loader
	{
		get { return SingletonMonoBehaviour<ResourceLoader>.instance; }
	}

	//--------------------------------------------------------------
	#region ＳＥ
	public static void PlaySE(SeList se)
	{
		// Only PlaySE checks for None; the other SE methods pass the value on as it is.
		if( se == SeList.None )
		{
			return;	// 無し
		}
		player.playSE(KotodamaCommon.SeFileName((int)se));
	}

	// ＢＧＭを絞って鳴らす
	public static void PlaySEDucking(SeList se)
	{
		player.playSEDuckingBGM(KotodamaCommon.SeFileName((int)se));
	}

	public static void StopSE()
	{
		player.stopSE(0);
	}

	// 同じフレームで鳴らしたクリックＳＥを消す
	public static void CancelSE()
	{
		player.stopSE();
	}

	public static void CacheSE(SeList se)
	{
		// Sound effects are cached with CacheLevel.Protect, while voices use CacheLevel.Normal.
		loader.LoadResourceRequestAsync(KotodamaCommon.SeFileName((int)se), CacheLevel.Protect);
	}

	public static void PlaySELoop(SeLoopList se)
	{
		player.playSELoop(KotodamaCommon.SeLoopFileName((int)se));
	}

	public static void StopSELoop()
	{
		player.stopSELoop();
	}

	public static void CacheSELoop(SeLoopList se)
	{
		loader.LoadResourceRequestAsync(KotodamaCommon.SeLoopFileName((int)se), CacheLevel.Protect);
	}
	#endregion

	//--------------------------------------------------------------
	#region ＢＧＭ
	public static void PlayBGM(BgmList bgm)
	{
		PlayBGM((int)bgm);
	}

	// ADVからは番号で
	public static void PlayBGM(int bgm_id)
	{
		// Both overloads end here. The number goes to BgmFileName without a range check, so ADV
		// can use numbers that are not in BgmList.
		player.playBGMIntroLoop(KotodamaCommon.BgmFileName(bgm_id));
	}

	public static void StopBGM()
	{
		player.stopBGM();
	}
	#endregion

	//--------------------------------------------------------------
	#region ボイス
	// ボイスファイル名（今のキャラ）
	public static string VoiceFilename(int voice_no)
	{
		return VoiceFilename(voice_no, KotodamaCommon.NowCharaNo);
	}

	// ボイスファイル名（キャラ指定） Voice/CH01/CH01_SYS0013
	public static string VoiceFilename(int voice_no, int chara_no)
	{
		// For example, voice_no 13 with chara_no 1 gives CH01/CH01_SYS0013, which is then passed
		// to KotodamaCommon.VoiceFileName. Both numbers are zero padded to at least two and four
		// digits.
		string ch_str = "CH" + string.Format("{0:00}", chara_no);
		return KotodamaCommon.VoiceFileName(ch_str + "/" + ch_str + "_SYS" + string.Format("{0:0000}", voice_no));
	}

	public static void PlayVoice(VoiceList voice)
	{
		PlayVoice(voice, KotodamaCommon.NowCharaNo);
	}

	public static void PlayVoice(VoiceList voice, int chara_no)
	{
		player.playVoice(VoiceFilename((int)voice, chara_no));
	}

	// ＢＧＭを絞って鳴らす
	public static void PlayVoiceDucking(VoiceList voice)
	{
		PlayVoiceDucking(voice, KotodamaCommon.NowCharaNo);
	}

	public static void PlayVoiceDucking(VoiceList voice, int chara_no)
	{
		player.playVoiceDuckingBGM(VoiceFilename((int)voice, chara_no));
	}

	public static void StopVoice()
	{
		player.stopVoice();
	}

	public static void CacheVoice(VoiceList voice)
	{
		CacheVoice(voice, KotodamaCommon.NowCharaNo);
	}

	public static void CacheVoice(VoiceList voice, int chara_no)
	{
		loader.LoadResourceRequestAsync(VoiceFilename((int)voice, chara_no), CacheLevel.Normal);
	}
	#endregion
}
