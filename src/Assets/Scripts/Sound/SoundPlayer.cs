/*
 * Persistent audio manager that routes sound through five channels (SE, looping SE, BGM,
 * environment, voice), each an AudioControll with its own child AudioSource. A play call marks the
 * channel as requested and asks ResourceLoader to load the clip asynchronously; the channel's
 * finish delegate starts playback once the clip arrives. Update then advances each channel's
 * volume fades and play-time countdowns every frame. A channel's volume is its base volume
 * multiplied by a fade parameter. The ducking helpers lower BGM while an SE or voice plays and
 * restore it through an end callback. BGM can also play an intro clip scheduled to hand over
 * seamlessly into a loop clip.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(AudioListener))]
public class SoundPlayer : SingletonMonoBehaviour<SoundPlayer>
{

    /// <summary>
    /// These are the channel keys into acDict, and they also index AudioControll.ac_names, so their
    /// order must match that array.
    /// </summary>
    const int AC_Name_SE		= 0;
	const int AC_Name_SE_Loop	= 1;
	const int AC_Name_BGM		= 2;
	const int AC_Name_ENV 		= 3;
	const int AC_Name_VOICE 	= 4;
	
    /// <summary>
    /// Filled once in Awake; every control method indexes it directly, so a call made before this
    /// instance's Awake throws KeyNotFoundException.
    /// </summary>
    Dictionary<int, AudioControll> acDict = new Dictionary<int, AudioControll>();
	//--------------------------------------------------------------
	public void Init()
	{
	}

	//--------------------------------------------------------------
	// Use this for initialization
	void Awake()
	{
		// An object that is not the instance held by SingletonMonoBehaviour destroys itself before
		// building any channels, so a duplicate never creates a second set of AudioSources.
		if( this != SingletonMonoBehaviour<SoundPlayer>.instance )
		{
			Destroy(gameObject);
			return ;
		}

		DontDestroyOnLoad(this.gameObject);
		
		// Every channel starts with base volume 50, which with the fade parameter at 100 gives an
		// AudioSource volume of 0.5 (see nowVolume).
		acDict.Add(AC_Name_SE, new AudioControll(gameObject,AC_Name_SE,50));
		acDict.Add(AC_Name_SE_Loop, new AudioControll(gameObject,AC_Name_SE_Loop,50));
		acDict.Add(AC_Name_BGM, new AudioControll(gameObject,AC_Name_BGM,50));
		acDict.Add(AC_Name_ENV, new AudioControll(gameObject,AC_Name_ENV,50));
		acDict.Add(AC_Name_VOICE, new AudioControll(gameObject,AC_Name_VOICE,50));
	}

	//--------------------------------------------------------------
	// Update is called once per frame
	void Update()
	{
        foreach (KeyValuePair<int, AudioControll> pair in acDict)
		{
            pair.Value.Update();
		}
	}
	
	//--------------------------------------------------------------
	#region 操作
	//--------------------------------------------------------------
	void playControll(int ac_name, string file_name)
	{
		// The request flag is raised before the load starts so that IsActiveVoice reports true
		// during the asynchronous gap.
		acDict[ac_name].PlayRequest();
		// SE clips are loaded with CacheLevel.Protect and all other channels with
		// CacheLevel.Normal; what each level means is decided by ResourceLoader.
		if ( ac_name == AC_Name_SE || ac_name==AC_Name_SE_Loop)
		{
            SingletonMonoBehaviour<ResourceLoader>.instance.LoadResourceAsync(
                file_name, acDict[ac_name].LoadFinishDelegate, CacheLevel.Protect);
		}
		else
		{
            SingletonMonoBehaviour<ResourceLoader>.instance.LoadResourceAsync(
                file_name, acDict[ac_name].LoadFinishDelegate, CacheLevel.Normal);
		}
	}

	//--------------------------------------------------------------
	void volumeControll(int ac_name, int start_volume, int end_volume, float fade_time )
	{
		acDict[ac_name].VolumeFade(start_volume, end_volume, fade_time);
	}

	//--------------------------------------------------------------
	void stopControll(int ac_name, float fade_time)
	{
		acDict[ac_name].StopFade(fade_time);
	}
	//--------------------------------------------------------------
	bool isActive(int ac_name)
	{
		return acDict[ac_name].IsActive;
	}
	
	//--------------------------------------------------------------
	bool isPlayRequest(int ac_name)
	{
		return acDict[ac_name].IsPlayRequest;
	}

	//--------------------------------------------------------------
	void baseVolumeChange(int ac_name, int base_volume)
	{
		acDict[ac_name].BaseVolumeSet(base_volume);  
	}
	
	//--------------------------------------------------------------
	float playFrame(int ac_name)
	{
	        return acDict[ac_name].playFrame; 
	}

	#endregion
	//--------------------------------------------------------------
	#region ユーザーからの操作部分
	//--------------------------------------------------------------
	//--------------------------------------------------------------
	public  void playSE(string file_name)
	{
		playControll(0, file_name);
	}
	//--------------------------------------------------------------
	public  void playSELoop(string file_name)
	{
		playControll(1, file_name);
	}
	//--------------------------------------------------------------
	public void playSEDuckingBGM(string file_name)
	{
		playControll(0, file_name);
		// The restore level is a fixed 100, not the BGM's current level. BGM fades to 100 / 3 = 33
		// in 0.25 seconds, then back to 100 when the SE's countdown ends or the SE channel is
		// stopped.
		int now_volume = 100;
		volumeBGM(now_volume / 3,2.5f/10);
		acDict[AC_Name_SE].SoundEndAction = ()=>{
			volumeBGM(now_volume,2.5f/10);
		};
		// Clearing the voice channel's end action drops any pending restore from an earlier voice
		// duck, so this SE is the only one left to bring BGM back.
		acDict[AC_Name_VOICE].SoundEndAction = null;
	
	}

	//--------------------------------------------------------------
	public  void playBGM(string file_name)
	{
		playControll(2, file_name);
	}
	//--------------------------------------------------------------
	public  void playEnv(string file_name)
	{
		playControll(3, file_name);
	}

	//--------------------------------------------------------------
	public  void playVoice(string file_name)
	{
		// Stopping first fires any pending SoundEndAction on the voice channel, for example
		// restoring BGM that an earlier voice had ducked.
		stopVoice();
		playControll(4, file_name);
	}
	//--------------------------------------------------------------
	public void playVoiceDuckingBGM(string file_name)
	{
		stopVoice();
		playControll(4, file_name);
		int now_volume = 100;
		volumeBGM(now_volume / 3,2.5f/10);
		acDict[AC_Name_VOICE].SoundEndAction = ()=>{
			volumeBGM(now_volume,2.5f/10);
		};
		acDict[AC_Name_SE].SoundEndAction = null;
	
	}

	//--------------------------------------------------------------
	public  void playSE(string file_name, int end_volume)
	{
        playSE(file_name);
        // A start of -1 keeps the current level, and fade time 0 jumps straight to end_volume.
        // This applies to the channel at once, while the clip is still loading.
        volumeControll(AC_Name_SE, -1, end_volume, 0);
	}
	//--------------------------------------------------------------
	public  void playSELoop(string file_name, int end_volume)
	{
        playSELoop(file_name);
        volumeControll(AC_Name_SE_Loop, -1, end_volume, 0);
	}
	//--------------------------------------------------------------
	public  void playVoice(string file_name, int end_volume)
	{
        playVoice(file_name);
        volumeControll(AC_Name_VOICE, -1, end_volume, 0);
	}

	//--------------------------------------------------------------
	public  void playBGM(string file_name, int start_volume, int end_volume, float fade_time)
	{
		playBGM(file_name);
		// With start_volume 0, end_volume 100 and fade_time 2, the BGM jumps to 0 and fades up to
		// 100 over 2 seconds; a negative start fades from the current level instead.
		volumeControll(AC_Name_BGM, start_volume, end_volume, fade_time);
	}
	//--------------------------------------------------------------
	public  void playEnv(string file_name, int start_volume, int end_volume, float fade_time)
	{
		playEnv(file_name);
		volumeControll(AC_Name_ENV, start_volume, end_volume, fade_time);
	}

	//--------------------------------------------------------------
	public void playSEDuckingBGM(string file_name, int end_volume)
	{
		playSEDuckingBGM(file_name);
        volumeControll(AC_Name_SE, -1, end_volume, 0);
	}
	//--------------------------------------------------------------
	public void playVoiceDuckingBGM(string file_name, int end_volume)
	{
		playVoiceDuckingBGM(file_name);
        volumeControll(AC_Name_VOICE, -1, end_volume, 0);
	}

	//--------------------------------------------------------------
	public  void volumeSE(int end_volume, float fade_time)
	{
		volumeControll(AC_Name_SE, -1, end_volume, fade_time);
	}
	//--------------------------------------------------------------
	public  void volumeSELoop(int end_volume, float fade_time)
	{
        volumeControll(AC_Name_SE_Loop, -1, end_volume, fade_time); 
	}
	//--------------------------------------------------------------
	public  void volumeBGM(int end_volume, float fade_time)
	{
		volumeControll(AC_Name_BGM, -1, end_volume, fade_time);
	}
	//--------------------------------------------------------------
	public  void volumeEnv(int end_volume, float fade_time)
	{
        volumeControll(AC_Name_ENV, -1, end_volume, fade_time);
	}

	//--------------------------------------------------------------
	public void volumeVoice(int end_volume, float fade_time)
	{
		volumeControll(AC_Name_VOICE, -1, end_volume, fade_time);
	}

	//--------------------------------------------------------------
	public  void volumeBGM(int start_volume, int end_volume, float fade_time)
	{
		volumeControll(AC_Name_BGM, start_volume, end_volume, fade_time);
	}
	//--------------------------------------------------------------
	public  void volumeEnv(int start_volume, int end_volume, float fade_time)
	{
		volumeControll(AC_Name_ENV, start_volume, end_volume, fade_time);
	}

	//--------------------------------------------------------------
	public void stopSE()
	{
        // Unlike the other stops this does not go through StopFade: it disables the base
        // AudioSource for one frame, which halts all overlapping one-shots, then enables it again.
        // IsActive, playFrame and SoundEndAction are left untouched, so the countdown and any BGM
        // restore still run on schedule.
        StartCoroutine (_stopSE());
	}


	IEnumerator _stopSE (){
        acDict[AC_Name_SE].audioSourceBase.enabled = false;
        yield return 0;
        acDict[AC_Name_SE].audioSourceBase.enabled = true;
	}

	//--------------------------------------------------------------
	public  void stopSELoop()
	{
        stopControll(AC_Name_SE_Loop, 0);
	}
	//--------------------------------------------------------------
	public  void stopBGM()
	{
		stopControll(AC_Name_BGM, 0);
	}
	//--------------------------------------------------------------
	public  void stopEnv()
	{
		stopControll(AC_Name_ENV, 0);
	}
	//--------------------------------------------------------------
	public void stopVoice()
	{
		stopControll(AC_Name_VOICE, 0);
	}

	//--------------------------------------------------------------
	public  void stopSE(float fade_time)
	{
		stopControll(AC_Name_SE, fade_time);
	}
	//--------------------------------------------------------------
	public  void stopSELoop(float fade_time)
	{
		stopControll(AC_Name_SE_Loop, fade_time);
	}
	//--------------------------------------------------------------
	public  void stopBGM(float fade_time)
	{
		stopControll(AC_Name_BGM, fade_time);
	}
	//--------------------------------------------------------------
	public  void stopEnv(float fade_time)
	{
		stopControll(AC_Name_ENV, fade_time);
	}
	//--------------------------------------------------------------
	public  void stopVoice(float fade_time)
	{
		stopControll(AC_Name_VOICE, fade_time);
	}

	//--------------------------------------------------------------
	public bool IsActiveVoice
	{
		get
		{
			// A voice whose clip is still loading counts as active, so callers waiting for silence
			// see no false gap before playback starts.
			if( isPlayRequest(AC_Name_VOICE) )
			{
				return true;
			}
			return isActive(AC_Name_VOICE);
		}
	}
	//--------------------------------------------------------------
	public float VoicePlayFrame
	{
		get
		{
			if( isPlayRequest(AC_Name_VOICE) )
			{
				// Remaining seconds of the current voice (playFrame counts down), or 0 while a
				// load is still pending.
				return 0;
			}
			return playFrame(AC_Name_VOICE);
		}
	}

	//--------------------------------------------------------------
	public void baseVolumeSE(int base_volume)
	{
		// One setting covers both the one-shot and the looping SE channels.
		baseVolumeChange(AC_Name_SE, base_volume);
		baseVolumeChange(AC_Name_SE_Loop, base_volume);
	}
	
	//--------------------------------------------------------------
	public void baseVolumeBGM(int base_volume)
	{
		baseVolumeChange(AC_Name_BGM, base_volume);
	}
	
	//--------------------------------------------------------------
	public void baseVolumeEnv(int base_volume)
	{
		baseVolumeChange(AC_Name_ENV, base_volume);
	}
	
	//--------------------------------------------------------------
	public void baseVolumeVoice(int base_volume)
	{
		baseVolumeChange(AC_Name_VOICE, base_volume);
	}
	#endregion

	//--------------------------------------------------------------
	public void playBGMIntroLoop(string loop_file_name)
	{
		// The intro name comes from replacing every "Loop" in the name, so "BGM_Title_Loop" loads
		// "BGM_Title_Intro".
		string intro_file_name = loop_file_name.Replace("Loop", "Intro");
		// Flags and clips are cleared before both loads start, so results from an earlier
		// intro/loop request cannot pair with the new ones. The current track keeps playing only
		// if it is already this loop.
		acDict[AC_Name_BGM].ResetIntroLoadFlag(loop_file_name);
        // Intro and loop load in parallel, and whichever finishes second calls PlayIntroLoop.
        SingletonMonoBehaviour<ResourceLoader>.instance.LoadResourceAsync(
            intro_file_name, acDict[AC_Name_BGM].IntroLoadFinishDelegate, CacheLevel.Normal);
        SingletonMonoBehaviour<ResourceLoader>.instance.LoadResourceAsync(
            loop_file_name, acDict[AC_Name_BGM].LoopLoadFinishDelegate, CacheLevel.Normal);
	}

	//--------------------------------------------------------------
	/// <summary>
	/// AudioSourceからクリップ等を再生する為のクラス
	/// </summary>
	private class AudioControll
	{
		/// <summary>
		/// Seconds of lead time given to PlayScheduled so that both sources are queued on the DSP
		/// clock before the intro starts.
		/// </summary>
		const double IntroFade = (0.1);
		public AudioSource audioSourceBase;	//	通常再生する場合に使用するAudioSource
		AudioSource audioSourceIntro;	//	Intro再生する場合に使用するAudioSource
		
		/// <summary>
		/// Used only to name the child GameObject; channel 2 becomes "SourceBGM".
		/// </summary>
		string[] ac_names = {"SE", "SE_Loop", "BGM", "ENV", "VOICE"};
		int AcTypeName = 0;
		
		//	ボリュームのコントロール用インスタンス
		ParamChange volumeParam = new ParamChange(ParamChange.CalcMode.Timer, 0, 0);	

		//	再生前のデータロードが終わっているかのフラグ
		bool introLoadFlag = false;	
		AudioClip intro_clip = null;

		//	再生前のデータロードが終わっているかのフラグ
		bool loopLoadFlag = false;	
		AudioClip loop_clip = null;

		//	再生中のサウンドの再生時間の計測用
		public float playFrame = 0;
		
		//	introの後に続けてloopを再生する場合の猶予時間計測用変数
		float introWait = 0;

		//	introの後に続けてloopを再生する場合のintro再生時間計測用
		float introClipFrame = 0;

		//	再生中のサウンドの名前
		string nowSound = string.Empty;

		//	再生終了時の実行関数
		public System.Action SoundEndAction = null;

		//	loopのサウンドの名前のコピー
		string loopBgmName = string.Empty;

		//--------------------------------------------------------------
		public AudioControll(GameObject parent_obj, int ac_name, int volume)
		{
			// Each channel gets its own child GameObject under the SoundPlayer, so it persists
			// across scene loads together with its parent.
			GameObject o = new GameObject();
			o.transform.parent = parent_obj.transform;
			o.name = "Source" + ac_names[ac_name];

			AcTypeName = ac_name;
			baseVolume = volume;
			// The fade parameter starts at 100 (full channel level), so nowVolume begins at
			// baseVolume / 100.
			volumeParam.ResetTarget(100);

			audioSourceBase = o.AddComponent<AudioSource>();	//	AudioSource作成
			// BGM owns two sources on the same object: a non-looping one for the intro and the
			// looping base one for the loop. The loop flags set here also decide in
			// LoadFinishDelegate whether a clip goes through PlayLoop or PlayOneShot.
			if( AcTypeName == AC_Name_BGM)
			{
				audioSourceIntro = o.AddComponent<AudioSource>();	//	AudioSource作成
				audioSourceIntro.loop = false;
				audioSourceBase.loop = true;
			}
			if( AcTypeName == AC_Name_ENV || AcTypeName == AC_Name_SE_Loop )
			{
				audioSourceBase.loop = true;
			}
			
			VolumeSet();
		}

		//--------------------------------------------------------------
		float nowVolume{
			get{
				// For values in 0-100, dividing by 10000 maps both factors onto AudioSource's 0-1
				// range: base 50 at parameter 100 gives 0.5, and at parameter 33 gives 0.165.
				return ( baseVolume * (float)volumeParam.NowParamI / 10000 );
			}
		}
		bool fadeOff { get; set; }
		public bool IsActive { get; private set; }
		int baseVolume { get; set; }
		public int GetBaseVolume(){return baseVolume;}
		
		//--------------------------------------------------------------
		public void Update()
		{
			//	volumeのフェード
			if( volumeParam.IsActive )
			{
				volumeParam.UpdateParam();
				VolumeSet();
				// A fade-out started by StopFade ends here: at volume 0 the channel stops and the
				// parameter goes back to 100, so the next sound on this channel starts at full
				// level.
				if( nowVolume == 0 && fadeOff )
				{
					Stop();
					volumeParam.ResetTarget(100);
					VolumeSet();
				}
			}

			//	ループじゃなく再生中の場合は再生時間を計算
			if( IsActive && audioSourceBase.loop == false)
			{
				playFrame -= Time.deltaTime;
				if( playFrame <= 0 )
				{
					// At the end of a non-looping sound the end action runs once and is cleared;
					// this is how ducked BGM gets restored.
					IsActive = false;
					if( SoundEndAction != null )
					{
						SoundEndAction();
						SoundEndAction = null;
					}
				}
			}

			//	introとloopのロードが終わった場合の再生を開始するタイミング
			if( IsActive == false &&  introLoadFlag && loopLoadFlag)
			{
				introLoadFlag = false;
				loopLoadFlag = false;
				double dsp = AudioSettings.dspTime;
				audioSourceIntro.PlayScheduled( dsp + IntroFade );
				// The loop is scheduled on the DSP clock to start exactly when the intro ends;
				// with an 8 second intro, the two are queued at now+0.1 and now+8.1.
				audioSourceBase.PlayScheduled( dsp + IntroFade + introClipFrame );
				IsActive = true;
			}
			//	loopがあった場合ののintroからloopに切り替えるタイミング
			if (introWait > 0)
			{
				introWait -= Time.deltaTime;
				if (introWait <= 0 )
				{
					audioSourceBase.volume = audioSourceIntro.volume;
				}
			}
		}
		
		//--------------------------------------------------------------
		public void LoadFinishDelegate( ResourceData resData )
		{
			// The request flag is cleared even when loading fails, so a failed load does not leave
			// the channel reported as pending.
			IsPlayRequest = false;
			if( resData.obj == null)
			{
				return ;
			}
			// The loop flag set in the constructor picks the path: BGM, ENV and SE_Loop replace
			// the current clip, while SE and VOICE play one-shots that can overlap.
			if (audioSourceBase.loop)
			{
				PlayLoop(resData.obj as AudioClip, resData.resourceName);
			}
			else
			{
				PlayOneShot(resData.obj as AudioClip, resData.resourceName );
			}
		}
		
		//--------------------------------------------------------------
		public void ResetIntroLoadFlag(string loop_name)
		{
			introLoadFlag = false;
			loopLoadFlag = false;
			intro_clip = null;
			loop_clip = null;
			introWait = 0;
			// Requesting the loop that is already current keeps it playing uninterrupted; any
			// other name stops both sources first.
			if (nowSound.CompareTo(loop_name) != 0)
			{
				audioSourceIntro.Stop();
				audioSourceBase.Stop();
				audioSourceIntro.clip = null;
				audioSourceBase.clip = null;
				nowSound = string.Empty;
			}
		}

		//--------------------------------------------------------------
		public void IntroLoadFinishDelegate( ResourceData resData )
		{
			IsPlayRequest = false;
			if (resData.obj == null)
			{
				return ;
			}
			introLoadFlag = true;
			intro_clip = resData.obj as AudioClip;

			// Whichever of the two callbacks runs second finds both flags set and passes both
			// clips on.
			if( introLoadFlag && loopLoadFlag )
			{
				PlayIntroLoop(loop_clip, loopBgmName, intro_clip);
			}
		}
		//--------------------------------------------------------------
		public void LoopLoadFinishDelegate( ResourceData resData )
		{
			IsPlayRequest = false;
			if (resData.obj == null)
			{
				return ;
			}
			// Only the loop's resource name is kept; it becomes nowSound, which ResetIntroLoadFlag
			// compares against.
			loopBgmName = resData.resourceName;
			loopLoadFlag = true;
			loop_clip = resData.obj as AudioClip;
			
			if( introLoadFlag && loopLoadFlag )
			{
				PlayIntroLoop(loop_clip, loopBgmName, intro_clip);
			}
		}

		//--------------------------------------------------------------
		public void PlayIntroLoop(AudioClip loop_clip, string source_name, AudioClip intro_clip)
		{
			// A pending fade-out is cut short so that Update does not fade away and stop the new
			// track.
			if (fadeOff)
			{
				Stop();
			}
			
			// If the same track is already playing, the method returns without touching it, so
			// repeated requests do not restart the music.
			if (IsActive )
			{
				if (nowSound.CompareTo(source_name) != 0)
				{
					Stop();
				}
				else
				{
					return ;
				}
			}
			// Playback is not started here; the clips are only assigned, and Update schedules
			// them. The loop source stays muted until introWait runs out.
			audioSourceBase.volume = 0;
			audioSourceIntro.volume = nowVolume;
			nowSound = source_name;
			audioSourceIntro.clip = intro_clip;
			audioSourceBase.clip = loop_clip;
			// playFrame holds intro plus loop length, but the base source loops, so Update never
			// counts it down.
			playFrame = loop_clip.length + intro_clip.length;
			introWait = audioSourceIntro.clip.length / 2;
			introClipFrame = audioSourceIntro.clip.length;
		}
		//--------------------------------------------------------------
		public void PlayLoop(AudioClip audio_clip, string source_name)
		{
			if (fadeOff)
			{
				Stop();
			}
			
			if (IsActive )
			{
				if (nowSound.CompareTo(source_name) != 0)
				{
					Stop();
				}
				else
				{
					return ; 
				}
			}
			nowSound = source_name;
			audioSourceBase.clip = audio_clip;
			audioSourceBase.Play();
			playFrame = audio_clip.length;
			IsActive = true;
		}
		//--------------------------------------------------------------
		public void PlayOneShot(AudioClip audio_clip, string source_name)
		{
			// One-shots may overlap, but nowSound and playFrame track only the latest one.
			// IsActive can therefore turn false while an earlier, longer clip is still sounding.
			nowSound = source_name;
			audioSourceBase.PlayOneShot(audio_clip);
			playFrame = audio_clip.length;
			IsActive = true;
		}
		
		//--------------------------------------------------------------
		public void VolumeFade(int start_rate, int end_rate, float fade_time)
		{
			// A fade time of 0 applies end_rate at once and ignores start_rate.
			if( fade_time == 0 )
			{
				volumeParam.ResetTarget(end_rate);
				VolumeSet();
			}
			else
			{
				// A negative start_rate (the public wrappers pass -1) keeps the current level as
				// the start of the fade.
				if (start_rate >= 0)
				{
					volumeParam.ResetTarget(start_rate);
					VolumeSet();
				}
				volumeParam.UpdateParamFade(end_rate, fade_time);
			}
		}

		//--------------------------------------------------------------
		public void StopFade(float fade_time)
		{
			// The end action fires immediately, before any fade, so ducked BGM starts coming back
			// as soon as a stop is requested.
			if( SoundEndAction != null )
			{
				SoundEndAction();
				SoundEndAction = null;
			}
			if (fade_time == 0 )
			{
				Stop();
			}
			else
			{
				volumeParam.UpdateParamFade(0, fade_time);
				// fadeOff tells Update to call Stop when the level reaches 0.
				fadeOff = true;
			}
		}

		//--------------------------------------------------------------
		public void Stop()
		{
			// Clips and state are cleared but the fade parameter is left as it is; only Update's
			// fade-out path resets it to 100.
			audioSourceBase.Stop();
			audioSourceBase.clip = null;
			if( AcTypeName == AC_Name_BGM)
			{
				audioSourceIntro.Stop();
				audioSourceIntro.clip = null;
			}
			nowSound = string.Empty;
			IsActive = false;
			fadeOff = false;
		}

		//--------------------------------------------------------------
		public void Pause()
		{
            audioSourceBase.Pause();
            if (AcTypeName == AC_Name_BGM)
            {
                audioSourceIntro.Pause();
            }
		}
		
		//--------------------------------------------------------------
		void VolumeSet()
		{
			audioSourceBase.volume = nowVolume;
			if( AcTypeName == AC_Name_BGM)
			{
				audioSourceIntro.volume = nowVolume;
			}
		}

		//--------------------------------------------------------------
		public void BaseVolumeSet(int base_volume)
		{
			// Takes effect on the sources immediately, and any running fade continues on top of
			// the new base.
			baseVolume = base_volume;
			VolumeSet();
		}

		//--------------------------------------------------------------
		public bool IsPlayRequest{ get; private set;}
		//--------------------------------------------------------------
		public void PlayRequest()
		{
			// Set before the asynchronous load and cleared by whichever finish delegate runs.
			IsPlayRequest = true;
		}
	}
}
