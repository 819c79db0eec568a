/*
 * Builds one login bonus presentation on request. PatternSet records the bonus, its sheet prizes
 * and today's day, destroys whatever was built under patternYard before, and asks ResourceLoader
 * to load the bonus's pattern prefab asynchronously. When the load finishes, AsyncDelegate
 * instantiates the prefab under patternYard and hands the stored data to its LoginbonusPattern. It
 * also passes LoginbonusMain.EndAction as the close callback, so the next bonus or the scene exit
 * follows.
 */
using UnityEngine;


using System.Collections.Generic;



/* ログイン専用のクラスを作成しています、今後(全画面で)汎用的にする予定 */

public class LoginbonusGameObject : MonoBehaviour {



	/* --- 参照 --- */

	private LoginbonusMain loginbonusMain ;



	/* --- パブリックメンバ --- */

	public GameObject uiRootObject ;

	public GameObject patternYard ;



	/* --- プライベートメンバ --- */

	private m_LoginBonus mLoginBonus ;

	private List<m_LoginBonusPrize> mLoginBonusPrizeList ;

	private int today ;



	/* --- パブリックメソッド --- */



	

	/// <summary>

	/// 参照の取得

	/// </summary>

	void Awake ()

	{

		//参照

		loginbonusMain = GetComponent<LoginbonusMain>() ;

	}

	

	/// <summary>

	/// ログインボーナスのセット

	/// </summary>

	public void PatternSet( m_LoginBonus m_login_bonus , List<m_LoginBonusPrize> m_lb_prize_list , int day )

	{

		// 渡してもらった情報を登録

		mLoginBonus = m_login_bonus ;

	    mLoginBonusPrizeList = m_lb_prize_list ;

		today = day ;

		

		// ボーナスリストの初期化

		// Childrenを遡って取得し、すべて破棄

		foreach( GameObject child in patternYard.GetChildren( bRecursion:true ))

		{

			// Earlier bonuses' patterns are removed here so they do not stay under the new one
			// when LoginbonusMain shows several bonuses in a row.
			Destroy( child ) ;

		}

		

		/*----------パターン構築処理 ---------*/

        SingletonMonoBehaviour<ResourceLoader>.instance.LoadResourceAsync(
                Brinotor.KotodamaCommon.LoginBonusPatternName(mLoginBonus.id),
                AsyncDelegate, CacheLevel.Normal);
		/*---------/パターン構築処理/--------*/

	}

	
	
	/*---------------【読み込みの非同期化を行っているスペース】---------------*/



	// 非同期で読み込まれた時、Callbackとして呼び出されます

	// ここで生成処理を行うと、非同期でファイルが読み込まれてフレーム処理が阻害されることなく動作するようになります

	private void AsyncDelegate(ResourceData resData) 

	{

	    if (resData == null || resData.obj == null)

	    {
	        Debug.Log("ログインパターンが読み込めませんでした");
            // A failed load does not stall the sequence: EndAction goes straight to the next
            // bonus, or leaves the scene if none remain.
            loginbonusMain.EndAction();
            return ;
	    }
        // The this check skips building when this component was destroyed before the load
        // completed.
        if (resData.obj && this)
        {

            GameObject loginbonusPatternObject = Instantiate(resData.obj) as GameObject;

            NguiSupport.SetParent(loginbonusPatternObject, patternYard.transform);

            LoginbonusPattern loginbonusPattern = loginbonusPatternObject.GetComponent<LoginbonusPattern>();

            // These fields come from PatternSet, so they must be set before the load is requested,
            // as PatternSet does.
            loginbonusPattern.Init(mLoginBonus, mLoginBonusPrizeList, today, loginbonusMain.EndAction);

        }

	}

	



}
