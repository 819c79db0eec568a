/*
 * Animates a heart gauge for a character's bond experience gain. SetReward handles a gain within
 * one level, taking start and end fill rates from current experience and the supplied gain.
 * SetRewardUp handles gains across levels: it fetches a master row for each passed level, fills
 * the gauge to the top once per row and then stops at the ratio within the new level. After either
 * setup, UpExp makes Update call UpdateGauge each frame, raising the fill and moving the gauge
 * object until isGauge turns on. EndGauge sets the fill straight to the target.
 */
using UnityEngine;
using System.Collections.Generic;
using UniLinq;

/// <summary>絆ゲージの上昇を表示</summary>
public class RewardRelaship : MonoBehaviour {

	// 絆定数
	private const float HEART_GAUGE_MAX = 290f;			// ハートゲージの最大値
	/// <summary>
	/// The gauge object's y is -170 plus the rate times 290, so rate 0 gives -170, 0.5 gives -25
	/// and 1 gives 120.
	/// </summary>
	private const float HEART_GAUGE_Y = -170f;			// ハートゲージの位置

	// キャラセレクトパラメータ
	private u_Chara uChara;

	// ハートのゲージ
	public UISprite heartGauge;
	// 絆レベルを表示する
	public UiLabelTextId levelBeforeLabel;
	private int bef_lv = 0;
	private float before_exp = 0f;


	// 絆レベルを表示する
	public UiLabelTextId levelAfterLabel;
	private int aft_lv = 0;
	private float after_exp = 0f;

	/// <summary>
	/// Rates are fractions of the current level's requirement, from 0 for empty to 1 for full.
	/// </summary>
	private float bef_rate = 0f;
	private float aft_rate = 0f;
	private float now_rate = 0f;

	private float next_exp = 0f;
	private float end_exp = 0f;
	private int count = 0;

	private List<m_RerashipLv> mRerashipList = new List<m_RerashipLv>();

	// ハートのゲージのオブジェクト
	public GameObject heartGaugeObj;
	private float gauge_y = 0f;

	// ゲージ終了フラグ
	public bool isGauge = false;

	// ゲージ上昇flag
	public bool upExpFlg = false;

	// レベルアップしたかどうか
	public bool lvUp_Flg = false;

	// ゲージ増幅値
	public float up_rate = 0.005f;

	/// <summary>絆の報酬を表示</summary>
	public void SetReward(u_Chara _uChara) {
		// 代入
		uChara = _uChara;

		// 初期化
		this.Init();
	}

	/// <summary>絆の報酬を表示</summary>
	public void SetRewardUp(u_Chara _uChara) {
		// 代入
		uChara = _uChara;
		
		// 初期化
		this.InitLvup(uChara.relashipLv);
	}

	/// <summary>絆報酬を初期化</summary>
	private void Init() {

		// 検索用キャラデータ
		u_Chara user = KotodamaDataManager.getUser<u_Chara>().Where(u_Chara => u_Chara.charaId == uChara.charaId).FirstOrDefault();

		// 性優データ
		Brinotor.Seiyu seiyu = new Brinotor.Seiyu(user);

		// アクティブフラグ
		isGauge = false;

		// ゲージ
		gauge_y = 0f;

		// リスト
		mRerashipList.Clear();

		// カウント
		count = 0;

		// ハートダウンフラグ
		lvUp_Flg = false;

		// 上昇分の経験値
		before_exp = (float)seiyu.nowRelashipExp - (float)uChara.relashipExp;
		// 現在の経験値
		after_exp = (float)seiyu.nowRelashipExp;
		// 次のレベルに必要な経験値
		next_exp = (float)seiyu.nextRelashipExp;

		// 上昇分(後)
		bef_rate = before_exp / next_exp;

		// 現在のレート(後)
		aft_rate = after_exp / next_exp;

		// ゲージのレート10%刻み
		now_rate = bef_rate;

		// ゲージを元々の値を入れる
		heartGauge.fillAmount = now_rate;
		// ゲージを動かす
		SetGauge();
	}

	/// <summary>絆レベルアップ報酬を初期化</summary>
	private void InitLvup(int _upLv) {

		// 検索用キャラデータ
		u_Chara user = KotodamaDataManager.getUser<u_Chara>().Where(u_Chara => u_Chara.charaId == uChara.charaId).FirstOrDefault();
		Brinotor.Seiyu seiyu = new Brinotor.Seiyu(user);

		// アクティブフラグ
		isGauge = false;

		// リスト
		mRerashipList.Clear();

		// カウント
		count = 0;

		// ゲージ
		gauge_y = 0f;

		// ハートダウンフラグ
		lvUp_Flg = true;

		// レベルアップ
		bef_lv = user.relashipLv - _upLv;
		aft_lv = user.relashipLv;

		// 通り抜けたレベルデータを取得
		for(int i = bef_lv; i < aft_lv; i++){
			// One row per passed level, e.g. level 7 after rising 2 levels fetches rows 5 and 6;
			// the first row's exp is the divisor for the starting rate.
			m_RerashipLv mReLv = KotodamaDataManager.getMst<m_RerashipLv>().Where(p => p.id == i).FirstOrDefault();
			mRerashipList.Add(mReLv);
		}

		// 上昇分の経験値
		before_exp = (float)user.relashipExp - (float)uChara.relashipExp;
		// 現在の経験値
		after_exp = (float)seiyu.nowRelashipExp;
		// 次のレベルに必要な経験値
		next_exp = (float)mRerashipList[count].exp;
		// 経験値の最後の値を保存
		end_exp = (float)seiyu.nextRelashipExp;

		// 上昇分(後)
		bef_rate = before_exp / next_exp;
		// 現在のレート(後)
		aft_rate = 1f;

		// ゲージのレート10%刻み
		now_rate = bef_rate;
		Debug.Log(bef_rate);

		// ゲージを元々の値を入れる
		heartGauge.fillAmount = now_rate;
		// ゲージを動かす
		SetGauge();

		// レベルアップ
		levelBeforeLabel.LabelReplaceP1ReWrite(bef_lv);
		// レベルアップ上昇後
		m_RerashipLv mRe = KotodamaDataManager.getMst<m_RerashipLv>().Where(p => p.id == aft_lv).FirstOrDefault();
		// A row whose exp is 0 or less switches the after label to a separate text id; the level
		// number is still written into it below.
		if(mRe != null && mRe.exp <= 0){
			// LV MAX
			levelAfterLabel.SetTextId(50200028);
		}
		levelAfterLabel.LabelReplaceP1ReWrite(aft_lv);
	}

	/// <summary>上昇させる</summary>
	public void UpExp() {
		// Only the flag is set here; the gauge moves in Update.
		upExpFlg = true;
	}

	/// <summary>ゲージを更新</summary>
	private void UpdateGauge() {

		// At the default 0.005 per frame, filling a whole level takes 200 frames.
		now_rate += up_rate;

		// 絆のレベルアップ分
		if (mRerashipList.Count > 0) {

			// 1/10に達したかどうか
			if (now_rate > aft_rate) {

				// カウントを進める
				count++;

				// ゲージのレート10%刻みを戻す
				now_rate = 0f;

				// レベルを足して、別の経験値に入れ替え
				if (mRerashipList.Count <= count) {
					// Once every passed level has filled, the target becomes the ratio within the
					// new level. Clearing the list sends later frames to the branch that ends the
					// gauge.
					aft_rate = after_exp / end_exp;
					mRerashipList.Clear();
				}
			}

		// レベルアップしてない絆の上昇分
		} else {

			// ゲージ終了
			if (now_rate > aft_rate) {

				// ゲージのレート10%刻みを戻す
				now_rate = aft_rate;

				// 上昇フラグを止める
				upExpFlg = false;

				// ゲージ終了
				isGauge = true;
			}
		}

		// ゲージを元々の値を入れる
		heartGauge.fillAmount = now_rate;

		// ゲージを動かす
		SetGauge();
	}

	/// <summary>ゲージを動かす</summary>
	private void SetGauge() {

		// A new Vector3 is zero, so the object's local x and z are set to 0 on every move.
		Vector3 pos = new Vector3();

		// ゲージを移動
		gauge_y = HEART_GAUGE_Y + now_rate * HEART_GAUGE_MAX;
		pos.y = gauge_y;

		heartGaugeObj.transform.localPosition = pos;
	}

	/// <summary>ゲージを動かす</summary>
	public void EndGauge() {

		// ゲージのレート10%刻みを戻す
		now_rate = aft_rate;

		// ゲージを元々の値を入れる
		heartGauge.fillAmount = now_rate;
	}

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {

		// ゲージ上昇
		if (this.upExpFlg) {
			// Runs only while upExpFlg is on; UpdateGauge clears it when the gauge reaches its
			// target.
			this.UpdateGauge();
		}
	}
}
