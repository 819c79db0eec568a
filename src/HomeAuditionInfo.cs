/*
 * Shows the audition BP gauge, current and maximum BP, and the time until the next recovery,
 * refreshed once per second by the Start coroutine.
 */
using UnityEngine;
using System.Collections;

public class HomeAuditionInfo : MonoBehaviour {
	
	public UISprite gaugeBp;
	public UiLabelTextId auditionStamina;
	public UiLabelTextId auditionRecoverTime;

	private void SetAuditionData()
	{
		m_GeneralSetting mgs = KotodamaDataManager.m_general;
		u_Chara uchara = KotodamaDataManager.u_chara;

		int remainingTime = 0;

		// BP経過判断
		int elapsed = uchara.bpMaxTime - KotodamaDataManager.nowTime;
		// elapsed is the time left until BP is full. Its remainder by the recovery interval is the
		// time to the next point: 250 left with interval 60 gives 10. A non-positive interval is
		// replaced by 1 to avoid dividing by zero, and at full BP the time is 0.
		if (elapsed > 0)
		{
			// リカバリー時間取得
			int time_rec = mgs.bpRecoverTime <= 0 ? 1 : mgs.bpRecoverTime;

			// BP経過時間のを計算
			remainingTime = elapsed % time_rec;
		}

		// BPゲージ計算
		float percent = (float)uchara.bp/(float)mgs.bpMax;

		gaugeBp.gameObject.SetActive(true);
		gaugeBp.fillAmount = percent;
		auditionRecoverTime.SetTextMode(UiLabelTextId.TextMode.TimeSpan);
		auditionRecoverTime.SetLabel();
		auditionRecoverTime.LabelDateTime(remainingTime);
		auditionStamina.LabelReplaceP1ReWrite(uchara.bp);
		auditionStamina.LabelReplaceP2(mgs.bpMax);
	}

	/// <summary>
	/// Unity runs Start as a coroutine; it loops until the object is disabled or destroyed.
	/// </summary>
	private IEnumerator Start ()
	{
		bool loop = true;
		while(loop)
		{
			SetAuditionData();
			//コルーチンで１秒ごとの処理;
			yield return new WaitForSeconds(1f);
		}
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
