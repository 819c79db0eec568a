/*
 * Keeps one persistent holder for the shared loading indicator and tutorial UI. On its first Awake
 * it loads the UiAccess prefab from Resources, parents it under itself and exposes the prefab's
 * two components.
 */
using UnityEngine;

/// <summary>
/// シーンをまたぐ共通UI（通信中表示・チュートリアル）への入り口
/// 最初に使われた時にUIのプレハブを読み込んで常駐させる
/// </summary>
public class KotodamaUiAccess : SingletonMonoBehaviour<KotodamaUiAccess>
{
	// 共通UIのプレハブ（Resources）
	const string UI_PREFAB_NAME = "UiAccess";

	// チュートリアル
	public TutorialSystem tutorialSystem { get; private set; }

	// 通信中表示
	public UiHttpAccess uiHttpAccess { get; private set; }

	void Awake()
	{
		// A duplicate from a later scene destroys itself, so only the singleton builds the UI.
		if (this != KotodamaUiAccess.instance) {
			Destroy (this.gameObject);
			return;
		}

		DontDestroyOnLoad (this.gameObject);

		GameObject ui = Instantiate(Resources.Load(UI_PREFAB_NAME)) as GameObject;
		NguiSupport.SetParent(ui, transform);
		uiHttpAccess = ui.GetComponent<UiHttpAccess>();
		tutorialSystem = ui.GetComponent<TutorialSystem>();
	}
}
