/*
 * Payloads for the audition flow: listing guest users, starting an audition with a chosen deck,
 * and ending it with the play results. The end request sends score, chain and usage counts, the
 * guest used and the battle result. The end response returns the outcome, rank and challenge
 * flags, prize lists split by source and tier, and updated user records for anything else the
 * result touched.
 */
using UnityEngine;
using System.Collections.Generic;

public class HttpSendData_audition_AssistUserList: HttpSendDataBase
{
}

public class HttpRecvData_audition_AssistUserList : HttpRecvDataBase
{
	public List<u_AssistMinUserDataSet> u_assistUserDataSetArr;
}

public class HttpSendData_audition_Start : HttpSendDataBase
{
	public int auditionId;
	public int deckNo;
}

public class HttpRecvData_audition_Start : HttpRecvDataBase
{
	public u_User u_user;

	public int pointKind;

	public u_Chara u_chara;
	public List<u_Point> u_pointArr;
}


public class HttpSendData_audition_End : HttpSendDataBase
{
	public int auditionId;

	public string log;
	public int totalScore;
	public int maxSerifScore;
	public int maxChain;
	public int useSign;
	public int bombNum;

	public int guestUserId;
	public int guestSerifId;

	public int damage;
	
	/// <summary>
	/// The client reports its own result here, and the response's result field carries the outcome
	/// back.
	/// </summary>
	public KotodamaSetting.BattleResult result;
}

public class HttpRecvData_audition_End : HttpRecvDataBase
{
	//オーディションの結果
	public KotodamaSetting.BattleResult result = KotodamaSetting.BattleResult.None;

	//新規クリア時
	public string[] clearedRank;

	//0には結果が入る
	public int scoreRank;
	public int chainRank;

	/// <summary>
	/// There is one flag per challenge tier C, B, A and S, matching the letters of the
	/// showPrizeChall lists below.
	/// </summary>
	public bool challCCleared;
	public bool challBCleared;
	public bool challACleared;
	public bool challSCleared;

	public u_Audition u_audition;
	public u_AuditionStat u_auditionStat;

	public int totalScore;
	public bool newMaxScore;
	public int maxChain;
	public bool newMaxChain;

	public List<string> popUpMsg;

	/// <summary>
	/// Prizes are kept in separate lists by source: the audition itself, the guest, and each score,
	/// chain and challenge tier from C up to S.
	/// </summary>
	public List<ShowPrize> showPrizeAudition;
	public List<ShowPrize> showPrizeGuest;
	public List<ShowPrize> showPrizeScoreC;
	public List<ShowPrize> showPrizeScoreB;
	public List<ShowPrize> showPrizeScoreA;
	public List<ShowPrize> showPrizeScoreS;
	public List<ShowPrize> showPrizeChainC;
	public List<ShowPrize> showPrizeChainB;
	public List<ShowPrize> showPrizeChainA;
	public List<ShowPrize> showPrizeChainS;
	
	public List<ShowPrize> showPrizeChallC;
	public List<ShowPrize> showPrizeChallB;
	public List<ShowPrize> showPrizeChallA;
	public List<ShowPrize> showPrizeChallS;

	//他のモードに影響を与えたとき用
	public u_User u_user;
	public u_Chara u_chara;
	public u_Friend u_friend;
	public List<u_Point> u_pointArr;
	public List<u_Item> u_itemArr;
	public List<u_Serif> u_serifArr;
	public List<u_Dress> u_dressArr;
	public List<u_Prize> u_prizeArr;
}
