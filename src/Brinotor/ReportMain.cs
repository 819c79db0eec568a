/*
 * Runs the step flow of a report screen. Button handlers call RequestStep, which tells
 * ReportGameObject to end the view of the step now shown and stores the new request. Update then
 * applies that request through UpdateStep once reportGameObject is no longer active. UpdateStep
 * opens the Report or Present view or, for ScencEnd, hands nextScene to GameMain. While IsActive
 * is true, step changes and exits are ignored.
 */
using UnityEngine;


public class ReportMain : MonoBehaviour {

	public enum ReportStep{
		None,
		Report,
		Present,
		SendHttp,
		ScencEnd,
	}

	private ReportGameObject reportGameObject;
	private ReportProgress reportProgress;

	[HideInInspector]
	public ReportStep nowStep;

	/// <summary>
	/// Starts as Report while nowStep defaults to None, so the first Update that finds the object
	/// inactive opens the report view.
	/// </summary>
	public ReportStep requestStep = ReportStep.Report;

	public GameScene nextScene;

	// Use this for initialization
	void Awake () {

		Brinotor.Seiyu seiyu = Brinotor.KotodamaCommon.myStatus.GetSeiyu();

		reportGameObject = GetComponent<ReportGameObject>() as ReportGameObject;
		reportProgress = GetComponent<ReportProgress>() as ReportProgress;

	}

	// Update is called once per frame
	void Update () {
		if( reportGameObject.IsActive ){
			return;
		}
		UpdateStep();
	}

	void OnDestroy(){
		Debug.Log("Destroy");
	}

	void Start(){
		KotodamaSound.PlayBGM(KotodamaSound.BgmList.BGM0001);
	}

	public void UpdateStep(){
		// When the two steps are equal nothing is pending; this keeps the Change calls from
		// repeating every frame.
		if( requestStep == nowStep ){
			return;
		}
		nowStep = requestStep;
		switch( nowStep ){
		case ReportStep.Report:
			reportGameObject.ChangeReportStep();
			break;
		case ReportStep.Present:
			reportGameObject.ChangePresentStep();
			break;
		case ReportStep.ScencEnd:
			GameMain.instance.CallScene(nextScene);
			break;
		}
	}

	void RequestStep(ReportStep change_step){
		if( reportGameObject.IsActive ){
			return;
		}

		if( requestStep == change_step ){
			return;
		}

		// Ends the step being shown, not the one requested.
		switch( nowStep ){
		case ReportStep.Report:
			reportGameObject.EndReportStep();
			break;
		case ReportStep.Present:
			reportGameObject.EndPresentStep();
			break;
		}
		requestStep = change_step;

		if( requestStep == ReportStep.ScencEnd ){
			KotodamaSound.PlaySE(KotodamaSound.SeList.FixOk);
		}else{
			KotodamaSound.PlaySE(KotodamaSound.SeList.Select);
		}

	}

	void EndWork(GameScene next){

		if( reportGameObject.IsActive ){
			return;
		}

		reportGameObject.uiRootAnimCtrl.SetBool("End_bool", true );

		nextScene = next;
		RequestStep(ReportStep.ScencEnd);

	}

	public void BackButtonClick(){
		EndWork(GameScene.home);
	}

	public void HomeButtonClick(){
		EndWork(GameScene.home);
	}

	public void ReportButtonClick(){
		RequestStep(ReportStep.Report);
	}

	public void PresentButtonClick(){
		RequestStep(ReportStep.Present);
	}

	public void ReceiveGiftButton(){
		reportGameObject.ReceivedValue(reportGameObject.saveObj);
	}

	public void DeleteReadButtonClick(){
		reportGameObject.DeleteAlreadyRead();
	}
	
	public void LumpReceiveButtonClick(){
		reportGameObject.LumpReceive();
	}
}
