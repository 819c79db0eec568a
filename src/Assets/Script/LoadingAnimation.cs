using UnityEngine;

/// <summary>
/// ロード中の表示（進捗バー）
/// </summary>
public class LoadingAnimation : MonoBehaviour
{
	// 進捗 0～1
	public float loadProgress;

	// 進捗バー
	public UISprite progressBar;

	void Update()
	{
		progressBar.fillAmount = loadProgress;
	}
}
