/// <summary>
/// バトルの対戦モード
/// </summary>
public enum Btl2Mode
{
	/// <summary>
	/// Only VsCom runs without network communication.
	/// </summary>
	VsCom,		// COM対戦(通信なし)
	VsHost,		// 通信対戦:ホスト
	VsClient,	// 通信対戦:クライアント
}
