/*
 * Holds one character's owned dresses and a list of outfit slots, filled by UserSet or EnemySet
 * through Init. Init keeps only the character's own dresses and builds one DressSet for each slot
 * number from 1 to DRESS_SET_LIST_MAX. It takes the saved coordinate whose no matches, or else the
 * character's initial set. Slots are indexed from 0 internally and numbered from 1 for the server
 * through DressSetNo. The battle, work and league indices are plain ints used directly as list
 * indices, so the accessors need Init to have run. Finish-festival helpers build best-scoring
 * outfits from the owned dresses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Brinotor
{
	public class DressSetList
	{
		//インナー追加可能数
		static public int UN_LOCK_NUM
		{
			// Read from the current user's data on every access.
			get{ return KotodamaDataManager.u_user.coordiLimit; }
		}
		//セットリスト最大数
		static public int DRESS_SET_LIST_MAX
		{
			get{
				//最大数 = (clientマスタ最大数) + (追加購入制限数)
				m_GeneralSetting gsm = KotodamaDataManager.m_general;
				// Slot count is the base maximum plus the purchasable extra. For example, a base
				// of 5 and an extra of 3 gives 8 slots.
				return gsm.coodiMaxNum + gsm.payCoordiLimit;
			}
		}
		//所持衣装リスト
		private List<Dress> _DressList = new List<Dress>();
		public List<Dress> MyDressList
		{
			get{ return _DressList; }
		}
		//衣装セット
		private List<DressSet> _DressSetList	= new List<DressSet>();
		//
		public	DressSet	NowDressSet
		{
			// Slot 0; the List indexer throws if Init has not filled the list.
			get{ return _DressSetList[0]; }
		}
		//指定idx
		public DressSet SelDressSet(int idx)
		{
			return _DressSetList[idx];
		}
		//バトル用衣装セット
		public DressSet BattleDressSet
		{
			// Reads the slot at BattleDressIdx, which defaults to 0 and is set unchecked by
			// ChangeBattleSetIdx.
			get{ return _DressSetList[BattleDressIdx]; }
		}
		//バトル用インデックス
		public int BattleDressIdx { get; private set; }
		//
		public void ChangeBattleSetIdx( int idx )
		{
			BattleDressIdx = idx;
		}
		//メイク用衣装セット
		public DressSet WorkDressSet
		{
			get{ return _DressSetList[WorkDressIdx]; }
		}
		//メイク用インデックス
		public int WorkDressIdx { get; private set; }
		//
		public void ChangeWorkDressIdx( int idx )
		{
			WorkDressIdx = idx;
		}
		//リーグ用インデックス（クライアント）
		//リーグ用衣装No
		public int NowLeagueReadyDressNo
		{
			get{ return DressSetNo( LeagueReadyDressIdx ); }
		}
		//リーグ用衣装No
		public void SetLeagueReadyDressNo( int no )
		{
			// Converts a 1-based slot number to an index, mapping anything at or below 0 to index
			// 0. For example, 3 gives 2 and 0 gives 0.
			LeagueReadyDressIdx  = no <= 0 ? 0 : no - 1;
		}
		//
		public int LeagueReadyDressIdx { get; private set; }
		//
		public void ChangeLeagueReadyDressIdx( int idx )
		{
			LeagueReadyDressIdx = idx;
		}
		//
		//リーグ用インデックス（サーバー）
		public int LeagueReadyDressIdxServer { get; private set; }
		//
		public void SetLeagueReadyDressIdxServer()
		{
			// Snapshots the current client index; later client changes do not alter it until this
			// is called again.
			LeagueReadyDressIdxServer = LeagueReadyDressIdx;
		}
		//
		public int DressSetNo( int idx )
		{
			return idx + 1;
		}
		//
		public void SaveServer( int idx, Func<HttpRecvData_dress_ChangeDress,int> func )
		{
			// Sends the 1-based slot number and the slot's dress IDs in GetDressList order; func
			// receives the response.
			KotodamaHttpAccessor.dress_ChangeDress( DressSetNo(idx), SelDressSet(idx).GetDressIdList(), func );
		}
		//
		void Init( Seiyu seiyu, Classification data_type, List<u_Dress> ud_list, List<u_Coordi> uc_list )
		{
			//リストクリア・初期化
			_DressList.Clear();
			// Both lists are rebuilt from scratch, so calling Init again replaces rather than
			// appends.
			_DressSetList.Clear();
			//衣装リスト作成
			foreach( u_Dress ud in ud_list )
			{
				Dress dress = SingletonMonoBehaviour<AllCsvList>.instance.GetDress2Id( ud.dressId );

				if( dress == null ) continue;
				// Entries that List.Contains already finds are skipped, along with unknown IDs and
				// dresses for another character.
				if( _DressList.Contains( dress ) ) continue;
				if( dress.CharaNo != seiyu.CharaNo ) continue;

				_DressList.Add( dress );
			}
			//マルチ対応でオーダリマの衣装以外はSortNoでソートさせない
			if( data_type == Classification.User )
			{
				// Only user lists are sorted by SortNo; enemy dresses keep the input row order.
				_DressList = _DressList.OrderBy( p => p.SortNo ).ToList<Dress>();
			}

			//衣装セットリストを作成

			//データに入っているセットデータから作成
			for( int i = 0,size = DRESS_SET_LIST_MAX; i < size; i++ )
			{
				bool is_set = false;
				foreach( u_Coordi uc in uc_list )
				{
					// Slot i takes the first row whose no equals i+1. Later rows with the same no,
					// and rows numbered outside 1..DRESS_SET_LIST_MAX, are never used.
					if( DressSetNo( i ) == uc.no )
					{
						DressSet dress_set = new DressSet( Classification.User, uc );
						_DressSetList.Add(dress_set);

						Debug.Log("User Coordi!"+uc.no);
						Debug.Log(dress_set.Hair);
						Debug.Log(dress_set.Body);
						Debug.Log(dress_set.Hand);
						Debug.Log(dress_set.Shoes);
						Debug.Log(dress_set.AccessoriesHead);
						Debug.Log(dress_set.AccessoriesFace);
						Debug.Log(dress_set.AccessoriesBody);
						Debug.Log(dress_set.AccessoriesHand);
						Debug.Log(dress_set.AccessoriesEar);
						Debug.Log(dress_set.AccessoriesMouth);

						is_set = true;
						break;
					}
				}
				//衣装データが無ければ、声優の初期衣装セットIDから作成
				if( !is_set )
				{
					// Enemy slots are also built with Classification.User here, so their stats sum
					// UserTypeParam.
					DressSet drs_set = new DressSet( Classification.User, seiyu.InitDressSetId );
					_DressSetList.Add( drs_set );
				}
			}

			int idx = 0;
			foreach(DressSet dset in _DressSetList)
			{
				Debug.Log("-------------------------DressSetList : idx="+idx+"--------------------------------");
				foreach(Dress d in dset.GetDressList()){
					Debug.Log("ID="+d.DressId+"/categ="+d.CategoryNo+"/"+d.DressName);
				}
				idx++;
			}
		}

		//ユーザー初期化
		public void UserSet(Seiyu seiyu)
		{
			Classification data_type = Classification.User;
			List<u_Dress> ud_list	= KotodamaDataManager.getUser<u_Dress>();
			// Owned dresses come from getUser, while coordinates come from getUserNow.
			List<u_Coordi> uc_list	= KotodamaDataManager.getUserNow<u_Coordi>();
			Init( seiyu, data_type, ud_list ,uc_list );
		}
		//========
		//エネミー初期化
		public void  EnemySet(Seiyu seiyu)
		{
			Classification data_type = Classification.Enemy;
			List<u_Dress> ud_list	= KotodamaDataManager.getEnemy<u_Dress>();
			List<u_Coordi> uc_list	= KotodamaDataManager.getEnemy<u_Coordi>();
			Init( seiyu, data_type, ud_list, uc_list );
		}
		//
		public List<Dress> MyDressCategoryList(DressBase.DressCategory category)
		{
			return MyDressList.Where( p => p.CategoryNo == category ).ToList();
		}
		//
		public DressSet AdvDressSet(int chara_no)
		{
			List<u_Coordi> uc_list = null;
			// Character numbers 1 to 4 have their own coordinate lists, and only the first row is
			// used. Any other number, or an empty list, falls back to the character's initial set.
			switch( chara_no )
			{
				//スバル
			case 1:
				uc_list = KotodamaDataManager.getUserSubaru<u_Coordi>();
				break;
				//ナツヒ
			case 2:
				uc_list = KotodamaDataManager.getUserNatsuhi<u_Coordi>();
				break;
				//コトミ
			case 3:
				uc_list = KotodamaDataManager.getUserKotomi<u_Coordi>();
				break;
				//ソラ
			case 4:
				uc_list = KotodamaDataManager.getUserSora<u_Coordi>();
				break;
			}
			if( uc_list != null && 0 < uc_list.Count )
			{
				return new DressSet( Classification.User, uc_list[0] );
			}

			Seiyu seiyu = SingletonMonoBehaviour<AllCsvList>.instance.GetSeiyu2Id( chara_no );
			return new DressSet( Classification.User, seiyu.InitDressSetId );
		}
		//要求指定で、一番の衣装を返す
		public Dress MyDressParam2FinishParam(DressBase.DressCategory category, Dress tgt_dress)
		{
			//ターゲットの絆衣装ステータスを取得
			List<int> tgt_type_fin = FinishParamTypeList( tgt_dress );

			//該当タイプの指定カテゴリから、一番の衣装を返す
			return MyDressList.Where( p => p.CategoryNo == category ).OrderByDescending( p => p.UserAbilityAndTypeParamFinishTarget( tgt_type_fin ) ).FirstOrDefault();
		}
		//要求指定で、各カテゴリ一番の、絆フェス用のドレスセットを返す
		public DressSet MyDressParam2FinishParam(Dress tgt_dress)
		{
			// Body is fixed to the target dress itself, and every other slot gets the best-scoring
			// owned dress in its category, or 0 when none is owned.
			List<int> tgt_type_fin = FinishParamTypeList( tgt_dress );

			//絆フェス用のドレスセットを作成
			return new DressSet(
								FinishParamTypeDressId( DressBase.DressCategory.Hair , tgt_type_fin ),
								tgt_dress.DressId, //体
								FinishParamTypeDressId( DressBase.DressCategory.Hand , tgt_type_fin ),
								FinishParamTypeDressId( DressBase.DressCategory.Shoes , tgt_type_fin ),
								FinishParamTypeDressId( DressBase.DressCategory.AccessoriesHead , tgt_type_fin ),
								FinishParamTypeDressId( DressBase.DressCategory.AccessoriesBody , tgt_type_fin ),
								FinishParamTypeDressId( DressBase.DressCategory.AccessoriesFace , tgt_type_fin ),
								FinishParamTypeDressId( DressBase.DressCategory.AccessoriesHand , tgt_type_fin ),
								FinishParamTypeDressId( DressBase.DressCategory.AccessoriesEar , tgt_type_fin ),
								FinishParamTypeDressId( DressBase.DressCategory.AccessoriesMouth , tgt_type_fin )
			);
		}
		//絆フェス一位取得用：タイプの高いドレスIDを該当カテゴリから取得
		private int FinishParamTypeDressId(DressBase.DressCategory category, List<int> tgt_type_list)
		{
			// OrderByDescending is stable, so ties keep MyDressList order, which is SortNo order
			// for users; FirstOrDefault takes the top one.
			Dress dress = MyDressList.Where( p => p.CategoryNo == category ).OrderByDescending( p => p.UserAbilityAndTypeParamFinishTarget( tgt_type_list ) ).FirstOrDefault();
			if( dress == null ) return 0;
			return dress.DressId;
		}
		//ターゲットの絆衣装ステータスを取得
		private List<int> FinishParamTypeList(Dress tgt_dress)
		{
			//絆フェス用に、絆ボーナスのついているタイプを用意
			List<int> tgt_type	= new List<int>();
			// Type numbers 1 through 8 with a positive finish bonus on the target are collected.
			// For example, positives at 2 and 5 give [2, 5].
			for( int i = 1; i < 9; i++ )
			{
				if( 0 < tgt_dress.FinishParam.TypeParamGet( i ) ) tgt_type.Add( i );
			}
			return tgt_type;
		}

		/// <summary>
		/// Logs every slot's dresses, the same output Init prints after building the list.
		/// </summary>
		public void debugDump()
		{
			int idx = 0;
			foreach(DressSet dset in _DressSetList)
			{
				Debug.Log("-------------------------DressSetList : idx="+idx+"--------------------------------");
				foreach(Dress d in dset.GetDressList()){
					Debug.Log("ID="+d.DressId+"/categ="+d.CategoryNo+"/"+d.DressName);
				}
				idx++;
			}
		}
	}
}
