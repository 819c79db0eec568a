/*
 * Collects device and hardware details from Unity's SystemInfo into a static dictionary once, logs
 * each entry, and draws them as stacked GUI text boxes. Start fills the cache, later GetSysInfo
 * calls return the same dictionary, and OnGUI reads it on every GUI pass.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// システム情報を出力
/// </summary>
public class SystemInfoTest : MonoBehaviour
{
	//辞書で登録
	private static Dictionary<string,string> m_dicSysInfo;
	
	/// <summary>
	/// システム情報を取得
	/// </summary>
	/// <returns>The system info.</returns>
	public static Dictionary<string,string> GetSysInfo()
	{
		
		//一度初期化したら処理しない
		if   (m_dicSysInfo != null) 
		{
			return m_dicSysInfo;
		}
		
		//初期化
		m_dicSysInfo = new Dictionary<string,string>();
		
		//値のセット
		m_dicSysInfo.Add("operatingSystem",SystemInfo.operatingSystem);
		m_dicSysInfo.Add("deviceUniqueIdentifier",SystemInfo.deviceUniqueIdentifier);
		m_dicSysInfo.Add("deviceModel", SystemInfo.deviceModel);
		m_dicSysInfo.Add("deviceName",SystemInfo.deviceName);
		m_dicSysInfo.Add("graphicsDeviceName",SystemInfo.graphicsDeviceName);
		m_dicSysInfo.Add("graphicsDeviceVendor",SystemInfo.graphicsDeviceVendor);
		m_dicSysInfo.Add("processorType",SystemInfo.processorType);
		// The numeric sizes are turned into text because the dictionary holds only strings.
		m_dicSysInfo.Add("graphicsMemorySize",SystemInfo.graphicsMemorySize.ToString());
		m_dicSysInfo.Add("systemMemorySize",SystemInfo.systemMemorySize.ToString());
		
		//情報の表示
		foreach(string key in m_dicSysInfo.Keys)
		{
			//debug
			Debug.Log(key + "=" + m_dicSysInfo[key]);
		}
		
		return m_dicSysInfo;
	}
	
	void Start()
	{
		// The return value is not used here; the call only fills the cache that OnGUI reads.
		GetSysInfo();
	}
	
	
	/// <summary>
	/// GUI表示
	/// </summary>
	void OnGUI()
	{

		// Rows start at y=20 and step by 30, so entries sit at 20, 50, 80 and so on, each 480 wide
		// and 20 high.
		int font_height = 20;		//フォントの文字の高さ
		
		//情報の表示
		foreach(string key in m_dicSysInfo.Keys)
		{
			//表示
			GUI.TextArea(new Rect(20, font_height, 480, 20), key + " : " + m_dicSysInfo[key]);
			//セベツ分下にずらす
			font_height += 30;

		}
		
		
	}

}
