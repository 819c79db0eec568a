/*
 * Lays out a horizontal row of clones of ScrollItem under this scroll view, spaced ItemAddPosX
 * apart. Each clone has a ScrollViewItemMove that animates its slide in or out. ItemIn only raises
 * a flag, which the next Update turns into a staggered slide-in of the items currently in view.
 * ItemOut starts the staggered slide-out immediately. Each frame, Update also resets the scroll
 * position after a rebuild and toggles the middle items on or off by whether they lie inside the
 * panel. With NoRecreateList, surplus items are parked in exItemList under the parent object and
 * reused on the next build.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScrollViewItemControl_LR : MonoBehaviour {

    //Itemの親オブジェクト名
	public GameObject ScrollItem;


    UIPanel __panel;
    UIPanel Panel { get { if( __panel == null ) { __panel = sView.GetComponent<UIPanel>(); } return __panel; } }

    public float panelSizeX { get { return Panel.GetViewSize().x; } }

    //Itemを動かす速度
	public float moveTime = 0.25f;

    //Item横移動の余裕時間
    public float waitTime = 0.05f;

    //外から中へ入る時と
	public float startAddX = 120.0f;
    //中から外へ消える移動時の開始と終了positionの変位
	public float endAddX = -120.0f;
    //Item間の間隔
	public float ItemAddPosX = 120.0f;


    public System.Func<GameObject, bool> selectDelegate;
    public System.Action<int> selectIntDelegate; 
    //Itemをセットするかのフラグ
	private bool ItemSetFlag = false;

    //UIScrollViewコンポーネント
    private UIScrollView _sview;

    [HideInInspector]
    public bool NoRecreateList = false;
    public bool FirstSet = false;

    private int ItemMax = 0;
	public List<GameObject>  ItemList = new List<GameObject>();
	private List<ScrollViewItemMove> itemMoveList = new List<ScrollViewItemMove>();

	private bool ItemInFlag = false;
	private bool ItemInActiveFlag = false;

    /// <summary>
    /// Items beyond the last requested count, deactivated and reparented to this object's parent
    /// until a later build needs them.
    /// </summary>
    public List<GameObject> exItemList = new List<GameObject>();

	//Itemのセット
	private void ScrollItemSet(string obj_name,int idx) {

		GameObject item = Instantiate(ScrollItem) as GameObject;

        item.SetActive(true);
        NguiSupport.SetParent(item, this.transform);

 		// Item idx sits ItemAddPosX*idx to the right of the template; for example, a template at
 		// x=0 with idx 3 gives x=360.
 		float pos_x = ScrollItem.transform.localPosition.x + (ItemAddPosX*idx);
 		float pos_y = ScrollItem.transform.localPosition.y;
		item.transform.localPosition = new Vector3(pos_x, pos_y, 0.0f);
		item.transform.gameObject.name = obj_name;

		ScrollViewItemMove move = item.transform.gameObject.GetComponent<ScrollViewItemMove>();
        move.SetInitPosition(this, moveTime, startAddX, endAddX);
        move.MagicNumber = idx;
        move.selectDelegate = selectDelegate;
        move.selectIntDelegate = selectIntDelegate;
        ItemList.Add(item);
		itemMoveList.Add (move);

		ItemSetFlag = true;
	}
	//item or 中心点がScrollView内部にあるかのチェック
	private bool InScrollViewCheck(GameObject item){

        // Measures the item's left edge from the panel's left corner (localCorners[1]). For
        // example, with the corner at x=-300, the item at 0 and a spacing of 120, the result is
        // 300+0-60=240. The item counts as visible from one spacing left of the panel up to its
        // width.
        float centerPos = -Panel.localCorners[1].x + ( item.transform.localPosition.x - (ItemAddPosX/2.0f));
		if( centerPos < -ItemAddPosX || centerPos > panelSizeX ) {
			return false;
		}
		return true;
	}


    void Awake() {
        sView.ResetPosition();
    }

    void Start () {
	
	}

    /// <summary>
    /// In the reuse branch, parked items are first pulled back. New clones are made only beyond
    /// ItemMax, the first item_num items are reactivated with fresh delegates and positions, and
    /// the rest are parked again. The other branch destroys every item and clones item_num new
    /// ones.
    /// </summary>
    public void CreateScrollViewItem(int item_num) {

        if ( NoRecreateList && FirstSet ) {
            ItemSetFlag = true;

            for(int i=0; i<exItemList.Count; i++) {
                exItemList[i].transform.parent = this.transform;
            }
            ItemList.AddRange(exItemList);
            exItemList.Clear();


            if (ItemMax < item_num) {

                Debug.LogWarning("CreateScrollViewItem:"+item_num+"/"+FirstSet);

                for (int i = ItemMax; i < item_num; i++) {
                    ScrollItemSet(ScrollItem.name + i.ToString(), i);
                }
                ItemMax = item_num;
            }

            for (int i = 0; i < item_num; i++) {
                ItemList[i].SetActive(true);
                ItemList[i].GetComponent<ScrollViewItemMove>().selectDelegate = selectDelegate;
                ItemList[i].GetComponent<ScrollViewItemMove>().selectIntDelegate = selectIntDelegate;
                float pos_x = ScrollItem.transform.localPosition.x + (ItemAddPosX*i);
 		        float pos_y = ScrollItem.transform.localPosition.y;
                ItemList[i].transform.localPosition = new Vector3(pos_x, pos_y, 0.0f);
            }

            for (int i = item_num; i < ItemList.Count; i++) {
                ItemList[i].SetActive(false);
                exItemList.Add( ItemList[i] );
                // Indexes exItemList relative to item_num, which works because exItemList was
                // cleared above.
                exItemList[i-item_num].transform.parent = this.transform.parent;
            }
            ItemList.RemoveRange(item_num, ItemList.Count - item_num);

        } else {

            FirstSet = true;

            for (int i = ItemList.Count-1; i >= 0; i--) {
                Destroy(ItemList[i]);
                ItemList.RemoveAt(i);
            }
            ItemList.Clear();
		    itemMoveList.Clear();


            for (int i = 0; i < item_num; i++) {
                ScrollItemSet(ScrollItem.name + i.ToString(), i);
            }

            ItemMax = item_num;
        }
    }

    public void CreateScrollViewItem(int item_num, System.Func<GameObject, bool> select_delegate) {
        selectDelegate = select_delegate;
        selectIntDelegate = null;
        CreateScrollViewItem( item_num );
    }

    public void CreateScrollViewItemAction(int item_num, System.Action<int> select_int_delegate) {
        selectDelegate = null;
        selectIntDelegate = select_int_delegate;
        CreateScrollViewItem( item_num );
    }

	public void ItemIn() {
	  	ItemInFlag = true;
	  	ItemInActiveFlag = true;
	}
	private void ItemInUpdate() {

		if ( !ItemInFlag ) { return; }

		ItemInFlag = false;
		int idx = 0;
		// The first and last items are never deactivated, so the scroll view's bounds, which NGUI
		// computes from active widgets, still reach both ends of the row.
		int ItemActiveOffIdxMax = ItemList.Count <= 1 ? 0 : ItemList.Count-1;
		float wait = waitTime;

		// Each visible item waits waitTime longer than the previous one, starting at waitTime.
		// With 0.05, the delays are 0.05, 0.10, 0.15 and so on. Off-screen items are held by
		// WaitTarget instead of animating.
		foreach( ScrollViewItemMove move in itemMoveList ) {

			if ( InScrollViewCheck( move.gameObject ) ) {
                move.SetWait(wait);
                wait += waitTime;
                move.StartTarget();
			} else {
				move.WaitTarget();
				if ( idx != 0 && idx != ItemActiveOffIdxMax ) {
					move.gameObject.SetActive( false );
				}
			}

			idx++;
		}

        sView.UpdateScrollbars();
    }

	/// <summary>
	/// Runs immediately rather than on the next Update, and the first visible item leaves with no
	/// delay.
	/// </summary>
	public void ItemOut() {

        ItemInActiveFlag = false;
        int idx = 0;
		int ItemActiveOffIdxMax = ItemList.Count <= 1 ? 0 : ItemList.Count-1;

		float wait = 0.0f;
		foreach( ScrollViewItemMove move in itemMoveList ) {

			if ( InScrollViewCheck( move.gameObject ) ) {
                move.SetWait(wait);
                wait += waitTime;
                move.EndTarget();
			} else {
				move.WaitTarget();
				if ( idx != 0 && idx != ItemActiveOffIdxMax ) {
					move.gameObject.SetActive( false );
				}
			}

			idx++;
		}
	}


    public bool IsActive {
        get {
            return !transform.gameObject.activeInHierarchy && false;
        }
    }

    void Update () {
        ItemSetCheck();
		ItemInUpdate();
  		ItemActiveChange();
    }

	//ItemセットFlag関係
	private void ItemSetCheck() {

		if ( !ItemSetFlag ) { return; }

        ItemSetFlag = false;

		sView.ResetPosition();

		// Resets a second time when the whole row fits in the panel; for example, 5 items at 120
		// need 600 or more of panel width.
		if ( panelSizeX >= ItemAddPosX*ItemList.Count ) {
			sView.ResetPosition();
		}
	}

	private void ItemActiveChange() {

		if ( !IsActive ) {
            
            if(ItemList.Count <= 1){ return; }

			bool boxActiveChange = false;
            // Skips the first and last items to match ItemIn and ItemOut. An item that is being
            // pressed is not hidden even after leaving view.
            for (int i = 1; i < ItemList.Count-1; i++) {
                GameObject item = ItemList[i];
                ScrollViewItemMove move = itemMoveList[i];

				bool flag = InScrollViewCheck( item );

				if( item.activeSelf != flag ) {

					if( !flag && move.IsOnPress ) {
						continue;
					}

					item.SetActive( flag );

					boxActiveChange = true;
				}
			}

			// After visibility changes, re-enables the active SpringPosition so an interrupted
			// spring resumes.
			if( boxActiveChange && SpringPosition.current != null ) {
				SpringPosition.current.enabled = true;
			}
		}
	}

    UIScrollView sView { get { if( !_sview ) { _sview = GetComponent<UIScrollView>(); } return _sview; } }
}
