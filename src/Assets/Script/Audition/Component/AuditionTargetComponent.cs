/*
 * Builds one audition's result panel. Init caches the master record and the player's record for
 * it, sets the difficulty sprite and the best score and chain labels, then wires twelve rank
 * entries (Score, Chain and Quest, each from C to S) into rankList in that fixed order. PlayStart
 * takes one flag per entry, shows the entries that are not new at once and marks the rest. The
 * coroutine started in Start then reveals the marked entries one by one and sets IsStart when it
 * is done.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AuditionTargetComponent : MonoBehaviour {
	const int BASE_TEXT_ID = 54000000;

	/// <summary>
	/// Adds ex_id to the fixed base, so an ex_id of 5 gives 54000005.
	/// </summary>
	int AuditionTextId(int ex_id)
	{
		return (BASE_TEXT_ID + ex_id);
	}
	
	/// <summary>
	/// Master record passed to Init; each rank entry is handed this same object.
	/// </summary>
	m_Audition		mAudition;
	/// <summary>
	/// The player's saved record for mAudition; it is null when the player has none, and the labels
	/// then show 0.
	/// </summary>
	u_Audition		uAudition;
	public bool IsStart
	{
		get;
		private set;
	}
	/// <summary>
	/// Filled by Init in Score C→S, Chain C→S, Quest C→S order; PlayStart's flag list is matched to
	/// it by index.
	/// </summary>
	public List<AuditionRankComponent> rankList = new List<AuditionRankComponent>();

	//難易度
	public m_Audition.Difficult		rankDifficult;

	[ReadOnlyAttribute]
	public	int		debugAuditionId;

	//景品エフェクト
	GameObject prizePrefab;

	//演出用開始フラグ
	bool PlayStartCheck;

	/// <summary>
	/// Finds the named child and reuses its AuditionRankComponent, adding one only when it is
	/// absent. Passing no_disp_state true skips the first display so a later PlayStart can decide
	/// when each entry appears.
	/// </summary>
	void SetRankComponent(string find_child, AuditionRankComponent.RankType r_type, AuditionRankComponent.RankLevel r_level, AuditionRankComponent.OnClickDelegate on_click_delegate, bool no_disp_state )
	{
		GameObject tgt_obj = gameObject.transform.FindChild(find_child).gameObject;

		AuditionRankComponent rank_comp = tgt_obj.GetComponent<AuditionRankComponent>();
		
		if ( ! rank_comp )
		{
			rank_comp = tgt_obj.AddComponent<AuditionRankComponent>();
		}

		rank_comp.Init( r_type, r_level, mAudition, on_click_delegate, prizePrefab );
	
		if ( ! no_disp_state )
		{
			rank_comp.DispState();
		}

		// The append order fixes the index each entry gets in PlayStart.
		rankList.Add(rank_comp);
	}

	/// <summary>
	/// Hides Component.GetComponentInChildren for this class: it looks up one named descendant path
	/// rather than searching all children.
	/// </summary>
	T GetComponentInChildren<T>( string find_child ) where T : Component
	{
		GameObject tgt_obj = gameObject.transform.FindChild(find_child).gameObject;
		return tgt_obj.GetComponent<T>();
	}
	
	public void Init(m_Audition ma, AuditionRankComponent.OnClickDelegate on_click_delegate, GameObject prize_prefab, bool no_disp_state = false )
	{
		// Clearing first keeps a second Init from leaving twelve stale entries ahead of the new
		// ones.
		rankList.Clear();
		
		uAudition	= AuditionCalc.mAudition2uAudition(ma);
		mAudition = ma;
		rankDifficult = (m_Audition.Difficult)mAudition.difficulty;
		debugAuditionId = mAudition.id;
		prizePrefab = prize_prefab;

		//難易度画像
		int sprNo = (int)rankDifficult;
		// The difficulty value becomes the sprite suffix, so difficulty 3 gives
		// "AuditionBGParts0203".
		string bgStr = string.Format("AuditionBGParts020{0}", sprNo);
		GetComponentInChildren<UISprite>( "Logo/Sprite" ).spriteName = bgStr;
		
		//記録
		if (uAudition != null)
		{
			GetComponentInChildren<UiLabelTextId>( "LabelHighScore").LabelReplaceP1ReWrite( uAudition.maxScore );
			GetComponentInChildren<UiLabelTextId>( "LabelHighChain").LabelReplaceP1ReWrite( uAudition.maxChain );
		}
		else
		{
			GetComponentInChildren<UiLabelTextId>( "LabelHighScore").LabelReplaceP1ReWrite( 0 );
			GetComponentInChildren<UiLabelTextId>( "LabelHighChain").LabelReplaceP1ReWrite( 0 );
		}

		//ランク情報
		SetRankComponent("ListScore/RankC", AuditionRankComponent.RankType.Score, AuditionRankComponent.RankLevel.C, on_click_delegate, no_disp_state );
		SetRankComponent("ListScore/RankB", AuditionRankComponent.RankType.Score, AuditionRankComponent.RankLevel.B, on_click_delegate, no_disp_state );
		SetRankComponent("ListScore/RankA", AuditionRankComponent.RankType.Score, AuditionRankComponent.RankLevel.A, on_click_delegate, no_disp_state );
		SetRankComponent("ListScore/RankS", AuditionRankComponent.RankType.Score, AuditionRankComponent.RankLevel.S, on_click_delegate, no_disp_state );

		SetRankComponent("ListChain/RankC", AuditionRankComponent.RankType.Chain, AuditionRankComponent.RankLevel.C, on_click_delegate, no_disp_state );
		SetRankComponent("ListChain/RankB", AuditionRankComponent.RankType.Chain, AuditionRankComponent.RankLevel.B, on_click_delegate, no_disp_state );
		SetRankComponent("ListChain/RankA", AuditionRankComponent.RankType.Chain, AuditionRankComponent.RankLevel.A, on_click_delegate, no_disp_state );
		SetRankComponent("ListChain/RankS", AuditionRankComponent.RankType.Chain, AuditionRankComponent.RankLevel.S, on_click_delegate, no_disp_state );

		SetRankComponent("ListQuest/RankC", AuditionRankComponent.RankType.Quest, AuditionRankComponent.RankLevel.C, on_click_delegate, no_disp_state );
		SetRankComponent("ListQuest/RankB", AuditionRankComponent.RankType.Quest, AuditionRankComponent.RankLevel.B, on_click_delegate, no_disp_state );
		SetRankComponent("ListQuest/RankA", AuditionRankComponent.RankType.Quest, AuditionRankComponent.RankLevel.A, on_click_delegate, no_disp_state );
		SetRankComponent("ListQuest/RankS", AuditionRankComponent.RankType.Quest, AuditionRankComponent.RankLevel.S, on_click_delegate, no_disp_state );
	}

	/// <summary>
	/// The coroutine checks PlayStartCheck only at its start, so the staged reveal runs only if
	/// PlayStart was called before this object's Start.
	/// </summary>
	void Start () {
		StartCoroutine(ScenePlayClear());
	}

	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// Redraws every rank entry, including those that PlayStart held back as new.
	/// </summary>
	public void Restart()
	{
		foreach (AuditionRankComponent r_comp in rankList)
		{
			r_comp.DispState();
		}
	}

	public void PlayStart( List<bool> new_prize_list )
	{
		// A flag list whose length differs from rankList is logged and ignored, so no entry
		// changes.
		if ( new_prize_list.Count != rankList.Count )
		{
			Debug.LogError("PlayStart。フラグの数が合いません");
			return;
		}

		for ( int ii = 0; ii < new_prize_list.Count; ii++ )
		{
			rankList[ii].IsNewPrize = new_prize_list[ii];

			//NEWの場合はまだ表示しない（ScenePlayClearにて演出実行）
			if ( ! rankList[ii].IsNewPrize )
			{
				rankList[ii].DispState();
			}
		}

		PlayStartCheck = true;
	}

	IEnumerator ScenePlayClear()
	{
		if ( ! PlayStartCheck )
		{
			yield break;
		}

		// Waits 1 s before the first reveal and 0.2 s after each new entry, so three new prizes
		// set IsStart about 1.6 s after Start.
		yield return new WaitForSeconds(1.0f);

		foreach(AuditionRankComponent r_comp in rankList)
		{
			if ( r_comp.IsNewPrize )
			{
				//NEWの場合はここで表示
				r_comp.DispState();

				yield return new WaitForSeconds(0.2f);
			}
		}

		IsStart = true;
	}
}
