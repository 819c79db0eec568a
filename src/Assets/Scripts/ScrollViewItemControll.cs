/*
 * Builds and manages a vertical NGUI scroll list of clones of ScrollItem, each driven by a
 * ScrollViewItemMove. CreateScrollViewItem either creates the items or, in extra mode, reuses the
 * cached exItemList, then raises ItemSetFlag. The next Update restores or resets the scroll
 * position. ItemIn and ItemOut then play slide animations, staggered by waitTime, for the items
 * inside the panel. While no item is sliding in, middle items outside the view are deactivated and
 * bounds are re-checked after a touch release. Overloads taking a dict_name save the position each
 * frame in a static dictionary, so a list with the same name reopens where it was left.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScrollViewItemControll : MonoBehaviour
{
    /// <summary>
    /// These are the slide duration and the x offsets that items slide in from and out by. They are
    /// handed to each ScrollViewItemMove in ScrollItemSet.
    /// </summary>
    public float moveTime = 0.25f;
    /// <summary>
    /// This is added to each successive visible item's delay in ItemIn and ItemOut, which produces
    /// the stagger.
    /// </summary>
    public float waitTime = 0.05f;
    public float startAddX = 320.0f;
    public float endAddX = -320.0f;

    /// <summary>
    /// Vertical spacing between items. Item idx sits ItemAddPosY*idx below the template, so 120
    /// puts item 3 at template y - 360. It also serves as the item height in the visibility and
    /// bounds checks.
    /// </summary>
    public float ItemAddPosY = 120.0f;
    public float AdjyustY = -233.0f;

    /// <summary>
    /// Template cloned for every item. It must carry a ScrollViewItemMove.
    /// </summary>
    public GameObject ScrollItem = null;

    public List<GameObject> ItemList = new List<GameObject>();
    private List<ScrollViewItemMove> itemMoveList = new List<ScrollViewItemMove>();

    /// 外部設定用 Delegate
    public System.Func<GameObject, bool> selectDelegate = null;

    /// 外部設定用 Delegate
    public System.Action<int> selectIntDelegate = null;

    private bool ItemSetFlag = false;

    private UIScrollView _sview = null;

    #region 追加ボタン

    /// <summary>
    /// Once set by ExtraCreateItem or ExtraCache2Parent, CreateScrollViewItem reuses exItemList
    /// instead of destroying and recreating items.
    /// </summary>
    private bool extraMode = false;
    public ScrollViewItemControll parentSview = null;
    /// <summary>
    /// When set, CreateScrollViewItem keeps an existing non-empty list and only requests the
    /// position pass.
    /// </summary>
    [HideInInspector]
    public bool NoRecreateList = false;

    [HideInInspector]
    public List<GameObject> exItemList = new List<GameObject>();

    #endregion


    #region スクロールビューの位置を保存して読み込む

    public string DictName = string.Empty;

    /// <summary>
    /// Holds saved scroll state for one dict_name. SetPos writes the live position every frame, and
    /// InitPos records the reset position. NewItemNum uses the reset position to clamp the live one
    /// when the list shrinks.
    /// </summary>
    public class ScrollSaveInfo
    {
        private int ItemNum;
        private float AddY;
        public Vector3 sViewPos;
        public Vector2 panelClOffs;
        private Vector3 __sViewPos;
        private Vector2 __panelClOffs;

        public ScrollSaveInfo(int num,float add_y)
        {
            this.ItemNum = num;
            this.AddY = add_y;
        }
        public void SetPos(Vector3 s_pos,Vector3 p_pos)
        {
            this.sViewPos = s_pos;
            this.panelClOffs = p_pos;
        }
        public void InitPos(Vector3 s_pos, Vector3 p_pos)
        {
            this.__sViewPos = s_pos;
            this.__panelClOffs = p_pos;
        }
        public void NewItemNum(int num)
        {
            if (this.ItemNum != num)
            {
                // Only a shrinking list clamps. The limit is the reset position moved by AddY for
                // each item beyond the first. With reset y 0, AddY 120 and a new count of 4, a
                // saved view y above 360 is cut to 360, and a clip offset y below -360 is raised
                // to -360.
                if (this.ItemNum > num)
                {
                    if (this.sViewPos.y > this.GetLimitViewY(num))
                        this.sViewPos.y = this.GetLimitViewY(num);
                    if (this.panelClOffs.y < this.GetLimitPanelY(num))
                        this.panelClOffs.y = this.GetLimitPanelY(num);
                }
                this.ItemNum = num;
            }
        }

        private float GetLimitViewY(int num)
        {
            return -(this.__sViewPos.y - this.AddY * (num - 1));
        }
        private float GetLimitPanelY(int num)
        {
            return -(this.__panelClOffs.y + this.AddY * (num - 1));
        }

    }
    /// <summary>
    /// Static, so saved positions outlive this component and are shared by every list using the
    /// same name.
    /// </summary>
    private static Dictionary<string, ScrollSaveInfo> scrSaveDisc = new Dictionary<string, ScrollSaveInfo>();
    private bool DictMode = false;
    /// <summary>
    /// Set by DictSetting when a saved entry exists. It makes the next ItemSetCheck restore the
    /// saved position instead of resetting, and Awake also checks it before resetting.
    /// </summary>
    private bool LoadPosition = false;
    private ScrollSaveInfo ActiveDict = null;


    #endregion

    public float panelSizeY
    {
        get
        {
            return this.Panel.GetViewSize().y;
        }
    }

    /// <summary>
    /// Looks up the UIScrollView on this object on first use and caches it.
    /// </summary>
    private UIScrollView sView
    {
        get
        {
            if (!this._sview)
                this._sview = GetComponent<UIScrollView>();
            return this._sview;
        }
    }

    /// <summary>
    /// Clones the template, parents it here, places it idx spacings below the template, names it
    /// and wires its ScrollViewItemMove. SetInitPosition reads the parent's scroll view and records
    /// the current local position as the rest point, so parenting and placement must come before
    /// it.
    /// </summary>
    private void ScrollItemSet(string obj_name, int idx)
    {
        GameObject scrollItem = GameObject.Instantiate(this.ScrollItem) as GameObject;
        scrollItem.SetActive(true);
        NguiSupport.SetParent(scrollItem, this.transform);

        float scX;
        float scY;

        scX = this.ScrollItem.transform.localPosition.x;
        scY = this.ScrollItem.transform.localPosition.y - this.ItemAddPosY * idx;

        scrollItem.transform.localPosition = new Vector3(scX, scY, 0.0f);

        scrollItem.name = obj_name;
        ScrollViewItemMove svitemMove = scrollItem.transform.gameObject.GetComponent<ScrollViewItemMove>();
        svitemMove.SetInitPosition(this, this.moveTime, this.startAddX, this.endAddX);
        svitemMove.MagicNumber = idx;

        //デリゲート設定
        svitemMove.selectDelegate = this.selectDelegate;
        svitemMove.selectIntDelegate = this.selectIntDelegate;

        this.ItemList.Add(scrollItem);
        this.itemMoveList.Add(svitemMove);

        this.ItemSetFlag = true;
    }

    /// <summary>
    /// Measures the distance from the panel's top edge (localCorners[1] is the top-left corner) to
    /// the item's centre, less half a spacing. With top 300, item y 100 and spacing 120, this gives
    /// 300 - 100 - 60 = 140, which is visible if the panel is at least 140 tall. Items from one
    /// spacing above the top down to the panel height count as in view.
    /// </summary>
    private bool InScrollViewCheck(GameObject item)
    {
        float posY = this.Panel.localCorners[1].y - item.transform.localPosition.y - (this.ItemAddPosY / 2.0f);
        if (-this.ItemAddPosY > posY || posY > this.panelSizeY)
        {
            return false;
        }
        return true;
    }

    void Awake()
    {
        if (!this.LoadPosition)
            this.sView.ResetPosition();
    }

    // Use this for initialization
    void Start()
    {
    }

    #region 追加・隠しリストの処理

    /// <summary>
    /// Appends a new item only when the cache does not already cover item_idx. It then re-caches
    /// the whole ItemList in exItemList and, if parentSview is set, moves every item under the
    /// parent's transform.
    /// </summary>
    public void ExtraCreateItem(int item_idx)
    {
        //アイテム追加
        this.extraMode = true;

        if (item_idx >= this.exItemList.Count)
        {
            //アイテム新規追加
            ScrollItemSet(this.ScrollItem.name + item_idx.ToString(), item_idx);

            this.exItemList.Clear();
            foreach (GameObject go in this.ItemList)
            {
                this.exItemList.Add(go);
                if(parentSview)
                    go.transform.parent = parentSview.transform;
            }
        }
    }

    /// <summary>
    /// Takes over svctrl's cached items. svctrl's parent becomes this controller and the same list
    /// object is shared. Each item is reparented here and hidden until ExtraCreateScrollView
    /// reactivates it.
    /// </summary>
    public void ExtraCache2Parent(ScrollViewItemControll svctrl)
    {
        svctrl.parentSview = this;
        this.extraMode = true;
        this.exItemList = svctrl.exItemList;
        foreach (GameObject go in this.exItemList)
        {
            go.transform.parent = this.transform;
            go.SetActive(false);
        }

    }

    /// <summary>
    /// Rebuilds ItemList and itemMoveList from the cache in index order, and never destroys
    /// anything. When item_num exceeds the current count, cached items are reactivated and the
    /// missing indices are created. Otherwise the first item_num cached items are shown and the
    /// rest hidden.
    /// </summary>
    private void ExtraCreateScrollView(int item_num)
    {
        if (item_num > this.ItemList.Count)
        {
            //アイテム追加
            this.ItemList.Clear();
            this.itemMoveList.Clear();
            for (int i = 0; i < item_num; i++)
            {
                if (i >= this.exItemList.Count)
                {

                    //追加アイテム生成
                    ScrollItemSet(this.ScrollItem.name + i.ToString(), i);
                }
                else
                {
                    //既存アイテム再利用
                    this.exItemList[i].SetActive(true);
                    this.ItemList.Add(this.exItemList[i]);
                    this.itemMoveList.Add(this.exItemList[i].GetComponent<ScrollViewItemMove>());
                }
            }

        }
        else
        {
            //アイテム削除
            int oldNum = this.exItemList.Count;
            int difNum = oldNum - item_num;

            this.ItemList.Clear();
            this.itemMoveList.Clear();
            for (int i = 0; i < item_num; i++)
            {
                this.exItemList[i].SetActive(true);
                this.ItemList.Add(this.exItemList[i]);
                this.itemMoveList.Add(this.exItemList[i].GetComponent<ScrollViewItemMove>());
            }
            for (int i = item_num; i < oldNum; i++)
            {
                this.exItemList[i].SetActive(false);
            }
        }

        //デリゲート設定
        foreach (ScrollViewItemMove svitemMove in this.itemMoveList)
        {
            svitemMove.selectDelegate = this.selectDelegate;
            svitemMove.selectIntDelegate = this.selectIntDelegate;
        }

        //リストがアイテムより多い場合
        if (this.ItemList.Count > this.exItemList.Count)
        {
            //リストに登録されている分を再キャッシュ
            this.exItemList.Clear();
            foreach (GameObject go in this.ItemList)
            {
                this.exItemList.Add(go);
            }
        }

        this.ItemSetFlag = true;
    }
    #endregion

    /// <summary>
    /// Clears any dict association, so the dict overloads must call DictSetting after this. Outside
    /// extra mode, every existing item is destroyed and item_num fresh clones are made, and an
    /// item_num of 0 leaves an empty list. Positioning happens in the next Update through
    /// ItemSetFlag.
    /// </summary>
    public void CreateScrollViewItem(int item_num)
    {
        if (this.NoRecreateList)
        {
            // An early return here leaves DictName and DictMode as they were.
            if (this.ItemList.Count > 0)
            {
                //作成せずにアイテム設定
                this.ItemSetFlag = true;
                return;
            }
        }

        this.DictName = string.Empty;
        this.DictMode = false;

        if (this.extraMode)
        {
            ExtraCreateScrollView(item_num);
        }
        else
        {
            for (int i = this.ItemList.Count - 1; i >= 0; i--)
            {
                GameObject.Destroy(this.ItemList[i]);
                this.ItemList.RemoveAt(i);
            }
            this.ItemList.Clear();
            this.itemMoveList.Clear();
            for (int i = 0; i < item_num; i++)
            {
                ScrollItemSet(this.ScrollItem.name + i.ToString(), i);
            }
        }
    }

    /// <summary>
    /// Sets exactly one of the two callbacks. A click prefers selectDelegate when both are set.
    /// </summary>
    public void CreateScrollViewItem(int item_num, System.Func<GameObject, bool> select_delegate)
    {
        this.selectDelegate = select_delegate;
        this.selectIntDelegate = null;
        CreateScrollViewItem(item_num);
    }

    public void CreateScrollViewItemAction(int item_num, System.Action<int> select_int_delegate)
    {
        this.selectDelegate = null;
        this.selectIntDelegate = select_int_delegate;
        CreateScrollViewItem(item_num);
    }

    #region 登場・退場演出

    private bool ItemInFlag = false;
    /// <summary>
    /// This only flags the request; the animation starts in the next Update after ItemSetCheck, so
    /// items built in the same frame are already positioned. ItemInActiveFlag also enables the
    /// touch-release bounds checks.
    /// </summary>
    public void ItemIn()
    {
        this.ItemInFlag = true;

        this.ItemInActiveFlag = true;
    }
    /// <summary>
    /// Snaps the list within bounds first. Each item in view then starts its slide-in with a
    /// growing delay: the first visible item waits waitTime, the next 2×waitTime, and so on. Items
    /// out of view are put in Wait.
    /// </summary>
    private void ItemInUpdate()
    {
        if (!this.ItemInFlag) return;

        this.ItemInFlag = false;

        this.InScrollLimitCheck(true);

        int idx = 0;
        // endNo is the last index, or 0 for one or no items. The first and last items stay active
        // even when out of view; InScrollLimitCheck measures those two.
        int endNo = this.ItemList.Count <= 1 ? 0 : this.ItemList.Count - 1;

        float waitSpand = this.waitTime;

        foreach (ScrollViewItemMove svitem in this.itemMoveList)
        {
            if (this.InScrollViewCheck(svitem.gameObject))
            {
                svitem.SetWait(waitSpand);
                waitSpand += this.waitTime;
                svitem.StartTarget();
            }
            else
            {
                //範囲外
                svitem.WaitTarget();
                if (idx != 0 && idx != endNo)
                {
                    svitem.gameObject.SetActive(false);
                }
            }
            idx++;
        }
        sView.UpdateScrollbars();
    }

    private bool ItemInActiveFlag = false;
    /// <summary>
    /// Runs the same pass as ItemIn but without the bounds snap. The first visible item leaves with
    /// no delay, and later ones follow waitTime apart. Clearing ItemInActiveFlag stops the
    /// touch-release bounds checks.
    /// </summary>
    public void ItemOut()
    {
        this.ItemInActiveFlag = false;

        int idx = 0;
        int endNo = this.ItemList.Count <= 1 ? 0 : this.ItemList.Count - 1;

        float waitSpand = 0.0f;

        foreach (ScrollViewItemMove svitem in this.itemMoveList)
        {
            if (this.InScrollViewCheck(svitem.gameObject))
            {
                svitem.SetWait(waitSpand);
                waitSpand += this.waitTime;
                svitem.EndTarget();
            }
            else
            {
                //範囲外
                svitem.WaitTarget();
                if (idx != 0 && idx != endNo)
                {
                    svitem.gameObject.SetActive(false);
                }
            }
            idx++;
        }
    }

    #endregion

    /// <summary>
    /// True while this object is active in the hierarchy and at least one item is in its StartMove
    /// state. It is false for an empty list.
    /// </summary>
    public bool IsActive
    {
        get
        {
            if (!this.transform.gameObject.activeInHierarchy) return false;

            foreach (ScrollViewItemMove svitem in this.itemMoveList)
            {
                if (svitem.IsActive)
                    return true;
            }
            return false;
        }
    }

    private UIPanel __panel = null;
    /// <summary>
    /// Cached UIPanel on the scroll view's object. localCorners and clipOffset are read from it.
    /// </summary>
    private UIPanel Panel
    {
        get
        {
            if (this.__panel == null)
            {
                this.__panel = this.sView.GetComponent<UIPanel>();
            }
            return this.__panel;
        }
    }

    /// <summary>
    /// A new name creates an entry holding item_num and the spacing. A known name marks its saved
    /// position for restoring in the next ItemSetCheck, and clamps that position if the list
    /// shrank.
    /// </summary>
    private void DictSetting(string dict_name,int item_num)
    {

        this.DictName = dict_name;
        this.DictMode = true;

        //■■■■■ 登録されているかどうかチェック
        if (!scrSaveDisc.ContainsKey(dict_name))
        {
            scrSaveDisc.Add(dict_name,new ScrollSaveInfo(item_num,this.ItemAddPosY));
            this.ActiveDict = scrSaveDisc[dict_name];
        }
        else
        {
            //■■■■■ 位置をロード
            this.LoadPosition = true;
            this.ActiveDict = scrSaveDisc[dict_name];
            this.ActiveDict.NewItemNum(item_num);
        }
    }

    /// <summary>
    /// Creation runs first because it clears DictName and DictMode, which DictSetting then sets.
    /// </summary>
    public void CreateScrollViewItem(string dict_name,int item_num)
    {
        CreateScrollViewItem(item_num);
        DictSetting(dict_name,item_num);
    }

    public void CreateScrollViewItem(string dict_name,int item_num, System.Func<GameObject, bool> select_delegate)
    {
        CreateScrollViewItem(item_num, select_delegate);
        DictSetting(dict_name,item_num);
    }

    public void CreateScrollViewItemAction(string dict_name, int item_num, System.Action<int> select_int_delegate)
    {
        CreateScrollViewItemAction(item_num, select_int_delegate);
        DictSetting(dict_name,item_num);
    }

	// Update is called once per frame
	void Update () 
    {
        // Order matters here. Positions are settled before ItemIn animations start, then
        // visibility is refreshed, and the saved position is recorded last so it reflects this
        // frame.
        this.ItemSetCheck();

        this.ItemInUpdate();

        this.ItemActiveChange();

        //■■■■■ Dictionary登録
        if (this.DictMode)
        {
            this.ActiveDict.SetPos(this.sView.transform.localPosition,this.Panel.clipOffset);
        }
	}

    /// <summary>
    /// Runs once after each build. It restores a saved position, or resets the view and records
    /// that reset position as the clamp base for ScrollSaveInfo. If all items fit the panel (height
    /// 500 with 4 × 120 = 480, for example), the view is reset anyway.
    /// </summary>
    private void ItemSetCheck()
    {
        if (!this.ItemSetFlag) return;

        this.ItemSetFlag = false;

        //■■■■■ 保存した値をロード
        if (this.LoadPosition)
        {
            this.sView.transform.localPosition = this.ActiveDict.sViewPos;
            this.Panel.clipOffset = this.ActiveDict.panelClOffs;
            this.LoadPosition = false;
        }
        else
        {
            this.sView.ResetPosition();

            //■■■■■ Dictionary登録
            if (this.DictMode)
            {
                this.ActiveDict.InitPos(this.sView.transform.localPosition, this.Panel.clipOffset);
            }
        }

        if (this.panelSizeY >= (this.ItemAddPosY * this.ItemList.Count))
            this.sView.ResetPosition();

    }

    /// <summary>
    /// Snaps the view back inside its bounds in three cases: the first item sits more than one
    /// spacing below the panel top; a list shorter than the panel has its first item more than one
    /// spacing above the top; or a longer list has its last item above the panel's last slot.
    /// Without instant_flag it acts only on a touch release while ItemIn is in effect.
    /// </summary>
    private void InScrollLimitCheck(bool instant_flag = false)
    {
        //ドラッグで到達していない場合は何もしない。
        if (!instant_flag)
        {
            if (!SingletonMonoBehaviour<Controller>.instance.TouchUp) return;
            if (!this.ItemInActiveFlag) return;
        }

        if (this.ItemList.Count > 0)
        {
            GameObject lastItem = this.ItemList[0];
            float itemPosY = this.Panel.localCorners[1].y - lastItem.transform.localPosition.y - (this.ItemAddPosY / 2.0f);

            if (this.ItemAddPosY < itemPosY)
            {
                Debug.Log((-1.0f * this.ItemAddPosY).ToString() + " <= " + itemPosY.ToString() + " <= " + this.panelSizeY.ToString());
                sView.RestrictWithinBounds(instant_flag, false, true);
            }
            //■上限を超えた場合
            else if (this.panelSizeY > this.ItemAddPosY * this.ItemList.Count && this.ItemAddPosY < -itemPosY)
            {
                Debug.Log((-1.0f * this.ItemAddPosY).ToString() + " <= " + itemPosY.ToString() + " <= " + this.panelSizeY.ToString());
                sView.RestrictWithinBounds(instant_flag, false, true);
            }
        }

        if (this.panelSizeY < this.ItemAddPosY * this.ItemList.Count && this.ItemList.Count > 1)
        {
            GameObject lastItem = this.ItemList[this.ItemList.Count - 1];
            float itemPosY = this.Panel.localCorners[1].y - lastItem.transform.localPosition.y - (this.ItemAddPosY / 2.0f);

            if (itemPosY < this.panelSizeY - this.ItemAddPosY)
            {
                Debug.Log((-1.0f * this.ItemAddPosY).ToString() + " <= " + itemPosY.ToString() + " <= " + this.panelSizeY.ToString());
                sView.RestrictWithinBounds(instant_flag, false, true);
            }
        }
    }

    /// <summary>
    /// Runs only while no item is sliding in. It toggles middle items, leaving the first and last
    /// alone, to match InScrollViewCheck, but an item leaving the view while held down stays
    /// active. Any change re-enables SpringPosition.current when one exists, and the bounds check
    /// follows.
    /// </summary>
    private void ItemActiveChange()
    {
        if (!this.IsActive && this.ItemList.Count > 1)
        {
            bool flag = false;
            for (int i = 1; i < this.ItemList.Count - 1; i++)
            {
                GameObject item = this.ItemList[i];
                ScrollViewItemMove scrollItemMove = this.itemMoveList[i];

                bool activeFlag = this.InScrollViewCheck(item);
                if (item.activeSelf != activeFlag)
                {
                    //スクリーン外に行ったのにクリックされてる場合 
                    if (!activeFlag && scrollItemMove.IsOnPress)
                        continue;

                    item.SetActive(activeFlag);
                    flag = true;
                }
            }
            if (flag && SpringPosition.current)
            {
                SpringPosition.current.enabled = true;
            }
            this.InScrollLimitCheck(false);
        }
    }

    /// <summary>
    /// Spreads a horizontal nudge to two neighbours on each side, halving at each step. An add_x of
    /// 40 gives the ±1 neighbours 20 and the ±2 neighbours 10. Indices outside the list are
    /// skipped.
    /// </summary>
    public void ExtraPositionMove(int magic_no, float add_x)
    {
        for (int i = 1; i <= 2; i++)
        {
            add_x = add_x * 0.5f;
            int a = magic_no - i;
            int b = magic_no + i;
            if (a >= 0)
                this.itemMoveList[a].extra_add_x = add_x;
            if (b < this.ItemList.Count)
                this.itemMoveList[b].extra_add_x = add_x;

        }
    }

    /// <summary>
    /// Resets the scroll view and then updates its position at once.
    /// </summary>
    public void ResetPosition()
    {
        sView.ResetPosition();
        sView.UpdatePosition();
    }
}
