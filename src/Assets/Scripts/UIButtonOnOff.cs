/*
 * A toggle button. Each click flips nowSwitch, shows OnObj or OffObj to match, and calls the
 * registered callbacks with the new state. ChangeActive changes only the state and the display,
 * while clicks, SwitchOnActive and SwitchOffActive also call the callbacks. Awake hooks up the
 * click and applies the inspector value of nowSwitch.
 */
using UnityEngine;

// 押すたびにOn/Offが切り替わるボタン
[RequireComponent(typeof(UIButton))]
public class UIButtonOnOff : MonoBehaviour
{
	public GameObject OnObj;		// On時の表示
	public GameObject OffObj;		// Off時の表示
	public bool nowSwitch;			// 現在の状態（true:On）

	private UIButton button;
	private System.Action<bool> onOffAction;			// 切り替え時の処理
	private System.Action<int, bool> onOffIndexAction;	// 切り替え時の処理（番号つき）
	private int actionIndex;

	UIButton uiButton {
		get {
			// The component is fetched on first use, so isEnabled works from any point in the
			// object's life.
			if (button == null) {
				button = GetComponent<UIButton>();
			}
			return button;
		}
	}

	public bool IsOnActive {
		get { return nowSwitch; }
	}

	public bool isEnabled {
		get { return uiButton.isEnabled; }
		set { uiButton.isEnabled = value; }
	}

	private void Awake()
	{
		EventDelegate.Add(uiButton.onClick, OnClickButton);
		ChangeActive(nowSwitch);
	}

	// 切り替え時の処理
	public void SetAction(System.Action<bool> action)
	{
		onOffAction = action;
	}

	// 切り替え時の処理と今の状態（処理は呼ばない）
	public void SetAction(System.Action<bool> action, bool flag)
	{
		SetAction(action);
		ChangeActive(flag);
	}

	// 番号つきの切り替え時の処理（同じ処理を複数のボタンで使う時）
	public void SetActionIndex(int idx, System.Action<int, bool> action)
	{
		actionIndex = idx;
		onOffIndexAction = action;
	}

	// 表示のみ切り替え（処理は呼ばない）
	public void ChangeActive(bool flag)
	{
		nowSwitch = flag;
		OnObj.SetActive(flag);
		OffObj.SetActive(!flag);
	}

	// Onにして処理を呼ぶ
	public void SwitchOnActive()
	{
		ChangeActive(true);
		CallAction();
	}

	// Offにして処理を呼ぶ
	public void SwitchOffActive()
	{
		ChangeActive(false);
		CallAction();
	}

	private void OnClickButton()
	{
		ChangeActive(!nowSwitch);
		CallAction();
	}

	private void CallAction()
	{
		// When both callbacks are set, both run, the plain one first.
		if (onOffAction != null) {
			onOffAction(nowSwitch);
		}
		if (onOffIndexAction != null) {
			onOffIndexAction(actionIndex, nowSwitch);
		}
	}
}
