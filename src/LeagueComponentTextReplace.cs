/*
 * Fills the score, ranking and class fields of a prize or ranking entry from a league label.
 * PrizeLabels and RankingLabels check the label kind and pass the label to SetBaseText along with
 * the number to put into the score text: the border for prizes, value for rankings. RankingLabels
 * then also writes value and value2 to the win and lost labels. SetBaseText sets each label's base
 * text, fills in parameters and chooses between a rank icon and rank text. Label and object
 * arguments may be null and are then skipped.
 */
using UnityEngine;
using Brinotor;

/// <summary>
/// 賞品などで使用する、スコアやランキングの表示をするテキスト置き換えます。
/// </summary>
public class LeagueComponentTextReplace
{
	/// <summary>
	/// Rank letters map to ids just above this value, so CheckSABCDstrsIcon returns 8001 for F up
	/// to 8007 for S.
	/// </summary>
	private const int SABC_ICON_ID = 8000;	// アイコン開始時1
	
	/// <summary>
	/// 賞品一覧のスコア・ランキング欄を作成する。
	/// </summary>
	public static void PrizeLabels(
		leaguePrizeLabel lrl,
		UiLabelTextId scoreTitleLabel,
		UiLabelTextId scoreLabel,
		UiLabelTextId rankTitleLabel,
		UiLabelTextId rankLabel,
		GameObject rankIconYard,
		UiLabelTextId classLabel = null,
		GameObject classObj = null,
		GameObject classIcon1Obj = null,
		GameObject classIcon2Obj = null,
		GameObject classIcon3Obj = null
		)
	{
		// With no label supplied, a fixed sample prize label is built so the fields still get
		// text; its inline text has five comma-separated fields.
		if(lrl==null){
			lrl = new leaguePrizeLabel();
			lrl.kind = (int)leagueLabelComponent.ReplaceComponentKind.Num4Text4TitleBorder;
			lrl.text = "_prizeスコア見出し,_スコア@param1@pt,???,rank=@param1@,";
			lrl.textId = 100;
			lrl.iconId = 0;
			lrl.param1 = "p_1";
			lrl.param2 = "p_2";
			lrl.border = 1234;
		}
		
		// Only prize kinds are handled; any other kind leaves every field untouched.
		if(lrl==null || !lrl.IsKindPrize){
			return;
		}
		//	共通処理
		SetBaseText( lrl,
			scoreTitleLabel,
			scoreLabel,
			rankTitleLabel,
			rankLabel,
			rankIconYard,
			classLabel,
			lrl.border,
			classObj,
			classIcon1Obj,
			classIcon2Obj,
			classIcon3Obj
			);
	}
	
	/// <summary>
	/// ランキング一覧のスコア・ランキング欄を作成する。
	/// </summary>
	public static void RankingLabels(
		leagueRankingLabel lrl,
		UiLabelTextId scoreTitleLabel,
		UiLabelTextId scoreLabel,
		UiLabelTextId winLabel,
		UiLabelTextId lostLabel,
		UiLabelTextId rankTitleLabel,
		UiLabelTextId rankLabel,
		GameObject rankIconYard,
		UiLabelTextId classLabel = null,
		GameObject classObj = null,
		GameObject classIcon1Obj = null,
		GameObject classIcon2Obj = null,
		GameObject classIcon3Obj = null
		)
	{
		// This is the same fallback as PrizeLabels, using sample value 1234 and value2 567.
		if(lrl==null){
			lrl = new leagueRankingLabel();
			lrl.kind = (int)leagueLabelComponent.ReplaceComponentKind.NumTextKind4Icon1Rank100;
			lrl.text = "_rankingスコア見出し,_スコア@param1@pt,???,rank=@param1@,";
			lrl.textId = 100;
			lrl.iconId = 0;
			lrl.param1 = "p_1";
			lrl.param2 = "p_2";
			lrl.value = 1234;
			lrl.value2 = 567;
		}
		
		if(lrl==null || !lrl.IsKindRanking){
			return;
		}
		//	共通処理
		SetBaseText( lrl,
			scoreTitleLabel,
			scoreLabel,
			rankTitleLabel,
			rankLabel,
			rankIconYard,
			classLabel,
			lrl.value,
			classObj,
			classIcon1Obj,
			classIcon2Obj,
			classIcon3Obj
			);
		
		// 独自設定
		SetText(winLabel, lrl.value.ToString());
		// value feeds both the score parameter and the win label, while value2 feeds only the lost
		// label.
		SetText(lostLabel, lrl.value2.ToString());
	}
	
	/// <summary>
	/// 共通処理
	/// </summary>
	private static void SetBaseText(
		leagueLabelComponent	lrl,
		UiLabelTextId scoreTitleLabel,
		UiLabelTextId scoreLabel,
		UiLabelTextId rankTitleLabel,
		UiLabelTextId rankLabel,
		GameObject		  rankIconYard,
		UiLabelTextId classLabel,
		int score_param,
		GameObject			classObj,
		GameObject			classIcon1Obj,
		GameObject			classIcon2Obj,
		GameObject			classIcon3Obj
		)
	{
		// テキスト初期化
		if(lrl.text==null || lrl.text.CompareTo(string.Empty)==0){
			// With no inline text, the five fields come from text resource textId, using
			// sub-entries 1 to 5 in field order.
			SetTextId(scoreTitleLabel, lrl.textId, 1);
			SetTextId(scoreLabel, lrl.textId, 2);
			SetTextId(rankTitleLabel, lrl.textId, 3);
			SetTextId(rankLabel, lrl.textId, 4);
			SetTextId(classLabel, lrl.textId, 5);
		}else{
			// Inline text must split into at least five fields, or reading src_strs[4] throws. The
			// sample prize text splits into five, with the last one empty.
			string[] src_strs = lrl.text.Split(',');
			SetText(scoreTitleLabel, src_strs[0]);
			SetText(scoreLabel, src_strs[1]);
			SetText(rankTitleLabel, src_strs[2]);
			SetText(rankLabel, src_strs[3]);
			SetText(classLabel, src_strs[4]);
		}
		//	パラメータがある場合
		if(scoreLabel){
			// score_param is the prize border or the ranking value, as chosen by the caller.
			scoreLabel.LabelReplaceP1( score_param );
		}
		
		if(rankLabel){
			// icon kinds
			string[] ALP_masks = { "F","E","D","C","B","A","S" };
			string[] ZEN_masks = { "Ｆ","Ｅ","Ｄ","Ｃ","Ｂ","Ａ","Ｓ" };
			// param1 is tried as a half-width rank letter, then as a full-width one, and icon_num
			// stays 0 when neither matches. param1 must not be null here, because
			// CheckSABCDstrsIcon calls Equals on it.
			int icon_num = CheckSABCDstrsIcon( lrl.param1, ALP_masks );
			if(icon_num==0){
				icon_num = CheckSABCDstrsIcon( lrl.param1, ZEN_masks );
			}
			// A rank letter shows as an icon only when an icon holder was given; without one, the
			// letter is written into the rank label instead.
			if(icon_num>0){
				// パラメータアイコンがある場合、スイッチ処理
				if( rankIconYard!=null ){
					if( rankIconYard!= null ){ rankIconYard.SetActive(true); }
					rankLabel.gameObject.SetActive(false);
					// For example, param1 "A" gives 8006, which KotodamaCommon.IconName turns into
					// the icon to set on the holder.
					KotodamaIconKind.IconSet( rankIconYard, KotodamaCommon.IconName(icon_num) );
				}else{
					if( rankIconYard!= null ){ rankIconYard.SetActive(false); }
					rankLabel.gameObject.SetActive(true);
					rankLabel.LabelReplaceP2( lrl.param1 );
				}
			}else{
				// 表記に従うのだ
				rankLabel.gameObject.SetActive(true);
				if( rankIconYard!=null ){
					rankIconYard.SetActive(false); 
				}
				// Ranks that are not letters show as text, with both param1 and param2
				// substituted.
				rankLabel.LabelReplaceP2( lrl.param1 );
				rankLabel.LabelReplaceP3( lrl.param2 );
			}
		}
		if(classLabel){
			// Class text and visibility are applied even when the rank label is absent.
			classLabel.LabelReplaceP4( lrl.leagueRank );
		}
		if(classObj){
			classObj.SetActive(lrl.IsShowClass);
		}
		if(classIcon1Obj){
			// At most one of the three class icons is active, matching leagueClass; a class
			// outside the three hides all of them.
			classIcon1Obj.SetActive(lrl.leagueClass==((int)leagueLabelComponent.LeagueClass.Satellite));
		}
		if(classIcon2Obj){
			classIcon2Obj.SetActive(lrl.leagueClass==((int)leagueLabelComponent.LeagueClass.Major));
		}
		if(classIcon3Obj){
			classIcon3Obj.SetActive(lrl.leagueClass==((int)leagueLabelComponent.LeagueClass.Premium));
		}

	}
	
	//	ラベルにテキストを投入
	private static void SetText(UiLabelTextId lbl, string str){
		if(lbl){
			lbl.SetLabelText(str);
		}
	}
	private static void SetTextId(UiLabelTextId lbl, int id, int no){
		if(lbl){
			lbl.SetText(id, no);
		}
	}
	
	//	SABCDアイコンの場合
	private static int CheckSABCDstrsIcon(string tgt_str, string[] check_strs){
		// The index starts at 1, so the first mask maps to SABC_ICON_ID + 1 and 0 stays free to
		// mean no match. The comparison is exact and case-sensitive.
		int index = 1 ;
		foreach( string mask_str in check_strs ){
			if(tgt_str.Equals(mask_str)){
	    	    return SABC_ICON_ID + index;
			}
			index ++ ;
		}
		return 0;
	}
}
