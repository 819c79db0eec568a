/*
 * Relays NGUI press events on a slider knob. While the knob is held, the hold action runs on the
 * press and then every frame from Update. Releasing runs the release action once.
 */
using UnityEngine;

// 音量スライダーのつまみ：押している間と離した時に処理を呼ぶ
public class OptionButtonSlider : MonoBehaviour
{
	private System.Action holdPressAction;
	private System.Action releasePressAction;
	private bool isPress;

	// 押している間（毎フレーム）
	public void SetActionHoldPress(System.Action action)
	{
		holdPressAction = action;
	}

	// 離した時
	public void SetActionReleasePress(System.Action action)
	{
		releasePressAction = action;
	}

	private void OnPress(bool is_pressed)
	{
		isPress = is_pressed;
		if (is_pressed) {
			HoldPress();
		} else if (releasePressAction != null) {
			releasePressAction();
		}
	}

	private void Update()
	{
		if (isPress) {
			HoldPress();
		}
	}

	private void HoldPress()
	{
		if (holdPressAction != null) {
			holdPressAction();
		}
	}
}
