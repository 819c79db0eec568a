/*
 * Shows the league prize screen with two tabs, score prizes and ranking prizes. Each tab fills the
 * scroll view from LeagueHttpAccessor's normal or event list, chosen by lTop.IsEventMode.
 * StartStep resets both buttons, fixes the tab header texts and opens the first tab that has
 * prizes.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Brinotor;

/// <summary>
/// リーグ賞品リスト
/// </summary>
public class LeaguePrize : MonoBehaviour
{
	private const string STEP_INT		= "Step_int";
	private const string END_BOOL		= "End_bool";
	private const string EVENT_BOOL	= "Event_bool";

	private bool isInit = false;

	private LeagueMain leagueMain;

	/// <summary>
	/// 親
	/// </summary>
	public AnimatorPlayController prizeAnimCtrl;
	public ScrollViewItemControll prizeScrollView;
	public UIButton rankingButton;
	public UIButton scoreButton;

	// 特訓のみの文字列配列
	public List<UiLabelTextId> rankingPrizeLabelList;
	public List<UiLabelTextId> scorePrizeLabelList;

	public RewardWindowController rewardWindow;

	void Awake()
	{
		// Buttons are wired in Awake, so they work before Init has stored leagueMain. The handlers
		// do use leagueMain, though.
		EventDelegate.Add(scoreButton.onClick, ScoreButtonOnClick);
		EventDelegate.Add(rankingButton.onClick, RankingButtonOnClick);
	}

	public void Init(LeagueMain l_main)
	{
		if(isInit) {
			return;
		}
		isInit = true;

		leagueMain = l_main;
	}

	public void StartStep()
	{
		//画面初期化
		prizeAnimCtrl.SetBool(END_BOOL, false);
		scoreButton.gameObject.SetActive(true);
		rankingButton.gameObject.SetActive(true);
		if(leagueMain.lTop.IsEventMode) {
			// 特訓テキスト
			m_LeagueEvent meve = LeagueProgress.GetMasterLeagueEvent();
			if(meve != null) {
				// A prize number of 0 means the event has no prizes of that kind, so its button is
				// hidden. With no score prizes, the ranking tab opens first.
				scoreButton.gameObject.SetActive(meve.leaguePrizeNoScore != 0);
				rankingButton.gameObject.SetActive(meve.leaguePrizeNoRanking != 0);
				if(meve.leaguePrizeNoScore != 0) {
					ScoreButtonOnClick();
				} else {
					RankingButtonOnClick();
				}
			} else {
				// ここには入らないはずだが・・・ ifの中とほぼ同じ
				ScoreButtonOnClick();
			}
			foreach(UiLabelTextId lti in scorePrizeLabelList) {
				lti.SetTextId(54014017);
			}
			foreach(UiLabelTextId lti in rankingPrizeLabelList) {
				lti.SetTextId(54014018);
			}
		} else {
			// 通常テキスト
			foreach(UiLabelTextId lti in scorePrizeLabelList) {
				lti.SetTextId(54014007);
			}
			foreach(UiLabelTextId lti in rankingPrizeLabelList) {
				lti.SetTextId(54014008);
			}
			//「得点」を表示
			ScoreButtonOnClick();
		}
		// Runs after the tab handler above, which plays the select sound.
		KotodamaSound.CancelSE();
	}

	public void EndStep()
	{
		prizeAnimCtrl.SetBool(END_BOOL, true);
	}

	//「得点」を表示
	private void ScoreButtonOnClick()
	{
		//画面遷移
		prizeAnimCtrl.SetInteger(STEP_INT, 1);	// パーツアニメーション遷移
		//「得点リスト」表示
		if(leagueMain.lTop.IsEventMode) {
			//「特訓得点リスト」
			PrizeListMake(LeagueHttpAccessor.sLeaguePrizeEventArr);
		} else {
			// Only the normal score tab calls ShowNormalPoint on the shared game object. The event
			// tab leaves it unchanged.
			PrizeListMake(LeagueHttpAccessor.sLeaguePrizeArr);
			//UI受け渡し用
			leagueMain.lGameObj.ShowNormalPoint();
		}
		//SE
		KotodamaSound.PlaySE(KotodamaSound.SeList.Select);
	}

	//「ランキング」を表示
	private void RankingButtonOnClick()
	{
		//画面遷移
		prizeAnimCtrl.SetInteger(STEP_INT, 2);	// パーツアニメーション遷移
		//「ランキングリスト」表示
		if(leagueMain.lTop.IsEventMode) {
			//「特訓ランキングリスト」
			PrizeListMake(LeagueHttpAccessor.sLeagueRankingPrizeEventArr);
		} else {
			// Only the normal ranking tab calls ShowProductionPoint.
			PrizeListMake(LeagueHttpAccessor.sLeagueRankingPrizeArr);
			//UI受け渡し用
			leagueMain.lGameObj.ShowProductionPoint();
		}
		//SE
		KotodamaSound.PlaySE(KotodamaSound.SeList.Select);
	}

	private void PrizeListMake(List<s_LeaguePrize> slp_list)
	{
		//リスト取得
		prizeScrollView.CreateScrollViewItem("PrizeListMake", slp_list.Count);
		prizeScrollView.ItemIn();

		List<GameObject> objList = prizeScrollView.ItemList;
		for(int i = 0; i < objList.Count; i++) {
			GameObject obj = objList[i];
			LeaguePrizeList leaguePrizeListComponent = obj.GetComponent<LeaguePrizeList>();
			// Stops at the first item without a LeaguePrizeList, so any later items keep whatever
			// they showed before.
			if(leaguePrizeListComponent == null)
				return;//設定失敗。リスト参照
			leaguePrizeListComponent.SetPrizeComponent(slp_list[i], rewardWindow);
		}
	}

	void Start()
	{
	}

	void Update()
	{
	}
}
