/*
 * Plays the confirmed league rank result. SetReward looks up the rank row for resultRankId, or the
 * first row with an error log. It then sets the league logo at once, passes the row's background
 * and effect ids to the animator, and requests the result logo resource asynchronously. Update
 * then waits until the animator reports the SetLogo tag and places the result logo once. Update
 * does nothing until SetReward has set isInit and animCtrl.
 */
using UnityEngine;
using UniLinq;

/// <summary>オーディション確定</summary>
public class RewardLeagueRankFix : MonoBehaviour {
	private leagueRankChange lRankChange;

	// インフォラベル
	public UiLabelTextId infoLabel;
	private GameObject leagueLogoYard;
	private GameObject resultLogoYard;
	private bool resultLogoSet;
	private AnimatorPlayController animCtrl;

	private const string LEAGUE_PROPANEL_INT = "LeagueProPanel_int";
	private const string LEAGUE_PROEFFECT_INT = "LeagueProEffect_int";

	/// <summary>
	/// Hashed once per instance, so the per-frame tag check compares integers.
	/// </summary>
	private int TagSetLogo = Animator.StringToHash("SetLogo");

	private int resultLogoId;
	private bool isInit = false;

	/// <summary>オーディションランク確定報酬をセット</summary>
	public void SetReward(leagueRankChange lrc, AnimatorPlayController a_c){

		isInit = true;
		animCtrl = a_c;
		lRankChange = lrc;

		// データを探す
		m_LeagueRank mlr = KotodamaDataManager.getMst<m_LeagueRank>().Where(p => p.id == lrc.resultRankId).FirstOrDefault();
		if(mlr == null){
			Debug.LogError("mlr == null/" + lrc.resultRankId);
			mlr = KotodamaDataManager.getMst<m_LeagueRank>().FirstOrDefault();
		}

		// 初期化
		this.Init(mlr);

		// ランク設定
		leagueLogoYard = this.transform.FindChild("LogoYard").gameObject;
		// The league logo id is 1000 plus the class, e.g. class 2 gives 1002.
		AuditionLogo.LogoSetting2Id(leagueLogoYard, 1000 + mlr.leagueClass);


		// 演出変更
		resultLogoYard = this.transform.FindChild("Rank/TitleYard").gameObject;
		animCtrl.SetIntegerNoCheck(LEAGUE_PROPANEL_INT, mlr.bgImgId);
		animCtrl.SetIntegerNoCheck(LEAGUE_PROEFFECT_INT, mlr.effect);
		resultLogoId = mlr.logoImgId;
		string fullLogoPath = Brinotor.KotodamaCommon.AuditionLogoName(this.resultLogoId);
		// The resource request is made here, before the SetLogo tag that Update waits for.
		SingletonMonoBehaviour<ResourceLoader>.instance.LoadResourceRequestAsync(fullLogoPath, CacheLevel.Normal);
	}

	/// <summary>ランク確定報酬を初期化</summary>
	private void Init(m_LeagueRank mlr){
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		if(!isInit){
			return;
		}

		// resultLogoSet limits the logo placement to the first frame the tag is seen.
		if(!resultLogoSet && animCtrl.TagCheck(TagSetLogo)){
			AuditionLogo.LogoSetting2Id(resultLogoYard, resultLogoId);
			resultLogoSet = true;
		}
	}
}
