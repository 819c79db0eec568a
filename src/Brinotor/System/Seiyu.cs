using UnityEngine;
using System.Linq;

namespace Brinotor
{
	/// <summary>
	/// ゲーム内で使用する声優／キャラ情報に使用する（スタート時に呼び出し）
	/// ゲーム内の声優の情報すべてを持つ。
	/// Sample
	/// int charaNo m_Charaの声優の番号 1～4,98,99
	/// Seiyu mySeiyu = new Seiyu(charaNo);	
	/// </summary>
	public class SeiyuBase
	{
		private CharaTypeParam _InitTypesParam;
		private m_Chara mChara;
		public Classification DataType;
		
		/// <summary>
		/// 生成時、直接レベル等、数値を指定する場合
		/// </summary>
		/// <param name="seiyu_no"></param>
		/// <param name="data_type"></param>
		public SeiyuBase(int seiyu_no, Classification data_type)
		{
			// seiyu_no must exist in m_Chara. Otherwise an error is logged, mChara stays null, and
			// every property that reads it throws.
			DataType = data_type;
			SetMasterChara(seiyu_no);
		}
		
		/// <summary>
		/// u_Chara型から生成したい場合
		/// ・獲得報酬画面で使用
		/// </summary>
		/// <param name="uc_set">Uc_set.</param>
		private u_Chara showPrizeInitialized;
		/// <summary>
		/// showPrizeInitialized takes precedence in uChara, so all user values come from the given
		/// record and not from the global user data.
		/// </summary>
		public SeiyuBase(u_Chara uc_set)
		{
			showPrizeInitialized = uc_set;
			DataType = Classification.User;
			SetMasterChara(showPrizeInitialized.charaId);
		}
		
		/// <summary>
		/// 空で生成する場合
		/// </summary>
		public SeiyuBase(){}
		
		/// <summary>
		/// True for User and Enemy as well as any other non-NPC type.
		/// </summary>
		private bool notNPC
		{
			get	{return DataType != Classification.Npc;}
		}
		
		private bool isUser
		{
			get {return DataType == Classification.User;}
		}

		public int CharaNo 
		{
			get {return mChara.id;}
		}
		
		public int TextId
		{
			get	{return mChara.textId;}
		}
		
		public int InitDressSetId
		{
			get {return mChara.coordiId;}
		}
		
		/// <summary>
		/// 利用完了リソースのコード
		/// -1:利用不可
		/// 0:クリアすると使えます
		/// 1;配布・未登録
		/// 2:配布・登録済み
		/// </summary>
		/// <value>The use finish.</value>
		public int useFinish
		{
			// Always 1 for non-NPC characters. Only NPCs read useFin from the master.
			get {return notNPC ? 1 : mChara.useFin;}
		}

		/// <summary>
		/// BURST不可
		/// </summary>
		/// <value>The use finish.</value>
		public bool unableBurst
		{
			get {return mChara.unableBurst;}
		}
		
		/// <summary>
		/// 基本ステータス
		/// 最大スタミナ
		/// </summary>
		/// <value>The max stamina.</value>
		public int maxStamina
		{
			// Player only. Enemy and NPC characters report 0.
			get {return isUser ? uChara.maxStamina : 0;}
		}

		public int staminaMaxTime
		{
			get {return isUser ? uChara.staminaMaxTime : 0;}
		}
		
		public int staminaOverVol
		{
			get {return isUser ? uChara.staminaOverVol : 0;}
		}

		public int statusPoint
		{
			get {return isUser ? uChara.statusPoint : 0;}
		}

		
		public int stamina
		{
			// Read from the global stamina, not from uChara, so a prize record does not change it.
			get{ return isUser ? KotodamaDataManager.stamina : 0;}
		}
		
		/// <summary>
		/// 成長ステータス
		/// 現在のレベル
		/// </summary>
		/// <value>The level.</value>
		public m_CharaLv mCharaLv
		{
			get {return KotodamaDataManager.getMst<m_CharaLv>().Where(p=>p.id == charaLv).FirstOrDefault();}
		}

		public int charaLv
		{
			// Non-NPC characters take the level from uChara and NPCs from the master. Every fan
			// and level lookup below uses this value.
			get {return notNPC ? uChara.lv : mChara.charaLv;}
		}

		/// <summary>
		/// 累計ファン数
		/// </summary>
		/// <value>The fan.</value>
		public int totalFan
		{
			get {return notNPC ? uChara.fan : 0;}
		}
		
		/// <summary>
		/// 標準レベルに必要な累計ファン数
		/// </summary>
		/// <value>The total next fan num.</value>
		public int totalNextFanNum
		{
			get {return GetNextFunNum(charaLv);}
		}
		
		/// <summary>
		/// 標準レベルに必要な現在のファン数
		/// </summary>
		/// <value>The now fan.</value>
		public int nowFan
		{
			// nextFunNum is cumulative. Example: lv 2 has 100, lv 3 has 250, level 3, totalFan
			// 160. Then nowFan is 60 and nextFanNum is 150. At level 1 the lv 0 lookup gives 0.
			get {return totalFan - GetNextFunNum(charaLv-1);}
		}
		
		/// <summary>
		/// 標準レベルに必要な必要ファン数
		/// </summary>
		/// <value>The next fan num.</value>
		public int nextFanNum
		{
			get {return GetNextFunNum(charaLv) - GetNextFunNum(charaLv-1);}
		}
		
		public int relashipLv
		{
			get {return notNPC ? uChara.relashipLv : 0;}
		}
		
		/// <summary>
		/// 累計絆経験値
		/// </summary>
		/// <value>The exp.</value>
		public int totalRelashipExp
		{
			get {return notNPC ? uChara.relashipExp : 0;}
		}
		
		/// <summary>
		/// 絆次レベルに必要な累計絆経験値
		/// </summary>
		/// <value>The total next exp.</value>
		public int totalNextRelashipExp
		{
			get {return GetRelashipNextExp(relashipLv);}
		}
		
		/// <summary>
		/// 絆次レベルに必要な現在の絆経験値
		/// </summary>
		/// <value>The now exp.</value>
		public int nowRelashipExp
		{
			// Same scheme as the fan values, using the cumulative exp of the m_RerashipLv rows at
			// the current and previous relationship levels.
			get {return totalRelashipExp - GetRelashipNextExp(relashipLv-1);}
		}
		
		/// <summary>
		/// 絆次レベルに必要な必要絆経験値
		/// </summary>
		/// <value>The next exp.</value>
		public int nextRelashipExp
		{
			get {return GetRelashipNextExp(relashipLv) - GetRelashipNextExp(relashipLv-1);}
		}
		
		public int relashipMaxLv
		{
			get {return GetRelashipMaxLv(relashipLv);}
		}
		
		private int GetNextFunNum(int tgt_lv)
		{
			m_CharaLv mcl = GetMasterCharaLv(tgt_lv);
			// A missing row counts as 0, so level 0 and levels past the table act as a zero
			// baseline.
			return mcl == null ? 0 : mcl.nextFunNum;
		}
		
		private int GetRelashipMaxLv(int tgt_lv)
		{
			m_CharaLv mcl = GetMasterCharaLv(tgt_lv);
			return mcl == null ? 0 : mcl.maxRelashipLv;
		}
		
		private m_CharaLv GetMasterCharaLv(int tgt_lv)
		{
			return KotodamaDataManager.getMst<m_CharaLv>().Where(p=>p.id == tgt_lv).FirstOrDefault();
		}
		
		private int GetRelashipNextExp(int tgt_lv)
		{
			m_RerashipLv mrl = GetMasterRelashipLv(tgt_lv);
			return mrl == null ? 0 : mrl.exp;
		}
		
		private m_RerashipLv GetMasterRelashipLv(int tgt_reraship_lv)
		{
			return KotodamaDataManager.getMst<m_RerashipLv>().Where(p=>p.id == tgt_reraship_lv).FirstOrDefault();
		}
		
		/// <summary>
		/// ＮＰＣの場合、並びを参照して、実際に呼び出すキャラを判定する
		/// 1~4、98（ナル）、99（ソラ）
		/// </summary>
		/// <value>The model chara identifier.</value>
		public int ModelCharaId
		{
			get {return mChara.modelCharaId;}
		}
		
		/// <summary>
		/// 各キャラのAIパターン
		/// </summary>
		/// <value>The ai pattern.</value>
		public int AiPattern
		{
			get {return mChara.aiPattern;}
		}

		/// <summary>
		/// 各キャラの元となるデッキ
		/// </summary>
		/// <value>The base deck identifier.</value>
		public int BaseDeckId
		{
			get {return mChara.deckId;}
		}
		
		/// <summary>
		/// 性格
		/// </summary>
		/// <value>The types parameter.</value>
		private CharaTypeParam InitTypesParam
		{
			get	{
				// Built once from the master values, which do not change for this instance.
				if(_InitTypesParam == null)
				{
					_InitTypesParam  = new CharaTypeParam(mChara.happy, mChara.angry, mChara.sorry, mChara.funny, mChara.love, mChara.hate, mChara.desire, mChara.brave);
				}
				return _InitTypesParam;
			}
		}
		
		private CharaTypeParam _ExtraTypesParam = new CharaTypeParam();
		public CharaTypeParam ExtraTypesParam
		{
			get	{
				// The same object is refilled on every read, so a reference taken earlier is
				// overwritten by the next read. For User and Enemy it holds the user values plus
				// the master values.
				if(DataType == Classification.User || DataType == Classification.Enemy)
				{
					_ExtraTypesParam.TypeParamSet(uChara.happy, uChara.angry, uChara.sorry, uChara.funny, uChara.love, uChara.hate, uChara.desire, uChara.brave);
					_ExtraTypesParam.TypeParamAdd(InitTypesParam);
				}
				//ＮＰＣの場合は、固定値
				if(DataType == Classification.Npc)
				{
					// For NPCs it holds only the master values. Any other type gets the object
					// back unchanged.
					_ExtraTypesParam.TypeParamClear();
					_ExtraTypesParam.TypeParamAdd(InitTypesParam);
				}
				return _ExtraTypesParam;
			}
		}
		
		/// <summary>
		/// ユーザーデータ取得
		/// </summary>
		/// <value>The user chara.</value>
		private u_Chara uChara
		{
			get	{ 
				if(showPrizeInitialized != null) { return showPrizeInitialized; }
				if(DataType == Classification.User) { return KotodamaDataManager.u_chara; }
				// Enemy uses the first u_Chara in the enemy data, so that list must already be
				// loaded and not empty.
				if(DataType == Classification.Enemy) { return KotodamaDataManager.getEnemy<u_Chara>()[0]; }
				return null;
			}
		}
		
		private bool SetMasterChara(int seiyu_no)
		{
			mChara = KotodamaDataManager.getMst<m_Chara>().Where(p=>p.id == seiyu_no).FirstOrDefault();
			if(mChara == null) {
				Debug.LogError("マスターデータ<m_Chara>に存在しない番号が指定されました。ID=" + seiyu_no);	
				return false;
			}
			
			return true;
		}
	}
	
	/// <summary>
	/// ゲーム内で使用する声優／キャラ情報に使用する（スタート時に呼び出し）
	/// ゲーム内の声優の情報すべてを持つ。
	/// Sample
	/// int charaNo m_Charaの声優の番号 1～4,98,99
	/// Seiyu mySeiyu = new Seiyu(charaNo);	
	/// </summary>
	public class Seiyu : SeiyuBase
	{
		public const int Subaru = 1;

		public const int Natsuhi = 2;

		public const int Kotomi = 3;

		public const int Sora = 4;

		/// <summary>
		/// NoMin..NoMax covers only ids 1 to 4. The NPC and mob ids lie outside that range.
		/// </summary>
		public const int NPC_1 = 98;
		public const int NPC_2 = 99;
		public const int NPC_MOB = 100;
		
		public const int NoMin = 1;
		public const int NoMax = 4;
		
		private CharaTypeParam _BaseTypesParam = new CharaTypeParam();
		private CharaTypeParam _TotalTypesParam = new CharaTypeParam();
		
		/// <summary>
		/// 生成時、直接レベル等、数値を指定する場合
		/// </summary>
		/// <param name="seiyu_no"></param>
		/// <param name="data_type"></param>
		public Seiyu(int seiyu_no, Classification data_type = Classification.Npc) : base(seiyu_no, data_type)
		{
			Init();
		}
		
		/// <summary>
		/// u_Chara型から生成したい場合	
		/// </summary>
		/// <param name="uc_set">Uc_set.</param>
		public Seiyu(u_Chara uc_set) : base(uc_set)
		{
			Init();
		}
		
		/// <summary>
		/// 空で生成する場合
		/// </summary>
		public Seiyu(){}
		
		public string Name
		{
			get; protected set;
		}
		
		/// <summary>
		/// 誕生日（文字列）
		/// </summary>
		/// <value>The name.</value>
		public string BirthDay
		{
			get; protected set;
		}

		public string Profile
		{
			get; protected set;
		}

		public DressSet MyDressSet
		{
			get; private set;
		}
		
		public CharaTypeParam DressTypesParam
		{
			get { return MyDressSet.DressTypesParam; }
		}
		
		public CharaTypeParam FinishTypesParam
		{
			get { return MyDressSet.FinishTypesParam; }
		}
		
		public CharaTypeParam AbilityTypeParam
		{
			get { return MyDressAbility.TypeParam; }
		}
		
		/// <summary>
		/// For Enemy this reads the dress set of the global enemyStatus seiyu, not this instance's,
		/// so enemyStatus must be set.
		/// </summary>
		public AbilityParam MyDressAbility
		{
			get 
			{
				if(DataType == Classification.User)
					return KotodamaCommon.myAbility.GetDressSetParam(MyDressSet);
				else if(DataType == Classification.Enemy)
					return KotodamaCommon.enemyStatus.MyAbility.GetDressSetParam(KotodamaCommon.enemyStatus.GetSeiyu().MyDressSet);
				else
					return new AbilityParam();
			}
		}
		
		/// <summary>
		/// ネクストパラメータ計算に使用するもので、マスター値＋ネクスト値の合計
		/// </summary>
		/// <value>The base types parameter.</value>
		public CharaTypeParam BaseTypesParam
		{
			// A copy in its own reused object. Reading it also rebuilds ExtraTypesParam.
			get
			{ 
				_BaseTypesParam.TypeParamClear();
				_BaseTypesParam.TypeParamAdd(ExtraTypesParam);					
				return _BaseTypesParam;
			}
		}
		
		/// <summary>
		/// バトルで使用する最終合計値
		/// BaseTypesParam + DressTypesParam + AbilityTypeParam
		/// </summary>
		/// <value>The total types parameter.</value>
		public CharaTypeParam TotalTypesParam
		{
			// Cleared before summing so that repeated reads do not pile up. Each read rebuilds the
			// base, extra and total objects, and callers get the same shared instance back.
			get
			{
				_TotalTypesParam.TypeParamClear();
				_TotalTypesParam.TypeParamAdd(BaseTypesParam);
				_TotalTypesParam.TypeParamAdd(DressTypesParam);
				_TotalTypesParam.TypeParamAdd(AbilityTypeParam);
				
				return _TotalTypesParam;
			}
		}

		/// <summary>
		/// Runs after the base constructor, so DataType and mChara are already set. Text rows 1 to
		/// 3 of TextId give name, birthday and profile.
		/// </summary>
		private void Init()
		{
			Name = AllCsvList.instance.GetText(TextId, 1);
			BirthDay = AllCsvList.instance.GetText(TextId, 2);
			Profile = AllCsvList.instance.GetText(TextId, 3);
			
			MyDressSet = new DressSet(DataType, InitDressSetId);
		}
		
		/// <summary>
		/// 衣装を変更する必要がある場合に使用する
		/// </summary>
		/// <param name="newSet">New set.</param>
		public void DressSetChange(DressSet newSet)
		{
			// Only the reference is replaced. DressTypesParam, FinishTypesParam and the dress
			// ability follow the new set on their next read.
			MyDressSet = newSet;
		}
		
		/// <summary>
		/// モデルを指定するファイル名を指定してくれる
		/// hair face bust onepiece skin skirt frill
		/// </summary>
		/// <returns>The dress model name.</returns>
		/// <param name="categ">Category.</param>
		public string MyDressModelName(DressBase.DressCategory categ)
		{
			Dress work = MyDressSet.GetDress(categ);
			if(work != null)
				return work.ModelFileName(CharaNo);
			else
				return string.Empty;
		}
		
		/// <summary>
		/// 自キャラの利用衣装を保護リストに入れる
		/// </summary>
		public void ResourceDressProtected()
		{
			// Marks the base model, the body and face animations and every worn dress at the
			// ProtectDress level. After DressSetChange this must be called again for the new files
			// to be marked.
			SingletonMonoBehaviour<ResourceLoader>.instance.SetResourceLevel(Dress.BaseModelFileName(ModelCharaId), CacheLevel.ProtectDress);
			SingletonMonoBehaviour<ResourceLoader>.instance.SetResourceLevel(KotodamaCommon.BaseAnimationNameBody(ModelCharaId), CacheLevel.ProtectDress);
			SingletonMonoBehaviour<ResourceLoader>.instance.SetResourceLevel(KotodamaCommon.BaseAnimationNameFace(ModelCharaId), CacheLevel.ProtectDress);
			foreach(Dress work in MyDressSet.GetDressList())
			{
				SingletonMonoBehaviour<ResourceLoader>.instance.SetResourceLevel(work.ModelFileName(ModelCharaId), CacheLevel.ProtectDress);
			}
		}
		
		/// <summary>
		/// 現在のキャラレベルでのレベルMAXチェック
		/// </summary>
		/// <value><c>true</c> if this instance is rank lv max; otherwise, <c>false</c>.</value>
		public bool IsRankLvMax
		{
			get {return IsRankLvMaxCheck(charaLv);}
		}

		public bool IsRelashipLvMax
		{
			// The relationship cap depends on the rank level, so charaLv is passed along with
			// relashipLv.
			get {return IsRelashipLvMaxCheck(charaLv, relashipLv); }
		}
		
		/// <summary>
		/// 指定ランクがMaxかどうかチェック
		/// </summary>
		/// <returns><c>true</c> if this instance is rank lv max; otherwise, <c>false</c>.</returns>
		/// <param name="now_lv">Now lv.</param>
		public static bool IsRankLvMaxCheck(int now_lv)
		{
			// A missing row logs an error and counts as not max. Max means nextFunNum is 0 or
			// less.
			m_CharaLv mcl = KotodamaDataManager.getMst<m_CharaLv>().Where(p=>p.id == now_lv).FirstOrDefault();
			if(mcl == null) {
				Debug.LogError("IsRankLvMaxの対象レベルデータが存在しません:Lv=" + now_lv);
				return false;
			}
			return mcl.nextFunNum <= 0;
		}
		
		/// <summary>
		/// 絆ランクがMaxかチェック
		/// </summary>
		/// <returns><c>true</c> if this instance is rank lv max; otherwise, <c>false</c>.</returns>
		/// <param name="now_lv">Now lv.</param>
		/// <param name="relaship_lv">Relaship lv.</param>
		public static bool IsRelashipLvMaxCheck(int now_lv, int relaship_lv)
		{
			// Both rows must exist for now_lv, but only the m_CharaLv cap decides the result. For
			// example, cap 5 and relaship_lv 5 give true.
			m_RerashipLv mrl = KotodamaDataManager.getMst<m_RerashipLv>().Where(p=>p.id == now_lv).FirstOrDefault();
			m_CharaLv mcl = KotodamaDataManager.getMst<m_CharaLv>().Where(p=>p.id == now_lv).FirstOrDefault();
			if(mrl == null || mcl == null) {
				Debug.LogError("IsRelashipLvMaxの対象レベルデータが存在しません:Lv=" + now_lv);
				return false;
			}
			return mcl.maxRelashipLv <= relaship_lv;
		}
	}
}
