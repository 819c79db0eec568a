/*
 * Runs the deck and dress selection step of the league screen. Init hooks the deck and dress
 * banners to UpdateDeckSelect and UpdateDressSelect and stores the server-side indices as the
 * baseline. Each selection recomputes the deck status and enables the settings button only while
 * the selection differs from that baseline. SendSetting forwards to LeagueMain and then makes the
 * banners' current indices the new baseline.
 */
using UnityEngine;
using Brinotor;

public class LeagueDeckDress : MonoBehaviour {
	const string	BTNMOVE_BOOL			= "BtnMove_bool";
	const string	END_BOOL				= "End_bool";

	bool			isInit;

	LeagueMain		leagueMain;
	public	AnimatorPlayController checkAnimCtrl;

	int				deckBannerIdx;
	int				dressBannerIdx;
	public	DeckStatus		deckStatusComponent;
	public	UIButton		leagueSettingBtn;

	int				oldDeckBannerIdx;
	int				oldDressBannerIdx;
	public	UserDeckSelect	deckSelectBanner;
	public	UserDressSelect	dressSelectBanner;

	m_Audition		mAudition;

	/// <summary>
	/// Opens the audition info window for the opponent held by LeagueMain.
	/// </summary>
	void Step4InfoDelegate(){
		leagueMain.lGameObj.AuditionInfomationOpen(mAudition, leagueMain.enemyData.u_user);
	}

	//------------------------------------------------------Initial information Notification
	public void SetInfomation(m_Audition ma){
		mAudition = ma;
		deckSelectBanner.SetDeckBanner();
		dressSelectBanner.SetDressBanner();
		DeckStatusUpdate();
	}
		
	//------------------------------------- Param update
	public void DeckStatusUpdate(){
		// Before Init nothing is computed, so SetInfomation called earlier leaves the panel
		// unchanged.
		if(!isInit){ return; }

		var dress_param = UserDressSelect.DressParam(dressBannerIdx);
		var deck = Brinotor.KotodamaCommon.myCardDeck.SelDeck(deckBannerIdx);

		deckStatusComponent.SetDeckParam(deck, dress_param);

		//Setting Open
		if(deckBannerIdx != oldDeckBannerIdx || dressBannerIdx != oldDressBannerIdx){
			checkAnimCtrl.SetBool(BTNMOVE_BOOL, true);
			leagueSettingBtn.isEnabled = true;
		}else{
			checkAnimCtrl.SetBool(BTNMOVE_BOOL, false);
			leagueSettingBtn.isEnabled = false;
		}			
	}

	//-------------------------------------------Initial determination
	public void Init (LeagueMain l_main) {
		// A second Init is ignored, so banner callbacks and the onClick handler are never added
		// twice.
		if(isInit){ return; }
		isInit = true;

		leagueMain = l_main;

		deckSelectBanner.InitLeagueReady(UpdateDeckSelect,
			leagueMain.ChangeEditDeck);
		dressSelectBanner.InitLeagueReady(UpdateDressSelect,
			leagueMain.ChangeEditDress);

		oldDeckBannerIdx  = Brinotor.KotodamaCommon.myCardDeck.LeagueReadyDeckIdxServer;
		oldDressBannerIdx = Brinotor.KotodamaCommon.myDressSetList.LeagueReadyDressIdxServer;

		EventDelegate.Add(leagueSettingBtn.onClick, SendSetting);
		// Starts disabled because nothing differs from the server baseline yet.
		leagueSettingBtn.isEnabled = false;
	}

	//------------------------------------------Main processing
	void Update () {	
	}

	//------------------------------------------ Banner event trigger
	void UpdateDeckSelect(int idx){
		deckBannerIdx = idx;
		DeckStatusUpdate();
	}

	void UpdateDressSelect(int idx){
		dressBannerIdx = idx;
		DeckStatusUpdate();
	}

	//--------------------------------------step function
	public void StartStep(){
		checkAnimCtrl.SetBool(END_BOOL,false);
	}

	public void EndStep(){
		checkAnimCtrl.SetBool(END_BOOL,true);
	}

	//------------------------change of setting 
	void SendSetting(){
		leagueMain.SendSetting();
		// The baseline is read back from the banners after sending, so the button stays off until
		// the next change.
		oldDeckBannerIdx  = deckSelectBanner.DeckIdx;
		oldDressBannerIdx =	dressSelectBanner.DressIdx;

		checkAnimCtrl.SetBool(BTNMOVE_BOOL, false);
		leagueSettingBtn.isEnabled = false;
	}		
}
