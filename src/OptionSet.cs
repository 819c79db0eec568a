/*
 * Applies option values to the sound player and stores edited values as the game's current
 * options.
 */
using UnityEngine;

// オプションの値をゲームに反映する
public static class OptionSet
{
	// 音量を反映（消音は音量0）
	public static void SetOptionParam(OptionParam param)
	{
		SoundPlayer sound = SingletonMonoBehaviour<SoundPlayer>.instance;
		sound.baseVolumeBGM(param.muteBGM ? 0 : param.BGM_Volume);
		sound.baseVolumeSE(param.muteSE ? 0 : param.SE_Volume);
		sound.baseVolumeEnv(param.muteEnv ? 0 : param.ENV_Volume);
		sound.baseVolumeVoice(param.muteVoice ? 0 : param.VOICE_Volume);
	}

	// オプション画面で変えた値をゲームのオプションにする
	public static void ChangeGameOptionParam(OptionParam param)
	{
		// Stores the result of DeepCopyHelper.ShallowCopy rather than param itself, then applies
		// the volumes from param.
		SingletonMonoBehaviour<GameMain>.instance.option.optionParam = DeepCopyHelper.ShallowCopy<OptionParam>(param);
		SetOptionParam(param);
	}
}
