/*
 * Lists the ability-adding items the player owns for a dress and opens a confirmation window for
 * the one tapped. Open filters the item master, keeps owned entries with a positive count, and
 * fills the scroll view. ItemSelectFunc passes the tapped item to
 * RoomDressAbilityListWindow2.SetWindow. Its confirm callback closes the window and hands the item
 * to the action given to Open.
 */
using System;
using UnityEngine;
using System.Linq;
using Brinotor;
using MessagePack;

public class RoomDressAbilityWindow2 : MonoBehaviour
{
	public RoomComponentIcon DressIcon;
    //表示アイテム一覧
	public ScrollViewItemControll sViewCtrl;

    //確認ウインドウ
	public WindowController checkWindow;
    public RoomDressAbilityListWindow2 checkWindowAbility;

	public GameObject emptyListObj;

    Dress TargetDress;
    System.Action<m_Item> MakeAbilityAction;

    public void Open(Dress drs, System.Action<m_Item> make_action)
    {
        TargetDress = drs;
        MakeAbilityAction = make_action;

        DressIcon.SetIcon(0, KotodamaCommon.DressIconFileName(TargetDress.IconId));
        DressIcon.NumIconSetting(0, false);

        // && binds tighter than ||, so an item qualifies either as an ability item with prm12
        // equal to 0 or as any item whose prm12 equals this category number.
        int category_no = (int)drs.CategoryNo;
        //アイテムリスト抽出
        var id_list = KotodamaDataManager.getMst<m_Item>().Where(
            p => (p.kind1 == (int)m_Item.Kind.Ability && p.prm12 == 0) || p.prm12 == category_no
            ).Select(p => p.id).ToList();

        var item_list = KotodamaDataManager.getUser<u_Item>().Where(p => id_list.Contains(p.itemId) && p.num > 0).ToList();

        int item_count = (item_list != null) ? item_list.Count : 0;
        string create_obj_name = "AbilityMake2_Step1";
        sViewCtrl.CreateScrollViewItem(create_obj_name, item_count, ItemSelectFunc);
		var list = sViewCtrl.ItemList;
        // Indexing item_list by i relies on the scroll view having created exactly item_count
        // entries, in the same order.
        for(int i=0; i<list.Count; ++i)
        {
            var obj = list[i];
            var item = obj.GetComponent<KotodamaItem>();
            item.InitItemId(item_list[i].itemId, item_list[i].num);
        }
        sViewCtrl.ItemIn();
        // チュートリアル監視ステップの開始.
        KotodamaCommon.uiTutorial.SceneStepOpen(GameSceneStep.RoomAbilityTop2);

        emptyListObj.SetActive(item_count == 0 ? true : false);

	}

    private bool ItemSelectFunc(GameObject obj)
	{
        var item = obj.GetComponent<KotodamaItem>();
		var mItem = item.itemWork.tgtItem;
        Debug.Log(item.name);
        checkWindow.Open();
        checkWindowAbility.SetWindow(TargetDress, mItem, CheckFixAction);

		return true;
	}

    void Awake()
    {

    }

    /// <summary>
    /// Closes the confirmation window before calling MakeAbilityAction, which Open must have set.
    /// </summary>
    void CheckFixAction(m_Item mi)
    {
        checkWindow.Close();
        MakeAbilityAction(mi);
    }

	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}
}
