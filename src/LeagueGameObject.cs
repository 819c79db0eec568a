/*
 * Screen-level controller for the league UI. Awake takes the LeagueMain on the same GameObject and
 * hooks the back and home buttons to it. Each step start sets the root animator's Step_int (1 top,
 * 2 list, 3 check, 4 prize, 5 ranking, 6 deck/dress), the subtitle and help text, then calls that
 * section's StartStep; each step end forwards EndStep. Prize and ranking steps choose event,
 * normal or production points, and the two Show methods switch them later through an animator
 * trigger that Update completes. It also opens the audition info and cost check windows.
 */
using UnityEngine;

public class LeagueGameObject : MonoBehaviour {
	const int		HELP_TEXT_ID			= 50541000;
	const string	STEP_INT				= "Step_int";
	const string	END_BOOL				= "End_bool";
	const string	TXT_CHANGE_TRG			= "TxtChenge_trg";
	/// <summary>
	/// Hash computed once so Update can compare the animator's tag without hashing each frame.
	/// </summary>
	int				TagChange				= Animator.StringToHash("chenge");

	LeagueMain 					leagueMain;
	//----------------------	------------------------------------Display
	public AnimatorPlayController	uiRootAnimCtrl;
	public RewardWindowController2	rewardCtrl2;
	public SystemWindowController	systemWindow;
	public UIButton					backButton;
	public UIButton					homeButton;
	public UiLabelTextId			titleLabel;
	public UiLabelTextId			subTitleLabel;
	public LeaguePoint2				myLeaguePoint;
	public WindowController			auditionInfoWindow;
	public AuditionInfomation		auditionInfomation;
	public ItemCheckWindow			itemCheckWindow;
	public UiLabelScroll			helpBar;


	bool					pointStartFlag;
	bool					pointChangeFlag;
	bool					pointChangeNormal;

	//--------------information of process
	int HelpTextId(int ex_id){ return HELP_TEXT_ID + ex_id; }

	/// <summary>
	/// False only when the root animation and the system window are idle and the audition info
	/// window is waiting for a check.
	/// </summary>
	public bool IsActive{
		get{
			if(uiRootAnimCtrl.IsActive){ return true; }
			if(systemWindow.IsActive){ return true;	}

			if(!auditionInfoWindow.IsWaitCheck){ return true; }

			return false;
		}
	}

	void Awake () {
		// LeagueMain must be on the same GameObject; hooking in Awake wires the buttons before any
		// Start runs.
		leagueMain = GetComponent<LeagueMain>();

		EventDelegate.Add(backButton.onClick, leagueMain.BackButtonClick);
		EventDelegate.Add(homeButton.onClick, leagueMain.HomeButtonClick);
	}

	void Start () {
	}

	//----------------------Top information setting 
	public void TopStepStart(){
		uiRootAnimCtrl.SetInteger(STEP_INT, 1);

		// HelpTextId adds the offset to HELP_TEXT_ID, so 101 gives 50541101.
		helpBar.SetText(HelpTextId(101));

		leagueMain.lTop.StartStep();
	}

	public void TopStepEnd(){
		leagueMain.lTop.EndStep();
	}

	//-------------------------  List information setting  
	public void ListStepStart(){
		uiRootAnimCtrl.SetInteger(STEP_INT, 2);

		subTitleLabel.SetTextId(54010002);

		helpBar.SetText(HelpTextId(201));

		leagueMain.lMatchList.StartStep();
	}

	public void ListStepEnd(){
		leagueMain.lMatchList.EndStep();
	}

	//-------------------------Carryover information setting  
	public void CheckStepStart(){
		uiRootAnimCtrl.SetInteger(STEP_INT, 3);

		subTitleLabel.SetTextId(54010003);

		helpBar.SetText(HelpTextId(301));
		
		leagueMain.lMatchCheck.StartStep();
	}

	public void CheckStepEnd(){
		leagueMain.lMatchCheck.EndStep();
	}

	//-------------------- 報酬リストの設定
	public void PrizeStepStart(){
		uiRootAnimCtrl.SetInteger(STEP_INT, 4);

		// Event mode takes priority; otherwise the premium flag shows normal points and the rest
		// show production points.
		if(leagueMain.lTop.IsEventMode){
			subTitleLabel.SetTextId(54011003);
			myLeaguePoint.SetPoint(LeagueProgress.GetUserLeagueRanking().showEvent);
		}else if(leagueMain.lTop.IsPremiumFlag){
			subTitleLabel.SetTextId(54010004);
			myLeaguePoint.SetPoint(LeagueProgress.GetUserLeagueRanking().showNormal);
		}else{	
			subTitleLabel.SetTextId(54010004);
			myLeaguePoint.SetPoint(LeagueProgress.GetUserLeagueRanking().showProduction);
		}
		// Lets the next ShowNormalPoint or ShowProductionPoint set the value at once, without the
		// text-change animation.
		pointStartFlag = true;

		helpBar.SetText(HelpTextId(401));

		leagueMain.lPrize.StartStep();
	}

	public void PrizeStepEnd(){
		leagueMain.lPrize.EndStep();
	}

	//---------------------------Switch ranking point display
	public void ShowNormalPoint(){
		if(pointStartFlag){
			pointStartFlag = false;
			myLeaguePoint.SetPoint(LeagueProgress.GetUserLeagueRanking().showNormal);	// Regular ranking point display
		}else{
			pointChangeFlag = true;
			pointChangeNormal = true;
			// The new value is only remembered here; Update applies it once the animator reaches
			// the change tag.
			uiRootAnimCtrl.SetTriggerNoCheck(TXT_CHANGE_TRG);
		}
	}

	public void ShowProductionPoint(){
		if(pointStartFlag){
			pointStartFlag = false;
			myLeaguePoint.SetPoint(LeagueProgress.GetUserLeagueRanking().showProduction);// Production ranking point display
		}else{
			pointChangeFlag = true;
			pointChangeNormal = false;
			uiRootAnimCtrl.SetTriggerNoCheck(TXT_CHANGE_TRG);
		}
	}

	//---------------------Ranking information setting  
	public void RankingStepStart(){
		uiRootAnimCtrl.SetInteger(STEP_INT, 5);

		if(leagueMain.lTop.IsEventMode){
			subTitleLabel.SetTextId(54011002);
			myLeaguePoint.SetPoint(LeagueProgress.GetUserLeagueRanking().showEvent);// Event Ranking Point Display

		}else if(leagueMain.lTop.IsPremiumFlag){
			subTitleLabel.SetTextId(54010005);
			myLeaguePoint.SetPoint(LeagueProgress.GetUserLeagueRanking().showNormal);	// Regular ranking point display
		}else{	
			subTitleLabel.SetTextId(54010006);
			myLeaguePoint.SetPoint(LeagueProgress.GetUserLeagueRanking().showProduction);// Production ranking point display
		}
		helpBar.SetText(HelpTextId(501));
		
		leagueMain.lRanking.StartStep();
	}

	public void RankingStepEnd(){
		leagueMain.lRanking.EndStep();
	}

	//---------------Carryover clothes information
	public void DeckDressStepStart(){
		uiRootAnimCtrl.SetInteger(STEP_INT, 6);

		subTitleLabel.SetTextId(54011010);
		helpBar.SetText(HelpTextId(601));

		leagueMain.lDeckDress.StartStep();
	}

	public void DeckDressStepEnd(){
		leagueMain.lDeckDress.EndStep();
	}

	void Update () {
		// Applies a pending point switch once, at the point where the change animation reaches the
		// tagged state.
		if(pointChangeFlag && uiRootAnimCtrl.TagCheck(TagChange)){
			pointChangeFlag = false;
			if(pointChangeNormal){
				myLeaguePoint.SetPoint(LeagueProgress.GetUserLeagueRanking().showNormal);
			}else{
				myLeaguePoint.SetPoint(LeagueProgress.GetUserLeagueRanking().showProduction);
			}
		}
	}

	//-----------Carryover window input
	public void AuditionInfomationOpen(m_Audition ma, u_User us){
		// The window gets the opponent's production name and introduction along with the audition.
		auditionInfomation.SetInfomationLeague(ma, us.productionName, us.introduction);
		auditionInfoWindow.Open();
	}

	//-----------------------------Cost confirmation 
	public void LeagueItemCheck(m_Audition ma, System.Action to_shop_action){
		// Kind 10 opens the item check with a path to the shop; any other kind shows the shortage
		// error with the required amount.
		if(ma.pointKind == 10){ // It only functions when it is possible to buy
			itemCheckWindow.OpenVsItemCheck(systemWindow, ma, ()=>{
				//---------------Purchase processing
				to_shop_action();
			});
		}else{
			//-----------------------------------Shortage indication
			systemWindow.SystemWindowOpenItemResouceError(50356000, ma.pointKind, 0, ma.pointVol);
		}
	}
}
