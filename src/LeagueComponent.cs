/*
 * Shows one league opponent or ranking entry as a clickable row. Each SetUserData overload turns
 * its input into a LeagueEnemyDataSet and calls SetValue. SetValue fills the labels, support-card
 * preview, character icon and score or win/lose objects, then hides the deck status panel and
 * clears setStatus. Update calls SetUserStatus every frame, and setStatus lets it fill that panel
 * once per SetValue. Init must run first so that a click reaches the caller's delegate with the
 * stored entry.
 */
using UnityEngine;
using System;
using UniLinq;
using Brinotor;

public class LeagueComponent : MonoBehaviour {
	/// <summary>
	/// Base text id for the character name: SetCharaInfo adds the character number, so character 3
	/// gives 17000003.
	/// </summary>
	private const int CHARA_ID = 17000000;

	//グローバル変数-------------------------------
	private Action<LeagueEnemyDataSet> clickDelegate = null;
	private UiButtonPressed uiBtnPressed;

	/// <summary>
	/// Entry currently shown; the click delegate and the deck status panel both read it.
	/// </summary>
	private LeagueEnemyDataSet userData;

	//複合ユーザー名部品
	public GameObject IsUserObj;
	public GameObject IsUserScoreObject;
	public CardYard cardYard;

	public GameObject rankObject;
	public GameObject classObject;
	public GameObject winObject;
	public GameObject lostObject;
	public GameObject scoreObject;

	public UiLabelTextId rankLabel;
	public UiLabelTextId classLabel;

	public UiLabelTextId productLabel;
	public UiLabelTextId levelLabel;
	public UiLabelTextId charaLabel;
	public UiLabelTextId winLabel;
	public UiLabelTextId loseLabel;
	public UiLabelTextId scoreTitleLabel;
	public UiLabelTextId scoreLabel;

	//キャラアイコン
	public GameObject subaruIcon;
	public GameObject natuhiIcon;
	public GameObject kotomiIcon;
	public GameObject soraIcon;

	//ランクアイコン
	public GameObject objClass01;
	public GameObject objClass02;
	public GameObject objClass03;
	public GameObject rankIconYard;

	//ドレス表示
	public DeckStatus deckStatusComponent;

	/// <summary>
	/// False means the deck status panel still has to be built for the current userData.
	/// </summary>
	bool setStatus;

	//-------------------------initical Determine
	public void Init (Action<LeagueEnemyDataSet> click_Delegate) {
		clickDelegate = click_Delegate;
		// Requires a UiButtonPressed on the same GameObject; its clickAction is replaced, not
		// added to.
		uiBtnPressed = GetComponent<UiButtonPressed>();
		uiBtnPressed.clickAction = ButtonClick;
	}

	//ボタンが押された時 (ボタン側で設定しているので、各部品側では設定してません
	void ButtonClick(){
		// With no delegate a click does nothing; with no entry set yet, the delegate receives
		// null.
		if (clickDelegate != null) {
			if (userData != null) {
				clickDelegate(userData);
			} else {
				clickDelegate(null);
			}
		}
	}

	//------------------------------------------ 基幹データにユーザー情報を設定する
	public void SetUserData(u_LeagueEnemyMinUserDataSet _enemyData){
		// Null input returns early, so the previous entry and its display stay as they were.
		if (_enemyData == null) {
			return;
		}

		// Both server row types are wrapped in the same LeagueEnemyDataSet so SetValue reads one
		// shape.
		userData = new LeagueEnemyDataSet(_enemyData);

		SetValue();
	}
		
	public void SetUserData(u_LeagueRankingMinUserDataSet _enemyData){
		if (_enemyData == null) {
			return;
		}

		userData = new LeagueEnemyDataSet(_enemyData);

		SetValue();
	}

	public void SetUserData(LeagueEnemyDataSet _enemyData){
		if (_enemyData == null) {
			return;
		}

		// The given object is stored directly, so later changes to it are seen here on the next
		// SetValue.
		userData = _enemyData;

		SetValue ();
	}

	//----------------値設定
	void SetValue (){
		var leagueRankingLabelItem = userData.l_RankingLabel;

		LeagueComponentTextReplace.RankingLabels(leagueRankingLabelItem,
			scoreTitleLabel,
			scoreLabel,
			winLabel, loseLabel,
			null,
			rankLabel, rankIconYard,
			classLabel, classObject,
			objClass01, objClass02, objClass03);

		//自分が選択されていた時
		IsUserObj.SetActive(userData.u_user.id == KotodamaDataManager.u_user.id ? true : false);

		//支援カードプレビュー
		SetCard(userData.u_serif);

		//ユーザー名
		productLabel.LabelReplaceP1ReWrite(userData.u_user.productionName);

		//プロフィールレベル
		levelLabel.LabelReplaceP1ReWrite(userData.u_chara.lv);

		// Only character numbers 1 to 4 light an icon; any other number hides them all but still
		// sets the name text id.
		SetCharaInfo(userData.u_chara.charaId);

		//支援や配信外の時はランク表示しない
		rankObject.SetActive(leagueRankingLabelItem.IsShowRanking);

		//勝ち負け・スコアの表示分岐
		SetScoreWinLostObject(leagueRankingLabelItem.IsValueScore);

		// Clearing the flag and hiding the panel makes the next Update rebuild the deck status for
		// the new entry.
		setStatus = false;
		if(deckStatusComponent != null){
			deckStatusComponent.gameObject.SetActive(false);
		}
	}

	//動的に作られるからな
	void SetUserStatus(){
		// Reads userData, so it relies on SetUserData having run at least once.
		if(setStatus){ return; }

		if(deckStatusComponent == null){ return; }


		var sw = new System.Diagnostics.Stopwatch();
		Debug.OutLogFlag = false;
		sw.Start();


		setStatus = true;
		// If no enemy data comes back, setStatus stays true and the panel stays hidden until
		// SetValue runs again.
		var status = userData.GetEnemyData();
		if(status != null){
			deckStatusComponent.gameObject.SetActive(true);
			deckStatusComponent.SetEnemyDeckParam(status.MyCardDeckSet.NowDeck,
				status.GetSeiyu().TotalTypesParam);
		}

		sw.Stop();
		Debug.OutLogFlag = true;
		Debug.Log("------------------------------------------------sw.Elapsed=:"+sw.Elapsed);
	}

	//----------------支援カード設定
	void SetCard(u_Serif _uSerif){
		Debug.Log(_uSerif.serifId);

		// The master serif row supplies the character id that the card needs besides the serif id
		// and level.
		var m_Serif = KotodamaDataManager.getMst<m_Serif>().Where(p => p.id == _uSerif.serifId).FirstOrDefault();

		Brinotor.Card tempCard = new Brinotor.Card(m_Serif.charaId, _uSerif.serifId, _uSerif.lv);

		// Init runs before SetCard so the yard is reset for a card with no icons or callbacks.
		cardYard.Init (tempCard, null, null, CardYard.YardIconBusyMode.None, null);
		cardYard.SetCard(tempCard);
	}

	//----------------キャラアイコンの表示分岐
	void SetCharaInfo(int chara_no) {
		subaruIcon.SetActive(chara_no == 1 ? true : false);
		natuhiIcon.SetActive(chara_no == 2 ? true : false);
		kotomiIcon.SetActive(chara_no == 3 ? true : false);
		// soraIcon may be left unassigned, so it is toggled only when present.
		if (soraIcon) {	//ソラSR実装時に追加
			soraIcon.SetActive(chara_no == 4 ? true : false);
		}
		charaLabel.SetTextId(CHARA_ID + chara_no);
	}

	//----------------勝ち負け表示設定
	void SetScoreWinLostObject(bool flag){
		// True shows the score objects and hides win/lose; false does the reverse.
		scoreObject.SetActive(flag);
		IsUserScoreObject.SetActive(flag);

		winObject.SetActive(!flag);
		lostObject.SetActive(!flag);
	}

	//----------------初期化動作
	void Start () {	
	}
	
	void Update () {
		SetUserStatus();
	}

}
