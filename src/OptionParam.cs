// オプション画面で設定する値
public class OptionParam
{
	public int BGM_Volume;			// BGMの音量
	public int SE_Volume;			// SEの音量
	public int ENV_Volume;			// 環境音の音量
	public int VOICE_Volume;		// ボイスの音量
	public bool muteBGM;			// BGM消音
	public bool muteSE;				// SE消音
	public bool muteEnv;			// 環境音消音
	public bool muteVoice;			// ボイス消音
	public int TextSpeed;			// テキストの速度
	public bool CpuSafeMode;		// CPU負荷を抑える
	/// <summary>
	/// A new OptionParam has 0 here, outside 1 to 4, until defaults or a saved value fill it.
	/// </summary>
	public int ScreenSize;			// 画面サイズ(1～4)
}
