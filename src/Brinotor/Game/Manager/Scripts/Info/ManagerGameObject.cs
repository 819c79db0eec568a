/*
 * Runs the manager profile screen, for either the local user or another user. Init must run first:
 * it binds the screen's buttons to ManagerMain handlers and stores the ManagerMain that
 * managerProgress reads through. TopStepStart or FriendTopStepStart then loads a u_User into
 * uUser, picks which buttons to show, and fills the profile and record labels from
 * KotodamaDataManager data. Edit, invite-code and friend actions send KotodamaHttpAccessor
 * requests. Each response callback reports through systemWindow, and the friend callbacks use the
 * user held in uUser.
 */
using System;
using Brinotor;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UniLinq;

public class ManagerGameObject : MonoBehaviour {

	/// <summary>
	/// Assigned only in Init, so reading managerProgress before Init dereferences a null reference
	/// and throws.
	/// </summary>
	private ManagerMain managerMain;
	private ManagerProgress managerProgress
	{
		get{ return managerMain.managerProgress; }
	}

	public      AnimatorPlayController uiRootAnimCtrl;
	/// <summary>
	/// Animator bool that is written both on the root animator in Init and on codeWindow in
	/// OpenCodeWindow.
	/// </summary>
	const string INVITE_BOOL_NAME = "CodeOff_bool";

	public      UIButton            backButton;
	public      UIButton            homeButton;
	public      UIButton            profileButton;
	public      UIButton            recodeButton;
	public      UIButton            editButton;
	public      UIButton            codeButton;
	public      UIButton            codeInputButton;
	public      UIButton            codeCheckButton;
	public      UIButton            editCompButton;
	public      UIButton            copyButton;
	public      UIButton            rivalButton;
	public      UIButton            releaseButton;
	public      UIButton            approvalButton;
	public      UIButton            denialButton;
	public      UIButton            cancelButton;

	public      SystemWindowController  systemWindow;
	public      WindowController        editWindow;
	public      WindowController        codeWindow;
	public      WindowController        codeInputWindow;
	public      UiLabelTextId           codeiInfoLabel;
	public		UIInput                 codeTextInput;
	/// <summary>
	/// Reads the text shown by the input's label, and CheckInputCode validates and sends this
	/// string.
	/// </summary>
	public		string codeText
	{
		get{ return codeTextInput.label.text; }
	}
	public      UiLabelTextId           productLabel;
	public      UiLabelTextId           nameLabel;
	public      UiLabelTextId           userIdLabel;
	public      UiLabelTextId           introduceLabel;
	/// <summary>
	/// Base text id for character entries; the user's charaId is added to it, so charaId 3 gives
	/// text id 17000003.
	/// </summary>
	const int	CHARA_ID                = 17000000;
	const int	USER_NAME_ID            = 50120001;
	const int	USER_PRODUCT_ID         = 50120002;
	const int	HELP_TEXT_ID            = 50608001;
	/// <summary>
	/// Offsets the help text base by ex_id, so ex_id 2 gives 50608002.
	/// </summary>
	int         HelpTextId(int ex_id) { return HELP_TEXT_ID + ex_id; }
	public UIScrollView infoWindowScrView;

	public      UiLabelTextId           charaNameLabel;
	public      UiLabelTextId           charaSubLabel;
	public      UiLabelTextId           rankLabel;
	public      GameObject              maxRankIcon;
	public      UiLabelTextId           relashipLabel;
	public      GameObject              maxRelashipIcon;
	public      UISprite                rankGauge;
	public      UISprite                relashipGauge;
	public      UiLabelTextId           winLabel;
	public      UiLabelTextId           loseLabel;
	public      UiLabelTextId           easyLabel;
	public      UiLabelTextId           normalLabel;
	public      UiLabelTextId           hardLabel;
	public      UiLabelTextId           exhardLabel;

	public 		CardModelView			cdModelView;
	public      KotodamaBG              kotodamaBG;

	public        UiLabelScroll           helpBar;

	/// <summary>
	/// Holds whichever user was loaded last: the local user after TopStepStart or UpdateMyProfile,
	/// the other user after FriendTopStepStart or UpdateYourProfile. The friend requests and
	/// ChangeProductLabel read its id and productionName.
	/// </summary>
	u_User                              uUser;
	bool isInit = false;

	public bool IsActive
	{
		get {
			if( uiRootAnimCtrl.IsActive ) { return true; }
			return false;
		}
	}	

	/// <summary>
	/// Later calls return at the guard, so the click handlers are added only once per component.
	/// invite_off_flag is pushed to the root animator's bool.
	/// </summary>
	public void Init( ManagerMain mana_main , bool invite_off_flag ){
		if( isInit ){ return; }
		isInit = true;
		this.managerMain = mana_main;

		EventDelegate.Add( this.backButton.onClick		, managerMain.BackButtonClick );
		EventDelegate.Add( this.homeButton.onClick		, managerMain.HomeButtonClick );
		EventDelegate.Add( this.editButton.onClick		, managerMain.EditButtonClick );
		EventDelegate.Add( this.codeButton.onClick		, managerMain.CodeButtonClick );
		EventDelegate.Add( this.codeInputButton.onClick	, managerMain.CodeInputButtonClick );
		EventDelegate.Add( this.codeCheckButton.onClick	, managerMain.CodeCehckButtonClick );
		EventDelegate.Add( this.editCompButton.onClick	, managerMain.EditCompButtonClick );
		EventDelegate.Add( this.copyButton.onClick		, managerMain.CopyButtonClick );
		EventDelegate.Add( this.rivalButton.onClick		, managerMain.RivalButtonClick );
		EventDelegate.Add( this.releaseButton.onClick	, managerMain.ReleaseButtonClick );
		EventDelegate.Add( this.approvalButton.onClick	, managerMain.ApprovalButtonClick );
		EventDelegate.Add( this.denialButton.onClick	, managerMain.DenialButtonClick );
		EventDelegate.Add( this.cancelButton.onClick	, managerMain.CancelButtonClick );

		uiRootAnimCtrl.SetBoolNoCheck( INVITE_BOOL_NAME , invite_off_flag );
	}

	/// <summary>
	/// Callbacks nest in a fixed order: the background for ManagerTop is set up, then it fades out
	/// without waiting and the current character is entered. Only after that load finishes does the
	/// camera motion play and the background fade back in.
	/// </summary>
	public void SetCharactor()
	{
		int seiyu_no = KotodamaCommon.NowCharaNo;
		Debug.Log("seiyu_no=" + seiyu_no);
		kotodamaBG.PlaceBGSetting( GameSceneStep.ManagerTop , ()=>{
			kotodamaBG.FadeOutNoWait();
			cdModelView.EnterCharacter( seiyu_no );
			cdModelView.LoadFinishOneAction( ()=>{
				cdModelView.CameraMotion( "Room_trg" , true );
				kotodamaBG.FadeIn();
			});
		});
	}

	/// <summary>
	/// Same sequence as SetCharactor, except the model is entered through EnterEnemy with null.
	/// </summary>
	public void SetEnemyCharactor()
	{
		kotodamaBG.PlaceBGSetting( GameSceneStep.ManagerTop , ()=>{
			kotodamaBG.FadeOutNoWait();
			cdModelView.EnterEnemy( null );
			cdModelView.LoadFinishOneAction( ()=>{
				cdModelView.CameraMotion( "Room_trg" , true );
				kotodamaBG.FadeIn();
			});
		});
	}

	/// <summary>
	/// Hides only the state-dependent buttons, so each caller can then switch on exactly the set it
	/// needs. Back, home, copy and the other buttons keep their current state.
	/// </summary>
	public void InitButton(){
		editButton.gameObject		.SetActive( false );
		codeButton.gameObject		.SetActive( false );
		codeInputButton.gameObject	.SetActive( false );

		rivalButton.gameObject		.SetActive( false );
		releaseButton.gameObject	.SetActive( false );
		approvalButton.gameObject	.SetActive( false );
		denialButton.gameObject		.SetActive( false );
		cancelButton.gameObject		.SetActive( false );
	}

	/// <summary>
	/// Shows the edit and invite-code buttons for the local user. The profile and record are then
	/// rebuilt, and UpdateMyProfile reloads uUser itself.
	/// </summary>
	public void TopStepStart()
	{
		// u_userの更新
		uUser = KotodamaDataManager.getUser<u_User>().FirstOrDefault();

		InitButton();
		editButton.gameObject		.SetActive( true );
		codeButton.gameObject		.SetActive( true );
		codeInputButton.gameObject	.SetActive( true );

		UpdateMyProfile();
		UpdateMyRecode();
	}

	/// <summary>
	/// Loads the other user and lets FriendCheck choose the buttons from the stored friend state.
	/// </summary>
	public void FriendTopStepStart()
	{
		// u_userの更新
		uUser = KotodamaDataManager.getEnemy<u_User>().FirstOrDefault();

		FriendCheck();
		UpdateYourProfile();
		UpdateYourRecode();
	}

	/// <summary>
	/// Maps the first stored FriendState to buttons: None shows rival, Offer shows cancel, Offered
	/// shows approval and denial, and Friend shows release. Any other value leaves every state
	/// button hidden.
	/// </summary>
	public void FriendCheck(){
		UserDataSet.FriendState st = KotodamaDataManager.getEnemy<UserDataSet.FriendState>()[0];
		InitButton();
		switch( st ){
			case UserDataSet.FriendState.None:
				rivalButton.gameObject.SetActive( true );
			break;
			case UserDataSet.FriendState.Offer:
				cancelButton.gameObject.SetActive( true );
			break;
			case UserDataSet.FriendState.Offered:
				approvalButton.gameObject.SetActive( true );
				denialButton.gameObject.SetActive( true );
			break;
			case UserDataSet.FriendState.Friend:
				releaseButton.gameObject.SetActive( true );
			break;
		}
		Debug.Log(st);
	}

	/// <summary>
	/// The name and sub labels share one character text id and differ only by text number (1 and
	/// 12). Unlike UpdateYourProfile, the product and name labels get fixed text ids rather than
	/// the user's own strings, and there is no null check on uUser.
	/// </summary>
	public void UpdateMyProfile()
	{
		// u_userの更新
		uUser = KotodamaDataManager.getUser<u_User>().FirstOrDefault();
		
		charaNameLabel.SetTextId(CHARA_ID + uUser.charaId);
		charaNameLabel.SetTextNo(1);
		charaSubLabel.SetTextId(CHARA_ID + uUser.charaId);
		charaSubLabel.SetTextNo(12);
		productLabel.SetTextId( USER_PRODUCT_ID );
		nameLabel.SetTextId( USER_NAME_ID );
		introduceLabel.SetLabelText( uUser.introduction );

		StartCoroutine(InfoResetPos());
	}

	/// <summary>
	/// Yields one frame before resetting the scroll view, so the reset runs after the label updates
	/// made this frame.
	/// </summary>
	IEnumerator InfoResetPos(){
		yield return 0;
		infoWindowScrView.ResetPosition();
	}

	public void UpdateMyRecode()
	{
		// 表示情報の更新
		Seiyu mySeiyu = KotodamaCommon.myStatus.GetSeiyu();
		// u_auditionstat情報
		u_AuditionStat uAuditionStat = KotodamaDataManager.getUser<u_AuditionStat>().FirstOrDefault();

		UpdateRecode( mySeiyu , uAuditionStat );
	}

	/// <summary>
	/// With no stored user it returns at once, leaving the previous labels on screen.
	/// </summary>
	public void UpdateYourProfile()
	{
		// u_userの更新
		uUser = KotodamaDataManager.getEnemy<u_User>().FirstOrDefault();
		if( uUser == null ){ return; }
		
		charaNameLabel.SetTextId(CHARA_ID + uUser.charaId);
		charaNameLabel.SetTextNo(1);
		charaSubLabel.SetTextId(CHARA_ID + uUser.charaId);
		charaSubLabel.SetTextNo(12);
		productLabel.SetLabelText( uUser.productionName );
		nameLabel.SetLabelText( uUser.name );
		introduceLabel.SetLabelText( uUser.introduction );
		
		StartCoroutine(InfoResetPos());
	}

	public void UpdateYourRecode()
	{
		// 表示情報の更新
		Seiyu yourSeiyu = KotodamaCommon.enemyStatus.GetSeiyu();
		// u_auditionstat情報
		u_AuditionStat uAuditionStat = KotodamaDataManager.getEnemy<u_AuditionStat>().FirstOrDefault();

		UpdateRecode( yourSeiyu , uAuditionStat );
	}

	/// <summary>
	/// Each gauge is the ratio of current to next value; for example nowRelashipExp 30 and
	/// nextRelashipExp 120 fill 0.25. At the top relationship level the relationship gauge is
	/// forced to 1, while the rank gauge always uses its ratio. The max icons follow the Seiyu
	/// flags.
	/// </summary>
	public void UpdateRecode( Seiyu seiyu , u_AuditionStat uAuditionStat )
	{
		// 相性
		relashipLabel.LabelReplaceP1ReWrite( seiyu.relashipLv );
		rankLabel.LabelReplaceP1ReWrite( seiyu.charaLv );
		// ゲージ
		float relashipValue = (float)seiyu.nowRelashipExp / (float)seiyu.nextRelashipExp;
		float rankValue = (float)seiyu.nowFan / (float)seiyu.nextFanNum;
		if( seiyu.relashipMaxLv == seiyu.relashipLv ){ relashipGauge.fillAmount = 1; }
		else{ relashipGauge.fillAmount = relashipValue; }
		rankGauge.fillAmount = rankValue;
		// MAX
		maxRankIcon.SetActive( seiyu.IsRankLvMax );
		maxRelashipIcon.SetActive( seiyu.IsRelashipLvMax );

		// オーディション記録
		if( uAuditionStat == null ){ uAuditionStat = new u_AuditionStat(); }
		winLabel.LabelReplaceP1ReWrite( 0 );// 勝率を　出す勝利数がないかも
		loseLabel.LabelReplaceP1ReWrite( 0 );// 勝率を　出す勝利数がないかも
		easyLabel.LabelReplaceP1( uAuditionStat.clearedNumEasy );
		normalLabel.LabelReplaceP1( uAuditionStat.clearedNumNormal );
		hardLabel.LabelReplaceP1( uAuditionStat.clearedNumHard );
		exhardLabel.LabelReplaceP1( uAuditionStat.clearedNumExtra );

	}

	/// <summary>
	/// Opens the window first, then lets managerProgress prepare its edit state.
	/// </summary>
	public void OpneEditWindow()
	{
		editWindow.Open( );
		managerProgress.OpenEditWindow();
	}

	/// <summary>
	/// Sends nothing while the introduction text is empty. Otherwise it sends the name and
	/// introduction held by managerProgress, and the answer arrives in OnFinishmanager_Edit.
	/// </summary>
	public void ChangeUserData()
	{
		if(managerProgress.introduceText == string.Empty){ return; }

		// サーバー送信
		KotodamaHttpAccessor.manager_Edit(
			managerProgress.nameText,
			managerProgress.introduceText,
			OnFinishmanager_Edit
		);
	}

	/// <summary>
	/// Every result code except ManagerEditFailed counts as success: the profile is reloaded from
	/// stored data and the edit window closes. On failure the window stays open and a message is
	/// shown.
	/// </summary>
	int OnFinishmanager_Edit( HttpRecvData_manager_Edit recvData )
	{
		if( recvData.r != HttpRecvDataBase.RCode.ManagerEditFailed ){
			UpdateMyProfile();
			editWindow.Close();
		}else{
			systemWindow.SystemWindowOpen( 60008080 );
		}
		return 0;
	}

	/// <summary>
	/// The bool is set before Open so the window opens already in the requested invite state.
	/// </summary>
	public void OpenCodeWindow( bool invite_off_flag )
	{
		codeWindow.SetBoolNoCheck( INVITE_BOOL_NAME , invite_off_flag );
		codeWindow.Open( );
	}

	public void CopyInviteCode()
	{
		ClipBoard.ExportString( managerProgress.inviteIdText );
		systemWindow.SystemWindowOpen( 60008081 );
	}

	/// <summary>
	/// Without an invite record the window is not opened. If a code was already used, it is shown,
	/// and both the input and the check button are disabled so no second code can be sent.
	/// </summary>
	public void OpenCodeInputWindow()
	{
		u_Invite invite = KotodamaDataManager.getUser<u_Invite>().FirstOrDefault(); 
		if( invite == null ){ return; }

		if(invite.usedCode.Length > 0){
			this.codeTextInput.value = invite.usedCode;
			this.codeTextInput.enabled = false;
			this.codeCheckButton.isEnabled = false;
			codeiInfoLabel.SetTextId( 50902013 );
		}
		codeInputWindow.Open( );
	}

	/// <summary>
	/// Ignores empty input and the user's own invite id, so neither reaches the server.
	/// </summary>
	public void CheckInputCode()
	{
		if(this.codeText.Length == 0){ return; }
		if(this.codeText == managerProgress.inviteIdText){ return; }
		// サーバー送信
		KotodamaHttpAccessor.start_Invite(
			codeText,
			OnFinish_Invite
		);
	}
	/// <summary>
	/// Result 0 locks the input the same way OpenCodeInputWindow does for a used code; any other
	/// result only shows the failure message.
	/// </summary>
	int OnFinish_Invite( HttpRecvData_start_Invite recvData )
	{
		if( recvData.r == 0 ){ 
			this.codeTextInput.enabled = false;
			this.codeCheckButton.isEnabled = false;
			codeiInfoLabel.SetTextId( 50902013 );
			systemWindow.SystemWindowOpen( 50902040 );
		}else{
			systemWindow.SystemWindowOpen( 50902041 );
		}
		return 0;
	}

	/// <summary>
	/// Opens a confirmation whose choice is passed to RivalFriend, then substitutes the other
	/// user's production name into the text now shown. The release, approval, denial and cancel
	/// openers follow the same pattern.
	/// </summary>
	public void OpenRivalWindow()
	{
		systemWindow.SystemWindowOpen( 60009101 , RivalFriend );
		ChangeProductLabel();
	}
	/// <summary>
	/// A choice of 0 sends nothing; any other value sends the offer for the user in uUser.
	/// </summary>
	void RivalFriend( int _num )
	{
		if( _num == 0 ){ return; }
		KotodamaHttpAccessor.friend_Offer(
			uUser.id,
			OnFinishRival
		);
	}
	/// <summary>
	/// Each known error code has its own message, and unmatched codes fall through to the same
	/// message as FriendOfferOfferNow. The buttons are then rebuilt from the stored friend state.
	/// </summary>
	int OnFinishRival( HttpRecvData_friend_Offer recvData )
	{
		if( recvData.r == HttpRecvDataBase.RCode.FriendOfferMyNumMax ){
			systemWindow.SystemWindowOpen( 60009104 );
		}else if(recvData.r == HttpRecvDataBase.RCode.FriendOfferHisNumMax){
			systemWindow.SystemWindowOpen( 60009103 );
		}else if(recvData.r == HttpRecvDataBase.RCode.FriendOfferUserNotExist){
			systemWindow.SystemWindowOpen( 60009105 );
		}else if(recvData.r == HttpRecvDataBase.RCode.FriendOfferFriendNow){
			systemWindow.SystemWindowOpen( 60009106 );
		}else if(recvData.r == HttpRecvDataBase.RCode.FriendOfferOfferNow){
			systemWindow.SystemWindowOpen( 60009102 );
		}else if(recvData.r == HttpRecvDataBase.RCode.FriendOfferOfferNumMax){
			systemWindow.SystemWindowOpen( 60009105 );
		}else{
			systemWindow.SystemWindowOpen( 60009102 );
		}
		ChangeProductLabel();
		FriendCheck();
		return 0;
	}

	public void OpenReleaseWindow()
	{
		systemWindow.SystemWindowOpen( 60009111 , ReleaseFriend );
		ChangeProductLabel();
	}
	void ReleaseFriend( int _num )
	{
		if( _num == 0 ){ return; }
		KotodamaHttpAccessor.friend_Break(
			uUser.id,
			OnFinishRelease
		);
	}
	/// <summary>
	/// FriendCheck runs only in the final branch, so after either known error the buttons stay as
	/// they were.
	/// </summary>
	int OnFinishRelease( HttpRecvData_friend_Break recvData )
	{
		if( recvData.r == HttpRecvDataBase.RCode.FriendBreakNotFriend ){
			systemWindow.SystemWindowOpen( 60009112 );
		}else if( recvData.r == HttpRecvDataBase.RCode.FriendBreakStillCanNot ){
			systemWindow.SystemWindowOpen( 60009113 );
		}else{
			systemWindow.SystemWindowOpen( 60009112 );
			FriendCheck();
		}
		ChangeProductLabel();
		return 0;
	}

	public void OpenApprovalWindow()
	{
		systemWindow.SystemWindowOpen( 60009121 , ApprovalFriend );
		ChangeProductLabel();
	}
	/// <summary>
	/// Sends the agree request with true; DenialFriend sends the same request with false.
	/// </summary>
	void ApprovalFriend( int _num )
	{
		if( _num == 0 ){ return; }
		KotodamaHttpAccessor.friend_Agree(
			uUser.id,
			true,
			OnFinishApproval
		);
	}
	/// <summary>
	/// The product label is rewritten only on the success branch, but the buttons are rebuilt after
	/// every result.
	/// </summary>
	int OnFinishApproval( HttpRecvData_friend_Agree recvData )
	{
		if( recvData.r == HttpRecvDataBase.RCode.FriendAgreeNotOffer ){
			systemWindow.SystemWindowOpen( 60009126 );
		}else if( recvData.r == HttpRecvDataBase.RCode.FriendAgreeUserNotExist ){
			systemWindow.SystemWindowOpen( 60009125 );
		}else if( recvData.r == HttpRecvDataBase.RCode.FriendAgreeMyNumMax ){
			systemWindow.SystemWindowOpen( 60009124 );
		}else if( recvData.r == HttpRecvDataBase.RCode.FriendAgreeHisNumMax ){
			systemWindow.SystemWindowOpen( 60009123 );
		}else{
			systemWindow.SystemWindowOpen( 60009122);
			ChangeProductLabel();
		}
		FriendCheck();
		return 0;
	}

	public void OpenDenialWindow()
	{
		systemWindow.SystemWindowOpen( 60009131 , DenialFriend );
		ChangeProductLabel();
	}
	void DenialFriend( int _num )
	{
		if( _num == 0 ){ return; }
		KotodamaHttpAccessor.friend_Agree(
			uUser.id,
			false,
			OnFinishDenial
		);
	}
	/// <summary>
	/// Shares the error codes of OnFinishApproval. Its success branch shows the same message as
	/// FriendAgreeNotOffer.
	/// </summary>
	int OnFinishDenial( HttpRecvData_friend_Agree recvData )
	{
		if( recvData.r == HttpRecvDataBase.RCode.FriendAgreeNotOffer ){
			systemWindow.SystemWindowOpen( 60009132 );
		}else if( recvData.r == HttpRecvDataBase.RCode.FriendAgreeUserNotExist ){
			systemWindow.SystemWindowOpen( 60009125 );
		}else if( recvData.r == HttpRecvDataBase.RCode.FriendAgreeMyNumMax ){
			systemWindow.SystemWindowOpen( 60009124 );
		}else if( recvData.r == HttpRecvDataBase.RCode.FriendAgreeHisNumMax ){
			systemWindow.SystemWindowOpen( 60009123 );
		}else{
			systemWindow.SystemWindowOpen( 60009132);
			ChangeProductLabel();
		}
		FriendCheck();
		return 0;
	}

	public void OpenCancelWindow()
	{
		systemWindow.SystemWindowOpen( 60009141 , CancelFriend );
		ChangeProductLabel();
	}
	void CancelFriend( int _num )
	{
		if( _num == 0 ){ return; }
		KotodamaHttpAccessor.friend_OfferCancel(
			uUser.id,
			OnFinishRevocation
		);
	}
	/// <summary>
	/// FriendOfferNotExist and every unmatched code show the same message.
	/// </summary>
	int OnFinishRevocation( HttpRecvData_friend_OfferCancel recvData )
	{
		if( recvData.r == HttpRecvDataBase.RCode.FriendOfferAlreadyFriend ){
			systemWindow.SystemWindowOpen( 60009143 );
		}else if( recvData.r == HttpRecvDataBase.RCode.FriendOfferNotExist ){
			systemWindow.SystemWindowOpen( 60009142 );
		}else{
			systemWindow.SystemWindowOpen( 60009142 );
		}
		ChangeProductLabel();
		FriendCheck();
		return 0;
	}

	void ChangeProductLabel()
	{
		var text = new System.Text.StringBuilder(systemWindow.SystemLabel.text);
		if(systemWindow.SystemLabel.text.Contains("@param1@" )){
			text.Replace( "@param1@" , uUser.productionName );
		}
		string replaceText = text.ToString();
		Debug.Log(replaceText);
		systemWindow.SystemLabel.text = replaceText;
	}

}
