using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;
using Brinotor;

/// <summary>
/// コエッタ　進行状態
/// グループはユーザーデータ(u_KoettaGroup)、ログは端末に保存したもの(KotodamaNotification)から取る
/// </summary>
public class KoettaProgress : MonoBehaviour
{
	//アイコンのスプライト名
	private const string ICON_SPRITE_NAME = "KoettaIcon";

	//日付表示
	private const string DATE_FORMAT_TODAY = "HH:mm";
	private const string DATE_FORMAT_OTHER_DAY = "MM/dd HH:mm";

	//グループごとの表示済みログの時間
	private Dictionary<int, int> dispTime = new Dictionary<int, int>();
	//グループごとの返事待ち(選択肢)のログの時間
	private Dictionary<int, int> choiceWaitTime = new Dictionary<int, int>();

	//ホームから開くグループ
	private static int sceneChangeGroupId = 0;
	//ホームで新着を知らせた時間
	private static int newPostCheckTime = 0;

	public void Init()
	{
		this.dispTime.Clear();
		this.choiceWaitTime.Clear();
	}

	#region SE

	//ふきだしを開く
	public KotodamaSound.SeList TalkOpen
	{
		get { return KotodamaSound.SeList.Ok; }
	}

	//ふきだしを閉じる
	public KotodamaSound.SeList TalkClose
	{
		get { return KotodamaSound.SeList.Cancel; }
	}

	//新しい投稿
	public KotodamaSound.SeList PushSE
	{
		get { return KotodamaSound.SeList.Select; }
	}

	#endregion

	#region マスター

	public static m_KoettaGroup GetMstKoettaGroup(int group_id)
	{
		return KotodamaDataManager.getMst<m_KoettaGroup>().Where(p => p.id == group_id).FirstOrDefault();
	}

	public static m_KoettaPost GetMstKoettaPost(int post_id)
	{
		return KotodamaDataManager.getMst<m_KoettaPost>().Where(p => p.id == post_id).FirstOrDefault();
	}

	public static m_KoettaText GetMstKoettaText(int text_id)
	{
		return KotodamaDataManager.getMst<m_KoettaText>().Where(p => p.id == text_id).FirstOrDefault();
	}

	//文言(0..本文 1～3..選択肢)
	public static string GetMKoettaTextString(m_KoettaText mkt, int no)
	{
		return SingletonMonoBehaviour<AllCsvList>.instance.GetText(mkt.id, no + 1);
	}

	//キャラ名
	public string CharaName(int chara_id)
	{
		m_Chara mc = KotodamaDataManager.getMst<m_Chara>().Where(p => p.id == chara_id).FirstOrDefault();
		return SingletonMonoBehaviour<AllCsvList>.instance.GetText(mc.textId, 1);
	}

	public static void IconSet(UISprite spr, int icon_id)
	{
		spr.spriteName = ICON_SPRITE_NAME + string.Format("{0:0000}", icon_id);
	}

	//日付(今日なら時間のみ)
	public static void DateLabelSet(UiLabelTextId label, int time)
	{
		if (time == 0)
		{
			label.SetLabelText(string.Empty);
			return;
		}
		string format = DATE_FORMAT_OTHER_DAY;
		if (KotodamaDataManager.ut2todayTime(time) == KotodamaDataManager.todayTime)
		{
			format = DATE_FORMAT_TODAY;
		}
		label.SetLabelText(KotodamaCommon.GetDateTimeString(time, format));
	}

	//時間のみ
	public static void DateLabelSet2(UiLabelTextId label, int time)
	{
		label.SetLabelText(KotodamaCommon.GetDateTimeString(time, DATE_FORMAT_TODAY));
	}

	#endregion

	#region グループ

	//コエッタが有効か
	public static bool IsKoettaActive()
	{
		m_GeneralSetting general = KotodamaDataManager.m_general;
#if UNITY_IOS
		return (1 == general.koettaEnableIos);
#else
		return (1 == general.koettaEnableAndroid);
#endif
	}

	public static u_KoettaGroup GetUKoettaGroup(int group_id)
	{
		return KotodamaDataManager.getUser<u_KoettaGroup>().Where(p => p.groupId == group_id).FirstOrDefault();
	}

	//表示するグループ一覧(必要なストーリーをクリアしているもの)
	public static List<u_KoettaGroup> GroupList()
	{
		List<u_KoettaGroup> list = new List<u_KoettaGroup>();
		foreach (u_KoettaGroup ukg in KotodamaDataManager.getUser<u_KoettaGroup>().OrderBy(p => p.groupId))
		{
			m_KoettaGroup mkg = GetMstKoettaGroup(ukg.groupId);
			if (mkg == null)
			{
				continue;
			}
			if (mkg.needStoryId != 0 &&
				!KotodamaDataManager.getUser<u_Story>().Any(p => p.storyId == mkg.needStoryId && p.clearedTime != 0))
			{
				continue;
			}
			list.Add(ukg);
		}
		return list;
	}

	//ホームから開くグループを指定
	public static void SetSceneChange2Group(int group_id)
	{
		sceneChangeGroupId = group_id;
	}

	//ホームから開くグループ(無ければnull) 一度取ったら消す
	public static u_KoettaGroup GetSceneChange2Group()
	{
		int group_id = sceneChangeGroupId;
		sceneChangeGroupId = 0;
		return GroupList().Where(p => p.groupId == group_id).FirstOrDefault();
	}

	//未読数(最後に見た時間より後のキャラの投稿)
	public int GroupUnReadNum(u_KoettaGroup ukg)
	{
		return UnReadNum(ukg);
	}

	private static int UnReadNum(u_KoettaGroup ukg)
	{
		return GroupNowPostList(ukg.groupId).Count(p => p.time > ukg.lookTime && IsOtherPost(p));
	}

	//未読があるか
	public static bool NoReadPostFlag
	{
		get
		{
			return GroupList().Any(p => UnReadNum(p) > 0);
		}
	}

	//既読にする(見た時間を送る)
	public void GroupReadUpdate(u_KoettaGroup ukg, Func<HttpRecvData_koetta_Look, int> on_finish)
	{
		int look_time = KotodamaDataManager.nowTime;
		ukg.lookTime = look_time;
		SingletonMonoBehaviour<KotodamaNotification>.instance.saveLookTime(ukg.groupId, look_time);

		Dictionary<int, int> look_time_dict = new Dictionary<int, int>();
		look_time_dict.Add(ukg.groupId, look_time);
		KotodamaHttpAccessor.koetta_Look(look_time_dict, (HttpRecvData_koetta_Look recvData) =>
		{
			if (recvData.r == HttpRecvDataBase.RCode.Succeed)
			{
				GroupDataUpdate(recvData.u_koettaGroupArr);
			}
			return on_finish(recvData);
		});
	}

	//グループ情報を差し替える(テーマが変わる)
	private static void GroupDataUpdate(List<u_KoettaGroup> ukg_list)
	{
		if (ukg_list == null)
		{
			return;
		}
		List<u_KoettaGroup> user_list = KotodamaDataManager.getUser<u_KoettaGroup>();
		foreach (u_KoettaGroup ukg in ukg_list)
		{
			int idx = user_list.FindIndex(p => p.groupId == ukg.groupId);
			if (idx < 0)
			{
				KotodamaDataManager.Add<u_KoettaGroup>(ukg);
				continue;
			}
			user_list[idx] = ukg;
		}
	}

	#endregion

	#region ログ

	//グループのログ(時間順 まだ投稿されていないものも含む)
	private static List<u_KoettaPost> GroupPostList(int group_id)
	{
		return SingletonMonoBehaviour<KotodamaNotification>.instance.getPostRecordsByGroupId(group_id).
			OrderBy(p => p.time).
			ToList();
	}

	//今の時間までに投稿されたログ(時間順)
	private static List<u_KoettaPost> GroupNowPostList(int group_id)
	{
		int now = KotodamaDataManager.nowTime;
		return GroupPostList(group_id).Where(p => p.time <= now).ToList();
	}

	//キャラの投稿か
	private static bool IsOtherPost(u_KoettaPost ukp)
	{
		if (ukp.postId == 0)
		{
			return false;
		}
		m_KoettaPost mkp = GetMstKoettaPost(ukp.postId);
		return (mkp != null && mkp.charaId != 0);
	}

	//指定した時間より後のログ(新しい順)
	public static List<u_KoettaPost> uKpList(int group_id, int time)
	{
		return GroupPostList(group_id).
			Where(p => p.time > time).
			OrderByDescending(p => p.time).
			ToList();
	}

	private int DispTime(int group_id)
	{
		int time;
		if (this.dispTime.TryGetValue(group_id, out time))
		{
			return time;
		}
		return 0;
	}

	//返事待ちだったログに返事が付いたか
	private bool IsChoiceEnd(int group_id, u_KoettaPost ukp)
	{
		int time;
		if (!this.choiceWaitTime.TryGetValue(group_id, out time))
		{
			return false;
		}
		return (ukp.time == time && ukp.choice != 0);
	}

	//表示済みより後に投稿されたログがあるか
	public bool NextPostUpCheck(int group_id)
	{
		int disp_time = DispTime(group_id);
		foreach (u_KoettaPost ukp in GroupNowPostList(group_id))
		{
			if (ukp.time > disp_time || IsChoiceEnd(group_id, ukp))
			{
				return true;
			}
		}
		return false;
	}

	//表示済みより後に投稿されたログ(古い順) 取ったものは表示済みになる
	public List<GroupPostObjInfo> NewPostList(int group_id)
	{
		List<GroupPostObjInfo> list = new List<GroupPostObjInfo>();
		int disp_time = DispTime(group_id);
		int last_time = disp_time;

		foreach (u_KoettaPost ukp in GroupNowPostList(group_id))
		{
			if (IsChoiceEnd(group_id, ukp))
			{
				//返事をしたログ
				this.choiceWaitTime.Remove(group_id);
				list.Add(new GroupPostObjInfo(ukp));
				continue;
			}
			if (ukp.time <= disp_time)
			{
				continue;
			}

			//日付が変わったら日付を挟む
			if (last_time != 0 &&
				KotodamaDataManager.ut2todayTime(last_time) != KotodamaDataManager.ut2todayTime(ukp.time))
			{
				list.Add(new GroupPostObjInfo(ukp.time));
			}

			GroupPostObjInfo gpo = new GroupPostObjInfo(ukp);
			if (gpo.gpoType == GroupPostObjInfo.GPOType.UserNotChoice)
			{
				this.choiceWaitTime[group_id] = ukp.time;
			}
			list.Add(gpo);
			last_time = ukp.time;
		}

		this.dispTime[group_id] = last_time;
		return list;
	}

	//今までのログ(新しい順 日付ごとに日付が上に付く) 全部表示済みになる
	public List<GroupPostObjInfo> OldPostList(int group_id)
	{
		List<GroupPostObjInfo> list = new List<GroupPostObjInfo>();
		List<u_KoettaPost> post_list = GroupNowPostList(group_id);

		this.choiceWaitTime.Remove(group_id);
		this.dispTime[group_id] = 0;

		int day_time = 0;
		for (int i = post_list.Count - 1; i >= 0; i--)
		{
			u_KoettaPost ukp = post_list[i];

			if (day_time != 0 &&
				KotodamaDataManager.ut2todayTime(day_time) != KotodamaDataManager.ut2todayTime(ukp.time))
			{
				list.Add(new GroupPostObjInfo(day_time));
			}
			day_time = ukp.time;

			GroupPostObjInfo gpo = new GroupPostObjInfo(ukp);
			if (gpo.gpoType == GroupPostObjInfo.GPOType.UserNotChoice &&
				!this.choiceWaitTime.ContainsKey(group_id))
			{
				this.choiceWaitTime[group_id] = ukp.time;
			}
			list.Add(gpo);

			if (this.dispTime[group_id] < ukp.time)
			{
				this.dispTime[group_id] = ukp.time;
			}
		}
		if (day_time != 0)
		{
			list.Add(new GroupPostObjInfo(day_time));
		}
		return list;
	}

	//最後に投稿されたログ(無ければnull) with_not_choice=false なら返事待ちのログを飛ばす
	public GroupPostObjInfo LastPostInfo(u_KoettaGroup ukg, bool with_not_choice = true)
	{
		List<u_KoettaPost> post_list = GroupNowPostList(ukg.groupId);
		for (int i = post_list.Count - 1; i >= 0; i--)
		{
			GroupPostObjInfo gpo = new GroupPostObjInfo(post_list[i]);
			if (!with_not_choice && gpo.gpoType == GroupPostObjInfo.GPOType.UserNotChoice)
			{
				continue;
			}
			return gpo;
		}
		return null;
	}

	//今のログ(最後に投稿されたもの)
	public GroupPostObjInfo NowPostInfo(int group_id)
	{
		u_KoettaPost ukp = GroupNowPostList(group_id).LastOrDefault();
		if (ukp == null)
		{
			return null;
		}
		return new GroupPostObjInfo(ukp);
	}

	//次に投稿されるログ(無ければnull)
	public GroupPostObjInfo NextUserPostInfo(int group_id)
	{
		int now = KotodamaDataManager.nowTime;
		u_KoettaPost ukp = GroupPostList(group_id).Where(p => p.time > now).FirstOrDefault();
		if (ukp == null)
		{
			return null;
		}
		return new GroupPostObjInfo(ukp);
	}

	#endregion

	#region ホームの新着

	//次にキャラが投稿する時間(無ければ0)
	public static int NewPostTime
	{
		get
		{
			int now = KotodamaDataManager.nowTime;
			int time = 0;
			foreach (u_KoettaGroup ukg in GroupList())
			{
				foreach (u_KoettaPost ukp in GroupPostList(ukg.groupId))
				{
					if (ukp.time > now && IsOtherPost(ukp) && (time == 0 || ukp.time < time))
					{
						time = ukp.time;
					}
				}
			}
			return time;
		}
	}

	//知らせていない新着のグループ(無ければ0)
	public static int NewPostGroupNo
	{
		get
		{
			int now = KotodamaDataManager.nowTime;
			int time = 0;
			int group_id = 0;
			foreach (u_KoettaGroup ukg in GroupList())
			{
				foreach (u_KoettaPost ukp in GroupNowPostList(ukg.groupId))
				{
					if (ukp.time > newPostCheckTime && ukp.time >= time && IsOtherPost(ukp))
					{
						time = ukp.time;
						group_id = ukg.groupId;
					}
				}
			}
			return group_id;
		}
	}

	//今までの新着は知らせた
	public static void NewPostRemove()
	{
		newPostCheckTime = KotodamaDataManager.nowTime;
	}

	#endregion

	#region 通信

	//選択肢の返事
	public void PostChoice(int group_id, int select_no, Func<HttpRecvData_koetta_Choice, int> on_finish)
	{
		//返事待ちのログを時間で指定する
		GroupPostObjInfo gpo = NowPostInfo(group_id);
		KotodamaHttpAccessor.koetta_Choice(group_id, gpo.TimeStamp, select_no, on_finish);
	}

	//入力した返事
	public void PostMessage(int group_id, string text, Func<HttpRecvData_koetta_Input, int> on_finish)
	{
		KotodamaHttpAccessor.koetta_Input(group_id, text, on_finish);
	}

	#endregion
}
