/*
 * Holds the user data bundles returned by the server. UserDataSet has one list per user table,
 * while the MinUserDataSet types give lighter views of other users for guests, league enemies and
 * rankings. UserDataSet finds the favourite line by looking up favSerifId from u_user[0] in its
 * serif list. The guest data set compares lastGuestTime with the current time to decide whether
 * guest points are still blocked. The league label types read single decimal digits of one packed
 * integer kind to decide how a label is shown.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class UserDataSet
{
	public List<u_Ability> u_abilityArr;						//技能テーブルユーザー情報
	public List<u_Account> u_accountArr;						//アカウントテーブルユーザー情報
	public List<u_AssistMinUserDataSet> u_assistMinUserDataSetArr;	//オーディションの応援ゲストユーザー情報
	public List<u_Audition> u_auditionArr;						//オーデションテーブルユーザー情報
	public List<u_AuditionStat> u_auditionStatArr;					//オーディションステータステーブルユーザー情報
	public List<u_BoxGacha> u_boxGachaArr;						//ボックスガシャテーブルユーザー情報
	public List<u_BoxGachaLineup> u_boxGachaLineupArr;				//ボックスガシャラインナップテーブルユーザー情報
	public List<u_Chara> u_charaArr;							//キャラテーブルユーザー情報
	public List<u_ConditionFlag> u_conditionFlagArr;				//開放の条件フラグテーブルユーザー情報
	public List<u_Coordi> u_coordiArr;							//衣装コーディネートテーブルユーザー情報
	public List<u_Deck> u_deckArr;								//デッキテーブルユーザー情報
	public List<u_Dress> u_dressArr;							//衣装テーブルユーザー情報
	public List<u_Friend> u_friendArr;							//フレンドテーブルユーザー情報
	public List<u_LeagueEnemyMinUserDataSet> u_leagueEnemyMinUserDataSetArr;	//リーグ戦の敵ユーザー情報
	public List<u_League> u_leagueArr;							//リーグ戦ステータステーブルユーザー情報
	public List<u_Lesson> u_lessonArr;							//レッスンテーブルユーザー情報
	public List<u_LoginBonus> u_loginBonusArr;					//ログインボーナステーブルユーザー情報
	public List<u_Invite> u_inviteArr;							//招待テーブルユーザー情報
	public List<u_Item> u_itemArr;								//アイテムテーブルユーザー情報
	public List<u_KoettaGroup> u_koettaGroupArr;				//こえったグループテーブルユーザー情報
	public List<u_KoettaPost> u_koettaPostArr;					//こえっったポストテーブルユーザー情報
	public List<u_KoettaPost> u_koettaProvisionalPostArr;		//こえっったポスト(仮)テーブルユーザー情報
	public List<u_Point> u_pointArr;							//ゲーム内通貨テーブルユーザー情報
	public List<u_SerialCode> u_serialCodeArr;					//シリアルコードテーブルユーザー情報
	public List<u_Serif> u_serifArr;							//セリフテーブルユーザー情報
	public List<u_Shop> u_shopArr;								//ショップテーブルユーザー情報
	public List<u_ShopBuyNum> u_shopBuyNumArr;					//ショップ購入数テーブルユーザー情報
	public List<u_Story> u_storyArr;							//ストーリーテーブルユーザー情報
	/// <summary>
	/// Although this is a list, u_favSerif reads only element 0.
	/// </summary>
	public List<u_User> u_user;									//ユーザーテーブルユーザー情報
	public List<u_Work> u_workArr;								//お仕事テーブルユーザー情報
	public List<u_WorkState> u_workStateArr;					//お仕事状態テーブルユーザー情報

	public List<FriendState> friendStateArr;					//フレンド状態一覧
	
	public List<s_LeagueSwitch> s_leagueSwitchArr;				//リーグスイッチ

	/// <summary>
	/// None, Offer and Offered take 0, 1 and 2, but Friend jumps to 10, so a value check for
	/// friends must use 10.
	/// </summary>
	public enum FriendState
	{
		None = 0,
		Offer,
		Offered,
		Friend = 10,
	}
	
	//応援台詞取得
	public u_Serif u_favSerif
	{
		get
		{
			// Returns the first serif whose id equals the favourite id, or null if there is none.
			// A null u_serifArr throws. u_user[0] is read once per serif, so an empty u_user
			// throws only when at least one serif exists.
			return u_serifArr.Where(p => p.serifId == u_user[0].favSerifId).FirstOrDefault();
		}
	}
}

public class MinUserDataSet
{
	public u_User u_user;
	public u_Chara u_chara;
	public u_Serif u_serif;

	//ユーザーデータを取っているユーザーから見たフレンド状態
	public bool isFriend;

	//フレンドオファー状況
	public s_FriendOffer s_friendOffer;
}

public class u_AssistMinUserDataSet : MinUserDataSet
{
	public const int AUDITION_GUEST_POINT_INTERVAL = 86400; //ゲスト応援ポイントは一日1回（秒）
	
	//ゲスト最終押下時間
	public int lastGuestTime;
	
	//最終押下時間からAUDITION_GUEST_POINT_INTERVALを
	//超えていればtrue(超えていない場合応援ポイントが得られない)
	public bool guestPointUnable { get {
			
		// Returns false, meaning points can be earned, once a full day has passed. For example,
		// lastGuestTime 1000 turns false at nowTime 87400 and stays true before that.
		if (lastGuestTime + AUDITION_GUEST_POINT_INTERVAL <= KotodamaDataManager.nowTime)
		{
			return false;
		}
		
		return true;
		} }
}

public class u_LeagueEnemyMinUserDataSet : MinUserDataSet
{
	//リーグランキングユーザー情報
	public u_League u_league;

	//UserDataSet(自分以外のユーザー情報も含む)
	public UserDataSet userDataSet;

	//ランキングゲージ用
	public leagueRankingLabel rankingLabel;
}

public class u_LeagueRankingMinUserDataSet : MinUserDataSet
{
	//リーグランキングユーザー情報
	public u_League u_league;

	//リーグポイント
	public u_LeagueRanking u_leagueRanking;

	//ランキングゲージ用
	public leagueRankingLabel rankingLabel;
}

//リーグプライズ
public class s_LeaguePrize
{
	public leaguePrizeLabel prizeLabel;

	//予約取得用
	public int prizeSetNo;
}

//リーグランキングラベル用
public class leagueLabelComponent
{
	//ラベルの種類
	private const int KIND_LABEL = 100000;
	
	//ランキング時に順位を表示するか
	private const int KIND_SHOW_RANKING = 1000;
	
	//プライズランキング区分
	private const int KIND_CLASS = 100;
	
	//ランキング順位か
	private const int KIND_RANK = 10;
	
	//勝敗か
	private const int KIND_SCORE = 1;
	
	//ラベルの種類を表す数字
	public int kind;
	
	//ラベルとして表示する値
	public string text;
	public int textId;
	public int iconId;

	public string param1;
	public string param2;
	
	//クラス情報
	public int leagueClass;
	//ランキング情報
	public string leagueRank;
	
	public enum LeagueClass
	{
		Satellite = 1,
		Major,
		Premium,
	}
	
	//置き換え表示の既定の種類
	public enum ReplaceComponentKind
	{
		/// <summary>
		/// Value 1 decodes as a prize label (100000 digit 0) whose value is a score (ones digit 1).
		/// </summary>
		Num4Text4TitleBorder = 1,			//賞品(スコア見出しとボーダー)
		NumTextKind4Icon1Rank100 = 101000,	//ランキング(順位表示あり)
	}

	public enum labelKind
	{
		PrizeClassSatellite = 1,	//サテライトクラスプライズ場面用
		PrizeClassPremier = 2,		//プレミアクラスプライズ場面用
		PrizeEventPoint = 3,		//イベントポイントプライズ場面用

		PrizeFixRanking = 11,
		PrizePercentRanking = 12
	}
	
	private bool checkLabelKind(int digit, int checkNo)
	{
		// Reads one decimal digit of kind: divide by digit, then take the remainder by 10. For
		// kind 101000: /100000 gives 1, so it is a ranking; /1000 gives 101 with remainder 1, so
		// the rank is shown; /100 gives 1010 with remainder 0, so no class; /10 remainder 0, so
		// fixed ranking; /1 remainder 0, so the value is win/loss.
		return ((kind / digit) % KIND_RANK != checkNo) ? false : true;
	}
	
	/// <summary>
	/// True when the 100000 digit is 0, which holds for every labelKind value from 1 to 12.
	/// KindPrize casts the whole kind, so it only names a labelKind for those small values.
	/// </summary>
	public bool IsKindPrize{ get{ return checkLabelKind(KIND_LABEL, 0); } }
	//ラベルの種類を取得
	public labelKind KindPrize{ get{ return (labelKind)kind; } }
	public bool IsKindRanking{ get{ return checkLabelKind(KIND_LABEL, 1); } }
	public bool IsShowClass{ get{ return checkLabelKind(KIND_CLASS, 1); } }
	//ランキング時に順位情報を表示するか
	public bool IsShowRanking{ get{ return checkLabelKind(KIND_SHOW_RANKING, 1); } }
	public bool IsRankingFix{ get{ return checkLabelKind(KIND_RANK, 0); } }
	public bool IsRankingPercent{ get{ return checkLabelKind(KIND_RANK, 1); } }
	public bool IsValueWinLose{ get{ return checkLabelKind(KIND_SCORE, 0); } }
	public bool IsValueScore{ get{ return checkLabelKind(KIND_SCORE, 1); } }
}

//報酬情報
public class leaguePrizeLabel : leagueLabelComponent
{
	//プライズに必要な勝利数やスコア
	public int border;
	
	//プライズ受け取り済みか
	public bool getFlag;
	
	//プライズ出力用
	public bool interimFlag;
}

//ランキング情報
public class leagueRankingLabel : leagueLabelComponent
{
	//リーグ値
	public int value;
	
	//リーグ二順位目以降の値
	public int value2;
}

//リーグポイント獲得用段位情報
public class leagueRankChange
{
	//少し段位が上がったとき用
	public int rankUpId;
	//段位区分が上がっとき用
	public int classUpId;
	
	//リーグ試合結果
	public int resultRankId;
}
