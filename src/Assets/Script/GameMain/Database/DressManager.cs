/*
 * Wraps one m_Dress master-data row, found by dress ID, and exposes its columns as read-only
 * properties. Dress adds the localized name and text and packs the emotion columns into three
 * eight-value CharaTypeParam sets: base, finish and growth. Level-dependent parameters are built
 * as growth scaled by the level through TypeParamMul with KotodamaCommon.BaseCalcRate, then base
 * added on top. The level comes from the user's or the enemy's u_Dress list, looked up again on
 * each access. Model file names are built by passing character, category and model ID to
 * KotodamaCommon.ModelFileName.
 */
using UnityEngine;
using UniLinq;

namespace Brinotor
{
	public class DressBase {
		/// <summary>
		/// Values run 0 to 11 in declaration order; CategoryNo casts the raw cate column into this
		/// enum, and MakeModelFileName casts it back to int.
		/// </summary>
		public enum DressCategory {
			None = 0,
			Hair,
			Head,
			Body,
			Hand,
			Shoes,
			AccessoriesHead,
			AccessoriesFace,
			AccessoriesBody,
			AccessoriesHand,
			AccessoriesEar,
			AccessoriesMouth,
			/// <summary>
			/// Alias with the same value (10) as AccessoriesEar, so a cate of 10 compares equal to
			/// both names.
			/// </summary>
			AccessoriesFoot_OLDMODE = AccessoriesEar,
		};
		
		/// <summary>
		/// Set once in the constructor; every property getter reads through this row.
		/// </summary>
		private m_Dress mDress;
		
		/// <summary>
		/// ID 0 builds an empty m_Dress with default field values and skips the master lookup. Any
		/// other ID takes the first master row whose id matches.
		/// </summary>
		public DressBase(int dress_id) {
			if (dress_id == 0) {
				mDress = new m_Dress();
				return;
			}
			mDress = KotodamaDataManager.getMst<m_Dress>().Where(p => p.id == dress_id).FirstOrDefault();
			if (mDress == null) {
				// The lookup failure is only logged; the constructor still completes.
				Debug.LogError("マスターデータ<m_Dress>に存在しない衣装IDが指定されました。ID="+dress_id);
			}
		}
		
		public int DressId		{ get {return mDress.id;}}
		public int CharaNo		{ get {return mDress.charaId;}}
		public int TextId		{ get {return mDress.textId;}}
		public int IconId		{ get {return mDress.iconId;}}
		public int ModelId		{ get {return mDress.modelId;}}
		/// <summary>
		/// A plain cast with no range check, so a cate outside 0–11 becomes an undeclared enum
		/// value.
		/// </summary>
		public DressCategory CategoryNo	{ get {return (DressCategory)mDress.cate;} }
		public int FinishCardId	{ get {return mDress.serifId;}}
		public int AbilitySlotNum	{ get {return mDress.abilitySlotNum;}}
		public int ReactionId	{ get {return mDress.reactionId;}}
		
		// typeparam
		public int TypeParam01	{ get {return mDress.happy;}}
		/// <summary>
		/// Together with TypeParam01 above, these read the eight emotion columns in the fixed order
		/// happy, angry, sorry, funny, love, hate, desire, brave. Dress passes them to
		/// CharaTypeParam in this index order.
		/// </summary>
		public int TypeParam02	{ get {return mDress.angry;}}
		public int TypeParam03	{ get {return mDress.sorry;}}
		public int TypeParam04	{ get {return mDress.funny;}}
		public int TypeParam05	{ get {return mDress.love;}}
		public int TypeParam06	{ get {return mDress.hate;}}
		public int TypeParam07	{ get {return mDress.desire;}}
		public int TypeParam08	{ get {return mDress.brave;}}
		/// <summary>
		/// Finish values come from the matching *Sign columns, in the same order as the type
		/// params.
		/// </summary>
		public int FinishParam01	{ get {return mDress.happySign;}}
		public int FinishParam02	{ get {return mDress.angrySign;}}
		public int FinishParam03	{ get {return mDress.sorrySign;}}
		public int FinishParam04	{ get {return mDress.funnySign;}}
		public int FinishParam05	{ get {return mDress.loveSign;}}
		public int FinishParam06	{ get {return mDress.hateSign;}}
		public int FinishParam07	{ get {return mDress.desireSign;}}
		public int FinishParam08	{ get {return mDress.braveSign;}}

		// growparam
		public int GrowParam01	{ get {return mDress.happyGrow;}}
		/// <summary>
		/// Growth values come from the *Grow columns, in the same order as GrowParam01 above.
		/// </summary>
		public int GrowParam02	{ get {return mDress.angryGrow;}}
		public int GrowParam03	{ get {return mDress.sorryGrow;}}
		public int GrowParam04	{ get {return mDress.funnyGrow;}}
		public int GrowParam05	{ get {return mDress.loveGrow;}}
		public int GrowParam06	{ get {return mDress.hateGrow;}}
		public int GrowParam07	{ get {return mDress.desireGrow;}}
		public int GrowParam08	{ get {return mDress.braveGrow;}}
		// 並び替え用
		public int SortNo	{ get {return mDress.sortNo;}}
	};
	
	/// <summary>
	/// Adds the text and parameter sets that are computed at construction on top of the raw row.
	/// </summary>
	public class Dress : DressBase {
		public Dress(int dress_id): base(dress_id) {
			// Name and description share one text ID; the second argument, 1 or 2, selects between
			// them.
			DressName = SingletonMonoBehaviour<AllCsvList>.instance.GetText(TextId, 1);
			DressText = SingletonMonoBehaviour<AllCsvList>.instance.GetText(TextId, 2);
			
			// The three sets are built once here. The base constructor has already filled mDress,
			// so these getters read the looked-up row.
			TypeParam = new CharaTypeParam(TypeParam01, TypeParam02, TypeParam03, TypeParam04, TypeParam05, TypeParam06, TypeParam07, TypeParam08);
			FinishParam = new CharaTypeParam(FinishParam01, FinishParam02, FinishParam03, FinishParam04, FinishParam05, FinishParam06, FinishParam07, FinishParam08);
			GrowParam = new CharaTypeParam(GrowParam01, GrowParam02, GrowParam03, GrowParam04, GrowParam05, GrowParam06, GrowParam07, GrowParam08);
		}
		
		public string DressName	{ get; private set;}
		public string DressText { get; private set;}
		public CharaTypeParam FinishParam { get; private set;}
		/// <summary>
		/// Base and growth stay private; callers reach them only after the level is applied,
		/// through UserTypeParam, EnemyTypeParam or TargetLvTypeParam.
		/// </summary>
		private CharaTypeParam TypeParam { get; set;}
		private CharaTypeParam GrowParam { get; set;}
		
		/// <summary>
		/// Starts from a fresh CharaTypeParam, so every call returns a new object. Callers can add
		/// to the result without altering the stored sets. Only growth is scaled by the level; the
		/// base set is added afterwards, unscaled.
		/// </summary>
		private CharaTypeParam TypeParam2Lv(int lv) {
			CharaTypeParam tp = new CharaTypeParam();
			// LvによるBaseを算出
			tp.TypeParamAdd(GrowParam);						// 衣装Growを+
			tp.TypeParamMul(lv, KotodamaCommon.BaseCalcRate);// Lv分衣装Grow値を乗算
			// 基礎値を+
			tp.TypeParamAdd(TypeParam);
			
			return tp;
		}
		/// <summary>
		/// Returns the level of the first u_Dress entry whose dressId matches. Returns 0 when the
		/// list is null or has no entry for this dress.
		/// </summary>
		private int DressLevel(System.Collections.Generic.List<u_Dress> ud_list) {
			int dress_level = 0;// ドレスLv
			if (ud_list != null) {
				u_Dress ud = ud_list.Where(p=>p.dressId == DressId).FirstOrDefault();
				if (ud != null) {
					dress_level = ud.lv;
				}
			}

			return dress_level;
		}
		
		/// <summary>
		/// A positive level is appended as a suffix. For example, level 3 gives DressName+"+3",
		/// while level 0 returns the bare name.
		/// </summary>
		private string DressNameAddLevel(int lv) {
			if (lv > 0) {
				return DressName+"+"+lv;
			}
			
			return DressName;
		}
		
		// ユーザの衣装パラメータ
		public CharaTypeParam UserTypeParam { get { return TypeParam2Lv(MyDressLevel);}}
		// 敵の衣装パラメータ
		public CharaTypeParam EnemyTypeParam { get { return TypeParam2Lv(EnemyDressLevel);}}
		// 指定Lvのパラメータを取得
		public CharaTypeParam TargetLvTypeParam(int lv) { return TypeParam2Lv(lv);}
		
		/// <summary>
		/// Both names use the level looked up at call time, with no caching.
		/// </summary>
		public string MyDressNameLv { get { return DressNameAddLevel(MyDressLevel);}}
		public string EnemyDressNameLv { get { return DressNameAddLevel(EnemyDressLevel);}}
		
		/// <summary>
		/// Each access searches the user or enemy u_Dress list again. UserTypeParam and the name
		/// properties repeat that search on every call.
		/// </summary>
		public int MyDressLevel { get { return DressLevel(KotodamaDataManager.getUser<u_Dress>());}}
		public int EnemyDressLevel { get { return DressLevel(KotodamaDataManager.getEnemy<u_Dress>());}}

		/// <summary>
		/// The overloads progressively replace this dress's own character, model ID and category
		/// with the caller's values.
		/// </summary>
		public string ModelFileName() { return MakeModelFileName( CharaNo, CategoryNo, ModelId);}
		public string ModelFileName( int chara_no) { return MakeModelFileName( chara_no, CategoryNo, ModelId);}
		public string ModelFileName( int chara_no, int model_id) { return MakeModelFileName( chara_no, CategoryNo, model_id);}
		public string ModelFileName( int chara_no, DressCategory category, int model_id) { return MakeModelFileName( chara_no, category, model_id);}
		
		/// <summary>
		/// Head category with model 1 for the given character, independent of any dress instance.
		/// </summary>
		public static string BaseModelFileName(int chara_no) {return MakeModelFileName( chara_no, DressCategory.Head, 1);}
		/// <summary>
		/// The category is passed on as its int value.
		/// </summary>
		public static string MakeModelFileName( int chara_no, DressCategory category, int model_id) { return KotodamaCommon.ModelFileName( chara_no, (int)category,model_id);}
		
		// 総合ステータス
		public CharaTypeParam UserAbilityAndTypeParam{ get {
			// UserTypeParam returns a new object, so adding the ability values here in place
			// leaves the dress's stored sets untouched.
			CharaTypeParam tp = UserTypeParam;				// ドレスステータス
			// アビリティステータスを追加
			tp.TypeParamAdd(KotodamaCommon.myAbility.GetDressParam(this).TypeParam);
			
			return tp;
		}}
		
		// 合計が引数の合計超えてないかチェック
		public int UserAbilityAndTypeParamFinishTarget(System.Collections.Generic.List<int> tgt_type) {
			// Sums the dress value at the user's level and the ability value for each listed type
			// index. An empty list gives 0, and a duplicated index is counted twice. For example,
			// {1,3} gives dress[1]+ability[1]+dress[3]+ability[3]. UserTypeParam and GetDressParam
			// are re-evaluated on every iteration.
			int check_val = 0;
			foreach( var tgt in tgt_type) {
				// ドレスを足す
				check_val += UserTypeParam.TypeParamGet(tgt);
				// アビリティを足す
				check_val += KotodamaCommon.myAbility.GetDressParam(this).TypeParam.TypeParamGet(tgt);
			}
			
			return check_val;
		}
	};
}
