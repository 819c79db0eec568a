/*
 * Drives the fourth audition step, where the player checks the audition labels, picks a deck and a
 * dress, and starts the battle. Init wires the banners and buttons to AuditionMain once. Each
 * banner selection stores its index and recomputes the deck status, and DeckStatusUpdate does
 * nothing until Init has run.
 */
using UnityEngine;
using Brinotor;

public class AuditionUiStep4 : MonoBehaviour {
    private bool isInit = false;
    private AuditionMain auditionMain;

    public UIButton step4StartButton;
	public UIButton step4InfoButton;
	
	private int deckBannerIdx;
	private int dressBannerIdx;
	
	public UiLabelTextId step4Obi1Label;
	public UiLabelTextId step4Obi2Label;

	public DeckStatus deckStatusComponent;

    public AuditionUiGuestCardItem guestCardItem;

    public UserDeckSelect deckSelectBanner;
    public UserDressSelect dressSelectBanner;

    private m_Audition mAudition;
    
    private void Step4InfoDelegate()
	{
      auditionMain.aGameObj.AuditionInfomationOpen(mAudition);
	}
    public void SetStep4GuestListLabel(m_Audition ma)
    {
        mAudition = ma;
        
        step4Obi1Label.SetTextId(ma.textId);
        // The second label's text id is offset by difficulty, so difficulty 2 gives 50000042.
        step4Obi2Label.SetTextId(50000040 + ma.difficulty);
    }
    
	public void SetStep4Infomation(m_Audition ma)
	{
        mAudition = ma;

        SetStep4GuestListLabel(ma);

        deckSelectBanner.SetDeckBanner();
        dressSelectBanner.SetDressBanner();
        
        DeckStatusUpdate();
        
        guestCardItem.SetInfomation();
	}
    
    public void DeckStatusUpdate()
    {
        // Banners can be filled before Init, so the status is not computed until AuditionMain is
        // known.
        if (!isInit) { return; }

        // Combines the selected dress's parameters, the selected deck and the friend card into the
        // status panel.
        CharaTypeParam chara_param = UserDressSelect.DressParam(dressBannerIdx);
       
        Deck deck_now = KotodamaCommon.myCardDeck.SelDeck(deckBannerIdx);
        
        deckStatusComponent.SetDeckParam(deck_now, chara_param, UserStatus.GetFriendCard);
    }

    public void Init(AuditionMain a_main)
    {
        // This guard makes repeat calls no-ops, so the button handlers and banner callbacks are
        // not registered twice.
        if (isInit) { return; }

        isInit = true;
        auditionMain = a_main;

        deckSelectBanner.InitAudition(UpdateDeckSelect, auditionMain.Step4DeckChange);
        dressSelectBanner.InitAudition(UpdateDressSelect, auditionMain.Step4DressChange);

        EventDelegate.Add(step4StartButton.onClick, auditionMain.Step4BattleStart);
        EventDelegate.Add(step4InfoButton.onClick, Step4InfoDelegate);
    }
    
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Callback given to the deck banner in Init. It records the chosen deck index and refreshes
    /// the status.
    /// </summary>
    private void UpdateDeckSelect(int idx)
    {
       deckBannerIdx = idx; 
       DeckStatusUpdate();
    }
    private void UpdateDressSelect(int idx)
    {
       dressBannerIdx = idx; 
       DeckStatusUpdate();
    }
}
