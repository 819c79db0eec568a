/*
 * Runs the login bonus scene as a queue of bonuses shown one after another. Awake takes the
 * received home data, or builds sample data when none was passed. Start resolves each user bonus
 * to its master record, orders them by priority and starts the BGM. Update waits for the scene
 * animation's patternStart tag and then calls EndAction once. Each later EndAction call, made by a
 * finished pattern, either schedules the next bonus through CallPattermSet and WaitPlay, which
 * pass it to LoginbonusGameObject, or stops the BGM and returns from the scene when
 * loginBonusCount has reached the end of the list.
 */
using UnityEngine;


using System.Collections;

using System.Collections.Generic;

using UniLinq;





[RequireComponent(typeof(LoginbonusGameObject))]

public class LoginbonusMain : MonoBehaviour {

	

	public KotodamaSound.BgmList playBgm = KotodamaSound.BgmList.BGM0014;

	public AnimatorPlayController animCtrl ;

	private int TAG_PATTERNSTART = Animator.StringToHash( "patternStart" ) ;



	private LoginbonusGameObject loginbonusGameObject ;

	private List<m_LoginBonus> mLoginBonusList ;
	
	private List<u_LoginBonus> uLoginBonusList ;

	private int loginBonusCount ;



	private HttpRecvData_home_Regular hrdHomeRegular ;



	/// <summary>
	/// Set once the opening animation reaches patternStart, so Update starts the first bonus only
	/// once; each later bonus is started by the previous pattern's close callback.
	/// </summary>
	private bool startFlag ;

	

	void Awake()

	{
		Brinotor.Seiyu seyu = Brinotor.KotodamaCommon.myStatus.GetSeiyu();
		Debug.Log(seyu.Name);

		hrdHomeRegular = SingletonMonoBehaviour<GameMain>.instance.toLoginBonus.recvData ;

	    if (hrdHomeRegular == null)
	    {
	        hrdHomeRegular = CreatehrdHomeRegular();
	    }

		mLoginBonusList = new List<m_LoginBonus>() ;



		loginbonusGameObject = GetComponent<LoginbonusGameObject>() ;

	}



	/// <summary>

	/// 表示するログインボーナスを準備します

	/// </summary>

	void Start()

	{

		uLoginBonusList = hrdHomeRegular.u_loginBonusArr ;

		

		//u_login_bonusのlogin_bonus_id　と対象のm_login_bonusを検索して登録

		foreach( var u_login_bonus in uLoginBonusList )

		{

			// One master record is added per user entry, in the user list's order; the sort that
			// follows puts them in descending priority, so priorities 1, 5, 3 become 5, 3, 1.
			mLoginBonusList.Add( KotodamaDataManager.getMst<m_LoginBonus>().Where(p => p.id == u_login_bonus.loginBonusId).FirstOrDefault() ) ;

		}



		//表示するログインボーナスが無ければ、すぐに終わる

		if( mLoginBonusList.Count == 0 )

		{

			//終わり

			return ;

		}

		



		//優先順位の高い順に並び変え

		mLoginBonusList.Sort((a, b) => b.priority - a.priority);



		// サウンド



		KotodamaSound.PlayBGM( playBgm ) ;

	

	}

		



	void Update()

	{

		// This still runs when Start returned early with no bonuses: EndAction then finds nothing
		// to show and returns from the scene without the BGM having started.
		if( ! startFlag )

		{

			if( animCtrl.TagCheck( TAG_PATTERNSTART ))

			{

				startFlag = true ;

				EndAction() ;

			}

			return ;

		}

	}

	



	public void EndAction()

	{

		// CallPattermSet returns false only when every bonus in the list has already been
		// scheduled.
		if( ! CallPattermSet() )
        { 

            //次がなければ次の画面へ移動
            
            KotodamaSound.StopBGM();


			SingletonMonoBehaviour<GameMain>.instance.toLoginBonus.ReturnScene() ;

		}

	}





	/// <summary>

	/// パターン読み込みセット

	/// </summary>

	private bool CallPattermSet()

	{

		// すでに全パターン終了済みの場合は処理しない

		if( mLoginBonusList.Count <= loginBonusCount )
        {
 			return false ;

        }



		// Memory from the previous pattern is released before the next one loads; the pattern
		// prefabs are requested at CacheLevel.Normal, the level cleared below.
		System.GC.Collect() ;

		

    SingletonMonoBehaviour<ResourceLoader>.instance.ResourceClear(CacheLevel.Normal);

		//いったん0.3秒待つ

		StartCoroutine( WaitPlay() ) ;

		

		// True means WaitPlay has been started; the pattern itself appears after the coroutine's
		// 0.3 second delay.
		return true ;

	}

	

	/// <summary>

	/// パターン再生

	/// </summary>

	private IEnumerator WaitPlay() 

	{

		yield return new WaitForSeconds( 0.3f ) ;

		

		// ログインボーナス取得

		m_LoginBonus m_login_bonus = mLoginBonusList[ loginBonusCount ] ;

		

		//パターン再生用のログインボーナス情報を取得

		u_LoginBonus u_login_bonus = uLoginBonusList.Find( x=> x.loginBonusId == m_login_bonus.id ) ; 

		

		//通常ログインボーナスの場合はボイス再生

		if( m_login_bonus.cate == 0 )

		{

			KotodamaSound.PlayVoice( KotodamaSound.VoiceList.LoginBonus070 ) ;

		}

		

		//トータルの登録日数のm_login_bonus_prizeのデータを取得

		List<m_LoginBonusPrize> m_lb_prize_list = KotodamaDataManager.getMst<m_LoginBonusPrize>().Where( p=>p.loginBonusId == m_login_bonus.id ).ToList();

		// totalDay counts from 1 across all of this bonus's prize rows in master order, so
		// totalDay 6 selects the sixth row; that row's sheetNo then picks the sheet that is shown.
		m_LoginBonusPrize m_lb_prize_today = m_lb_prize_list[ u_login_bonus.totalDay - 1 ];

		

		//本日が含まれるシートのプレゼントデータ

		List<m_LoginBonusPrize> m_lb_prize_todaysheet = KotodamaDataManager.getMst<m_LoginBonusPrize>().Where( p=>p.loginBonusId == m_login_bonus.id && p.sheetNo == m_lb_prize_today.sheetNo ).ToList();

		

		// Advanced before PatternSet so the next EndAction call takes the following bonus, and a
		// bonus counts as shown even if its pattern fails to load.
		loginBonusCount++ ;

		

		// Only today's sheet is passed, with today's day; LoginbonusPattern uses day - 1 as an
		// index into this sheet list, so day must be the row's 1-based position within its sheet.
		loginbonusGameObject.PatternSet( m_login_bonus , m_lb_prize_todaysheet , m_lb_prize_today.day ) ;

	}





	/// <summary>

	/// Debug用の応急処置、受け取れるデータがなければ仮データを発行

	/// </summary>

	private HttpRecvData_home_Regular CreatehrdHomeRegular()

	{

		// Builds three sample entries with ids 1, 3 and 2 and totalDay 6, 1 and 2; each id needs a
		// matching m_LoginBonus and enough prize rows, for example six for bonus 1, for Start and
		// WaitPlay to resolve it.
		HttpRecvData_home_Regular hrdHomeRegular = new HttpRecvData_home_Regular();

		List<u_LoginBonus> u_login_bonus_list = new List<u_LoginBonus>();



		u_LoginBonus u_login_bonus1 = new u_LoginBonus();

		u_login_bonus1.loginBonusId = 1;

        u_login_bonus1.time = 9999;

		u_login_bonus1.totalDay = 6;

		u_login_bonus_list.Add(u_login_bonus1);



		u_LoginBonus u_login_bonus2 = new u_LoginBonus();



		u_login_bonus2.loginBonusId = 3;

        u_login_bonus2.time = 9999;

		u_login_bonus2.totalDay = 1;

		u_login_bonus_list.Add(u_login_bonus2);



		u_LoginBonus u_login_bonus3 = new u_LoginBonus();



		u_login_bonus3.loginBonusId = 2;

        u_login_bonus3.time = 9999;

		u_login_bonus3.totalDay = 2;

		u_login_bonus_list.Add(u_login_bonus3);



		hrdHomeRegular.u_loginBonusArr = u_login_bonus_list;



		hrdHomeRegular.reportNum = 0;

		hrdHomeRegular.presentNum = 0;



		return hrdHomeRegular ;

	}







}
