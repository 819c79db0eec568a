/*
 * Fills one difficulty row of the step-3 lists from a master audition record and the player's
 * saved record for it. It sets the frame color, the clear mark, the title with a large or medium
 * difficulty icon, the NPC name, the point reward and the judge text. It then shows either a NEW
 * mark, or the best score rank, best chain rank and challenge-clear count. The info button calls
 * the supplied action with the stored audition.
 */
using UnityEngine;
using System;

public class AuditionUiStep3Item : MonoBehaviour
{
	//ボタン外部以外の情報(レア・高スコア・高コンボ・クリア)
	public	UIButton		infoBtn;					//外部のボタン(説明)
	public	GameObject		itemYard;					//アイテム表示有りの場合のアイテムを貼り付ける場所
	public	GameObject		iconYard;					//ゲーム内通貨、自分のアイテム
	public	UiLabelTextId	infoLabel;					//アイテム表示有りと缶UIにおける情報
	public	UiLabelTextId	winLabel;					//WIN数もしくは確率
	public	GameObject		newIconObj;					//NEW!
	public	UISprite		target01Spr;				//枠内情報の一つ目
	public	UISprite		target02Spr;				//枠内情報の二つ目
	public	UISprite		target03Spr;				//枠内情報の三つ目
	public	GameObject		difficultIconYard;			//難易度欄
	public	UiLabelTextId	titleLabel;					//タイトル部分
	public	UiLabelTextId	npcNameLabel;				//NPC名
	public	GameObject		clearObj;					//すでにクリアされているならTrue
	public 	UISprite		baseWakuSpr;
	
	m_Audition				mAudition;
	Action<m_Audition>		infobtnAction;
	
	/// <summary>
	/// Toggles the sprite's parent, so the sprite's frame is hidden or shown along with it.
	/// </summary>
	void TargetSprSetActive( UISprite spr, bool flag ) { spr.transform.parent.gameObject.SetActive(flag); }
			
	private void InfoBtnOnClick()
	{
		// Hands back the audition stored by SetDifficultButton, not any value from the click.
		infobtnAction( mAudition );
	}
	
	public void SetDifficultButton(m_Audition ma, Action<m_Audition> infobtn_action )
	{
		mAudition = ma;
		infobtnAction = infobtn_action;
		EventDelegate.Add( infoBtn.onClick, InfoBtnOnClick );
		
		//色による背景切替
		string wakuStr = "uiList0001";
		switch(ma.color)
		{
			case 1: // 黄色
				wakuStr = "uiList1001";
				break;
			case 2: // 青色
				wakuStr = "uiList1002";
				break;
			case 3: // 紫
				wakuStr = "uiList1003";
				break;
			default :
				break;
		}
		baseWakuSpr.spriteName = wakuStr;
		
		// 作品または難易度の達成状態
		clearObj.SetActive( AuditionCalc.IsAuditionUserClear( ma ));
		
		
		//タイトルロゴ
		string titleStr = SingletonMonoBehaviour<AllCsvList>.instance.GetText( ma.textId, (int)Brinotor.TEXTCSV.ArticleName);
		titleLabel.SetLabelText( titleStr );
		
		// An empty article title selects the large difficulty icon; any title selects the medium
		// one.
		if (titleStr.CompareTo(string.Empty) == 0)
		{
			// 無印は大きい難易度アイコン
			AuditionLogo.DifficultSetting_L( difficultIconYard, ma );
		}
		else
		{
			// 続編は小さい難易度アイコン
			AuditionLogo.DifficultSetting_M( difficultIconYard, ma );
		}

		// Builds a UserStatus from the audition's NPC id only to read the name it shows.
		int bossId = AuditionCalc.mAuditionNpcId(ma);
		Brinotor.UserStatus bossUs = new Brinotor.UserStatus(bossId);
		npcNameLabel.SetLabelText(bossUs.Name);
		
		//ゲーム内に出現する、フォーカスオブジェクト
		itemYard.SetActive(true);
		KotodamaIconKind.IconSet(iconYard, KotodamaIconKind.IconName ( ma.pointKind, 0, ma.pointVol ));
		infoLabel.LabelReplaceP1ReWrite(ma.pointVol);

		//パーフェクトの回数
		winLabel.SetLabelText(AuditionCalc.JudgeKindText(ma));
		
		u_Audition uAudition = AuditionCalc.mAudition2uAudition(ma);
		// A null record means the player has no saved data for this audition, so all three rank
		// slots are hidden.
		if (uAudition == null)
		{
			//なにもデータがない場合はNEWとして表示
			newIconObj.SetActive( true );
			TargetSprSetActive(target01Spr, false);
			TargetSprSetActive(target02Spr, false);
			TargetSprSetActive(target03Spr, false);
		}
		else
		{
			newIconObj.SetActive( false );
			
			//ハイスコアランク
			u_Audition.MaxRankParam highScoreParam = (u_Audition.MaxRankParam)uAudition.scoreMaxRank;
			
			//ハイチェインランク
			u_Audition.MaxRankParam highChainParam = (u_Audition.MaxRankParam)uAudition.chainMaxRank;
			
			UserMaxRankSprite( highScoreParam, target01Spr );
			UserMaxRankSprite( highChainParam, target02Spr );
			
			//チャレンジ以外でクリアしたのはカウントしない
			int clearNum = 0;
			if ( uAudition.challSCleared != 0)		{ clearNum++; }	// 一回はSランクをとっている
			if ( uAudition.challACleared != 0)		{ clearNum++; }	// 一回はAランクをとっている
			if ( uAudition.challBCleared != 0)		{ clearNum++; }	// 一回はBランクをとっている
			if ( uAudition.challCCleared != 0)		{ clearNum++; }	// 一回はCランクをとっている
			UserClearNumSprite( clearNum, target03Spr );
		}
	}
	
	/// <summary>
	/// None hides the slot; C, B, A and S each get a distinct sprite.
	/// </summary>
	private void UserMaxRankSprite(u_Audition.MaxRankParam rank_max, UISprite tgt_spr)
	{
		if (rank_max == u_Audition.MaxRankParam.None)
		{
			TargetSprSetActive(tgt_spr, false);
			return;
		}
		TargetSprSetActive(tgt_spr, true);
		string spriteStr = string.Empty;
		switch(rank_max)
		{
			case u_Audition.MaxRankParam.C :
				spriteStr = "AuditionBGParts0304";
				break;
			case u_Audition.MaxRankParam.B :
				spriteStr = "AuditionBGParts0303";
				break;
			case u_Audition.MaxRankParam.A :
				spriteStr = "AuditionBGParts0302";
				break;
			case u_Audition.MaxRankParam.S :
				spriteStr = "AuditionBGParts0301";
				break;
		}
		tgt_spr.spriteName = spriteStr;
	}
	
	/// <summary>
	/// A count of 0 hides the slot; counts 1 to 4 pick a sprite, so 2 gives "AuditionBGParts0312".
	/// </summary>
	private void UserClearNumSprite(int clear_num, UISprite tgt_spr)
	{
		if (clear_num == 0)
		{
			TargetSprSetActive(tgt_spr, false);
			return;
		}
		TargetSprSetActive(tgt_spr, true);

		string spriteStr = string.Empty;
		switch(clear_num)
		{
			case 4 :
				spriteStr = "AuditionBGParts0314";
				break;
			case 3 :
				spriteStr = "AuditionBGParts0313";
				break;
			case 2 :
				spriteStr = "AuditionBGParts0312";
				break;
			case 1 :
				spriteStr = "AuditionBGParts0311";
				break;
		}
		tgt_spr.spriteName = spriteStr;
	}
}
