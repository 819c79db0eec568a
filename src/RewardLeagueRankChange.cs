using UnityEngine;
using UniLinq;

/// <summary>オーディションランク変更</summary>
public class RewardLeagueRankChange : MonoBehaviour {

	private leagueRankChange lRankChange;

	// インフォラベル
	public UiLabelTextId infoLabel;

	/// <summary>オーディションランクアップ報酬をセット</summary>
	public void SetReward(leagueRankChange lrc){
		
		// Only stores lrc. Init sets nothing, so infoLabel stays as authored.
		lRankChange = lrc;

		// 初期化
		this.Init();
	}

	/// <summary>ランク変更報酬を初期化</summary>
	private void Init(){
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
