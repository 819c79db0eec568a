/*
 * Shows a league rank-up. SetReward finds the rank row for rankUpId, or the first row with an
 * error log when none matches. Init writes the rank name text and activates only the class object
 * at index leagueClass minus one.
 */
using UnityEngine;
using System.Collections.Generic;
using UniLinq;

/// <summary>オーディションランクアップ時の演出</summary>
public class RewardLeagueRankUp : MonoBehaviour {

	private leagueRankChange lRankChange;

	// インフォラベル
	public UiLabelTextId infoLabel;
	// ランク名ラベル
	public UiLabelTextId classLabel;

	// ランクオブジェクト
	public List<GameObject> classObjectList;

	/// <summary>オーディションランクアップ報酬をセット</summary>
	public void SetReward(leagueRankChange lrc){
		
		lRankChange = lrc;

		// データを探す
		m_LeagueRank mlr = KotodamaDataManager.getMst<m_LeagueRank>().Where(p => p.id == lrc.rankUpId).FirstOrDefault();
		if(mlr == null){
			Debug.LogError("mlr == null");
			mlr = KotodamaDataManager.getMst<m_LeagueRank>().FirstOrDefault();
		}

		// 初期化
		this.Init(mlr);
	}

	/// <summary>ランク変更報酬を初期化</summary>
	private void Init(m_LeagueRank mlr){

		// ランク名
		classLabel.SetTextId(mlr.textId);

		// クラス
		int count = mlr.leagueClass - 1;
		// count starts at leagueClass − 1 and drops by one per object, so only that index is
		// active, e.g. class 3 activates the third; class 0 or one past the list activates none.
		foreach(GameObject obj in classObjectList){
			if(count == 0){
				obj.SetActive(true);
				
			}else{
				obj.SetActive(false);
			}
			count--;
		}
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
