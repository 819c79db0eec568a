/*
 * Takes a screenshot after the current frame finishes rendering, then polls each frame until the
 * file appears under persistentDataPath, and calls end_action if one was given; the old file is
 * deleted first so the poll cannot match it.
 */
using UnityEngine;
using System.Collections;
using System.IO;

/// <summary>
/// 画面のスクリーンショットを保存する
/// </summary>
public class CaptureScreenShot : MonoBehaviour
{
	/// <summary>
	/// スクリーンショットを撮る　保存が終わったらend_actionを呼ぶ
	/// </summary>
	public void Capture(string file_name, System.Action end_action)
	{
		StartCoroutine(CaptureCoroutine(file_name, end_action));
	}

	IEnumerator CaptureCoroutine(string file_name, System.Action end_action)
	{
		// 描画が終わってから撮る
		yield return new WaitForEndOfFrame();

		string path = Path.Combine(Application.persistentDataPath, file_name);
		// 前回のファイルが残っていると待たずに終わるので消しておく
		File.Delete(path);
		Application.CaptureScreenshot(file_name);

		// ファイルが書かれるまで待つ
		while (!File.Exists(path)) {
			yield return 0;
		}
		Debug.Log("Capture:" + path);

		if (end_action != null) {
			end_action();
		}
	}
}
