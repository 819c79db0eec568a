/*
 * Fills one prize row. It hides all three label groups, then shows and initialises the one that
 * matches the prize label kind. It also loads the prize set's items when there is one, sets the
 * obtained and current-target icons, and links the row button to the reward window.
 */
using UnityEngine;
using Brinotor;

/// <summary>
/// リーグ賞品リスト内部
///		:LeaguePrze.ScrollView用クラス
/// </summary>
public class LeaguePrizeList : MonoBehaviour
{
	// テキスト
	public LeaguePrizeListRank objClass;
	public LeaguePrizeListRanking objRanking;
	public LeaguePrizeListEventScore objEventScore;
	// アイテム
	public PrizeItemGroup prizeItemGroup;
	// 獲得済みObj
	public GameObject ClearIconObj;
	// 現在条件Obj
	public GameObject FocusObj;
	s_LeaguePrize sLeaguePrize;

	public UIButton prizeBtn;

	public void SetPrizeComponent(s_LeaguePrize slp, RewardWindowController reward_window)
	{
		sLeaguePrize = slp;

		objClass.gameObject.SetActive(false);
		objRanking.gameObject.SetActive(false);
		objEventScore.gameObject.SetActive(false);

		Debug.Log("SetPrizeComponent:kind=" + slp.prizeLabel.kind);

		// Class kinds use objClass, event points use objEventScore, and fixed or percent rankings
		// use objRanking. Any other kind leaves all three hidden.
		switch((leagueLabelComponent.labelKind)slp.prizeLabel.kind) {
			case leagueLabelComponent.labelKind.PrizeClassSatellite:
			case leagueLabelComponent.labelKind.PrizeClassPremier:
				objClass.gameObject.SetActive(true);
				objClass.Init(slp);
				break;
			case leagueLabelComponent.labelKind.PrizeEventPoint:
				objEventScore.gameObject.SetActive(true);
				objEventScore.Init(slp);
				break;
			case leagueLabelComponent.labelKind.PrizeFixRanking:
			case leagueLabelComponent.labelKind.PrizePercentRanking:
				objRanking.gameObject.SetActive(true);
				objRanking.Init(slp);
				break;
		}
		// Only a positive prize set number loads items. 0 or less leaves the item group unchanged.
		if(slp.prizeSetNo > 0) {
			prizeItemGroup.InitPrizeSet(slp.prizeSetNo);
		}

		ClearIconObj.SetActive(slp.prizeLabel.getFlag);
		FocusObj.SetActive(slp.prizeLabel.interimFlag);

		// 報酬ウィンドウ 2014/09/19 追加
		prizeItemGroup.rewardWindow = reward_window;
		EventDelegate.Add(prizeBtn.onClick, prizeItemGroup.prizeInfoOpen);
	}

	// Use this for initialization
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{

	}
}
