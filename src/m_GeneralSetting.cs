/// <summary>総合ゲーム設定マスタ</summary>
public class m_GeneralSetting
{
    /// <summary>1個当たりスタミナ回復にかかる時間</summary>
    public int staminaRecoverTime;

    /// <summary>オーバーラップ率(15%なら15)</summary>
    public int staminaOverRate;

    /// <summary>1個当たりBP回復にかかる時間</summary>
    public int bpRecoverTime;

    /// <summary>BPの最大値</summary>
    public int bpMax;

    /// <summary>1個当たりPVP用BP回復にかかる時間</summary>
    public int pvpBpRecoverTime;

    /// <summary>PVPBPの最大値</summary>
    public int pvpBpMax;

    /// <summary>リーグ有効フラグ</summary>
    public int leagueEnable;

    /// <summary>アビリティ解除にかかる水晶</summary>
    public int abilityDelCrystal;

    /// <summary>スケジュール編成上限数（無課金）</summary>
    public int freeScheduleLimit;
    /// <summary>スケジュール編成上限数（課金上限）</summary>
    public int PayScheduleLimit;

    /// <summary>コーディ保存上限数（無課金）</summary>
    public int coodiMaxNum;
    /// <summary>コーディ保存上限数（課金上限）</summary>
    public int payCoordiLimit;

    /// <summary>デッキ設定上限数</summary>
    public int deckMaxNum;
    /// <summary>デッキ設定数</summary>
    public int deckNum;

    /// <summary>アイテム強化Lv.上限値 </summary>
    public int dressLvMax;

    /// <summary>テキスト：速度：遅</summary>
    public int textSpeedSlow;
    /// <summary>テキスト：速度：中</summary>
    public int textSpeedMedium;
    /// <summary>テキスト：速度：早</summary>
    public int textSpeedFast;

    /// <summary>BGM音量：規定値</summary>
    public int bgmVolBase;
    /// <summary>BGM音量：最大値</summary>
    public int bgmVolMax;

    /// <summary>SE音量：規定値</summary>
    public int seVolBase;
    /// <summary>SE音量：最大値</summary>
    public int seVolMax;

    /// <summary>環境音量：規定値</summary>
    public int envVolBase;
    /// <summary>環境音量：最大値</summary>
    public int envVolMax;

    /// <summary>ボイス量：規定値</summary>
    public int voiceVolBase;
    /// <summary>ボイス量：最大値</summary>
    public int voiceVolMax;

    /// <summary>BGMテスト時の再生BGM</summary>
    public int testBgm;

    /// <summary>SEテスト時の再生SE</summary>
    public int testSe;

    /// <summary>環境音テスト時の再生環境音</summary>
    public int testEs;

    /// <summary>ボイスのヨミ1</summary>
    public string testVoice1;
    /// <summary>ボイスのヨミ2</summary>
    public string testVoice2;
    /// <summary>ボイスのヨミ3</summary>
    public string testVoice3;
    /// <summary>ボイスのヨミ4</summary>
    public string testVoice4;
    /// <summary>テスト発声用のテキストID</summary>
    public int testTextId;

    /// <summary>スタミナ回復アイテムID①</summary>
    public int staminaRecoverItemId1;
    /// <summary>スタミナ回復アイテムID②</summary>
    public int staminaRecoverItemId2;

    /// <summary>スケジュール短縮アイテムID</summary>
    public int workShortItemId;

    /// <summary>解放キーアイテムID</summary>
    public int releaseKeyItemId;

    /// <summary>スケジュール編成上限解除に必要な有償コイン</summary>
    public int scheduleLimitUpPrice;

    /// <summary>キャラ1解放ストーリーID</summary>
    public int chara1releaseStoryId;
    /// <summary>キャラ2解放ストーリーID</summary>
    public int chara2releaseStoryId;
    /// <summary>キャラ3解放ストーリーID</summary>
    public int chara3releaseStoryId;
    /// <summary>キャラ4解放ストーリーID</summary>
    public int chara4releaseStoryId;

    /// <summary>招待コードを申請できる枠数</summary>
    public int inviteLimit;

    /// <summary>招待者への報酬セットNo</summary>
    public int inviteesPrizeSetId;

    /// <summary>被招待者への報酬セットNo</summary>
    public int inviterPrizeSetId;

    /// <summary>台詞売却額係数</summary>
    public int serifDisposeMoneyCoef;

    /// <summary>タイプ補正テーブル</summary>
    public int typeRate;

    /// <summary>コンボ倍率：+</summary>
    public int chainPlusRate;

    /// <summary>コンボ倍率：-</summary>
    public int chainMinusRate;

    /// <summary>コンボボーナス</summary>
    public int chainBonus;

    /// <summary>コンボバーストゲージの満タン数値</summary>
    public int burstGaugeMax;

    /// <summary>小節判定時にゲージが上がる数値</summary>
    public int burstGaugeUp;

    /// <summary>小節判定時にゲージが下がる数値</summary>
    public int burstGaugeDown;

    /// <summary>
    /// Burst gauge value kept apart from burstGaugeDown. Like every field here, it is read from the
    /// first row of the settings table, as u_Chara reads index 0.
    /// </summary>
    public int burstGaugeDownEx;

    /// <summary>小節判定時にコンボバーストを発生させるために、コンボ上限に掛け算される数値</summary>
    public int burstScoreRate;

    /// <summary>報酬保管できる日数</summary>
    public int PrizeRetentionDays;

    /// <summary>アイテムの最大保持個数</summary>
    public int maxItemNum;

    /// <summary>有償コインの最大保持個数</summary>
    public int maxCoinNum;

    /// <summary>ポイントの最大保持個数</summary>
    public int maxPointNum;

    /// <summary>フレンド申出最大数</summary>
    public int friendOfferNumMax;

    /// <summary>アビリティ効果補正</summary>
    public int rarityReviseCoef;

    /// <summary>チェイン効果回数制限</summary>
    public int chainBonusCountLimit;

    /// <summary>バースト効果の同一キャラ補正値</summary>
    public int burstSameCharaRevise;

    /// <summary>
    /// Score correction for friends, stored as an integer like the other revise values around it.
    /// </summary>
    public int friendScoreRevise;

    /// <summary>フレンド完了時の報酬セット番号</summary>
    public int friendPrizeSetNo;

    /// <summary>ゲストフレンド用報酬セット番号</summary>
    public int guestPrizeSetNo;

    /// <summary>BP回復アイテムID</summary>
    public int bpRecoverItemId;

    /// <summary>PvP用BP回復アイテムID</summary>
    public int pvppRecoverItemId;

    /// <summary> チュートリアル専用仕事のLessonId </summary>
    public int tutoLessonId;

    /// <summary> チュートリアルの仕事が完了した時のProgNo </summary>
    public int tutoEndProgNo;

    /// <summary>決済制限年齢1</summary>
    public int rmLimitAge1;
    
    /// <summary>決済制限年齢2</summary>
    public int rmLimitAge2;

    /// <summary>各キャラ物語の最終ID</summary>
    public int chara1LastStoryId;
    /// <summary>
    /// Last story id for character 2. Together with the field above and the two below, it makes one
    /// field per character id 1 to 4.
    /// </summary>
    public int chara2LastStoryId;
    /// <summary>
    /// Last story id for character 3.
    /// </summary>
    public int chara3LastStoryId;
    /// <summary>
    /// Last story id for character 4.
    /// </summary>
    public int chara4LastStoryId;

    /// <summary>規約バージョン</summary>
    public int legalVer;

    /// <summary> シリアルコード有効フラグ </summary>
    public int codeEnable;

    /// <summary>android用の直接タッチ動作可能判定用のフラグ</summary>
    public int touchEnableAndroud;

    /// <summary>iOS用の直接タッチ動作可能判定用のフラグ</summary>
    public int touchEnableIos;

    /// <summary>Android用こえった有効フラグ</summary>
    public int koettaEnableAndroid;

    /// <summary>iOS用こえった有効フラグ</summary>
    public int koettaEnableIos;

    /// <summary>ユーザー個人が保持できるこえったログの数上限</summary>
    public int koettaPostNumMax;

    /// <summary>コエッタの同期間隔（秒）</summary>
    public int koettaSyncTime;

    /// <summary>端末のキャッシュを保持する時間（秒）</summary>
    public int dlCacheClearTime;

    /// <summary>端末保持のアセットバンドル全体の空き容量チェック（Android版）</summary>
    public int maxAbSpaceAndroid;

    /// <summary>端末保持のアセットバンドル全体の空き容量チェック（iOS版）</summary>
    public int maxAbSpaceIos;

    /// <summary>支払い機能停止判定</summary>
    public int paymentStopFlag;

    /// <summary>コーディ保存上限解除に必要な有償コイン</summary>
    public int coodiLimitUpPrice;
}
