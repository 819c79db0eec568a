/*
 * Shows a league class promotion message and logo. SetReward finds the rank row for the change's
 * classUpId and falls back to the first row, with an error log, when none matches. Init then sets
 * a text id and a logo id by the row's class: 2 and 3 each set both, and any other class changes
 * nothing.
 */
using UnityEngine;
using UniLinq;

/// <summary>オーディション昇格</summary>
public class RewardLeagueClassUp : MonoBehaviour {
	// テキストのメッセージ
	private const int MajorClassUpTextId = 60300012;
	private const int PremiumClassUpTextId = 60300013;
	// ロゴ
	private const int MajorClassUpLogoId = 1002;
	private const int PremiumClassUpLogoId = 1003;

	private leagueRankChange lRankChange;

	// インフォラベル
	public UiLabelTextId infoLabel;

	// オブジェクト差し替え
	public GameObject logoYard;

	/// <summary>オーディションランクアップ報酬をセット</summary>
	public void SetReward(leagueRankChange lrc){
		
		lRankChange = lrc;

		// データを探す
		m_LeagueRank mlr = KotodamaDataManager.getMst<m_LeagueRank>().Where(p => p.id == lrc.classUpId).FirstOrDefault();
		if(mlr == null){
			Debug.LogError("mlr == null");
			// The fallback hands Init the first master row; if the table is empty, mlr stays null.
			mlr = KotodamaDataManager.getMst<m_LeagueRank>().FirstOrDefault();
		}

		// 初期化
		this.Init(mlr);
	}

	/// <summary>ランク変更報酬を初期化</summary>
	private void Init(m_LeagueRank mlr){

		// メッセージ
		if(mlr.leagueClass == 1){

		}else if(mlr.leagueClass == 2){
			infoLabel.SetTextId(MajorClassUpTextId);
			// ロゴ
			AuditionLogo.LogoSetting2Id(logoYard, MajorClassUpLogoId);

		}else if(mlr.leagueClass == 3){
			infoLabel.SetTextId(PremiumClassUpTextId);
			// ロゴ
			AuditionLogo.LogoSetting2Id(logoYard, PremiumClassUpLogoId);

		}

	}
}
