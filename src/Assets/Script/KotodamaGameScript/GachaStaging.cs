/*
 * Plays the animated reveal of the cards won from a lesson draw, driven by animator parameters and
 * animator state tags. GachaResultStart runs a coroutine that preloads each card's large image,
 * builds one lessonList entry per copy won and sets the cut-in parameters, then raises AnimStart.
 * Update starts playback once, then, while PLAY_BOOL is set, pushes the next card into the
 * animator on each frame spent outside a SkipOff-tagged state. A new card pauses that loop while
 * its scene plays through testscene. When the inherited IsWaitCheck reports true, the object runs
 * EndAction and destroys itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Brinotor;

public class GachaStaging : AnimatorPlayController
{
	/// <summary>
	/// Pairs a card with whether this copy is the first copy of a newly obtained card, which
	/// decides whether the reveal plays its scene.
	/// </summary>
	private class LessonGetCard
	{
		public LessonGetCard(	Card cd, bool is_new )
		{
			card = cd;
			isNew = is_new;
		}
		public Card		card {get; private set;}
		public bool	isNew {get; private set;}
	}

	private const string	TAG_SKIP_OFF = "SkipOff";
	private const string	TAG_SCENE_PLAY = "ScenePlay";
	private const string	TAG_CUTIN_PLAY = "CutInVoice";
	private const string	TAG_URPOP_PLAY = "URPop";

	private const string	PLAY_BOOL			= "Play_bool";
	private const string	CARD_TRG			= "Card_trg";
	private const string	RARE_INT			= "Rare_int";
	private const string	CHARA_INT			= "Chara_int";
	private const string	SP_BOOL				= "Sp_bool";
	private const string	NEXT_BOOL			= "Next_bool";

	private const string	CUTIN_RARE_INT		= "CutinRare_int";
	private const string	CUTIN_CHARA_INT		= "CutinChara_int";
	private const string	NEW_CARD_BOOL		= "NewCard_bool";

	public CardYard cardYard;

	private System.Action EndAction;

	private List<LessonGetCard>	lessonList = new List<LessonGetCard>();
	private List<Card>	newList = new List<Card>();

	private int		TrgCount;
	private bool	FirstSkipWait;
	private bool	AnimStart;

	public bool IsActiveGacha {get; private set;}

	/// <summary>
	/// Tag names are hashed once with Animator.StringToHash so each frame's TagCheck calls can pass
	/// the hashes directly.
	/// </summary>
	private int	tagSkipOff = Animator.StringToHash(TAG_SKIP_OFF);
	private int tagScenePlay = Animator.StringToHash(TAG_SCENE_PLAY);
	private int tagCutInPlay = Animator.StringToHash(TAG_CUTIN_PLAY);
	private int tagURPopPlay = Animator.StringToHash(TAG_URPOP_PLAY);

	/// <summary>
	/// Takes at most one card from the front of newList and requests its body and face animations,
	/// voice, lip data, burst scene and dress models at ProtectFinally level. It does nothing when
	/// the queue is empty. It runs at start and again after each new-card scene, so new cards are
	/// cached one at a time in reveal order.
	/// </summary>
	private void ModelCache()
	{
		if ( newList.Count == 0 ) return;

		Card cd = newList[0];
		newList.RemoveAt(0);

		SingletonMonoBehaviour<ResourceLoader>.instance.LoadResourceRequestAsync(
			KotodamaCommon.BaseAnimationNameBody(cd.CardCharaNo),
			CacheLevel.ProtectFinally);

		SingletonMonoBehaviour<ResourceLoader>.instance.LoadResourceRequestAsync(
			KotodamaCommon.BaseAnimationNameFace(cd.CardCharaNo),
			CacheLevel.ProtectFinally);

		SingletonMonoBehaviour<ResourceLoader>.instance.LoadResourceRequestAsync(
			KotodamaCommon.VoiceLipFileName(cd.VoiceBurst),
			CacheLevel.ProtectFinally);
		SingletonMonoBehaviour<ResourceLoader>.instance.LoadResourceRequestAsync(
			KotodamaCommon.VoiceFileName(cd.VoiceBurst),
			CacheLevel.ProtectFinally);

		SingletonMonoBehaviour<ResourceLoader>.instance.LoadResourceRequestAsync(
			Card.CardSceneFileName(cd.CardCharaNo, cd.MotionIdBurst),
			CacheLevel.ProtectFinally);

		List<Dress>	cd_dress = cd.DressSetData.GetDressList();
		foreach ( Dress dr in cd_dress )
		{
			SingletonMonoBehaviour<ResourceLoader>.instance.LoadResourceRequestAsync(
				dr.ModelFileName(cd.CardCharaNo), CacheLevel.ProtectFinally);
		}
	}

	/// <summary>
	/// Number of large-image loads still pending: it goes up per request and down in
	/// loadFinishDelegate, and the start coroutine waits for zero.
	/// </summary>
	int cachingCount;
	private void loadFinishDelegate(ResourceData resData)
	{
		cachingCount--;
	}

	public void GachaResultStart( HttpRecvData_lesson_Attend recvData, System.Action end_action )
	{
		StartCoroutine( start_coroutin( recvData, end_action ));
	}

	/// <summary>
	/// Drops Normal-level cached resources first, then shows a loading indicator while every won
	/// card's large image loads.
	/// </summary>
	private IEnumerator start_coroutin(HttpRecvData_lesson_Attend recvData, System.Action end_action)
	{
		System.GC.Collect();
		SingletonMonoBehaviour<ResourceLoader>.instance.ResourceClear(CacheLevel.Normal);

		KotodamaCommon.uiHttpAccess.AccessStart(UiHttpAccess.LoadingAnim.Simple);

		int	max_rare=0;
		int	max_rare_chara_no=KotodamaCommon.NowCharaNo;

		List<Card>	cd_list = new List<Card>();

		foreach ( u_Serif us in recvData.showPrizeLessonResult.u_serifArr )
		{
			Card	my_card=SingletonMonoBehaviour<AllCsvList>.instance.GetCardInfo2Id(us.serifId);
			Card	cd = new Card(
				my_card.CardCharaNo,
				my_card.CardId,
				my_card.Level);

			cachingCount++;
			SingletonMonoBehaviour<ResourceLoader>.instance.LoadResourceAsync(cd.CardLsizeFileName,
						loadFinishDelegate, CacheLevel.ProtectFinally);
			
		}
		// Yields a frame at a time until every load callback has fired.
		while(cachingCount>0)
		{
			yield return 0;
		}

		KotodamaCommon.uiHttpAccess.AccessEnd();
		
		newList.Clear();

		// Second pass over the same results, building the reveal order. Because of the strict
		// comparison, the first card reaching the top rarity sets the cut-in character: rarities
		// 2, 3, 3 pick the first 3. If no rarity exceeds 0, the current character is kept.
		foreach ( u_Serif us in recvData.showPrizeLessonResult.u_serifArr )
		{
			Card	my_card=SingletonMonoBehaviour<AllCsvList>.instance.GetCardInfo2Id(us.serifId);
			Card	cd = new Card(
				my_card.CardCharaNo,
				my_card.CardId,
				my_card.Level);

			if ( max_rare < (int)cd.Rare )
			{
				max_rare = (int)cd.Rare;
				max_rare_chara_no = cd.CardCharaNo;
			}

			// One entry per copy: getNum 3 with isNew gives three entries, and only the first is
			// flagged new and queued for caching. getNum 0 adds nothing, though the card still
			// counted toward max rarity.
			for ( int i=0 ; i<us.getNum ; ++i )
			{
				bool is_new = false;
				cd_list.Add(cd);
				if ( us.isNew && i==0 )
				{
					newList.Add(cd);
					is_new = true;
				}

				lessonList.Add( new LessonGetCard( cd, is_new ));
			}
		}
		
		// Assumes at least one copy was won; the yard starts on the first one.
		cardYard.Init(cd_list[0]);
		cardYard.SetCard(cd_list[0]);
		
		ModelCache();

		TrgCount=0;
		EndAction = end_action;

		SetInteger(CUTIN_RARE_INT, max_rare);
		SetInteger(CUTIN_CHARA_INT, max_rare_chara_no);

		cutInVoiceFlag = false;
		cutInVoiceCharaNo = max_rare_chara_no;
		popVoiceFlag	  = false;

		// Hands off to UpdateStart, which starts playback on the next Update.
		AnimStart = true;
	}



	/// <summary>
	/// One-shot: clears AnimStart so playback is started once per draw.
	/// </summary>
	void UpdateStart()
	{
		if ( !AnimStart ) return;
		AnimStart = false;

		IsActiveGacha = true;

		SetBool( PLAY_BOOL, true );
		KotodamaSound.PlaySEDucking(KotodamaSound.SeList.LessonPlay);
	}

	/// <summary>
	/// Releases the ProtectFinally resources cached for this draw before the callback runs and the
	/// object is destroyed.
	/// </summary>
	void GachaResultEnd()
	{
		IsActiveGacha = false;

		System.GC.Collect();
		SingletonMonoBehaviour<ResourceLoader>.instance.ResourceClear(CacheLevel.ProtectFinally);

		if (EndAction!=null) EndAction();
		Destroy(this.gameObject);
	}

	/// <summary>
	/// Clears PLAY_BOOL only if it is set, so a second call changes nothing.
	/// </summary>
	void PlayEndTrg()
	{
		if ( false == GetBool( PLAY_BOOL ))return;
		
		SetBool( PLAY_BOOL, false );
	}
	
	/// <summary>
	/// The caller checks TrgCount against lessonList.Count. Resetting popVoiceFlag lets the SR/UR
	/// pop voice play again for this card.
	/// </summary>
	void SetCardTrg()
	{
		Card cd = lessonList[TrgCount].card;
		bool new_card = lessonList[TrgCount].isNew;
		cardYard.SetCard(cd);

		SetBool( CARD_TRG, true );
		SetInteger( RARE_INT, (int)cd.Rare );
		SetInteger( CHARA_INT, cd.CardCharaNo );

		popVoiceFlag = false;

		Debug.Log("SetCardTrg" + cd.Rare );

		KotodamaSound.PlaySE(KotodamaSound.SeList.PrizeGet);

		if ( new_card )
		{
			StartCoroutine( testscene( cd ));
		}
		TrgCount++;
	}

	bool isscene;
	/// <summary>
	/// Raises NEW_CARD_BOOL, waits for the ScenePlay-tagged state, then asks addCard to play the
	/// lesson scene. It waits until IsSceneChanged clears, caches the next new card and lowers the
	/// flag. isscene keeps Update from driving the animator meanwhile.
	/// </summary>
	private IEnumerator testscene( Card cd )
	{
		isscene = true;
		SetBool( NEW_CARD_BOOL, true );
		while( !TagCheck(tagScenePlay))
		{
			yield return 0;
		}

		SingletonMonoBehaviour<GameMain>.instance.addCard.AddSceneLesson( cd.CardId );
		yield return 0;
		while( SingletonMonoBehaviour<GameMain>.instance.addCard.IsSceneChanged )
		{
			yield return 0;
		}
		ModelCache();
		
		SetBool( NEW_CARD_BOOL, false );
		isscene = false;
	}

	/// <summary>
	/// Once-only guards: the cut-in voice plays once per draw, and the pop voice plays once per
	/// revealed card.
	/// </summary>
	bool cutInVoiceFlag;
	int  cutInVoiceCharaNo;
	bool popVoiceFlag;
	
	/// <summary>
	/// Runs only during playback. A touch ends playback only after FirstSkipWait is armed, and that
	/// happens on the first frame spent outside a SkipOff state.
	/// </summary>
	void PlayCardCheck()
	{
		if ( !GetBool( PLAY_BOOL ))return;
		
		if ( !cutInVoiceFlag && TagCheck( tagCutInPlay ))
		{
			cutInVoiceFlag = true;
			KotodamaSound.PlayVoiceDucking(KotodamaSound.VoiceList.LessonCutIn, cutInVoiceCharaNo);
		}

		PopVoiceCheck();

		if ( FirstSkipWait && SingletonMonoBehaviour<Controller>.instance.TouchUp )
		{
			PlayEndTrg();
			return;
		}

		// While the animator is in a SkipOff-tagged state, no card advances and skipping is not
		// armed.
		if ( TagCheck(tagSkipOff) ) return;
		FirstSkipWait = true;

		if ( TrgCount < lessonList.Count )
		{
			SetCardTrg();
		}else{
			PlayEndTrg();
		}
		
	}

	/// <summary>
	/// Only SuperRare and UltraRare set popVoiceFlag; other rarities leave it false, so the check
	/// repeats every frame in the URPop state.
	/// </summary>
	private void PopVoiceCheck()
	{
		if ( !popVoiceFlag && TagCheck( tagURPopPlay ))
		{
			Card cd = cardYard.card;

			if ( Card.Rarity.SuperRare == cd.Rare )
			{
				KotodamaSound.PlayVoiceDucking(KotodamaSound.VoiceList.LessonSRpop, cd.CardCharaNo);
				popVoiceFlag = true;
			}

			if ( Card.Rarity.UltraRare == cd.Rare )
			{
				KotodamaSound.PlayVoiceDucking(KotodamaSound.VoiceList.LessonURpop, cd.CardCharaNo);
				popVoiceFlag = true;
			}
		}

	}

	/// <summary>
	/// During a new-card scene, only the pop voice is serviced. Otherwise the animator controller
	/// updates, playback may start, and the draw either ends or advances.
	/// </summary>
	void Update()
	{
		if (isscene)
		{
			PopVoiceCheck();
			return;
		}

		UpdateAnimatorPlayController();
		UpdateStart();
		if ( false == IsActiveGacha )return;

		if ( IsWaitCheck )
		{
			GachaResultEnd();
		}
		else{
			PlayCardCheck();
		}
		
	}



}
