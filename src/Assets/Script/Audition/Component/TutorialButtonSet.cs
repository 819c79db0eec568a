/*
 * Disables its own UIButton only during a tutorial step that restricts buttons and has no entry
 * for BtnName at the current substep. isEnabled is written only when that result flips.
 */
using UnityEngine;

/// <summary>
/// チュートリアル中のボタン制限
/// ボタンを制限するステップでは、BtnName が今のステップのボタンのときだけ押せる
/// </summary>
public class TutorialButtonSet : MonoBehaviour
{
	// ボタン名（m_TutorialButtonControl.btnName）
	public string BtnName = string.Empty;

	UIButton button;

	// 制限中
	bool lockFlag;

	void Awake()
	{
		button = GetComponent<UIButton>();
	}

	void Update()
	{
		if (button == null) return;	// ボタンの無いオブジェクト

		bool lock_flag = TutorialSystem.TutorialFlag
			&& TutorialSystem.IsButtonStep
			&& TutorialSystem.ButtonControl(BtnName) == null;
		if (lock_flag == lockFlag) return;

		lockFlag = lock_flag;
		button.isEnabled = !lockFlag;
	}
}
