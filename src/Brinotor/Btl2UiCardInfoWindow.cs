/*
 * Shows a card detail popup whose open and close animations an Animator plays through the
 * Open_bool parameter. windowState becomes Open when a popup is shown and Close when ColseInfo is
 * called. Update returns it to None once the animator is back in its wait state. The small and
 * large variants share PopUpInfo, which fills the card view and labels, and differ only in which
 * skill condition icon they show.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using UniLinq;
using Brinotor;

public class Btl2UiCardInfoWindow : MonoBehaviour {
	// カード
	public CardYard cardYard;
	// 属性
	public List<GameObject> attrObjList = new List<GameObject>();
	// スキル発動関連
	public List<UiLabelTextId> uiTriggeringLabelList = new List<UiLabelTextId>();
	public List<UISprite> uiTriggeringIconList = new List<UISprite>();
	// テキスト情報
	public UiLabelTextId nameLabel;
	public UiLabelTextId wordLabel;
	public UiLabelTextId skillNameLabel;
	public UiLabelTextId skillInfoLabel;
	public UiLabelTextId scoreLabel;
	public UiLabelTextId levelLabel;
	// スキル発動条件
	public GameObject skillOnIcon;
	public GameObject skillOffIcon;
	// キャラクター表示
	public GameObject cardChara01;
	public GameObject cardChara02;
	public GameObject cardChara03;

	// 自前アニメーション
	private Animator animator;	// アニメータ オープンクローズどちら

	private enum WindowState{
		None,
		Open,
		Close
	}


	private WindowState windowState;

	public bool IsActive{
		get{
			// Stays true while the close animation is still playing.
			if(windowState != WindowState.None){
				return true;
			}
			return false;
		}
	}
	private int idleState = Animator.StringToHash("Base Layer.Wait");

	
	void Awake ()
	{
		animator = transform.GetComponent<Animator>();
	}
	
	// Update is called once per frame
	void Update ()
	{
		//待機に戻った状態で閉じてたらNoneに戻す。
		if(windowState == WindowState.Close && animator.GetCurrentAnimatorStateInfo(0).fullPathHash == idleState){
			windowState = WindowState.None;
		}
	}
	//APIから閉じる場合
	public void ColseInfo(){
		if(windowState == WindowState.Open){
			windowState = WindowState.Close;
			animator.SetBool("Open_bool", false);
		}
	}
	//縮小表示
	public void PopUpInfoS(CardYard cd_yard){
		PopUpInfo(cd_yard, false);
		skillOnIcon.SetActive(false);
		skillOffIcon.SetActive(false);
	}
	//拡大表示
	public void PopUpInfoL(CardYard cd_yard,Btl2LogRally log_rally){
		PopUpInfo(cd_yard, false);
		// A null rally or an inactive skill shows the off icon; the score breakdown below is only
		// logged.
		if(log_rally != null && log_rally.skillActive){
			skillOnIcon.SetActive(true);
			skillOffIcon.SetActive(false);
		}else{
			skillOnIcon.SetActive(false);
			skillOffIcon.SetActive(true);
		}
		if(log_rally != null){
			string score_log = string.Empty;
			score_log += "/" + log_rally.GetCardScore();
			score_log += "/" + log_rally.GetCardChainScore();
			score_log += "/" + log_rally.GetCardCompatibilityScore();
			score_log += "/" + log_rally.GetCardSkillScore();
			Debug.Log(score_log);
		}
	}
	void PopUpInfo (CardYard cd_yard,bool flag) {
		windowState = WindowState.Open;
		// オープンクローズフラグのbool値を設定します。
		animator.SetBool("Open_bool", true);
		
		// ハンドカードフラグのbool値を設定します。
		animator.SetBool("HandCard_bool", flag);
		Card card = cd_yard.card;
		cardYard.Init(card,null,null,CardYard.YardIconBusyMode.None,null);
		int min = cd_yard.cardPrefab2.GetExtraBaseScore;
		// The label shows the source card's added score minus its extra base score, so 150 and 100
		// give 50; the window's own card view gets the base value for both arguments.
		int ret = cd_yard.cardPrefab2.GetAddScore - min;
		cardYard.cardPrefab2.AddScore(min,min);
		cardYard.cardPrefab2.GraphicSet(card);
		Debug.Log("PopUpInfo:card_id=" + card.CardId + "/skl_id=" + card.SkillId + "/chara no=" + card.CardCharaNo + ":" + card.ModelCharaNo);
		// attrObjList must hold at least four objects, for Red, Green, Blue and Almighty in that
		// order. A card number outside 1 to 3 hides all three character objects.
		attrObjList[0].SetActive(card.Attr == CardBase.Attribute.Red);
		attrObjList[1].SetActive(card.Attr == CardBase.Attribute.Green);
		attrObjList[2].SetActive(card.Attr == CardBase.Attribute.Blue);
		attrObjList[3].SetActive(card.Attr == CardBase.Attribute.Almighty);
		cardChara01.SetActive(card.CardCharaNo == 1);
		cardChara02.SetActive(card.CardCharaNo == 2);
		cardChara03.SetActive(card.CardCharaNo == 3);
		nameLabel.SetLabelText(card.CardName);
		wordLabel.SetLabelText(card.Words);
		skillNameLabel.SetLabelText(card.SkillName);
		skillInfoLabel.SetLabelText(card.SkillText);
		scoreLabel.SetLabelText(ret.ToString());
		levelLabel.SetLabelText(card.Level.ToString());
	}
	
}
