/*
 * Stands in for a browser window. Opening looks up the URL for an id in the m_BrowserUrl master,
 * shows it on the label with any suffix and marks the window active. The close button clears both
 * the label and the flag.
 */
using UnityEngine;
using System.Linq;

/// <summary>
/// ブラウザ（WebView）ウィンドウ
/// ここにはWebViewが無いので、開いたURLをラベルに出して「開いている」状態だけを持つ代わりのもの
/// 閉じるボタンで閉じる
/// </summary>
public class KotodamaWebViewer : MonoBehaviour
{
	// システムウィンドウ（バックキー）表示中はWebViewを隠す
	public static bool WebViewDispOff = false;

	// 閉じるボタン
	public UIButton closeButton;

	// 開いているURL（ページの代わりに出す）
	public UILabel urlLabel;

	void Awake()
	{
		EventDelegate.Add(closeButton.onClick, CloseWindow);
	}

	/// <summary>
	/// 開いている
	/// </summary>
	public bool IsActive { get; private set; }

	/// <summary>
	/// m_BrowserUrlのURLで開く
	/// </summary>
	public void OpenWindow(m_BrowserUrl.Id url_id)
	{
		OpenWindow(url_id, string.Empty);
	}

	/// <summary>
	/// m_BrowserUrlのURLの後ろに追加して開く
	/// </summary>
	public void OpenWindow(m_BrowserUrl.Id url_id, string add_url)
	{
		// If no row matches the id, base_url is null and the label shows only add_url.
		string base_url = KotodamaDataManager.getMst<m_BrowserUrl>()
			.Where(p => p.id == (int)url_id)
			.Select(p => p.url)
			.FirstOrDefault();
		urlLabel.text = base_url + add_url;
		Debug.Log("WebView Open:" + urlLabel.text);
		IsActive = true;
	}

	void CloseWindow()
	{
		Debug.Log("WebView Close:" + urlLabel.text);
		urlLabel.text = string.Empty;
		IsActive = false;
	}
}
