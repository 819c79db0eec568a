/*
 * Builds the opponent list: one scroll item per opponent entry from the data manager, each wired
 * to open the match-check step for its opponent through LeagueMain.ChangeMatchStep.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Brinotor;

public class LeagueMatchList : MonoBehaviour
{
	private const string STEP_INT = "Step_int";
	private const string END_BOOL = "End_bool";

	private bool isInit = false;

	private LeagueMain leagueMain;

	/// <summary>
	/// 親
	/// </summary>
	public AnimatorPlayController listAnimCtrl;

	public ScrollViewItemControll listScrollView;

	public void Init(LeagueMain l_main)
	{
		if(isInit) {
			return;
		}
		isInit = true;

		leagueMain = l_main;
	}

	public void StartStep()
	{
		listAnimCtrl.SetBool(END_BOOL, false);

		List<u_LeagueEnemyMinUserDataSet> compList = KotodamaDataManager.getUser<u_LeagueEnemyMinUserDataSet>(); // 2014/09/18 変更

		// Item i is paired with compList[i] below, so this relies on the scroll view creating
		// exactly compList.Count items.
		listScrollView.CreateScrollViewItem("LeagueList", compList.Count);
		listScrollView.ItemIn();

		List<GameObject> objList = listScrollView.ItemList;
		for(int i = 0; i < objList.Count; i++) {
			GameObject obj = objList[i];
			LeagueComponent item = obj.GetComponent<LeagueComponent>();
			item.SetUserData(compList[i]);
			item.Init(leagueMain.ChangeMatchStep);
		}
	}

	public void EndStep()
	{
		listAnimCtrl.SetBool(END_BOOL, true);
	}

	void Start()
	{

	}

	void Update()
	{
	}
}
