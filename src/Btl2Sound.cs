/*
 * Drives battle music and the score-counting sound loop. Init binds it to Btl2Main once and caches
 * sounds. ChangePlayBGM picks a track from whose serve it is and that side's burst state, unless a
 * fixed set was given or auto change is off. Update counts the fade timer down and starts or stops
 * the loop as registered score counters turn active or idle.
 */
using UnityEngine;
using System.Collections.Generic;
using Brinotor;

public class Btl2Sound :MonoBehaviour 
{
	Btl2Main btl2Main;

	public enum BGMList
	{
		None,
		MyTurn,
		MyBurst,
		EnemyTurn,
		EnemyBurst,
	}

	public BGMList nowPlayBGM=BGMList.None;

	private bool isInit = false;

	private float fadeWait = 0f;
	private bool isFadeOut = false;

	public KotodamaSound.BgmList defautBgmSet=KotodamaSound.BgmList.None;
	private bool bgmAutoChangeOff=false;

	private bool SELoop = false;
	private List<ParamChange>	scoreParamList = new List<ParamChange>();

	//================================================================================
	//アクセス処理


	private Btl2GameObject btl2Gobj
	{
		get{ return btl2Main.btl2Gobj; }
	}


	private Btl2System btl2Sys
	{
		get{ return btl2Main.btl2Sys; }
	}


	bool IsMyServe
	{
		get{ return btl2Sys.IsMyServe; }
	}


	//================================================================================
	//外部提供機能


	public bool IsActiveFade
	{
		// True while a fade started by SetFadeOut or SetFadeIn is still counting down in Update.
		get{ return fadeWait > 0 ? true : false;}
	}


	//================================================================================


	public void Init(Btl2Main btl2_main,KotodamaSound.BgmList bgm_set = KotodamaSound.BgmList.None)
	{
		//引数のサウンドセットはKotodamaSoundのものを使用
		if (isInit == true) return;
		btl2Main = btl2_main;
		defautBgmSet = bgm_set;
		isInit=true;
		KotodamaSound.CacheSELoop(KotodamaSound.SeLoopList.BtlScoreChange);
		KotodamaSound.CacheVoice(KotodamaSound.VoiceList.Battle022);
		KotodamaSound.CacheVoice(KotodamaSound.VoiceList.Battle023);
		KotodamaSound.CacheVoice(KotodamaSound.VoiceList.Battle024);
	}

	private void Start()
	{
	}
	
	private void Update()
	{
		if (fadeWait > 0f) {
			fadeWait -= Time.deltaTime;
		}

		UpdateScoreSE();
	}


	/// <summary>
	/// frame is the fade time and Update subtracts Time.deltaTime from it, so the countdown runs in
	/// seconds.
	/// </summary>
	private void SetFadeOut(int vol,float frame)
	{
		isFadeOut = true;
		fadeWait = frame;
		SingletonMonoBehaviour<SoundPlayer>.instance.volumeBGM(vol,fadeWait);
	}

	private void SetFadeIn(int vol,float frame)
	{
		// A fade-in only follows a fade-out, so repeated fade-in calls do nothing.
		if(isFadeOut == false)
		{ return; }
		isFadeOut = false;
		fadeWait = frame;
		SingletonMonoBehaviour<SoundPlayer>.instance.volumeBGM(vol, fadeWait);
	}


	public void FadeOutBGM()
	{
		SetFadeOut(0, 1.5f);
	}

	public void FadeInBGM()
	{
		SetFadeIn(100, 0.5f);
	}


	public void FadeOutHalfBGM()
	{
		SetFadeOut(33, 0.25f);
	}

	public void FadeInHalfBGM()
	{
		SetFadeIn(100, 0.25f);
	}


	public void StopBGM()
	{
		KotodamaSound.StopBGM();
		nowPlayBGM = BGMList.None;
	}


	public void PlayBGM(BGMList list)
	{
		// A fixed set given to Init replaces the per-turn tracks and is replayed on each call,
		// leaving nowPlayBGM unchanged.
		if (defautBgmSet != KotodamaSound.BgmList.None)
		{
			KotodamaSound.PlayBGM(defautBgmSet);
			return;
		}

		// Skips restarting the track that is already playing.
		if (nowPlayBGM == list) {
			return;
		}
		
		nowPlayBGM = list;

		switch (nowPlayBGM)
		{
		case BGMList.MyTurn:
			KotodamaSound.PlayBGM(KotodamaSound.BgmList.BGM0009);
			break;
		case BGMList.MyBurst:
			KotodamaSound.PlayBGM(KotodamaSound.BgmList.BGM0011);
			break;
		case BGMList.EnemyTurn:
			KotodamaSound.PlayBGM(KotodamaSound.BgmList.BGM0010);
			break;
		case BGMList.EnemyBurst:
			KotodamaSound.PlayBGM(KotodamaSound.BgmList.BGM0012);
			break;
		}
	}


	public void ChangePlayBGM()
	{
		//自動変更を止めている場合は通常BGMの変更を行わない
		if (bgmAutoChangeOff == true) return;

		if (btl2Sys.IsMyServe)
		{
			if (btl2Gobj.uiStatusUser.IsBurst)
			{
				PlayBGM(BGMList.MyBurst);
			}
			else
			{
				PlayBGM(BGMList.MyTurn);
			}
		}
		else
		{
			if (btl2Gobj.uiStatusEnemy.IsBurst)
			{
				PlayBGM(BGMList.EnemyBurst);
			}
			else
			{
				PlayBGM(BGMList.EnemyTurn);
			}
		}
	}


	public void BgmAutoChangeOff()
	{
		bgmAutoChangeOff = true;
	}


	public void ScoreCounterSet(ParamChange prm)
	{
		scoreParamList.Add(prm);
	}


	private void UpdateScoreSE()
	{
		// The loop sound plays while any registered counter is active; SELoop holds the last
		// state, so play or stop is called only when that state changes.
		bool w_flag = false;

		foreach (ParamChange prm in scoreParamList)
		{
			if (prm.IsActive)
			{
				w_flag = true;
				break;
			}
		}
			
		if (SELoop == w_flag)
		{return;}
		
		SELoop = w_flag;
		
		if (SELoop)
		{
			KotodamaSound.PlaySELoop(KotodamaSound.SeLoopList.BtlScoreChange);
		}
		else
		{
			KotodamaSound.StopSELoop();
		}
	}


}
