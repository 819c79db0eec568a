/*
 * Keeps the player's options and last-used deck and dress choices in one SaveParam. It is read
 * from a JSON file when an Option is built and written back whole by SaveFile. The public
 * properties only forward to that object, so changes stay in memory until SaveFile is called. When
 * no file exists yet, the defaults come from the general master settings.
 */
using UnityEngine;

// 端末に保存するオプション
public class Option
{
	// 保存する内容
	class SaveParam
	{
		public OptionParam optionParam;
		public int AuditionDeckIdx;
		public int AuditionDressIdx;
		public int WorkDeckIdx;
		public int WorkDressIdx;
		public bool battleSkipFlag;
	}

	SaveParam saveParam;

	// 音量・テキスト速度など
	public OptionParam optionParam {
		get { return saveParam.optionParam; }
		set { saveParam.optionParam = value; }
	}

	// オーディションで使うデッキ
	public int AuditionDeckIdx {
		get { return saveParam.AuditionDeckIdx; }
		set { saveParam.AuditionDeckIdx = value; }
	}

	// オーディションで使うドレス
	public int AuditionDressIdx {
		get { return saveParam.AuditionDressIdx; }
		set { saveParam.AuditionDressIdx = value; }
	}

	// おしごとで使うデッキ
	public int WorkDeckIdx {
		get { return saveParam.WorkDeckIdx; }
		set { saveParam.WorkDeckIdx = value; }
	}

	// おしごとで使うドレス
	public int WorkDressIdx {
		get { return saveParam.WorkDressIdx; }
		set { saveParam.WorkDressIdx = value; }
	}

	// バトルのスキップ
	public bool battleSkipFlag {
		get { return saveParam.battleSkipFlag; }
		set { saveParam.battleSkipFlag = value; }
	}

	public int TextSpeed {
		get { return saveParam.optionParam.TextSpeed; }
	}

	public Option()
	{
		if (KotodamaFileManager.fileExists(KotodamaFilePath.DATA_DIR, KotodamaFilePath.OPTION)) {
			saveParam = KotodamaFileManager.readJsonFile<SaveParam>(KotodamaFilePath.DATA_DIR, KotodamaFilePath.OPTION);
			Debug.Log("Option.load");
		} else {
			// 初回はマスターの規定値
			saveParam = new SaveParam();
			// Only optionParam is filled here; the deck and dress indexes start at 0 and
			// battleSkipFlag starts false.
			saveParam.optionParam = DefaultOptionParam();
			Debug.Log("Option.not found");
		}
	}

	public void SaveFile()
	{
		KotodamaFileManager.writeJsonFile(saveParam, KotodamaFilePath.DATA_DIR, KotodamaFilePath.OPTION);
		Debug.Log("Option.save");
	}

	// オプションの規定値（オプション画面の「初期設定に戻す」と同じ値）
	static OptionParam DefaultOptionParam()
	{
		m_GeneralSetting m_general = KotodamaDataManager.m_general;
		OptionParam param = new OptionParam();
		// The base is scaled by the max percentage and truncated: base 80 with max 50 gives
		// (int)(80 * 0.5) = 40.
		param.BGM_Volume = (int)((float)m_general.bgmVolBase * ((float)m_general.bgmVolMax / 100f));
		param.SE_Volume = (int)((float)m_general.seVolBase * ((float)m_general.seVolMax / 100f));
		param.ENV_Volume = (int)((float)m_general.envVolBase * ((float)m_general.envVolMax / 100f));
		param.VOICE_Volume = (int)((float)m_general.voiceVolBase * ((float)m_general.voiceVolMax / 100f));
		param.TextSpeed = m_general.textSpeedMedium;
		param.ScreenSize = 1;
		return param;
	}
}
