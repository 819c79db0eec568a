using UnityEngine;

/// <summary>
/// クリップボード
/// 端末のクリップボードはここには無いので、代わりに最後に書き出した文字列をstaticに持つだけ
/// </summary>
public class ClipBoard
{
	/// <summary>最後に書き出した文字列</summary>
	public static string lastExportString = string.Empty;

	/// <summary>
	/// 文字列をクリップボードへ書き出す
	/// </summary>
	public static void ExportString(string str)
	{
		lastExportString = str;
	}
}
