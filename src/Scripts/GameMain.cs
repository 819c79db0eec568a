/*
 * Persistent singleton that owns the player and enemy status and drives every scene change. Awake
 * redirects to the initialize scene until InitializeMain.Initialize succeeds, remembering the
 * launch scene in a static field. It sends the player to character creation if no registration
 * file exists, and destroys duplicates. Update waits while isHttp is set, starts the pending
 * fade-in, then runs InitGameMain once. Scene requests pass through CallSceneNormal, which can
 * divert home visits to a first story, a login-bonus check or a banner/information page. Otherwise
 * it fades out, waits in WaitForChange for resources, cleans the cache and loads nowScene by its
 * enum name.
 */
using UnityEngine;
using System.Collections;
using Brinotor;

public class GameMain : SingletonMonoBehaviour<GameMain> {
	/// <summary>
	/// Overwritten in Awake with the GameScene enum names, where an index equals the enum value.
	/// </summary>
	public string[] sceneName;
	public UserStatus myStatus;
	/// <summary>
	/// Replaced with a fresh instance in EnemyLoadCoroutine after each enemy fetch.
	/// </summary>
	public UserStatus enemyStatus; // 対戦相手のためのステータス
	/// <summary>
	/// Set while an HTTP request is in flight and cleared by its callback. Update, GetEnemyData and
	/// the waiting coroutines all stop on it.
	/// </summary>
	public bool isHttp;
	
	/// <summary>
	/// True only while LoginBonusCheckCoroutine waits for the server; CallSceneNormal drops every
	/// request meanwhile.
	/// </summary>
	public bool checkLoginBonus;
	
	// シーン遷移系各種　関数のみ
	public SceneChangeAdv				toAdv				= new SceneChangeAdv();				// アドベンチャー系
	public SceneChangeCard				toCard				= new SceneChangeCard();			// カード系
	public SceneChangeRoom				toRoom				= new SceneChangeRoom();			// ルーム系
	public SceneChangeBattle			toBattle			= new SceneChangeBattle();			// バトル系
	public SceneChangeShop				toShop				= new SceneChangeShop();			// ショップ系
	public SceneChangeLoginBonus		toLoginBonus		= new SceneChangeLoginBonus();		// ログインボーナス
	public SceneAddCardModel			addCard				= new SceneAddCardModel();			// カード受け渡し用
	public SceneChangeManager 			toManager 			= new SceneChangeManager();			// 管理・マネージャ系
	public SceneChangeMiniGame 			toMiniGame 			= new SceneChangeMiniGame();		// ミニゲーム系
	
	public Option option;
	/// <summary>
	/// Set just before a level load. The object survives the load, so the next Update in the new
	/// scene starts the fade-in.
	/// </summary>
	bool fadeFlag;
	float fadeTime = 1f;

	/// <summary>
	/// Static so it outlives this object being destroyed during the initialize redirect;
	/// InitGameMain later reloads this scene.
	/// </summary>
	private static string firstSceneName = string.Empty;
	/// <summary>
	/// Tracks only the character-change request, separately from isHttp.
	/// </summary>
	private bool isSendHttp = false;

	public GameScene nowScene { get; private set; }

	/// <summary>
	/// Holds the step requested through CallSceneStep; the other scene entry points reset it to
	/// None.
	/// </summary>
	public GameSceneStep changeSceneStep { get; private set; }
	

	/// <summary>
	/// nowTime of the last login-bonus check; setting it to 0 forces the next home visit to check
	/// again.
	/// </summary>
	public int logbCheckTime; // ログインボーナスの寝てる放置でチェック対策(見れてない可能性高い)
	
	/// <summary>
	/// Becomes true once InitGameMain has run; the home-only checks stay disabled until then.
	/// </summary>
	public bool paramInit;
	
	/// <summary>
	/// Once set, a home visit without a banner no longer redirects to the information scene.
	/// </summary>
	public bool oshiraseJump;

	public bool SceneCheck(GameScene check_scene) {
		if ( nowScene == check_scene) {
			return true;	// 同じシーン
		}
		
		return false;
	}
	
	/// <summary>
	/// Runs from Update once data is available. Statuses and options are created before their decks
	/// are initialised and before the resource cache is cleared.
	/// </summary>
	void InitGameMain()
	{
		// DB取得後初期化が走らないように
		if (paramInit)
		{
			return;
		}

		// スクリーンショット撮影用コンポネント追加 
		gameObject.AddComponent<ScreenCapture>();

		myStatus = new UserStatus();
		enemyStatus = new UserStatus(1);//ステータス初期化
		option = new Option();
		OptionSet.SetOptionParam(option.optionParam);

		myStatus.InitCardAndDeck();
		enemyStatus.InitCardAndDeck();
		
		
		// キャッシュの消去
		SingletonMonoBehaviour<ResourceLoader>.instance.ResourceClear();
		
		// Returns to the scene the app was launched in before Awake redirected it to initialize.
		if (firstSceneName.CompareTo(string.Empty) != 0) {
			Application.LoadLevel(firstSceneName);
		}

		paramInit = true;
	}
	
	void Awake()
	{
		// Without initial data, this object is destroyed and the initialize scene is loaded. A new
		// GameMain created later repeats these checks.
		if (!InitializeMain.Initialize())
		{
			// DBから最初のデータを取得させなければならない
			if (firstSceneName.CompareTo(string.Empty) == 0) {
				// Only the first redirect records the scene, so later redirects do not overwrite
				// the launch scene.
				firstSceneName = Application.loadedLevelName;
			}
			Debug.Log("InitializeMain.Initialize():DBからデータ取得開始");
			Destroy(gameObject);	// このオブジェクトを削除
			Application.LoadLevel(KotodamaCommon.GameSceneName(GameScene.initialize));
			return;//イニシャライズからデータ取得を開始させ、データが取れるまで起動を遅らせる
		}
		// Without the registration file, character creation is loaded unless the current scene is
		// initialize; this object is destroyed in both cases.
		if (!KotodamaFileManager.fileExists("data", "registerdiddata")) {
			// 初期化ファイルが無ければ次はキャラ作成
			if (Application.loadedLevelName.CompareTo(KotodamaCommon.GameSceneName(GameScene.initialize)) != 0) {
				Debug.Log("キャラクターが居なければキャラ作成へ。この場合シーンには戻らない");
				Application.LoadLevel(KotodamaCommon.GameSceneName(GameScene.create_user));// キャラ作成へ
			}

			Destroy(gameObject); // このオブジェクトを削除
			return;
		}
		if(this != SingletonMonoBehaviour<GameMain>.instance) {
			// 違うモノが勝手に作られたため消す
			Destroy(gameObject);	// このオブジェクトを削除
			return;
		}

		// シーンが変わっても破壊されないように
		DontDestroyOnLoad(gameObject);

		// Stays initialize when the loaded level name matches no GameScene name.
		nowScene = GameScene.initialize;
		sceneName = System.Enum.GetNames(typeof(GameScene));
		for (int i = 0; i < sceneName.Length; i++) {
			if (Application.loadedLevelName == sceneName[i]) {
				// The cast relies on GameScene values running 0, 1, 2… in the same order as
				// GetNames returns their names.
				nowScene = (GameScene)i;
				Debug.Log("Application.loadedLevelName="+Application.loadedLevelName);
				break;
			}
		}
	}

	// Use this for initialization
	void Start () 
	{
	}
	
	void Update() {
		if (isHttp)
		{
			return;//DBを取得するまで処理停止
		}
			
		// Starts the fade-in only after HTTP waits end, and only once per scene load.
		if (fadeFlag) {
			SingletonMonoBehaviour<Fadecontroller>.instance.FadeIn(fadeTime, null);
			fadeFlag = false;
		}
			
		if (!paramInit)
		{
			InitGameMain();//DBから情報取得したら初期化
		}
	}

	/// <summary>
	/// Scene names are the GameScene enum names; Type.GetType resolves the enum by its name.
	/// </summary>
	public void AdditiveScene(GameScene add_scene) {
		Application.LoadLevelAdditive(System.Enum.GetName(System.Type.GetType("GameScene"), add_scene));
	}

	/// <summary>
	/// Loads directly, without updating nowScene or running any of the CallSceneNormal checks.
	/// </summary>
	public AsyncOperation CallSceneAsync(GameScene call_scene) {
		changeSceneStep = GameSceneStep.None;

		return Application.LoadLevelAsync(System.Enum.GetName(System.Type.GetType("GameScene"), call_scene));
	}
	/// <summary>
	/// Voice keeps playing only into battle_title. The reaction scene is recorded while nowScene
	/// still holds the scene being left, before CallSceneNormal overwrites it.
	/// </summary>
	public void CallScene(GameScene call_scene) {
		if (call_scene != GameScene.battle_title) {
			KotodamaSound.StopVoice();
		}
		UpdateReactionLastScene(nowScene, call_scene);
		changeSceneStep = GameSceneStep.None;
		CallSceneNormal(call_scene);
	}

	/// <summary>
	/// Reloads the current scene rather than changing it. After the fade-out, WaitForLoad waits for
	/// the server reply, then WaitForChange reloads nowScene.
	/// </summary>
	public void ChangeCharactor(int chara_no)
	{
		Debug.Log("キャラ切替中... ID="+chara_no);
		
		// HTTP
		KotodamaHttpAccessor.start_ChangeChara(chara_no, onFinishChangeChara);
		
		isSendHttp = true;

		// ロード中はList分回さないように
		SingletonMonoBehaviour<ResourceLoader>.instance.QueueStop();

		SingletonMonoBehaviour<Fadecontroller>.instance.RandFadeOut(fadeTime,
		                                                           () => {
			StartCoroutine(WaitForLoad());
		}
		                                                           , 7);
	}
	private IEnumerator WaitForLoad() {
		while (isSendHttp) {
			yield return 0;
		}
		
		StartCoroutine(WaitForChange());
	}
	
	/// <summary>
	/// Clears the wait flag on success and on failure alike, so the reload goes ahead even after a
	/// communication error.
	/// </summary>
	private int onFinishChangeChara(HttpRecvData_start_ChangeChara recvData)
	{
		isSendHttp = false;
		
		if ( recvData != null )
		{
			Debug.Log("キャラ切替成功... ID="+recvData.charaId);
			KotodamaCommon.SeiyuChange();
		}
		else
		{
			Debug.Log("通信エラー番号="+SingletonMonoBehaviour<KotodamaHttpServer>.instance.errNo);
		}
		return 0;
	}
	
	/// <summary>
	/// A request for the current scene does nothing. The first-story, login-bonus and banner checks
	/// run in that order, and any one returning true cancels the change. nowScene is set before the
	/// fade so WaitForChange loads the new scene.
	/// </summary>
	private void CallSceneNormal(GameScene call_scene) {
		if (checkLoginBonus) {
			// ログインボーナス確認中はシーン遷移不可に
			return;
		}
		
		if ( nowScene != call_scene)
		{
			if (FirstAdvCheck(call_scene)) {
				return;// 下記遷移を全てキャンセル
			}
			
			if (LoginBonusCheck(call_scene)) {
				return;// ログインボーナスチェック中は止める
			}
			
			if (BannerAdvCheck(call_scene)) {
				return; // バナー有効はバナー優先
			}
			
			nowScene = call_scene;
			
			// ロード中はList分回さないように
			SingletonMonoBehaviour<ResourceLoader>.instance.QueueStop();
			
			if (nowScene == GameScene.koetta) {
				// 声叩きだけ脚本設計なので専用処理
				SingletonMonoBehaviour<Fadecontroller>.instance.KoettaFadeOut(fadeTime,
			    	                                                    () => {
					StartCoroutine(WaitForChange());
				}
				);
			}
			else {
				SingletonMonoBehaviour<Fadecontroller>.instance.RandFadeOut(fadeTime,
			    	                                                    () => {
					StartCoroutine(WaitForChange());
				}
				, 7);
			}
		}
	}
	
	/// <summary>
	/// Waits for the resource loader to go idle before cleaning the cache and loading nowScene.
	/// </summary>
	private IEnumerator WaitForChange() {
		// リソースロード待ち
		while (SingletonMonoBehaviour<ResourceLoader>.instance.IsLoading()) {
			yield return 0;
		}
							
		SceneChangeReflesh();
		// 次のシーンでフェードインの開始
		fadeFlag = true;
		Application.LoadLevel(System.Enum.GetName(System.Type.GetType("GameScene"), nowScene));
		CardPrefab2.ResetLoadCount();
	}

	/// <summary>
	/// The cache-level change has to come before ResourceDressProtected, and both before
	/// ResourceClear(CacheLevel.Normal), so that the clear sees the levels set by the first two
	/// calls.
	/// </summary>
	void SceneChangeReflesh() {
		System.GC.Collect();
		SingletonMonoBehaviour<ResourceLoader>.instance.ChangeSetResourceLevel(CacheLevel.ProtectDress, CacheLevel.Normal);
		KotodamaCommon.myStatus.GetSeiyu().ResourceDressProtected();
		SingletonMonoBehaviour<ResourceLoader>.instance.ResourceClear(CacheLevel.Normal);
		KotodamaSpringManager.IsActiveSystem = true;		// Spring起動
		Screen.sleepTimeout = SleepTimeout.SystemSetting;	// パワーセーブを戻す
		
		// チュートリアルサブステップクリア(チュートリアルは破棄しない)
		TutorialSystem.SubStepClear();
	}
	
	#region ログインボーナス用
	/// <summary>
	/// Setting nowScene to title keeps a home request from being skipped as the same scene. A zero
	/// logbCheckTime lets the time guard pass.
	/// </summary>
	public void CallSceneLoginBonus()
	{
		// Data系のみリフレッシュしたいので独自処理
		nowScene = GameScene.title;
		logbCheckTime = 0;	// ログインボーナスも取得させる

		changeSceneStep = GameSceneStep.None;
		CallSceneNormal(GameScene.home);
	}

	/// <summary>
	/// Example: a last check at 100 gives 105, so a nowTime of 105 or less skips the check and 106
	/// runs it.
	/// </summary>
	private int logbCheckCount { get { return logbCheckTime+5; }}// 5分	// ログインボーナスの稀に取れない場合あり
	
	/// <summary>
	/// Only home requests after initialisation, outside the tutorial and past the time guard, start
	/// the server check; returning true cancels the current change.
	/// </summary>
	bool LoginBonusCheck(GameScene call_scene) {
		if (!paramInit) {
			return false;
		}
			
		if (call_scene != GameScene.home) {
			return false;
		}
		
		if (!TutorialSystem.LoginBonusCheck) {
			return false;	// チュートリアル中は行わない
		}
		
		int nowtime = KotodamaDataManager.nowTime;
		
		if (logbCheckCount >= nowtime) {
			// 5分未満はパス
			return false;	// 5分未満はチェックを走らせない
		}
		
		// The time is recorded before the coroutine starts, so the CallScene it makes later passes
		// this check without looping.
		logbCheckTime = nowtime;
		// 確認はコルーチンで
		StartCoroutine(LoginBonusCheckCoroutine(call_scene));
		return true;
	}
	
	// ホーム画面用ログインボーナスチェック待ち
	IEnumerator LoginBonusCheckCoroutine(GameScene call_scene) {
		// While this runs, CallSceneNormal ignores requests. Once the reply is in, CallScene goes
		// either to loginbonus or back to the requested scene. The second pass finds the time
		// guard already updated.
		checkLoginBonus = true;
		
		// Cleared first so a stale list cannot trigger the bonus scene.
		toLoginBonus.Clear();	// ログボリストを先にゼロに
		isHttp = true;
		HomeHttpAccessor.home_Regular(onFinishHomeRegular);
		
		// 通信中は待機
		while (isHttp) {
			yield return 0;//DBを取得するまで処理停止
		}
		
		checkLoginBonus = false;
		
		if (toLoginBonus.CheckLoginBonus(call_scene)) {
			CallScene(GameScene.loginbonus);
		}
		else {
			CallScene(call_scene);	// 無い場合は呼ばれたシーンへ
		}
	}
	
	/// <summary>
	/// The list is filled before isHttp is cleared, so the coroutine sees it complete when it
	/// resumes.
	/// </summary>
	private int onFinishHomeRegular(HttpRecvData_home_Regular recvData)
	{
		toLoginBonus.SetLoginBonus(recvData);	// はいってたらリスト登録
		isHttp = false;
		return 1;
	}
	#endregion
	
	#region アビリティ用
	// 初回アビリティ（ストーリー）チェック
	bool FirstAdvCheck(GameScene call_scene) {
		// Redirects a home request to the release story of characters 1–4 until that story is
		// cleared. Any other character number leaves the ID at 0.
		if (!paramInit) {
			return false;
		}
			
		if (call_scene != GameScene.home) {
			return false;
		}
		
		int release_story_id = 0;
		
		switch (KotodamaCommon.NowCharaNo) {
		case 1: release_story_id = KotodamaDataManager.m_general.chara1releaseStoryId; break;
		case 2: release_story_id = KotodamaDataManager.m_general.chara2releaseStoryId; break;
		case 3: release_story_id = KotodamaDataManager.m_general.chara3releaseStoryId; break;
		case 4: release_story_id = KotodamaDataManager.m_general.chara4releaseStoryId; break;
		}
		
		// 開放ストーリー取得
		if (StoryCalc.StoryUserClear(release_story_id)) {
			// クリアしていたらアウト
			return false;
		}
		
		m_Story story = StoryCalc.mStory2Id(release_story_id);
		if (story == null) {
			Debug.LogError("初回ストーリーがありません！"+release_story_id);
			// ストーリーが無ければハジく
			return false;
		}
		
		toAdv.Home2Adv(StoryCalc.mStory2Id(release_story_id));
		return true;
	}

	/// <summary>
	/// With no banner ID, the first home visit is sent to the information scene and the flag is
	/// set. Later home visits pass. A banner ID always redirects to its story.
	/// </summary>
	bool BannerAdvCheck(GameScene call_scene) {
		if (!paramInit) {
			return false;
		}
		
		if (call_scene != GameScene.home) {
			return false;
		}
		
		if (!TutorialSystem.LoginBonusCheck) {
			return false;	// チュートリアル中は行わない
		}
		
		// バナー取りに行く
		int release_story_id = HomeCalc.BannerStoryId;
		if (release_story_id == 0) {
			// バナー指定なし
			
			if (oshiraseJump) {
				// お知らせから帰ってきた場合は戻す
				return false;
			}
			
			oshiraseJump = true;
			
			// お知らせへバナー指定がない場合はお知らせ
			CallScene(GameScene.infomation);
			return true;
		}
		
		oshiraseJump = true;
		
		// バナー表示
		toAdv.Home2Adv(StoryCalc.mStory2Id(release_story_id));
		return true;
	}
	#endregion
	
	
	// 自キャラ:IDで対戦相手呼び出し	HTTPで情報を取得する
	public void GetEnemyData(int enemy_id, System.Action end_action) {
		// Ignored while any HTTP request is pending, and end_action is not called.
		if (isHttp) {
			return;
		}

		StartCoroutine(EnemyLoadCoroutine(enemy_id, end_action));
	}
	
	/// <summary>
	/// end_action runs only after the new enemy status and deck have been built.
	/// </summary>
	IEnumerator EnemyLoadCoroutine(int enemy_id, System.Action end_action) {
		isHttp =true;	// hpptでの取得が終わるまで停止させる
		KotodamaHttpAccessor.data_GetEnemyData(enemy_id, OnFinishdata_GetEnemyData);
		
		while (isHttp) {
			yield return 0;//DBを取得するまで処理停止
		}
		
		enemyStatus = null;
		enemyStatus = new UserStatus(Classification.Enemy);
		enemyStatus.InitCardAndDeck();			// デッキが不完全PCにならないように
		
		if (end_action != null) {
			end_action();
		}
	}

	/// <summary>
	/// Only clears the wait flag; the received data is not read here.
	/// </summary>
	private int OnFinishdata_GetEnemyData(HttpRecvData_data_GetEnemyData recvData)
	{
		isHttp = false;//DB取得終わったので以て良い


		return 0;
	}
	
	#region 別シーンへ
	
	/// <summary>
	/// Maps a step to the scene that owns it. Unlisted steps, and steps inside the current scene,
	/// change nothing. Unlike CallScene, this skips the voice stop and the reaction record.
	/// </summary>
	public void CallSceneStep(GameSceneStep step) {
		GameScene call_scene = nowScene;
		
		switch (step) {
		// アドベンチャー系
		case GameSceneStep.StoryTop:
		case GameSceneStep.StoryStepMain:
		case GameSceneStep.StoryStepSub:
		case GameSceneStep.StoryStepPart:
			call_scene = GameScene.story;
			break;
		
		// おしごと
		case GameSceneStep.WorkTop:
		case GameSceneStep.WorkStepCategory:
		case GameSceneStep.WorkStepSelect:
			call_scene = GameScene.oshigoto;
			break;
		
		
		// オーディション
		case GameSceneStep.Audition2TopNormal:
		case GameSceneStep.Audition2TopTutorial:
		case GameSceneStep.Audition2TopEvent:
		case GameSceneStep.Audition2TopBattle:
		case GameSceneStep.AuditionDifficult:
		case GameSceneStep.AuditionDifficultBattle:
		case GameSceneStep.AuditionGuestCard:
		case GameSceneStep.AuditionReady:
			call_scene = GameScene.audition;
			break;
		
		case GameSceneStep.LeagueTopNormal:
		case GameSceneStep.LeagueTopClass1:
		case GameSceneStep.LeagueTopClass2:
		case GameSceneStep.LeagueTopClass3:
		case GameSceneStep.LeagueTopEvent:
			call_scene = GameScene.league;
			break;
			
		// ルーム系
		case GameSceneStep.RoomTop:
		case GameSceneStep.RoomDressSelect:
		case GameSceneStep.RoomDressCategory:
		case GameSceneStep.RoomAbilityTop:
		case GameSceneStep.RoomAbilityCardSelect:
		case GameSceneStep.RoomPreview:
			call_scene = GameScene.room;
			break;
		
		// レッスン系
		case GameSceneStep.LessonNormal:
		case GameSceneStep.LessonRare:
		case GameSceneStep.LessonLimited:
			call_scene = GameScene.gacha;
			break;
		
		// カード系
		case GameSceneStep.CardTop:
		case GameSceneStep.CardList:
		case GameSceneStep.CardMoney:
		case GameSceneStep.CardCrystal:
		case GameSceneStep.CardDeck2:
			call_scene = GameScene.card_general;
			break;

		// ショップ系
		case GameSceneStep.ShopTop:
		case GameSceneStep.ShopCoin:
		case GameSceneStep.ShopCrystal:
		case GameSceneStep.ShopEvent:
			call_scene = GameScene.shop;
			break;

		// 管理系
		case GameSceneStep.ManagerTop:
			call_scene = GameScene.manager;
			break;
			
		// ミニゲーム系
		case GameSceneStep.KoettaTop:
			call_scene = GameScene.koetta;
			break;

		// キャラ作成系
		case GameSceneStep.CreateUser:
			call_scene = GameScene.create_user;
			break;

		// ホーム系
		case GameSceneStep.HomeTop:
			call_scene = GameScene.home;
			break;
		}
		
		if (call_scene != nowScene) {
			changeSceneStep = step;
			CallSceneNormal(call_scene);
		}
	}
	#endregion
	
	/// <summary>
	/// Only transitions into home record anything. Scenes not listed leave the previous value in
	/// place.
	/// </summary>
	void UpdateReactionLastScene(GameScene now_scene, GameScene call_scene) {
		if (call_scene != GameScene.home) {
			return;	// ホームに戻る時だけ
		}
		
		switch (now_scene) {
		case GameScene.story:
			ReactionLastScene = GameSceneStep.StoryTop;
			break;
		case GameScene.oshigoto:
			ReactionLastScene = GameSceneStep.WorkTop;
			break;
		case GameScene.audition:
			ReactionLastScene = GameSceneStep.Audition2TopNormal;
			break;
		case GameScene.league:
			ReactionLastScene = GameSceneStep.LeagueTopNormal;
			break;
		case GameScene.room:
			ReactionLastScene = GameSceneStep.RoomTop;
			break;
		case GameScene.gacha:
			ReactionLastScene = GameSceneStep.LessonNormal;
			break;
		case GameScene.card_general:
			ReactionLastScene = GameSceneStep.CardTop;
			break;
		case GameScene.shop:
			ReactionLastScene = GameSceneStep.ShopTop;
			break;
		case GameScene.koetta:
			ReactionLastScene = GameSceneStep.KoettaTop;
			break;
		}
	}
	
	/// <summary>
	/// Written when heading home and consumed by GetReactionLastScene.
	/// </summary>
	GameSceneStep ReactionLastScene = GameSceneStep.None;
	
	/// <summary>
	/// Returns the stored step and resets it to None, so each value can be read only once.
	/// </summary>
	public GameSceneStep GetReactionLastScene() {
		GameSceneStep step = ReactionLastScene;
		ReactionLastScene = GameSceneStep.None;
		return step;
	}
}
