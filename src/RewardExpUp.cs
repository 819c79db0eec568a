/*
 * Shows a character's bond reward gain and counts it down frame by frame. SetReward stores the
 * supplied character, clears both flags and fills icons and labels from the difference between the
 * data manager's current character and the supplied one. The caller then calls UpdateExp each
 * frame. It starts the looping sound after 0.8 seconds, then steps the counters once per call from
 * 1 second on, until endFlg or expUp_Flg turns on. EndExp jumps straight to the final state and
 * stops the sound.
 */
using UnityEngine;
using UniLinq;

/// <summary>レベルアップ？</summary>
public class RewardExpUp : MonoBehaviour {

	// 絆定数
	private const int EXP_FAN = 7;				// 絆

	// キャラセレクトパラメータ
	private u_Chara uChara;

	// アイコン
	public GameObject iconBaseObj;
	public GameObject s_iconBaseObj;

	// トレーナーレベル
	public UiLabelTextId rewardTypeLabel;
	public UiLabelTextId rewardParamLabel;
	public UiLabelTextId rewardShowLabel;
	public UiLabelTextId nextTypeLabel;
	public UiLabelTextId nextParamLabel;

	// 終了フラグ
	public bool endFlg;
	//　上昇フラグ
	public bool expUp_Flg;

	// パラメータ
	public int expParam;
	public int nextParam;

	// 効果音
	public float waitTime;
	public bool seLoopFlag;

	/// <summary>絆の報酬を表示</summary>
	public void SetReward(u_Chara _uChara) {

		if (_uChara == null)
			return;

		// 代入
		uChara = _uChara;

		// 初期化
		this.Init();

		// 表示
		this.InitChara();
	}

	/// <summary>初期化</summary>
	public void Init() {
		// 終了フラグ
		endFlg = false;
		//　上昇フラグ
		expUp_Flg = false;
	}

	/// <summary>キャラアイコンを初期化</summary>
	private void InitChara() {

		if (uChara == null)
			return;

		// 待ち時間
		waitTime = 0f;

		// 変数
		u_Chara uCh = KotodamaDataManager.u_chara;

		// Picks the level row whose id is the level difference, e.g. current level 5 and supplied
		// level 3 give id 2.
		m_CharaLv mCh = KotodamaDataManager.getMst<m_CharaLv>().Where(p => p.id == uCh.lv - uChara.lv).FirstOrDefault();

		// パラメータ
		this.expParam = uCh.fan - uChara.fan;
		// Remaining to the next step is the row's requirement minus the gain, e.g. fan 120 now and
		// 30 supplied gives a gain of 90; a requirement of 100 then leaves 10.
		this.nextParam = mCh.nextFunNum - this.expParam;
		// expParam is overwritten with the supplied character's fan value, and UpdateExp uses that
		// as its countdown.
		this.expParam = uChara.fan;

		// アイコン表示
		if (iconBaseObj) {
			KotodamaIconKind.IconSet(iconBaseObj, KotodamaIconKind.IconName(EXP_FAN, 0, uChara.fan));
		}
		// アイコン表示
		if (s_iconBaseObj) {
			KotodamaIconKind.IconSet(s_iconBaseObj, KotodamaIconKind.IconName(EXP_FAN, 0, uChara.fan));
		}

		// トレーナーレベル名
		if (rewardTypeLabel) {
			rewardTypeLabel.SetTextId(50200027);
		}
		// トレーナーレベル値
		if (rewardParamLabel) {
			rewardParamLabel.SetTextId(50010007);
			rewardParamLabel.LabelReplaceP1ReWrite(uChara.fan);
		}
		// 報酬値
		if (rewardShowLabel) {
			rewardShowLabel.SetTextId(50365016);
			rewardShowLabel.LabelReplaceP1ReWrite(uChara.fan);
		}
		// 次のグレードまで
		if (nextTypeLabel) {
			nextTypeLabel.SetTextId(50200026);
		}
		// 次のレベルまでの値
		if (nextParamLabel) {
			nextParamLabel.SetTextId(50010007);
			nextParamLabel.LabelReplaceP1ReWrite(nextParam);
		}
	}
	/// <summary>ＳＥループ鳴らす</summary>
	private void PlaySeLoop() {
		// The flag keeps the loop from restarting on every frame after waitTime passes 0.8.
		if(!seLoopFlag){
			seLoopFlag = true;
			KotodamaSound.PlaySELoop(KotodamaSound.SeLoopList.BtlScoreChange);
		}
	}
	/// <summary>ＳＥループ止める</summary>
	public void StopSeLoop() {
		if(seLoopFlag){
			seLoopFlag = false;
			KotodamaSound.StopSELoop();
		}
	}
	/// <summary>ＳＥループロードする</summary>
	public void LoadSELoop() {
		SingletonMonoBehaviour<ResourceLoader>.instance.LoadResourceRequestAsync(Brinotor.KotodamaCommon.SeLoopFileName(24), CacheLevel.Protect);
	}

	/// <summary>経験値を更新</summary>
	public void UpdateExp() {

		// 待ち時間
		waitTime += Time.deltaTime;
		// waitTime is reset only in InitChara, so after the first second every call steps the
		// counters once.
		if( waitTime >= 0.8f ){
			PlaySeLoop();
		}
		if( waitTime < 1f)
			return;

		// 変更カウント
		expParam--;
		// With expParam 2, calls take it to 1 and then 0, lowering nextParam each time; the third
		// call reaches -1, which is clamped and ends the count.
		if (expParam < 0) {

			expParam = 0;

			// 終了フラグをオンにする
			endFlg = true;

			StopSeLoop();
			// StopSeLoop acts only while seLoopFlag is set; this call stops the loop regardless of
			// the flag.
			KotodamaSound.StopSELoop();	// 無理矢理

		} else {

			nextParam--;

			// 変更終了
			if (nextParam <= 0) {

				nextParam = 0;

				// 上昇フラグ
				expUp_Flg = true;

				StopSeLoop();
				KotodamaSound.StopSELoop();	// 無理矢理

			}
		}

		// ラベル
		if (nextParamLabel && !endFlg) {
			nextParamLabel.LabelReplaceP1ReWrite(nextParam);
		}
	}

	/// <summary>経験値の変更を強制終了</summary>
	public void EndExp() {

		// 経験値の変更
		nextParam -= this.expParam;
		expParam = 1;

		// レベルアップフラグ
		if (nextParam <= 0) {
			nextParam = 0;
			expUp_Flg = true;
		} else {
			// 終了フラグ
			endFlg = true;
		}

		// ラベル
		if (nextParamLabel) {
			nextParamLabel.LabelReplaceP1ReWrite(nextParam);
		}
		StopSeLoop();
		KotodamaSound.StopSELoop();	// 無理矢理
	}


	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {

	}
}
