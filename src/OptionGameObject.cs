/*
 * Drives the options screen: sound volumes and mutes, text speed, screen size, CPU safe mode and
 * push notifications. Awake wires the buttons, copies the game's option params into localOption
 * and pushes them into the widgets. Start starts the test BGM and hooks the slider hold and
 * release callbacks. Edits land in localOption, and Update turns mute-toggle changes into sound
 * stops and starts. Screen size and CPU mode reach the game at once through OptionSet, while
 * SaveOption, called by OptionMain on exit, commits the rest and writes the save file.
 */
using UnityEngine;

public class OptionGameObject : MonoBehaviour
{
	public AnimatorPlayController uiRootAnimCtrl;
	public UIButton backButton;
	public UIButton defaultButton;
	public UISlider bgmSlider;
	public UISlider seSlider;
	public UISlider envSlider;
	public UISlider voiceSlider;
	public OptionButtonSlider bgmSliderButton;
	public OptionButtonSlider seSliderButton;
	public OptionButtonSlider envSliderButton;
	public OptionButtonSlider voiceSliderButton;
	public UIButtonOnOff bgmMuteButton;
	public UIButtonOnOff seMuteButton;
	public UIButtonOnOff envMuteButton;
	public UIButtonOnOff voiceMuteButton;
	public OptionButton slowButton;
	public OptionButton normalButton;
	public OptionButton fastButton;
	public UILabel testText;
	public OptionButton QualityBtn01;
	public OptionButton QualityBtn02;
	public OptionButton QualityBtn03;
	public OptionButton QualityBtn04;
	public UIButtonOnOff CpuSpeedOnOffBtn;
	public GameObject koettaObject;
	/// <summary>
	/// Height given to baseWidget when the Koetta feature is inactive and koettaObject is hidden.
	/// </summary>
	public int koettaOffSize;
	public UIWidget baseWidget;
	public UIButtonOnOff KoettaPushOnOff;
	/// <summary>
	/// Default volumes as percentages of each maximum, used by DefaultVolume; LoadOption overwrites
	/// these field values with the general settings.
	/// </summary>
	public int InitBGM = 70;
	public int InitSE = 70;
	public int InitENV = 70;
	public int InitVOICE = 70;
	/// <summary>
	/// Volume ceilings: a slider value of 1 maps to this many volume units.
	/// </summary>
	public float MaxBGM = 100f;
	public float MaxSE = 100f;
	public float MaxENV = 100f;
	public float MaxVOICE = 100f;
	/// <summary>
	/// Copies of the localOption volumes, refreshed each Update while no animation or window is
	/// active; nothing in this class reads them.
	/// </summary>
	public int NowBGMVol;
	public int NowSEVol;
	public int NowENVVol;
	public int NowVOICEVol;
	/// <summary>
	/// Text speed presets, overwritten by LoadOption; SetTextSpeed compares against them to choose
	/// which button lights.
	/// </summary>
	public int MinTextSpeed = 25;
	public int NormalTextSpeed = 50;
	public int MaxTextSpeed = 75;
	/// <summary>
	/// Working set of options. Sliders, toggles and buttons write here, and only OptionSet calls
	/// and SaveOption pass it on to the game.
	/// </summary>
	public OptionParam localOption = new OptionParam();
	[HideInInspector]
	public OptionTestMessage textMessage;
	public UIScrollView scrollView;
	public OptionMain optionMain;
	public SystemWindowController ststemWindowCtrl;
	
	public m_GeneralSetting mGeneral {
		get {
			return KotodamaDataManager.m_general;
		}
	}

	/// <summary>
	/// True while the UI root animation or the system window is running. Update here and in
	/// OptionMain stand still meanwhile, so toggle changes and steps wait until the dialog or
	/// transition ends.
	/// </summary>
	public bool IsActive {
		get {
			if (uiRootAnimCtrl.IsActive) return true;
			if (ststemWindowCtrl.IsActive) return true;
			return false;
		}
	}

	private void Awake()
	{
		optionMain = GetComponent<OptionMain>();
		textMessage = GetComponent<OptionTestMessage>();
		EventDelegate.Add(backButton.onClick, new EventDelegate.Callback(optionMain.BackButtonClick));
		EventDelegate.Add(defaultButton.onClick, new EventDelegate.Callback(optionMain.DefaultButtonClick));
		EventDelegate.Add(QualityBtn01.OnBtn.onClick, new EventDelegate.Callback(ScreenSizeSetting01));
		EventDelegate.Add(QualityBtn02.OnBtn.onClick, new EventDelegate.Callback(ScreenSizeSetting02));
		EventDelegate.Add(QualityBtn03.OnBtn.onClick, new EventDelegate.Callback(ScreenSizeSetting03));
		EventDelegate.Add(QualityBtn04.OnBtn.onClick, new EventDelegate.Callback(ScreenSizeSetting04));
		// Without Koetta the block is hidden and baseWidget shrinks to koettaOffSize.
		if (KoettaProgress.IsKoettaActive()) {
			koettaObject.SetActive(true);
		} else {
			baseWidget.height = koettaOffSize;
			koettaObject.SetActive(false);
		}
		// The push toggle starts from the current notification state; its callback is empty, and
		// SaveOption reads the toggle instead.
		KoettaPushOnOff.SetAction(PushOnOff, SingletonMonoBehaviour<KotodamaNotification>.instance.IsNotificationsEnabled());
		// LoadOption must run before SetOptionParam, which draws the widgets from localOption. The
		// initial SetTextSpeed passes disp_text false, so no preview text starts during Awake.
		LoadOption();
		SetOptionParam();
		textMessage.Label = testText;
	}

	private void Start()
	{
		// The BGM preview starts only if the loaded option is not muted; Update starts it later
		// when the mute toggle is turned off.
		if (!localOption.muteBGM) {
			SingletonMonoBehaviour<SoundPlayer>.instance.playBGMIntroLoop(Brinotor.KotodamaCommon.BgmFileName(mGeneral.testBgm));
		}
		// Holding a slider button updates the volume continuously. Releasing it runs the matching
		// ChangeStop method, which plays a preview or enforces mute.
		bgmSliderButton.SetActionHoldPress(bgmSliderChange);
		bgmSliderButton.SetActionReleasePress(bgmSliderChangeStop);
		seSliderButton.SetActionHoldPress(seSliderChange);
		seSliderButton.SetActionReleasePress(seSliderChangeStop);
		envSliderButton.SetActionHoldPress(envSliderChange);
		envSliderButton.SetActionReleasePress(envSliderChangeStop);
		voiceSliderButton.SetActionHoldPress(voiceSliderChange);
		voiceSliderButton.SetActionReleasePress(voiceSliderChangeStop);
	}

	private void Update()
	{
		if (IsActive) {
			return;
		}
		// Each pair acts only when the toggle and the stored flag disagree, so a sound is stopped
		// or started once per switch rather than every frame.
		if (bgmMuteButton.nowSwitch && !localOption.muteBGM) {
			SingletonMonoBehaviour<SoundPlayer>.instance.stopBGM();
			localOption.muteBGM = true;
		} else if (!bgmMuteButton.nowSwitch && localOption.muteBGM) {
			SingletonMonoBehaviour<SoundPlayer>.instance.playBGMIntroLoop(Brinotor.KotodamaCommon.BgmFileName(mGeneral.testBgm));
			localOption.muteBGM = false;
		}
		// Muting SE stops it, writes 0 to the SE_Volume of GameMain's own option params and zeroes
		// the base SE volume. Unmuting restores localOption.SE_Volume and plays the test SE.
		if (seMuteButton.nowSwitch && !localOption.muteSE) {
			SingletonMonoBehaviour<SoundPlayer>.instance.stopSE();
			SingletonMonoBehaviour<GameMain>.instance.option.optionParam.SE_Volume = 0;
			SingletonMonoBehaviour<SoundPlayer>.instance.baseVolumeSE(0);
			localOption.muteSE = true;
		} else if (!seMuteButton.nowSwitch && localOption.muteSE) {
			SingletonMonoBehaviour<SoundPlayer>.instance.playSE(Brinotor.KotodamaCommon.SeFileName(mGeneral.testSe));
			SingletonMonoBehaviour<SoundPlayer>.instance.baseVolumeSE(localOption.SE_Volume);
			localOption.muteSE = false;
		}
		if (envMuteButton.nowSwitch && !localOption.muteEnv) {
			SingletonMonoBehaviour<SoundPlayer>.instance.stopEnv();
			localOption.muteEnv = true;
		} else if (!envMuteButton.nowSwitch && localOption.muteEnv) {
			SingletonMonoBehaviour<SoundPlayer>.instance.playEnv(Brinotor.KotodamaCommon.EnvFileName(mGeneral.testEs));
			localOption.muteEnv = false;
		}
		// Voice mute also works through the base volume; unmuting restores the base volume before
		// PlayVoice, so the preview is audible.
		if (voiceMuteButton.nowSwitch && !localOption.muteVoice) {
			SingletonMonoBehaviour<SoundPlayer>.instance.stopVoice();
			SingletonMonoBehaviour<SoundPlayer>.instance.baseVolumeVoice(0);
			localOption.muteVoice = true;
		} else if (!voiceMuteButton.nowSwitch && localOption.muteVoice) {
			SingletonMonoBehaviour<SoundPlayer>.instance.baseVolumeVoice(localOption.VOICE_Volume);
			PlayVoice();
			localOption.muteVoice = false;
		}
		NowBGMVol = localOption.BGM_Volume;
		NowSEVol = localOption.SE_Volume;
		NowENVVol = localOption.ENV_Volume;
		NowVOICEVol = localOption.VOICE_Volume;
	}

	private void LoadOption()
	{
		// All later edits go to this copy of GameMain's option params; the limits and presets
		// below come from the general settings.
		localOption = DeepCopyHelper.ShallowCopy<OptionParam>(SingletonMonoBehaviour<GameMain>.instance.option.optionParam);
		InitBGM = mGeneral.bgmVolBase;
		InitSE = mGeneral.seVolBase;
		InitENV = mGeneral.envVolBase;
		InitVOICE = mGeneral.voiceVolBase;
		MaxBGM = mGeneral.bgmVolMax;
		MaxSE = mGeneral.seVolMax;
		MaxENV = mGeneral.envVolMax;
		MaxVOICE = mGeneral.voiceVolMax;
		MinTextSpeed = mGeneral.textSpeedSlow;
		NormalTextSpeed = mGeneral.textSpeedMedium;
		MaxTextSpeed = mGeneral.textSpeedFast;
	}

	public void SaveOption()
	{
		OptionSet.ChangeGameOptionParam(localOption);
		// Previews started on this screen are stopped before the save file is written.
		SingletonMonoBehaviour<SoundPlayer>.instance.stopBGM();
		SingletonMonoBehaviour<SoundPlayer>.instance.stopEnv();
		SingletonMonoBehaviour<SoundPlayer>.instance.stopVoice();
		Debug.Log("現在のテキストスピード = " + localOption.TextSpeed);
		Debug.Log("現在のSEボリューム値 = " + localOption.SE_Volume);
		Debug.Log("現在のBGMボリューム値 = " + localOption.BGM_Volume);
		Debug.Log("現在の環境音ボリューム値 = " + localOption.ENV_Volume);
		Debug.Log("現在のボイスボリューム値 = " + localOption.VOICE_Volume);
		SingletonMonoBehaviour<GameMain>.instance.option.SaveFile();
		// Notifications are switched only when the toggle differs from the current state; this is
		// the only place the push toggle takes effect.
		if (SingletonMonoBehaviour<KotodamaNotification>.instance.IsNotificationsEnabled() != KoettaPushOnOff.IsOnActive) {
			SingletonMonoBehaviour<KotodamaNotification>.instance.SetNotificationsEnabled(KoettaPushOnOff.IsOnActive);
		}
	}

	private void SetOptionParam()
	{
		// Slider position is volume over its maximum. The int is promoted to float, so 70 with
		// MaxBGM 100 gives 0.7 rather than 0.
		bgmSlider.value = (float)(localOption.BGM_Volume / MaxBGM);
		seSlider.value = (float)(localOption.SE_Volume / MaxSE);
		envSlider.value = (float)(localOption.ENV_Volume / MaxENV);
		voiceSlider.value = (float)(localOption.VOICE_Volume / MaxVOICE);
		bgmMuteButton.ChangeActive(localOption.muteBGM);
		seMuteButton.ChangeActive(localOption.muteSE);
		envMuteButton.ChangeActive(localOption.muteEnv);
		voiceMuteButton.ChangeActive(localOption.muteVoice);
		// With the false flags, the widgets load without starting the text preview, applying the
		// screen size or playing a sound.
		SetTextSpeed(localOption.TextSpeed, false);
		ScreenSizeSetting(localOption.ScreenSize, false);
		CpuSpeedOnOffBtn.SetAction(CpuSpeedChange, localOption.CpuSafeMode);
	}

	/// <summary>
	/// Callback of the reset dialog opened by SystemWindowOpen; a _num at or below 0 leaves
	/// everything as it was.
	/// </summary>
	public void DefaultVolume(int _num)
	{
		if (_num <= 0) {
			return;
		}
		// Each default is a percentage of the maximum, truncated: InitBGM 70 with MaxBGM 80 gives
		// (int)(70 * 0.8) = 56, and the slider then shows 56 / 80 = 0.7.
		localOption.BGM_Volume = (int)((float)InitBGM * (MaxBGM / 100f));
		localOption.SE_Volume = (int)((float)InitSE * (MaxSE / 100f));
		localOption.ENV_Volume = (int)((float)InitENV * (MaxENV / 100f));
		localOption.VOICE_Volume = (int)((float)InitVOICE * (MaxVOICE / 100f));
		bgmSlider.value = (float)(localOption.BGM_Volume / MaxBGM);
		seSlider.value = (float)(localOption.SE_Volume / MaxSE);
		envSlider.value = (float)(localOption.ENV_Volume / MaxENV);
		voiceSlider.value = (float)(localOption.VOICE_Volume / MaxVOICE);
		// Only the toggles are turned off here; the mute flags in localOption are left for Update
		// to compare against them.
		bgmMuteButton.ChangeActive(false);
		seMuteButton.ChangeActive(false);
		envMuteButton.ChangeActive(false);
		voiceMuteButton.ChangeActive(false);
	}

	public void bgmSliderChange()
	{
		// The cast truncates: a slider at 0.555 with MaxBGM 100 stores 55.
		localOption.BGM_Volume = (int)(bgmSlider.value * MaxBGM);
		SingletonMonoBehaviour<SoundPlayer>.instance.baseVolumeBGM(localOption.BGM_Volume);
		SingletonMonoBehaviour<SoundPlayer>.instance.volumeBGM(100, 0f);
	}

	public void bgmSliderChangeStop()
	{
		// Release only re-reads the final slider value; the looping BGM preview needs no restart.
		bgmSliderChange();
	}

	public void seSliderChange()
	{
		localOption.SE_Volume = (int)(seSlider.value * MaxSE);
		SingletonMonoBehaviour<SoundPlayer>.instance.baseVolumeSE(localOption.SE_Volume);
		SingletonMonoBehaviour<SoundPlayer>.instance.volumeSE(100, 0f);
	}

	public void seSliderChangeStop()
	{
		// The hold calls have already set the base SE volume from the slider. On release a muted
		// SE is forced back to 0; otherwise the test SE plays at the new level.
		if (localOption.muteSE) {
			SingletonMonoBehaviour<SoundPlayer>.instance.baseVolumeSE(0);
		} else {
			SingletonMonoBehaviour<SoundPlayer>.instance.playSE(Brinotor.KotodamaCommon.SeFileName(mGeneral.testSe));
		}
	}

	public void envSliderChange()
	{
		localOption.ENV_Volume = (int)(envSlider.value * MaxENV);
		SingletonMonoBehaviour<SoundPlayer>.instance.baseVolumeEnv(localOption.ENV_Volume);
		SingletonMonoBehaviour<SoundPlayer>.instance.volumeEnv(100, 0f);
	}

	public void envSliderChangeStop()
	{
		// The env preview restarts on release: stop, then, unless muted, re-read the slider and
		// play the test sound. When muted the base volume is forced to 0, and the value stored by
		// the hold calls stays.
		SingletonMonoBehaviour<SoundPlayer>.instance.stopEnv();
		if (localOption.muteEnv) {
			SingletonMonoBehaviour<SoundPlayer>.instance.baseVolumeEnv(0);
			return;
		}
		envSliderChange();
		SingletonMonoBehaviour<SoundPlayer>.instance.playEnv(Brinotor.KotodamaCommon.EnvFileName(mGeneral.testEs));
		Debug.Log(Brinotor.KotodamaCommon.EnvFileName(mGeneral.testEs));
	}

	public void voiceSliderChange()
	{
		localOption.VOICE_Volume = (int)(voiceSlider.value * MaxVOICE);
		SingletonMonoBehaviour<SoundPlayer>.instance.baseVolumeVoice(localOption.VOICE_Volume);
		SingletonMonoBehaviour<SoundPlayer>.instance.volumeVoice(100, 0f);
	}

	public void voiceSliderChangeStop()
	{
		// Unlike SE and env, the volume is re-read before the mute check, so the stored value
		// follows the slider even when muted.
		SingletonMonoBehaviour<SoundPlayer>.instance.stopVoice();
		voiceSliderChange();
		if (localOption.muteVoice) {
			SingletonMonoBehaviour<SoundPlayer>.instance.baseVolumeVoice(0);
			return;
		}
		PlayVoice();
	}

	public void ChangeSlowTextSpeed()
	{
		// Each preset button restarts the voice preview along with the text preview that
		// SetTextSpeed starts.
		SetTextSpeed(MinTextSpeed);
		SingletonMonoBehaviour<SoundPlayer>.instance.stopVoice();
		PlayVoice();
	}

	public void ChangeNormalTextSpeed()
	{
		SetTextSpeed(NormalTextSpeed);
		SingletonMonoBehaviour<SoundPlayer>.instance.stopVoice();
		PlayVoice();
	}

	public void ChangeFastTextSpeed()
	{
		SetTextSpeed(MaxTextSpeed);
		SingletonMonoBehaviour<SoundPlayer>.instance.stopVoice();
		PlayVoice();
	}

	public void SystemWindowOpen()
	{
		// Reset confirmation dialog built from four texts in the CSV list; DefaultVolume receives
		// its result.
		ststemWindowCtrl.SystemWindowOpen(SingletonMonoBehaviour<AllCsvList>.instance.GetText(50363010, 1), 
			SingletonMonoBehaviour<AllCsvList>.instance.GetText(50363010, 2),
			SingletonMonoBehaviour<AllCsvList>.instance.GetText(50363010, 3),
			SingletonMonoBehaviour<AllCsvList>.instance.GetText(50363010, 4), DefaultVolume);
	}

	private void PlayVoice()
	{
		// Plays the test voice for character 1, 2 or 3; any other NowCharaNo plays nothing.
		switch (Brinotor.KotodamaCommon.NowCharaNo) {
		case 1:
			SingletonMonoBehaviour<SoundPlayer>.instance.playVoice(Brinotor.KotodamaCommon.VoiceFileName(mGeneral.testVoice1));
			break;
		case 2:
			SingletonMonoBehaviour<SoundPlayer>.instance.playVoice(Brinotor.KotodamaCommon.VoiceFileName(mGeneral.testVoice2));
			break;
		case 3:
			SingletonMonoBehaviour<SoundPlayer>.instance.playVoice(Brinotor.KotodamaCommon.VoiceFileName(mGeneral.testVoice3));
			break;
		}
	}

	private void SetTextSpeed(int text_speed, bool disp_text = true)
	{
		// The buttons act as a radio group; a value that matches no preset lights Normal but is
		// stored unchanged. If presets are equal, the earlier branch wins, so Slow is chosen over
		// Normal and Normal over Fast.
		if (text_speed == MinTextSpeed) {
			slowButton.ChangeActive(true);
			normalButton.ChangeActive(false);
			fastButton.ChangeActive(false);
		} else if (text_speed == NormalTextSpeed) {
			slowButton.ChangeActive(false);
			normalButton.ChangeActive(true);
			fastButton.ChangeActive(false);
		} else if (text_speed == MaxTextSpeed) {
			slowButton.ChangeActive(false);
			normalButton.ChangeActive(false);
			fastButton.ChangeActive(true);
		} else {
			slowButton.ChangeActive(false);
			normalButton.ChangeActive(true);
			fastButton.ChangeActive(false);
		}
		localOption.TextSpeed = text_speed;
		// Restarts the sample text at the new speed for the current character.
		if (disp_text) {
			textMessage.SetTextSpeed(localOption.TextSpeed);
			textMessage.SetTextMessage(Brinotor.KotodamaCommon.NowCharaNo);
		}
	}

	private void ScreenSizeSetting01()
	{
		ScreenSizeSetting(1);
	}

	private void ScreenSizeSetting02()
	{
		ScreenSizeSetting(2);
	}

	private void ScreenSizeSetting03()
	{
		ScreenSizeSetting(3);
	}

	private void ScreenSizeSetting04()
	{
		ScreenSizeSetting(4);
	}

	private void ScreenSizeSetting(int scr_size, bool update_flag = true)
	{
		// Exactly one quality button lights for sizes 1 to 4; any other value lights none but is
		// still stored.
		QualityBtn01.ChangeActive((scr_size != 1) ? false : true);
		QualityBtn02.ChangeActive((scr_size != 2) ? false : true);
		QualityBtn03.ChangeActive((scr_size != 3) ? false : true);
		QualityBtn04.ChangeActive((scr_size != 4) ? false : true);
		localOption.ScreenSize = scr_size;
		// Unlike the volumes, screen size reaches the game at once through OptionSet. During load
		// update_flag is false, so nothing is applied and no sound plays.
		if (update_flag) {
			OptionSet.SetOptionParam(localOption);
			KotodamaSound.PlaySE(KotodamaSound.SeList.Select);
		}
	}

	private void CpuSpeedChange(bool on_off_flag)
	{
		// CPU safe mode is also applied immediately rather than waiting for SaveOption.
		localOption.CpuSafeMode = on_off_flag;
		OptionSet.SetOptionParam(localOption);
	}

	/// <summary>
	/// Does nothing; the push toggle's state is read in SaveOption.
	/// </summary>
	private void PushOnOff(bool flag)
	{
	}
}
