/*
 * Shows one status type as a number and two fill gauges, and can optionally let the player move
 * points into that type with plus and minus buttons. InitGauge gets its cap from the character's
 * level data and calls ButtonActiveChange(0), so both buttons start disabled. InitGaugeBonus takes
 * the cap and a callback instead, and leaves the button state to a later ButtonActiveChange call.
 * Each click changes changePoint first, asks the callback to accept a one-point change, undoes the
 * change if the callback refuses, and then redraws.
 */
using Brinotor;
using UnityEngine;

// タイプ1つ分のゲージ（報酬の表示・ステータスポイントの振り分け）
public class TypeGauge : MonoBehaviour
{
	public UILabel typeName;		// タイプ名
	public UILabel paramLabel;		// 値
	public UILabel addLabel;		// 加算値
	public UISprite baseGauge;		// 値のゲージ
	public UISprite addGauge;		// 加算後のゲージ
	public UIButton plusButton;		// 振り分け＋
	public UIButton minusButton;	// 振り分け－
	public int changePoint;			// 振り分けたポイント

	private int baseParam;
	private int addParam;
	private int maxParam;
	private System.Func<int, bool> pointChangeAction;

	private void Awake()
	{
		EventDelegate.Add(plusButton.onClick, PlusClick);
		EventDelegate.Add(minusButton.onClick, MinusClick);
	}

	// 今の値と増える値（ゲージの最大はキャラのステータス上限）
	public void InitGauge(int base_param, int add_param)
	{
		m_CharaLv mch = KotodamaCommon.myStatus.GetSeiyu().mCharaLv;
		int max = 0;
		if (mch != null) {
			max = mch.maxStatusTypeVol;
		}
		InitParam(base_param, add_param, max, null);
		ButtonActiveChange(0);
	}

	// ステータスポイントの振り分け用（bonus:ドレスとアビリティの分）
	public void InitGaugeBonus(int base_param, int bonus_param, int max, System.Func<int, bool> change_action)
	{
		InitParam(base_param, bonus_param, max, change_action);
	}

	// 残りポイントで＋－ボタンの有効を切り替える
	public void ButtonActiveChange(int status_point)
	{
		// Plus is enabled only while points remain and the shown value is below the cap. For
		// example, base 8 plus 2 already assigned against a cap of 10 disables plus.
		plusButton.isEnabled = (status_point > 0 && baseParam + changePoint < maxParam);
		minusButton.isEnabled = (changePoint > 0);
	}

	private void InitParam(int base_param, int add_param, int max, System.Func<int, bool> change_action)
	{
		baseParam = base_param;
		addParam = add_param;
		maxParam = max;
		pointChangeAction = change_action;
		// Re-initialising drops any points that were assigned earlier.
		changePoint = 0;
		GaugeUpdate();
	}

	private void PlusClick()
	{
		changePoint++;
		// The callback receives +1, or -1 in MinusClick. Returning false means the change is
		// refused, so the counter is rolled back before the redraw.
		if (!pointChangeAction(1)) {
			changePoint--;
		}
		GaugeUpdate();
	}

	private void MinusClick()
	{
		changePoint--;
		if (!pointChangeAction(-1)) {
			changePoint++;
		}
		GaugeUpdate();
	}

	private void GaugeUpdate()
	{
		int now_param = baseParam + changePoint;
		paramLabel.text = now_param.ToString();
		addLabel.text = (addParam > 0) ? "+" + addParam : string.Empty;
		// The fill is the value divided by the cap, and a cap of 0 gives an empty gauge instead of
		// dividing by zero. For example, value 30, bonus 10 and cap 100 give fills of 0.3 and 0.4.
		baseGauge.fillAmount = (maxParam > 0) ? (float)now_param / maxParam : 0f;
		addGauge.fillAmount = (maxParam > 0) ? (float)(now_param + addParam) / maxParam : 0f;
	}
}
