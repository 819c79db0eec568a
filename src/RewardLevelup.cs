using UnityEngine;
using System.Collections.Generic;
using UniLinq;

/// <summary>上昇ラベル</summary>
public class UpLabel {
	// ラベル
	public UiLabelTextId nameLabel;
	public UiLabelTextId beforeLabel;
	public UiLabelTextId afterLabel;

	public UpLabel(UiLabelTextId _name, UiLabelTextId _before, UiLabelTextId _after){
		nameLabel = _name;
		beforeLabel = _before;
		// Both value labels get the format text 50200000 before the Set*Num methods fill in the
		// number.
		beforeLabel.SetTextId(50200000);
		afterLabel = _after;
		afterLabel.SetTextId(50200000);
	}
}

/// <summary>トレーナーレベルアップ報酬表示</summary>
public class RewardLevelup : MonoBehaviour {

	// 名前ラベル
	private const int CHARA_LV = 50050002;	// キャラLv
	private const int LP = 50100004;		// LP
	private const int POINT = 50100000;		// ステータスポイント
	private const int FRIEND = 60009015;	// フレンド
	private const int LV_LIMIT = 50200033;	// レベル上限
	private const int POINT_LIMIT = 50200032;	// 能力上限

	// パラメータ
	private u_Chara uChara;

	private int baseLv = 0;
	private int baseStamina = 0;
	private int basePoint = 0;
	private int friendNum = 0;

	// 上昇項目
	private List<int> upList = new List<int>();

	// ラベル
	public List<UpLabel> labelList = new List<UpLabel>();
	public List<UiLabelTextId> nameLabelList = new List<UiLabelTextId>();
	public List<UiLabelTextId> beforeLabelList = new List<UiLabelTextId>();
	public List<UiLabelTextId> afterLabelList = new List<UiLabelTextId>();

	// レベルアップ時の音声
	private bool			lvUpFlg = false;
	private float			waitCount = 0f;

	/// <summary>レベル報酬をセット</summary>
	public void SetReward(u_Chara _uChara, int _baseLv, int _baseStamina, int _basePoint){

		// This overload keeps the earlier friendNum and upList. On a fresh instance upList is
		// empty, so no rows are filled.
		this.uChara = _uChara;
		this.baseLv = _baseLv;
		this.baseStamina = _baseStamina;
		this.basePoint = _basePoint;

		this.Init();
	}

	/// <summary>レベル報酬をセット</summary>
	public void SetReward(u_Chara _uChara, int _baseLv, int _baseStamina, int _basePoint, int _friendNum, List<int> _upList = null){

		this.uChara = _uChara;
		this.baseLv = _baseLv;
		this.baseStamina = _baseStamina;
		this.basePoint = _basePoint;
		this.friendNum = _friendNum;
		
		// A null list counts as no rows.
		if(_upList == null){
			_upList = new List<int>();
		}
		this.upList = _upList;

		this.Init();
	}

	/// <summary>初期化</summary>
	private void Init(){

		lvUpFlg = true;
		// The level-up voice plays once, about 2 s after Init (see Update).
		waitCount = 2f;

		// labelList is rebuilt each time. The three label lists are indexed in parallel and each
		// needs at least upList.Count entries.
		labelList.Clear();

		// ラベル(名前ラベル,初期值ラベル,結果ラベル)を作成
		for(int i = 0; i < upList.Count; i++){
			UpLabel up = new UpLabel(nameLabelList[i], beforeLabelList[i], afterLabelList[i]);
			labelList.Add(up);
		}

		// 順番にラベルをセット
		int count = 0;
		// Rows follow upList order. An unknown code still uses up its row, which then keeps only
		// the default texts.
		foreach(int up in upList){
			switch(up){
			case (int)PARAM_UP.LV:
				this.SetLevelNum(labelList[count]);
				break;
			case (int)PARAM_UP.LP:
				this.SetLPNum(labelList[count]);
				break;
			case (int)PARAM_UP.POINT:
				this.SetPointNum(labelList[count]);
				break;
			case (int)PARAM_UP.POINT_LIMIT:
				this.SetPointLimitNum(labelList[count]);
				break;
			case (int)PARAM_UP.LV_LIMIT:
				this.SetLvLimitNum(labelList[count]);
				break;
			case (int)PARAM_UP.FRIEND:
				this.SetFriendNum(labelList[count]);
				break;
			}
			count++;
		}
	}

	/// <summary>キャラレベルの変化を表示</summary>
	private void SetLevelNum(UpLabel _up){
		_up.nameLabel.SetTextId(CHARA_LV);
		_up.beforeLabel.LabelReplaceP1ReWrite(baseLv);
		u_Chara uCh = KotodamaDataManager.u_chara;
		int lv = uCh.lv;
		_up.afterLabel.LabelReplaceP1ReWrite(lv);

		// 最大かどうかの判定
		m_CharaLv mCh = KotodamaDataManager.getMst<m_CharaLv>().Where(p => p.id == lv).FirstOrDefault();
		// A nextFunNum of 0 or less marks the top level. SetTextId replaces the text, so the level
		// is written again after it.
		if(mCh.nextFunNum <= 0){
			// LV MAX
			_up.afterLabel.SetTextId(50200028);
			_up.afterLabel.LabelReplaceP1ReWrite(lv);
		}

	}

	/// <summary>スタミナの変化を表示</summary>
	private void SetLPNum(UpLabel _up) {
		_up.nameLabel.SetTextId(LP);
		_up.beforeLabel.LabelReplaceP1ReWrite(baseStamina);
		u_Chara uCh = KotodamaDataManager.u_chara;
		int lv = uCh.lv;
		m_CharaLv mCh = KotodamaDataManager.getMst<m_CharaLv>().Where(p => p.id == lv).FirstOrDefault();
		// The after value is the max stamina for the new level, not the current stamina.
		_up.afterLabel.LabelReplaceP1ReWrite(mCh.maxStamina);
	}

	/// <summary>ステータスポイントの変化を表示</summary>
	private void SetPointNum(UpLabel _up) {
		_up.nameLabel.SetTextId(POINT);
		_up.beforeLabel.LabelReplaceP1ReWrite(basePoint);
		u_Chara uCh = KotodamaDataManager.u_chara;
		_up.afterLabel.LabelReplaceP1ReWrite(uCh.statusPoint);
	}

	/// <summary>パートナー数の変化を表示</summary>
	private void SetFriendNum(UpLabel _up) {
		_up.nameLabel.SetTextId(FRIEND);
		u_Friend uFr = KotodamaDataManager.getUser<u_Friend>().FirstOrDefault();
		// friendNum is the increase. Example: numMax 30 and friendNum 5 show 25 → 30.
		int baseFriend = uFr.numMax - friendNum;
		_up.beforeLabel.LabelReplaceP1ReWrite(baseFriend);
		_up.afterLabel.LabelReplaceP1ReWrite(uFr.numMax);
	}

	/// <summary>ステータスポイントの限界の変化を表示</summary>
	private void SetPointLimitNum(UpLabel _up) {
		_up.nameLabel.SetTextId(POINT_LIMIT);
		// The before value comes from the baseLv row and the after value from the current level's
		// row. Both rows must exist.
		m_CharaLv mCh = KotodamaDataManager.getMst<m_CharaLv>().Where(p => p.id == baseLv).FirstOrDefault();
		_up.beforeLabel.LabelReplaceP1ReWrite(mCh.maxStatusTypeVol);

		u_Chara charaBase = KotodamaDataManager.u_chara;
		mCh = KotodamaDataManager.getMst<m_CharaLv>().Where(p => p.id == charaBase.lv).FirstOrDefault();
		_up.afterLabel.LabelReplaceP1ReWrite(mCh.maxStatusTypeVol);
	}

	/// <summary>キャラレベルの限界の変化を表示</summary>
	private void SetLvLimitNum(UpLabel _up) {
		_up.nameLabel.SetTextId(LV_LIMIT);
		m_CharaLv mCh = KotodamaDataManager.getMst<m_CharaLv>().Where(p => p.id == baseLv).FirstOrDefault();
		_up.beforeLabel.LabelReplaceP1ReWrite(mCh.maxRelashipLv);

		u_Chara charaBase = KotodamaDataManager.u_chara;
		mCh = KotodamaDataManager.getMst<m_CharaLv>().Where(p => p.id == charaBase.lv).FirstOrDefault();
		_up.afterLabel.LabelReplaceP1ReWrite(mCh.maxRelashipLv);
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// lvUpFlg stays false until Init runs, so nothing plays before SetReward.
		if(lvUpFlg){
			if(waitCount > 0f){
				waitCount -= Time.deltaTime;

			}else{
				KotodamaSound.PlayVoiceDucking(KotodamaSound.VoiceList.LevelUp);
				lvUpFlg = false;
			}
		}
	}
}
