/*
 * Drives the match-check screen: deck and dress banners, the deck status panel and the opponent's
 * info. Init must run first. It wires the banner callbacks so that choosing a deck or dress stores
 * its index and recomputes the status, and it routes the edit and start buttons to LeagueMain.
 * SetInfomation then reads LeagueMain.enemyData to fill in the opponent.
 */
using UnityEngine;
using Brinotor;

/// <summary>
/// リーグチェック
/// </summary>
public class LeagueMatchCheck : MonoBehaviour
{
	private const string STEP_INT = "Step_int";
	private const string OPEN_BOOL = "Open_bool";
	private const string END_BOOL = "End_bool";

	private bool isInit = false;

	private LeagueMain leagueMain;

	public AnimatorPlayController checkAnimCtrl;

	public UIButton step4StartButton;
	public UIButton step4InfoButton;

	void Step4InfoDelegate()
	{
		// Uses the audition stored by the last SetInfomation, together with the current opponent's
		// user data.
		leagueMain.lGameObj.AuditionInfomationOpen(mAudition, leagueMain.enemyData.u_user);
	}

	/// <summary>
	/// Indices last reported by the banners. Both start at 0 until a selection callback fires.
	/// </summary>
	private int deckBannerIdx = 0;
	private int dressBannerIdx = 0;

	/// <summary>
	/// DeckStatusパラメータ用 2014/09/10 追加
	/// </summary>
	public DeckStatus deckStatusComponent;

	/// <summary>
	/// 対戦相手情報表示
	/// </summary>
	public LeagueComponent enemyInfo;
	public UserDeckSelect deckSelectBanner;
	public UserDressSelect dressSelectBanner;

	private m_Audition mAudition;

	/// <summary>
	/// 対戦情報をセットする
	/// </summary>
	/// <param name="ma"></param>
	public void SetInfomation(m_Audition ma)
	{
		mAudition = ma;

		deckSelectBanner.SetDeckBanner();
		dressSelectBanner.SetDressBanner();
		DeckStatusUpdate(); // 2014/09/10 追加

		enemyInfo.SetUserData(leagueMain.enemyData);
	}

	/// <summary>
	/// DeckStatusの更新 2014/09/10 追加
	/// </summary>
	public void DeckStatusUpdate()
	{
		// Does nothing before Init, since the banners have not reported yet.
		if(!isInit) {
			return;
		}
		CharaTypeParam param = UserDressSelect.DressParam(dressBannerIdx);
		Deck deck = KotodamaCommon.myCardDeck.SelDeck(deckBannerIdx);
		deckStatusComponent.SetDeckParam(deck, param);
	}

	public void Init(LeagueMain l_main)
	{
		if(isInit) {
			return;
		}
		isInit = true;

		leagueMain = l_main;

		deckSelectBanner.InitAudition(UpdateDeckSelect, leagueMain.ChangeEditDeck);
		dressSelectBanner.InitAudition(UpdateDressSelect, leagueMain.ChangeEditDress);

		EventDelegate.Add(step4StartButton.onClick, leagueMain.ChangeBattleStart);
		EventDelegate.Add(step4InfoButton.onClick, Step4InfoDelegate);
	}

	void Update()
	{

	}

	private void UpdateDeckSelect(int idx)
	{
		deckBannerIdx = idx;
		DeckStatusUpdate(); // 2014/09/10 追加
	}

	private void UpdateDressSelect(int idx)
	{
		dressBannerIdx = idx;
		DeckStatusUpdate(); // 2014/09/10 追加
	}

	public void StartStep()
	{
		checkAnimCtrl.SetBool(END_BOOL, false);
	}

	public void EndStep()
	{
		checkAnimCtrl.SetBool(END_BOOL, true);
	}
}
