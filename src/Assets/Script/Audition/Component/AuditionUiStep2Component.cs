/*
 * Fills one step-2 row and then reveals its difficulty icons one at a time. SetComponent sets the
 * title, the frame color, the remaining time and the NEW icon. It collects the distinct
 * difficulties into an ascending queue and sets a start delay. Update counts that delay down and
 * fills the next icon slot from the head of the queue, repeating until the queue is empty.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class AuditionUiStep2Component : MonoBehaviour {

	public UiLabelTextId titleLabel;
	public UiLabelTextId timeLimitLabel;
	public GameObject dlIcon;
	public GameObject newIcon;
	public UISprite baseWakuSpr;

	/// <summary>
	/// Icon slots filled left to right in ascending difficulty; their count caps how many
	/// difficulties are shown.
	/// </summary>
	public List<GameObject> dificultIconYardList = new List<GameObject>();

	/// <summary>
	/// Queue of difficulties still to show, consumed from the front by Update.
	/// </summary>
	List<int> diffList = new List<int>();
	/// <summary>
	/// Seconds until the next icon appears; a negative value means nothing is left to do.
	/// </summary>
	float wait_time;
	/// <summary>
	/// Index of the next slot in dificultIconYardList to fill.
	/// </summary>
	int diffIdx;

	public void SetComponent(m_Audition audition, List<m_Audition> a_d_list, bool is_new, int end_time )
	{
		titleLabel.SetTextId(audition.textId);

		//色による背景切替
		string wakuStr = "uiList0001";
		switch(audition.color)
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

		//残り時間
		if ( Brinotor.KotodamaCommon.EndDateForeverCheck(end_time) )
		{
			//無限の場合は表示無し
			timeLimitLabel.gameObject.SetActive( false );
		}
		else
		{
			// Shows end_time minus the current time, the time left, when the end is not marked as
			// forever.
			timeLimitLabel.LabelDateTime( end_time - KotodamaDataManager.nowTime );
		}

		dlIcon.SetActive(false);
		newIcon.SetActive(is_new);

		//難易度
		diffList.Clear();
		foreach (m_Audition m_a in a_d_list)
		{
			//新商品発表のものは除く
			if ( m_a.showCate != (int)m_Audition.ShowCate.newGoodsAboutTo)
			{
				//出現難易度を覚える
				if ( ! diffList.Contains(m_a.difficulty) )
				{
					diffList.Add( m_a.difficulty );
				}
			}
		}
		diffList.Sort();

		//登録のほうが少ない場合は、小さい難易度を削る
		if ( dificultIconYardList.Count < diffList.Count )
		{
			// Drops the lowest difficulties so the rest fit: difficulties {1,2,3,4} with three
			// slots leave {2,3,4}.
			int removeNum = diffList.Count - dificultIconYardList.Count;
			diffList.RemoveRange( 0, removeNum );
		}

		diffIdx = 0;

		//難易度のロゴの表示タイミング調整用
		wait_time = 0.1f + ( ( audition.id % 10 ) * 0.02f );
	}

	void Update () {

		if ( wait_time < 0.0f )
		{
			return;
		}

		// After the queue empties, this subtraction pushes the timer below zero and the first
		// check returns from then on.
		wait_time -= Time.deltaTime;

		if ( wait_time > 0.0f )
		{
			return;
		}

		if ( diffList.Count > 0 )
		{
			//難易度表示
			AuditionLogo.DifficultSetting2Id( dificultIconYardList[diffIdx], diffList[0], AuditionLogo.DifficultIcon.Ssize );

			diffList.RemoveAt(0);
			diffIdx++;

			// Icons after the first follow 0.1 s apart.
			wait_time = 0.1f;
		}
	}
}
