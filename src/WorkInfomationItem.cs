/*
 * Fills one list row from a work's master data, then sets up its three prize groups in Update, one
 * each as the row's timer passes 0.1, 0.2 and 0.3 seconds. A counter shared by all rows starts
 * each new row's timer up to 0.18 s lower, so prize loading is staggered across rows.
 */
using UnityEngine;

public class WorkInfomationItem : MonoBehaviour
{
	// 時間差（プレゼント枠）
	private const float WAIT_PRIZE1 = 0.1f;

	// 時間差（プレゼント枠）
	private const float WAIT_PRIZE2 = 0.2f;

	// 時間差（プレゼント枠）
	private const float WAIT_PRIZE3 = 0.3f;

	public UiLabelTextId titleLabel;
	public UiLabelTextId timeLabel;
	public UiLabelTextId costLabel;
	public UiLabelTextId moneyLabel;
	public UiLabelTextId timeLimitLabel;
	public GameObject costIconObj;
	public GameObject NewIconObj;

	public PrizeItemGroup prize01;
	public PrizeItemGroup prize02;
	public PrizeItemGroup prize03;

	public UISprite baseWakuSpr;

	public void SetInfomation(m_Work mw, bool new_flag )
	{
		// Colors 1 to 3 pick a frame sprite; any other value keeps the default frame.
		string waku_name = "uiList0001";
		switch( mw.color )
		{
			case 1:
				waku_name = "uiList1001";
				break;
			case 2:
				waku_name = "uiList1002";
				break;
			case 3:
				waku_name = "uiList1003";
				break;
		}

		baseWakuSpr.spriteName = waku_name;

		titleLabel.SetTextId(mw.textId);

		NewIconObj.SetActive(new_flag);
	
		timeLabel.SetTextNo(2);
		timeLabel.LabelDateTime(mw.term);

		costLabel.LabelReplaceP1(mw.stamina);

		// A positive endTime shows the time left until it; otherwise the label is blank.
		if( mw.endTime>0 )
		{
			timeLimitLabel.LabelDateTime( mw.endTime - KotodamaDataManager.nowTime );
		}
		else
		{
			timeLimitLabel.SetLabelText( string.Empty );
		}

		// お仕事の実行にかかる費用
		if( mw.resourceKind != 0 )
		{
			// A nonzero resourceKind shows the cost icon and amount; zero hides the icon and
			// blanks the label.
			costIconObj.SetActive(true);
			KotodamaIconKind.IconSet( costIconObj, KotodamaIconKind.IconName(mw.resourceKind, mw.resourcePrm1, WorkCalc.Prize2ResouceParam2( mw )) );
			moneyLabel.LabelReplaceP1ReWrite( WorkCalc.Prize2ResouceParam2( mw ) );
		}
		else
		{
			costIconObj.SetActive(false);
			moneyLabel.SetLabelText( string.Empty );
		}

		lmCount++;
		// The counter is static and rises before the modulo, so the 13th row gives 13 % 10 = 3 and
		// a start of -0.06, and its first prize loads 0.16 s later.
		wait_pg = (lmCount%10) * (-0.02f);
		mWork = mw;
	}

	private static int lmCount = 0;
	private float wait_pg = 0f;
	private m_Work mWork;

	private void Update()
	{

		float old_pg = wait_pg;
		wait_pg += Time.deltaTime;

		// Each group loads only on the frame when the timer crosses its threshold; SetInfomation
		// resets the timer, so calling it again reloads all three groups.
		if( wait_pg>=WAIT_PRIZE1 && old_pg<WAIT_PRIZE1 )
		{
			prize01.InitPrizeSet( mWork.prizeSetId1 );
		}
		if( wait_pg>=WAIT_PRIZE2 && old_pg<WAIT_PRIZE2 )
		{
			prize02.InitPrizeSet( mWork.prizeSetId2 );
		}
		if( wait_pg>=WAIT_PRIZE3 && old_pg<WAIT_PRIZE3 )
		{
			prize03.InitPrizeSet( mWork.prizeSetId3 );
		}
	}
}
