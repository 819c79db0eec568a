/*
 * Runs the loading screen before battle as a persistent singleton. It picks the title mode and
 * info panel from the audition category, then loads the user model, the enemy model and the stage
 * background one after another. Next it preloads the battle2 scene with activation held back until
 * loading reaches 0.9 and MinimumDispTime has passed. A fade-out callback lets the scene activate,
 * and Update, still running on the surviving object, destroys it and fades in once the fade is
 * idle.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


[RequireComponent (typeof(AuditionInfomation))]
[RequireComponent(typeof (BattleTitleGameObject))]
public class BattleTitleMain : SingletonMonoBehaviour<BattleTitleMain>
{
	#region ステートプロパティ	
	public enum SceneStep{
		NetAccess=0,
		Loading=1,
		EndStart=2,
		End=3
	}
	#endregion
	#region メンバ変数
	public SceneStep sceneStep;
	//ロード後待機用の時間
	public float MinimumDispTime=3f;
	#endregion
	private float nowTime;
	
	public CardModelView cdModelView1;
	public CardModelView cdModelView2;
	
	private BattleTitleGameObject battleTitleGameObject;
	private AuditionInfomation auditionInfomation;

	///m_Auditionの値に依存しない仕様
	private m_Audition.ShowCate ShowCategory=m_Audition.ShowCate.Solo;

	void Awake ()
	{
		//初期生成チェック
		if (this != SingletonMonoBehaviour<BattleTitleMain>.instance) {
			Destroy (this.gameObject);
			return;
		}
		DontDestroyOnLoad (gameObject);
		//---------------------------------------
		battleTitleGameObject = GetComponent<BattleTitleGameObject>();
		auditionInfomation = GetComponent<AuditionInfomation>();
		battleTitleGameObject.Init ();
	}
	
	void OnDestroy ()
	{
		Debug.Log ("Destroy");
	}
	
	private bool isDestroy;
	private bool LoadUser;
	private void LoadModelUser ()
	{
		LoadUser=true;
	}
	private bool LoadEnemy;
	private void LoadModelEnemy ()
	{
		LoadEnemy=true;
	}
	
	// Use this for initialization
	void Start ()
	{
		StartCoroutine (LoadStart ());
	}
	IEnumerator LoadStart ()
	{
		sceneStep = SceneStep.NetAccess;
		
		//-----------------------
		//新シーンだったら必要なデータはSceneから
		if(SingletonMonoBehaviour<GameMain>.instance.toBattle.IsSceneChanged){
			m_Audition ma=SingletonMonoBehaviour<GameMain>.instance.toBattle.mAudition;
			//m_Auditionの中身依存部分はここまで
			int mode=0;
			switch((m_Audition.ShowCate)ma.showCate){
			case m_Audition.ShowCate.Solo:
			case m_Audition.ShowCate.SoloEvent:
			case m_Audition.ShowCate.SoloBattle:
				mode = 1;
				break;
			case m_Audition.ShowCate.Vs:
			case m_Audition.ShowCate.VsEvent:
				mode = 2;
				break;
			case m_Audition.ShowCate.Tutorial:
				mode = 3;
				break;
			}
			battleTitleGameObject.StartScene(mode);
			ShowCategory=(m_Audition.ShowCate)ma.showCate;
		}
		//-----------------------
		if (ShowCategory == m_Audition.ShowCate.Vs||ShowCategory == m_Audition.ShowCate.VsEvent) {
			//対戦御情報セッテイング
			auditionInfomation.SetInfomationLeague();
		}else{
			//情報セッテイング
			auditionInfomation.SetInfomationEnemy();
		}
		//-----------------------
		sceneStep = SceneStep.Loading;
		battleTitleGameObject.loadBar.loadProgress = 0.1f;
		//-------------------------
		//プレイヤースタンディング非同期
		cdModelView1.EnterUser (LoadModelUser);
		// Each model load reports through its callback, which sets the flag polled here, so the
		// user and the enemy load one after the other.
		while (!LoadUser) {
			yield return 0;
		}
		battleTitleGameObject.loadBar.loadProgress = 0.25f;
		//-------------------------
		//敵スタンディング非同期
		cdModelView2.EnterEnemy (LoadModelEnemy);
		while (!LoadEnemy) {
			yield return 0;
		}
		//-------------------------
		battleTitleGameObject.loadBar.loadProgress = 0.4f;
		//画像キャッシュもとりあえず
		bool load_stage=false;
		KotodamaBG.BGImageCahch(Btl2Main.mAudition.imgId,()=>{load_stage=true;});
		while(!load_stage){
			yield return 0;
		}

		battleTitleGameObject.loadBar.loadProgress = 0.6f;
		//-------------------------
		//次のシーンに切り替えるが即シーン切り替え終わるようにしない
		AsyncOperation async = SingletonMonoBehaviour<GameMain>.instance.CallSceneAsync (GameScene.battle2);
		//即シーン切り替え終わるようにしない
		bool is_fade=false;
		// With activation disallowed, Unity's progress stops at 0.9. The bar shows 0.6 plus half
		// the progress, for example 0.85 at progress 0.5.
		async.allowSceneActivation = false;
		while (!async.isDone) {
			battleTitleGameObject.loadBar.loadProgress = 0.6f + async.progress / 2;
			// is_fade makes sure the fade starts only once. Only its completion callback allows
			// activation, after which isDone turns true and the step becomes End.
			if (async.progress >= 0.9f && MinimumDispTime < nowTime&&!is_fade) {
				is_fade=true;
				SingletonMonoBehaviour<Fadecontroller>.instance.RandFadeOut (1, () => {async.allowSceneActivation = true;});
			}
			Debug.Log("nowTime="+nowTime+"/"+MinimumDispTime+"/"+sceneStep+"/async.progress="+async.progress.ToString());
			yield return 0;
		}
		Debug.Log ("Loading complete");
		sceneStep=SceneStep.End;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(isDestroy)return;
		// nowTime counts from this object's first frame, so the minimum display time includes the
		// model and background loads.
		nowTime += Time.deltaTime;
		if(battleTitleGameObject.IsActive)return;
		
		// Once loading is done and no fade is running, the object is destroyed after 0.1 s and a
		// fade-in starts. isDestroy stops this from repeating on later frames.
		if (sceneStep == SceneStep.End) {
			if(SingletonMonoBehaviour<Fadecontroller>.instance.IsActive)return;
			//終わり
			isDestroy=true;
			//---------------------
			Destroy (gameObject,0.1f);
			SingletonMonoBehaviour<Fadecontroller>.instance.FadeIn (1, null);
			return;
		}
	}
}
