/*
 * Holds one outfit as a set of dress IDs, one int per body or accessory slot, where 0 means the
 * slot is empty. A set is built from raw IDs, from a master coordinate row looked up by ID, from a
 * user coordinate row, or left empty. Dress details come from the AllCsvList singleton's
 * GetDress2Id, and master and owned-dress rows come from KotodamaDataManager. The master-row and
 * user-row constructors, FinishDressSetList, DressChange, DressDrop and DressSetCopy all end by
 * calling DressSetUpdate. DressSetUpdate rebuilds the two stat totals from GetDressList using
 * DataType. Set DataType before that call, because it decides which per-dress stats are summed.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Brinotor
{
	/// <summary>
	/// 衣装セットクラス
	/// </summary>
	public class DressSet
	{
		//
		CharaTypeParam _DressTypesParam	= new CharaTypeParam();
		/// <summary>
		/// Both totals are the same objects for the life of the set. DressSetUpdate clears and
		/// refills them in place, so a reference taken from DressTypesParam or FinishTypesParam
		/// stays current after later changes.
		/// </summary>
		CharaTypeParam _FinishTypesParam	= new CharaTypeParam();

		//念の為、ターゲットのDressSetが指定されていなかったときのための「仮DressSet」を生成するときに利用
		public DressSet(int hairDressId, int clotheDressId, int handDressId, int legDressId,
		                int acceHeadDressId=0, int acceBodyDressId=0, int acceFaceDressId = 0, int acceHandDressId = 0,
		                int acceEarDressId=0, int acceMouthDressId=0)
		{
			// DressSetId 0 marks a set not tied to a master row. DataType keeps its enum default
			// here, and DressSetUpdate is not called, so the totals are not computed from these
			// IDs until a later change such as DressChange or DressSetCopy.
			DressSetId				= 0;
			Hair						= hairDressId;
			Body						= clotheDressId;
			Hand						= handDressId;
			Shoes						= legDressId;
			AccessoriesHead			= acceHeadDressId;
			AccessoriesBody			= acceBodyDressId;
			AccessoriesFace			= acceFaceDressId;
			AccessoriesHand			= acceHandDressId;
			AccessoriesEar			= acceEarDressId;
			AccessoriesMouth			= acceMouthDressId;
		}
		//マスターデータから
		public DressSet(Classification data_type, int dressset_id)
		{
			// DataType is assigned first because DressSetUpdate at the end reads it to choose
			// between user and enemy stats.
			DataType = data_type;
			
			// Linear search of the master list by id; FirstOrDefault yields null when no row
			// matches.
			m_Coordi mc	= KotodamaDataManager.getMst<m_Coordi>().Where( p => p.id == dressset_id ).FirstOrDefault();
			if( mc == null )
			{
				Debug.LogError("マスターデータ<m_Coordi>に存在しないIDが指定されました。ID="+dressset_id );
				// Returning here leaves every slot at 0 and skips DressSetUpdate, so the set is
				// empty with whatever the totals held before.
				return;
			}
			//------------------------
			DressSetId				= mc.id;
			// Row fields map clothe to Body and leg to Shoes. No row field fills Head, so Head
			// stays 0 for sets built from rows.
			Hair						= mc.hairDressId;
			Body						= mc.clotheDressId;
			Hand						= mc.handDressId;
			Shoes					= mc.legDressId;
			AccessoriesHead			= mc.acceHeadDressId;
			AccessoriesBody			= mc.acceBodyDressId;
			AccessoriesFace			= mc.acceFaceDressId;
			AccessoriesHand			= mc.acceHandDressId;
			AccessoriesEar			= mc.acceEarDressId;
			AccessoriesMouth		= mc.acceMouthDressId;
			//------------------------
			DressSetUpdate();
		}
		//
		public DressSet(Classification data_type, u_Coordi uc)
		{
			DataType = data_type;

			// User rows are copied with DressSetId 0, so DressSet2MCoordi on such a set produces
			// id 0.
			DressSetId				= 0;
			Hair						= uc.hairDressId;
			Body						= uc.clotheDressId;
			Hand						= uc.handDressId;
			Shoes						= uc.legDressId;
			AccessoriesHead			= uc.acceHeadDressId;
			AccessoriesBody			= uc.acceBodyDressId;
			AccessoriesFace			= uc.acceFaceDressId;
			AccessoriesHand			= uc.acceHandDressId;
			AccessoriesEar			= uc.acceEarDressId;
			AccessoriesMouth		= uc.acceMouthDressId;
			//------------------------
			DressSetUpdate();
		}
		//
		public DressSet(Classification data_type)
		{
			DataType = data_type;
		}
		//衣装No
		public int		DressSetId					{ get; protected set; }
		public int		Hair							{ get; protected set; }
		/// <summary>
		/// Head is written only by DressChange and DressDrop and read only by GetDress.
		/// GetDressList, DressSetCopy, CompareTo, DressInDressSet and DressSet2MCoordi ignore it,
		/// so it adds no stats.
		/// </summary>
		public int		Head							{ get; protected set; }
		public int		Body							{ get; protected set; }
		public int		Hand							{ get; protected set; }
		public int		Shoes						{ get; protected set; }
		public int		AccessoriesHead				{ get; protected set; }
		public int		AccessoriesBody				{ get; protected set; }
		public int		AccessoriesFace				{ get; protected set; }
		public int		AccessoriesHand				{ get; protected set; }
		public int		AccessoriesEar				{ get; protected set; }
		public int		AccessoriesMouth				{ get; protected set; }
		//ステータス取得
		public CharaTypeParam DressTypesParam
		{
			// Sum of each dress's UserTypeParam or EnemyTypeParam, chosen by DataType; stays
			// cleared for Npc.
			get{ return _DressTypesParam; }
		}
		//ファイナル用ステータス
		public CharaTypeParam FinishTypesParam
		{
			// Sum of every dress's FinishParam, whatever DataType is.
			get{ return _FinishTypesParam; }
		}
		//========
		//DressSetプロパティ
		public Classification DataType				{ get; private set; }
		//========
		//DressSetに登録している情報をマスターデータへ変換
		public m_Coordi DressSet2MCoordi()
		{
			// Builds a new row from the current slots; Head is not carried over.
			m_Coordi mc					= new m_Coordi();
			mc.id						= DressSetId;
			mc.hairDressId				= Hair;
			mc.clotheDressId			= Body;
			mc.handDressId				= Hand;
			mc.legDressId				= Shoes;
			mc.acceHeadDressId			= AccessoriesHead;
			mc.acceBodyDressId			= AccessoriesBody;
			mc.acceFaceDressId			= AccessoriesFace;
			mc.acceHandDressId			= AccessoriesHand;
			mc.acceEarDressId			= AccessoriesEar;
			mc.acceMouthDressId			= AccessoriesMouth;
			return mc;
		}

		//所持してるドレスから絆フェスに使う衣装を用意する
		public void FinishDressSetList(int dressset_id)
		{
			// Forces User so DressSetUpdate sums user stats, whatever DataType was before.
			DataType = Classification.User;
			
			m_Coordi mc	= KotodamaDataManager.getMst<m_Coordi>().Where( p => p.id == dressset_id ).FirstOrDefault();
			if( mc == null )
			{
				Debug.LogError("マスターデータ<m_Coordi>に存在しないIDが指定されました。ID="+dressset_id );
				return;
			}
			//------------------------
			DressSetId				= mc.id;

			//エラー対策：所持ドレスリストに無いカテゴリは除外する
			if( mc.hairDressId == 0 || KotodamaDataManager.getUser<u_Dress>().Any( p => p.dressId == mc.hairDressId ) ) Hair					= mc.hairDressId;
			if( mc.clotheDressId == 0 || KotodamaDataManager.getUser<u_Dress>().Any( p => p.dressId == mc.clotheDressId ) ) Body				= mc.clotheDressId;
			if( mc.handDressId == 0 || KotodamaDataManager.getUser<u_Dress>().Any( p => p.dressId == mc.handDressId ) ) Hand					= mc.handDressId;
			if( mc.legDressId == 0 || KotodamaDataManager.getUser<u_Dress>().Any( p => p.dressId == mc.legDressId ) ) Shoes					= mc.legDressId;
			// Accessories are cleared first, so an unowned accessory ends up empty instead of
			// keeping an old ID, unlike the four core slots above.
			AccessoriesHead			= 0;
			AccessoriesBody			= 0;
			AccessoriesFace			= 0;
			AccessoriesHand			= 0;
			AccessoriesEar			= 0;
			AccessoriesMouth		= 0;
			if( mc.acceHeadDressId == 0 || KotodamaDataManager.getUser<u_Dress>().Any( p => p.dressId == mc.acceHeadDressId ) ) AccessoriesHead	= mc.acceHeadDressId;
			if( mc.acceBodyDressId == 0 || KotodamaDataManager.getUser<u_Dress>().Any( p => p.dressId == mc.acceBodyDressId ) ) AccessoriesBody	= mc.acceBodyDressId;
			if( mc.acceFaceDressId == 0 || KotodamaDataManager.getUser<u_Dress>().Any( p => p.dressId == mc.acceFaceDressId ) ) AccessoriesFace	= mc.acceFaceDressId;
			if( mc.acceHandDressId == 0 || KotodamaDataManager.getUser<u_Dress>().Any( p => p.dressId == mc.acceHandDressId ) ) AccessoriesHand	= mc.acceHandDressId;
			if( mc.acceEarDressId == 0 || KotodamaDataManager.getUser<u_Dress>().Any( p => p.dressId == mc.acceEarDressId ) ) AccessoriesEar	= mc.acceEarDressId;
			if( mc.acceMouthDressId == 0 || KotodamaDataManager.getUser<u_Dress>().Any( p => p.dressId == mc.acceMouthDressId ) ) AccessoriesMouth	= mc.acceMouthDressId;
			//------------------------
			DressSetUpdate();
		}			

		//========
		//衣装着せかえ
		public void		DressChange(int drs_id)
		{
			//idから衣装データを取得。衣装カテゴリを取得
			Dress dress	= SingletonMonoBehaviour<AllCsvList>.instance.GetDress2Id( drs_id );
			// An unknown ID logs an error and returns before any slot changes or stats are
			// recomputed.
			if( dress == null )
			{
				Debug.LogError("衣装IDが存在しない衣装に変えようとしました");
				return;
			}
			//衣装着せかえ
			switch( dress.CategoryNo )
			{
			// Core slots simply overwrite, so choosing the worn ID again keeps it on.
			case DressBase.DressCategory.Hair:				Hair					= drs_id; break;
			case DressBase.DressCategory.Head:				Head					= drs_id; break;
			case DressBase.DressCategory.Body:					Body					= drs_id; break;
			case DressBase.DressCategory.Hand:				Hand					= drs_id; break;
			case DressBase.DressCategory.Shoes:					Shoes					= drs_id; break;
			// Accessory slots toggle: choosing the worn ID removes it. For example,
			// AccessoriesHead 12 with DressChange(12) gives 0, and DressChange(15) gives 15.
			case DressBase.DressCategory.AccessoriesHead:	AccessoriesHead		= AccessoriesHead != drs_id ? drs_id : 0; break;
			case DressBase.DressCategory.AccessoriesFace:	AccessoriesFace		= AccessoriesFace != drs_id ? drs_id : 0; break;
			case DressBase.DressCategory.AccessoriesBody:	AccessoriesBody		= AccessoriesBody != drs_id ? drs_id : 0; break;
			case DressBase.DressCategory.AccessoriesHand:	AccessoriesHand		= AccessoriesHand != drs_id ? drs_id : 0; break;
			case DressBase.DressCategory.AccessoriesEar:	AccessoriesEar		= AccessoriesEar != drs_id ? drs_id : 0; break;
			case DressBase.DressCategory.AccessoriesMouth:	AccessoriesMouth	= AccessoriesMouth != drs_id ? drs_id : 0; break;
			}
			//ステータス値を更新
			DressSetUpdate();
		}
		//========
		//衣装脱がせ
		public void		DressDrop(DressBase.DressCategory category)
		{
			//衣装脱がせ
			switch( category )
			{
			// A category not listed changes nothing, but the stats are still recomputed below.
			case DressBase.DressCategory.Hair:				Hair					= 0; break;
			case DressBase.DressCategory.Head:				Head					= 0; break;
			case DressBase.DressCategory.Body:					Body					= 0; break;
			case DressBase.DressCategory.Hand:				Hand					= 0; break;
			case DressBase.DressCategory.Shoes:					Shoes					= 0; break;
			case DressBase.DressCategory.AccessoriesHead:	AccessoriesHead		= 0; break;
			case DressBase.DressCategory.AccessoriesFace:	AccessoriesFace		= 0; break;
			case DressBase.DressCategory.AccessoriesBody:	AccessoriesBody		= 0; break;
			case DressBase.DressCategory.AccessoriesHand:	AccessoriesHand		= 0; break;
			case DressBase.DressCategory.AccessoriesEar:	AccessoriesEar		= 0; break;
			case DressBase.DressCategory.AccessoriesMouth:	AccessoriesMouth	= 0; break;
			}
			//ステータス値を更新
			DressSetUpdate();
		}
		//========
		//衣装情報をリストで取得
		public List<Dress> GetDressList()
		{
			// Every slot is looked up, including empty ones, and only non-null results are kept.
			List<Dress> list = new List<Dress>();
			
			Dress dr_hair				= SingletonMonoBehaviour<AllCsvList>.instance.GetDress2Id( Hair );
			Dress dr_body				= SingletonMonoBehaviour<AllCsvList>.instance.GetDress2Id( Body );
			Dress dr_hand				= SingletonMonoBehaviour<AllCsvList>.instance.GetDress2Id( Hand );
			Dress dr_shoes				= SingletonMonoBehaviour<AllCsvList>.instance.GetDress2Id( Shoes );
			Dress dr_acce_head			= SingletonMonoBehaviour<AllCsvList>.instance.GetDress2Id( AccessoriesHead );
			Dress dr_acce_body			= SingletonMonoBehaviour<AllCsvList>.instance.GetDress2Id( AccessoriesBody );
			Dress dr_acce_face			= SingletonMonoBehaviour<AllCsvList>.instance.GetDress2Id( AccessoriesFace );
			Dress dr_acce_hand			= SingletonMonoBehaviour<AllCsvList>.instance.GetDress2Id( AccessoriesHand );
			Dress dr_acce_ear			= SingletonMonoBehaviour<AllCsvList>.instance.GetDress2Id( AccessoriesEar );
			Dress dr_acce_mouth			= SingletonMonoBehaviour<AllCsvList>.instance.GetDress2Id( AccessoriesMouth );

			//規定順に詰める
			if( dr_hair != null ) list.Add( dr_hair );
			if( dr_body != null ) list.Add( dr_body );
			if( dr_hand != null ) list.Add( dr_hand );
			if( dr_shoes != null ) list.Add( dr_shoes );
			if( dr_acce_head != null ) list.Add( dr_acce_head );
			if( dr_acce_body != null ) list.Add( dr_acce_body );
			if( dr_acce_face != null ) list.Add( dr_acce_face );
			if( dr_acce_hand != null ) list.Add( dr_acce_hand );
			if( dr_acce_ear != null ) list.Add( dr_acce_ear );
			if( dr_acce_mouth != null ) list.Add( dr_acce_mouth );

			return list;
		}
		//========
		//衣装IDをリストで取得
		public List<int> GetDressIdList()
		{
			// IDs come out in GetDressList order, and slots whose lookup gave null are absent, so
			// the list can be shorter than ten.
			return GetDressList().Select( p => p.DressId ).ToList();
		}
		//========
		//カテゴリ指定で衣装を取得
		public Dress GetDress(DressBase.DressCategory categ)
		{
			switch( categ )
			{
			case DressBase.DressCategory.Body:				return SingletonMonoBehaviour<AllCsvList>.instance.GetDress2Id( Body );
			case DressBase.DressCategory.Hair:				return SingletonMonoBehaviour<AllCsvList>.instance.GetDress2Id( Hair );
			case DressBase.DressCategory.Head:				return SingletonMonoBehaviour<AllCsvList>.instance.GetDress2Id( Head );
			case DressBase.DressCategory.Hand:				return SingletonMonoBehaviour<AllCsvList>.instance.GetDress2Id( Hand );
			case DressBase.DressCategory.Shoes:				return SingletonMonoBehaviour<AllCsvList>.instance.GetDress2Id( Shoes );
			case DressBase.DressCategory.AccessoriesHead:	return SingletonMonoBehaviour<AllCsvList>.instance.GetDress2Id( AccessoriesHead );
			case DressBase.DressCategory.AccessoriesFace:	return SingletonMonoBehaviour<AllCsvList>.instance.GetDress2Id( AccessoriesFace );
			case DressBase.DressCategory.AccessoriesBody:	return SingletonMonoBehaviour<AllCsvList>.instance.GetDress2Id( AccessoriesBody );
			case DressBase.DressCategory.AccessoriesHand:	return SingletonMonoBehaviour<AllCsvList>.instance.GetDress2Id( AccessoriesHand );
			case DressBase.DressCategory.AccessoriesEar:	return SingletonMonoBehaviour<AllCsvList>.instance.GetDress2Id( AccessoriesEar );
			case DressBase.DressCategory.AccessoriesMouth:	return SingletonMonoBehaviour<AllCsvList>.instance.GetDress2Id( AccessoriesMouth );
			// Any category not named above yields null.
			default:										return null;
			}
		}

		//========
		//DressSet情報をコピー
		public void DressSetCopy(DressSet drs_set)
		{
			// Only slot IDs are copied. DressSetId and DataType stay this set's own, so the stats
			// are recomputed with this set's DataType.
			Hair						= drs_set.Hair;
			Body						= drs_set.Body;
			Hand						= drs_set.Hand;
			Shoes						= drs_set.Shoes;
			AccessoriesHead			= drs_set.AccessoriesHead;
			AccessoriesFace			= drs_set.AccessoriesFace;
			AccessoriesBody			= drs_set.AccessoriesBody;
			AccessoriesHand			= drs_set.AccessoriesHand;
			AccessoriesEar			= drs_set.AccessoriesEar;
			AccessoriesMouth			= drs_set.AccessoriesMouth;
			DressSetUpdate();
		}

		//========
		//指定した衣装が含まれているか
		public bool DressInDressSet(int drs_id)
		{
			// 0 is the empty-slot value, so it never counts as contained even though empty slots
			// hold 0.
			if( drs_id == 0 ) return false;
			//どれか一致したらさっさと返す
			if( 	Hair				== drs_id || Body				== drs_id || Hand				== drs_id || Shoes				== drs_id || 
					AccessoriesHead		== drs_id || AccessoriesFace	== drs_id || AccessoriesBody	== drs_id || AccessoriesHand	== drs_id || AccessoriesEar		== drs_id || AccessoriesMouth	== drs_id ){
				return true;
			}
			return false;
		}
		//各衣装パーツが同じになっているかを比較
		public bool CompareTo(DressSet drs_set)
		{
			// Returns true when all ten listed slots match. DressSetId, Head and DataType are not
			// compared, and no ordering is produced.
			if( 	Hair				!= drs_set.Hair				|| Body				!= drs_set.Body				|| Hand				!= drs_set.Hand				|| Shoes				!= drs_set.Shoes				||
					AccessoriesHead		!= drs_set.AccessoriesHead	|| AccessoriesFace	!= drs_set.AccessoriesFace	|| AccessoriesBody	!= drs_set.AccessoriesBody	|| AccessoriesHand	!= drs_set.AccessoriesHand	||
					AccessoriesEar		!= drs_set.AccessoriesEar	|| AccessoriesMouth	!= drs_set.AccessoriesMouth ){
				return false;
			}
			return true;
		}
		//身体優先で変更された衣装を探し、見つけた衣装のリアクションIDを返す
		public int SubReactionId(DressSet drs_set)
		{
			//身体優先
			if( drs_set.Body					!= 0 && Body					!= drs_set.Body		){ return drs_set.GetDress(DressBase.DressCategory.Body).ReactionId; }else{
			// Together with the Body test above, slots are tried in the order Body, Hair, Hand,
			// Shoes, then accessories. The first slot where drs_set holds a nonzero ID different
			// from this set returns that dress's ReactionId. For example, this set with Body 10
			// and Hair 20 against drs_set with Body 10 and Hair 21 returns Hair's reaction. A slot
			// emptied in drs_set is skipped, so taking something off gives no reaction, and 0 is
			// returned when nothing qualifies.
			if( drs_set.Hair					!= 0 && Hair					!= drs_set.Hair		){ return drs_set.GetDress(DressBase.DressCategory.Hair).ReactionId; }else{
			if( drs_set.Hand					!= 0 && Hand					!= drs_set.Hand		){ return drs_set.GetDress(DressBase.DressCategory.Hand).ReactionId; }else{
			if( drs_set.Shoes					!= 0 && Shoes					!= drs_set.Shoes	){ return drs_set.GetDress(DressBase.DressCategory.Shoes).ReactionId; }else{
			if( drs_set.AccessoriesHead			!= 0 && AccessoriesHead			!= drs_set.AccessoriesHead	){ return drs_set.GetDress(DressBase.DressCategory.AccessoriesHead).ReactionId; }else{
			if( drs_set.AccessoriesFace			!= 0 && AccessoriesFace			!= drs_set.AccessoriesFace	){ return drs_set.GetDress(DressBase.DressCategory.AccessoriesFace).ReactionId; }else{
			if( drs_set.AccessoriesBody			!= 0 && AccessoriesBody			!= drs_set.AccessoriesBody	){ return drs_set.GetDress(DressBase.DressCategory.AccessoriesBody).ReactionId; }else{
			if( drs_set.AccessoriesHand			!= 0 && AccessoriesHand			!= drs_set.AccessoriesHand	){ return drs_set.GetDress(DressBase.DressCategory.AccessoriesHand).ReactionId; }else{
			if( drs_set.AccessoriesEar			!= 0 && AccessoriesEar			!= drs_set.AccessoriesEar	){ return drs_set.GetDress(DressBase.DressCategory.AccessoriesEar).ReactionId; }else{
			if( drs_set.AccessoriesMouth			!= 0 && AccessoriesMouth		!= drs_set.AccessoriesMouth	){ return drs_set.GetDress(DressBase.DressCategory.AccessoriesMouth).ReactionId; }}}}}}}}}}

			//見つからなければ
			return 0;
		}
		//フィニッシュカードを取得（最初に見つけた衣装アイテムのフィニッシュカード）
		public int FinishCardId()
		{
			// Walks the dresses in GetDressList order, so a hair dress with a finish card wins
			// over a body dress with one.
			foreach( Dress d in GetDressList() ) if( d.FinishCardId != 0 ) return d.FinishCardId;
			return 0;
		}
		//
		public Card FinishCard(int model_chara_no)
		{
			int fc = FinishCardId();
			// No finish card in any worn dress gives null rather than a Card.
			if( fc == 0 ) return null;
			Card ret = new Card( model_chara_no, fc, 1 );
			return ret;
		}

		//========
		//ステータス値を更新
		private void DressSetUpdate()
		{
			// Both totals restart from cleared, so repeated calls do not double-count.
			_DressTypesParam.TypeParamClear();
			_FinishTypesParam.TypeParamClear();

			foreach( Dress dress in GetDressList() )
			{
				// For Npc nothing is added to DressTypesParam, but FinishParam below is still
				// summed for every DataType.
				if( DataType == Classification.User )
				{
					_DressTypesParam.TypeParamAdd( dress.UserTypeParam );
				}
				else if( DataType == Classification.Enemy )
				{
					_DressTypesParam.TypeParamAdd( dress.EnemyTypeParam );
				}
				else if( DataType == Classification.Npc )
				{
					//更新なし
				}
				_FinishTypesParam.TypeParamAdd( dress.FinishParam );
			}
		}
	}
}
