/*
 * Shows the league ranking list, switching between the user's own ranking view and the top
 * rankers. Awake hooks both buttons. Init must run before StartStep, because every request reads
 * the event and premium flags from leagueMain.lTop. Each step sets myRankFlg and requests the
 * list, the callback rebuilds the scroll items only on success, and EndStep hides the list and
 * plays the closing animation.
 */
using System.Linq;
using System.Collections.Generic;
using Brinotor;
using UnityEngine;

/// <summary>
/// リーグトップ用のランキング一覧
/// </summary>
public class LeagueRanking : MonoBehaviour 
{
	const string STEP_INT = "Step_int";
	const string END_BOOL = "End_bool";
	const string EVENT_BOOL = "Event_bool";
	
	/// <summary>
	/// Init runs only once, so later calls keep the first LeagueMain.
	/// </summary>
	bool isInit;
	LeagueMain leagueMain;
	
	public AnimatorPlayController rankingAnimCtrl;
	public ScrollViewItemControll rankingScrollView;
	public UIButton	myRankButton;
	public UIButton	topRankerButton;
	public GameObject rankingNotFound;
	
	//	マイランキング表示中フラグ
	private bool myRankFlg;
	
	void Awake(){
		EventDelegate.Add(myRankButton.onClick, MyRankButtonOnClick);
		EventDelegate.Add(topRankerButton.onClick, TopRankerButtonOnClick);
	}
	
	public void Init(LeagueMain l_main)
	{
		if(isInit){ return ; }
		isInit = true;
		leagueMain = l_main;
	}
	
	private void MyRankButtonOnClick(){
		MyRankStep();
		KotodamaSound.PlaySE( KotodamaSound.SeList.Select );
	}
	private void TopRankerButtonOnClick(){
		TopRankerStep();
		KotodamaSound.PlaySE( KotodamaSound.SeList.Select );
	}
	
	public void StartStep(){
		if(leagueMain.lTop.IsEventMode){
			rankingAnimCtrl.SetBool(EVENT_BOOL,true);
		}else{
			rankingAnimCtrl.SetBool(EVENT_BOOL,false);
		}
		MyRankStep();
	}
	
	public void EndStep(){
		rankingNotFound.SetActive(false);
		rankingScrollView.ItemOut();
		rankingAnimCtrl.SetBool(END_BOOL,true);
	}
	
	public void MyRankStep(){
		// The flag is read again when the reply arrives, to choose the animation step and the item
		// prefab.
		myRankFlg = true;
		LeagueHttpAccessor.league_Ranking(leagueMain.lTop.IsEventMode,myRankFlg,leagueMain.lTop.IsPremiumFlag, OnFinishleague_Ranking );
	}
	public void TopRankerStep(){
		myRankFlg = false;
		LeagueHttpAccessor.league_Ranking(leagueMain.lTop.IsEventMode,myRankFlg,leagueMain.lTop.IsPremiumFlag, OnFinishleague_Ranking );
	}
	
    // league_Ranking
    private int OnFinishleague_Ranking(HttpRecvData_league_Ranking recvData)
    {
		//	要素データを作成します
	    if (recvData.r == HttpRecvDataBase.RCode.OutOfPeriod)
	    {
	    }
	    else if (recvData.r == HttpRecvDataBase.RCode.Success)
	    {
			// Only a successful reply rebuilds the list; out-of-period and other codes leave it as
			// it was.
			MakeScrollView( recvData.u_leagueRankingMinUserDataSetArr );
	    }
		
		// The reply is logged whatever its code, and the return value is always 0.
		Debug.Log (LitJson.JsonMapper.ToJson(recvData));
	    return 0;
	}
	
	//	ListView内用のデータ作成
	private void MakeScrollView( List<u_LeagueRankingMinUserDataSet> min_list ){
		rankingAnimCtrl.SetBool(END_BOOL, false);
		// Step 1 is the own-ranking view and step 2 the top-ranker view.
		rankingAnimCtrl.SetInteger(STEP_INT, ((myRankFlg)?(1):(2)) );
		if(min_list==null){
			rankingNotFound.SetActive(true);
			Debug.LogWarning("OnFinishleague_Ranking:min_list == null");
			return ;
		}
		// A null list shows the not-found object and stops. An empty list also shows it but still
		// rebuilds an empty view.
		rankingNotFound.SetActive((min_list.Count==0)?true:false);
		//	生成用の名前（内容が違うものの場合は変える必要がある）
		string prefab_name = "LeagueRank_"+leagueMain.lTop.IsEventMode.ToString()+"_"+myRankFlg.ToString();
		// The prefab name joins both mode flags; for example, event mode on the own-ranking view
		// gives LeagueRank_True_True.
		rankingScrollView.CreateScrollViewItem( prefab_name,
			min_list.Count ,
			null
		);
		List<GameObject> itemObjList = rankingScrollView.ItemList;
		for(int index=0; index < itemObjList.Count; index++)
		{
			GameObject	item_obj = itemObjList[index];
			LeagueComponent lc = item_obj.GetComponent<LeagueComponent>();
			// Items are paired with entries by index, so the view must hold no more items than
			// min_list has entries.
			lc.SetUserData( min_list[index] );
		}
		rankingScrollView.ItemIn();
		
	}
	

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
