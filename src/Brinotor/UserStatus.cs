/*
 * Builds the status of a player, an NPC or an enemy from the data manager, according to which
 * constructor is used, and records that choice in DataType. InitCardAndDeck and InitDressSet then
 * branch on DataType to fill the deck, dress set and ability from the matching source. Friend
 * cards are static and shared by every instance. FriendCardList builds them lazily from the assist
 * user data and rebuilds them when the current character number changes, and selectFriendIndex
 * picks one of them. A successful reply in ListUpdateFunc drops the list and clears the selection,
 * so both start over.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Brinotor
{
    public class UserStatus : UserStatusParam
    {
		/// <summary>
		/// Set by each constructor and read by the init methods to pick a data source; any value
		/// other than User, Enemy or Npc makes InitCardAndDeck do nothing.
		/// </summary>
		public Classification DataType; 
		//=============================================================================
		//  ユーザパラメータ初期設定
		//=============================================================================
		public UserStatus()	{
			//------------------------------
			// プレイヤ
			DataType = Classification.User;
			InitSeiyu ();
			// Name, office name and introduction are copied from the data manager's current user
			// record.
			Name = KotodamaDataManager.u_user.name;
			OfficeName = KotodamaDataManager.u_user.productionName;
			Introduction = KotodamaDataManager.u_user.introduction;
		}

		//--- NPC
		public UserStatus (int chara_id)
		{
			// An id of 0 is logged as an error and replaced by 1, so an NPC is never built from id
			// 0.
			if (chara_id == 0) {
				Debug.LogError ("UserStatus!chara_id=0");
				chara_id = 1;
			}
			DataType = Classification.Npc;
			InitNpcSeiyu (chara_id);
			Name = GetSeiyu ().Name;
			// The office name is read from the CSV text table using the character's TextId with
			// the argument 2.
			OfficeName = AllCsvList.instance.GetText (GetSeiyu().TextId, 2);
			Introduction = string.Empty;
			Debug.Log ("NPC UserStatus:Make=" + chara_id + "/Name=" +Name);
		}

		//--- 敵
		public UserStatus(Classification data_type)	{
			// The data_type argument is not read, so this constructor always builds an enemy. With
			// no enemy user data it returns at once, leaving DataType and the name fields at their
			// defaults.
			if(KotodamaDataManager.getEnemy<u_User>().Count == 0){
				return;
			}
			DataType = Classification.Enemy; 
			InitEnemySeiyu ();
			// Only the first enemy record is used, even when several exist.
			Name = KotodamaDataManager.getEnemy<u_User>()[0].name;
			OfficeName = KotodamaDataManager.getEnemy<u_User>()[0].productionName;
			Introduction = KotodamaDataManager.getEnemy<u_User>()[0].introduction;
			Debug.Log ("Enemy UserStatus:Make=" + OfficeName + "/Name=" +Name);
		}


		#region CARD_DECK
		/// <summary>
		/// Marks that no friend card is selected; -1 can never be a valid list index.
		/// </summary>
		private static int NOT_FRIND_SELECT = -1;

		private static List<Card> friendCardList = null;
		/// <summary>
		/// Reset to -1 by ListUpdateFunc, but a rebuild in FriendCardList after a character change
		/// keeps it, so it then points at the same position in the new list.
		/// </summary>
		private static int selectFriendIndex = NOT_FRIND_SELECT;

		/// <summary>
		/// カードデッキを初期設定する
		/// </summary>
        public void InitCardAndDeck()
        {
            if (DataType == Classification.User )
            {
				MyCardDeckSet.UserSet();
                MyDressSetList.UserSet(GetSeiyu());
				GetSeiyu().DressSetChange(MyDressSetList.NowDressSet);
				MyAbility.SetUserAbility ();
				CheckUpdateFriendCardList ();
				// The saved option indexes are applied only after UserSet has loaded the sets they
				// index into.
				MyCardDeckSet.ChangeDeckIdx (GameMain.instance.option.AuditionDeckIdx);
				MyCardDeckSet.ChangeWorkDeckIdx (GameMain.instance.option.WorkDeckIdx);
				MyDressSetList.ChangeBattleSetIdx (GameMain.instance.option.AuditionDressIdx);
				MyDressSetList.ChangeWorkDressIdx (GameMain.instance.option.WorkDressIdx);
            }
            else if (DataType == Classification.Enemy)
            {
                MyCardDeckSet.EnemySet();
                MyDressSetList.EnemySet(GetSeiyu());
                GetSeiyu().DressSetChange(MyDressSetList.NowDressSet);
				MyAbility.SetEnemyAbility ();
            }
            else if (DataType == Classification.Npc)
            {
                // NPCs get only a deck, with no dress set or ability set up.
                MyCardDeckSet.NpcSet(GetSeiyu());
            }
        }

        /// <summary>
        /// ドレスを初期設定する
        /// </summary>
        public void InitDressSet()
        {
            // Repeats the dress and ability part of InitCardAndDeck without touching the deck or
            // friend cards. NPCs fall through both branches.
            if (DataType == Classification.User)
            {
                MyDressSetList.UserSet(GetSeiyu());
				GetSeiyu().DressSetChange(MyDressSetList.NowDressSet);
				MyAbility.SetUserAbility ();
				MyDressSetList.ChangeBattleSetIdx (GameMain.instance.option.AuditionDressIdx);
				MyDressSetList.ChangeWorkDressIdx (GameMain.instance.option.WorkDressIdx);
            }
            else if (DataType == Classification.Enemy)
            {
                MyDressSetList.EnemySet(GetSeiyu());
                GetSeiyu().DressSetChange(MyDressSetList.NowDressSet);
				MyAbility.SetEnemyAbility ();
            }
        }

		/// <summary>
		/// ユーザのフレンドカードを取得する
		/// </summary>
		/// <returns>フレンドカード取得</returns>
		public Card GetUserFriendCard()
		{
			// Only the player has a friend card; enemies and NPCs get null.
			if (DataType != Classification.User ) {
				return null;
			}
			return GetFriendCard;
		}

		/// <summary>
		/// フレンドカード選択IDセット
		/// </summary>
		/// <param name="select_idx">選択するフレンドカードのインデックス</param>
		public static void SetFriendCardIdx(int select_idx)
		{
			// Reading FriendCardList here may build the list first. Out-of-range indexes are
			// logged and ignored, keeping the previous selection. For example, with 3 cards the
			// values 3 and -1 are rejected, while 0 to 2 are stored.
			if( FriendCardList.Count <= select_idx || select_idx < 0){
				Debug.Log ("フレンドカードの指定が不正です。" + select_idx);
				return;
			}
			selectFriendIndex = select_idx;
		}

		/// <summary>
		/// フレンドカードリストを取得
		/// </summary>
		/// <value>フレンドカードリスト</value>
		public static List<Card> FriendCardList{
			get{
				// The cache is reused only while its first card belongs to the current character
				// number; a null or empty list is always rebuilt.
				if (friendCardList != null && friendCardList.Count > 0) {
					if (friendCardList [0].ModelCharaNo == KotodamaCommon.NowCharaNo) {
						return friendCardList;
					} else {
						//キャラNOが変わっていたら作り直す
						friendCardList.Clear ();
						friendCardList = null;
					}
				}

				friendCardList = new List<Card> ();
				// Makes one card per assist user entry, in the same order, for the current
				// character from that user's serif id and level, and flags it as a friend card.
				foreach (u_AssistMinUserDataSet usr in KotodamaDataManager.getUser<u_AssistMinUserDataSet>()) {
					//--- ユーザリストからカードを作成
					Card tempCard = new Card (KotodamaCommon.NowCharaNo, usr.u_serif.serifId, usr.u_serif.lv);
					Debug.Log ("フレンドカード設定：" + tempCard.CardName + ":Lv=" + tempCard.Level);
					tempCard.SetFriendCard ();
					friendCardList.Add (tempCard);
				}
				KotodamaDataManager.getUser<u_Friend>();

				return friendCardList;
			}
		}

		/// <summary>
		/// 選択中のフレンドカードを取得
		/// </summary>
		/// <value>選択中のフレンドカード</value>
		public static Card GetFriendCard
		{
			get {
				if (selectFriendIndex == NOT_FRIND_SELECT) {
					return null;
				}
				return FriendCardList [selectFriendIndex];
			}
		}

		/// <summary>
		/// ユーザのフレンドカード足場のみユーザIDを取得
		/// </summary>
		/// <value>フレンドカードユーザのユーザID、無ければ０</value>
		public static int GetFriendCardUserId{
			get{
				// Gives 0 when nothing is selected or the index lies outside the assist data.
				return GetAssistMinUserDataSet == null ? 0 : GetAssistMinUserDataSet.u_user.id;
			}
		}

		/// <summary>
		/// ユーザのフレンドカード足場のユーザデータ
		/// 無ければ、NULL
		/// </summary>
		/// <value>ユーザのフレンドカード足場のユーザデータ、無ければ、NULL</value>
		public static u_AssistMinUserDataSet GetAssistMinUserDataSet{
			get {
				// Uses the friend card index directly on the assist data, which lines up because
				// FriendCardList builds one card per assist entry in that order.
				return GetAssistMinUserDataSetIndex(selectFriendIndex);
			}
		}

		/// <summary>
		/// アシストデータの数を取得
		/// </summary>
		/// <value>アシストデータの数</value>
		public static int GetAssistMinUserDataSetNum{
			get{ return KotodamaDataManager.getUser<u_AssistMinUserDataSet>().Count;}
		}

		/// <summary>
		/// アシストデータをインデックスより取得
		/// </summary>
		/// <param name="idx">インデックス</param>
		public static u_AssistMinUserDataSet GetAssistMinUserDataSetIndex(int idx)
		{
			Debug.Log("KotodamaDataManager.getUser<u_AssistMinUserDataSet> ().Count="+  KotodamaDataManager.getUser<u_AssistMinUserDataSet> ().Count + "/idx=" + idx);
			// For example, with 2 entries an idx of -1 or 2 gives null, while 0 or 1 gives the
			// entry.
			if(idx < 0 || idx >= GetAssistMinUserDataSetNum){
				return null;
			}
            return KotodamaDataManager.getUser<u_AssistMinUserDataSet>()[idx];
        }

		/// <summary>
		/// フレンドカードリストの足場カードリストのみ情報更新
		/// </summary>
		public static void CheckUpdateFriendCardList()
		{
			// Skips the request when assist data is already held; UpdateFriendCardList always
			// requests.
			if (KotodamaDataManager.getUser<u_AssistMinUserDataSet> ().Count == 0) {
				Debug.Log ("CheckUpdateFriendCardList");
				KotodamaHttpAccessor.audition_AssistUserList (ListUpdateFunc);
			}
		}

		/// <summary>
		/// フレンドカードリストの足場カードリストのみ情報更新
		/// </summary>
		public static void UpdateFriendCardList()
		{
			KotodamaHttpAccessor.audition_AssistUserList (ListUpdateFunc);
		}
		/// <summary>
		/// オーディションコンプリートのアシストカードリストのアップデート用関数
		/// </summary>
		/// <returns>成功で1、失敗で0</returns>
		/// <param name="recvData">Recv data.</param>
		static private int ListUpdateFunc(HttpRecvData_audition_AssistUserList recvData) {

			// On failure the cached list and the selection stay as they were.
			if (recvData.r != HttpRecvDataBase.RCode.Succeed) {
				Debug.LogError("ListUpdateFunc:Error");
				return 0;
			}
			//--- フレンドカードリストを初期化
			friendCardList = null;
			// The old index referred to the dropped list, so it is cleared; the next read of
			// FriendCardList rebuilds from the assist data.
			selectFriendIndex = -1;
			return 1;
		}

		#endregion
	}
}
