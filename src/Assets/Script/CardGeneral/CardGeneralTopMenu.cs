/*
 * Builds the card top menu. Five scroll-view items are created, labelled and marked, then animated
 * in with ItemIn. A tap forwards the item's MagicNumber through selectDelegate, and Update drives
 * the shared child-scene animation.
 */
using UnityEngine;
using System.Collections.Generic;
using Brinotor;

/// <summary>
/// 全体共通のトップメニュークラス
/// </summary>
public class CardGeneralTopMenu : SceneChildControll
{
    /// <summary>
    /// アイテムセレクトデリゲート
    /// </summary>
    public System.Action<int> selectDelegate;
    /// <summary>
    /// スクロールビューリンク
    /// </summary>
    public ScrollViewItemControll scrView;

    /// <summary>
    /// 初期化
    /// </summary>
    void Awake ()
    {
        if (KotodamaCommon.myStatus == null){
            Destroy(this);
            return;
        }
        InitSceneChildControll();
        scrView.CreateScrollViewItem(5, ItemSelectDelegate);
        List<GameObject> lt = scrView.ItemList;
	// Item i gets title text id i+1 and mark child "0"+(i+1); for example, item 2 gets text 3 and
	// "mark/03". Only item 1 shows the card count, and every other item hides its count panel.
	for(int i=0;i<lt.Count;i++){
	    // In tutorial mode every item gets a TutorialButtonSet, but only the first is given a
	    // name.
	    if(TutorialSystem.TutorialFlag){
		TutorialButtonSet ts = lt[i].AddComponent<TutorialButtonSet>();
		if (i == 0)
		    {
			ts.BtnName = "1100_DeckEdit";
		    }
	    }
	    lt[i].transform.FindChild("Panel/LabelTitle").GetComponent<UiLabelTextId>().SetTextNo(i+1);
	    if (i == 1)
	    {
		//カードリストの場合はカード枚数をラベル表示に変更
		lt[i].transform.FindChild("Panel/Count/Label").GetComponent<UiLabelTextId>().LabelReplaceP1(KotodamaCommon.myCardDeck.CardNum());
	    }
	    else
	    {
		lt[i].transform.FindChild("Panel/Count").gameObject.SetActive(false);
	    }
	    lt[i].transform.FindChild("Panel/mark/0" + (i + 1).ToString()).gameObject.SetActive(true);
	}
        scrView.ItemIn();
    }
        


    /// <summary>
    /// 更新処理
    /// </summary>
    void Update()
    {
        UpdateSceneChild();
    }

    /// <summary>
    /// アイテムセレクトデリゲート
    /// </summary>
    /// <param name="obj">Gameobject</param>
    /// <returns>false：不正数値、true：OK</returns>
    public bool ItemSelectDelegate(GameObject obj)
    {
        if (selectDelegate != null) selectDelegate(obj.GetComponent<ScrollViewItemMove>().MagicNumber);
	// Always returns true, and does nothing else when selectDelegate is null.
	return true;
    }
}
