/*
 * Runs a horizontal banner carousel on an NGUI scroll view, with one page-indicator light per
 * banner. SetBannerList clones the banner and light templates into BannerSet pairs, and every path
 * that changes the page goes through SetPage. Those paths are the arrow buttons, light clicks,
 * finished drags reported by UICenterOnChild, and the Update timer. SetPage wraps or clamps the
 * index, centres the chosen banner and refreshes the lights. Update also runs a one-shot spring
 * back to the origin after a rebuild. It counts down a one-second quiet period during which the
 * select sound stays silent.
 */
using UnityEngine;
using System.Collections.Generic;


public class ScrollBanner : MonoBehaviour {

    public bool IsNotLoop = false;

    float AwakeWaitTime;

    /// <summary>
    /// Holds one banner and its indicator light. Both click handlers pass this set's itemIdx back,
    /// so the owner can tell which page was touched.
    /// </summary>
    class BannerSet
    {
        public int itemIdx;

        public GameObject banner;
        public GameObject light;

        public GameObject light_on;
        public GameObject light_off;

        UIButton bannerBtn;
        UIButton lightBtn;

        System.Action<int> bannerDelegate;
        System.Action<int> lightDelegate;

        GameObject childObject;

        /// <summary>
        /// Places the banner at pos_x along the scroll content but leaves the light unpositioned,
        /// so the light's layout comes from its parent. The name "Banner"+idx is relied on by
        /// DragBanner, which parses the index back out of it. The light template must have children
        /// named "On" and "Off".
        /// </summary>
        public BannerSet(
                            int idx,
                            float pos_x,
                            GameObject banner_prefab,
                            GameObject banner_parent,
                            System.Action<int> banner_delegate,
                            GameObject light_prefab,
                            GameObject light_parent,
                            System.Action<int> light_delegate
                        )
    {
            itemIdx = idx;

            banner = GameObject.Instantiate( banner_prefab ) as GameObject;
		    banner.SetActive( true );
		    banner.transform.parent = banner_parent.transform;
            banner.transform.localScale = Vector3.one;
            banner.transform.localPosition = new Vector3(
                    pos_x,  0.0f,  0.0f
                );

		    banner.name = "Banner" + idx.ToString();
            bannerBtn = banner.GetComponent<UIButton>();

            light = GameObject.Instantiate( light_prefab ) as GameObject;
		    light.SetActive( true );
		    light.transform.parent = light_parent.transform;
            light.transform.localScale = Vector3.one;

		    light.name = "Light" + idx.ToString();
            lightBtn = light.GetComponent<UIButton>();

            light_on = light.transform.FindChild("On").gameObject;
            light_off = light.transform.FindChild("Off").gameObject;

            bannerDelegate = banner_delegate;
            lightDelegate = light_delegate;

            // Click handlers are hooked up only when the clone carries a UIButton, so templates
            // without one still build.
            if(bannerBtn) {
			    EventDelegate.Add(bannerBtn.onClick, bannerClick );
            }

            if(lightBtn) {
			    EventDelegate.Add(lightBtn.onClick, lightClick );
            }
    }


	/// <summary>
	/// Moves the caller's object under the banner's transform and keeps it in childObject.
	/// </summary>
	public void SetBannerItem( GameObject obj ) {

		childObject = obj;
		NguiSupport.SetParent( childObject, banner.transform );
	}
	public void LightOn() {
		light_on.SetActive(true);
		light_off.SetActive(false);
	}

	public void LightOff() {
		light_on.SetActive(false);
		light_off.SetActive(true);
	}

    public void bannerClick() {
        bannerDelegate( itemIdx );
    }
    public void lightClick() {
      lightDelegate( itemIdx );
    }


    /// <summary>
    /// Destroys only the two clones, leaving the shared templates intact.
    /// </summary>
    public void DestroyItem() {
        if (banner != null) {
            Destroy(banner);
        }
        if (light != null) {
            Destroy(light);
        }
    }
	}


    List<BannerSet> bannerSetList = new List<BannerSet>();


    public GameObject BannerItem;   //コンポのあるのオブジェクト

    public GameObject BannerLight;
    public GameObject ScrollView;
    public GameObject Lights;


    public UIButton BannerLeftBtn;
    public UIButton BannerRightBtn;

    /// <summary>
    /// Stays null when built through the one-argument SetBannerList, and BannerSelect checks for
    /// that.
    /// </summary>
    System.Action<int> bannerSelectAction;

    public int NowBannerIdx { get { return nowBanner; } }

    int nowBanner = 0;

    /// <summary>
    /// Set by SetBannerList so that the next Update springs the scroll view back to zero.
    /// RequestPage clears it, so a jump made right after a rebuild is not undone.
    /// </summary>
    bool springReset;


    /// <summary>
    /// Seconds between automatic page advances; zero or less turns auto-advance off.
    /// </summary>
    public float changeBannerTime = 3.0f; //無制御の場合
    float nowChangeBannerTime = 0.0f;




    /// <summary>
    /// The banner list is still empty here, so IsBanner is false and both arrows start hidden until
    /// SetBannerList shows them.
    /// </summary>
    void Awake () {

        Debug.Log("Awake:");

        // When centring finishes after a drag, DragBanner syncs nowBanner with whatever banner
        // ended up centred.
        center.onFinished = DragBanner;

        if (BannerLeftBtn) {
            EventDelegate.Add(BannerLeftBtn.onClick, BannerLeft );
            if( IsBanner == false ) { BannerLeftBtn.gameObject.SetActive(false); }
        }


        if (BannerRightBtn) {
            EventDelegate.Add(BannerRightBtn.onClick, BannerRight );
            if( IsBanner == false ) { BannerRightBtn.gameObject.SetActive(false); }
        }

        sview.dragEffect = UIScrollView.DragEffect.None;
        sview.momentumAmount = 80.0f;
        sview.scrollWheelFactor = 0.25f;
        sview.momentumFactor1 = 0.01f;
        sview.momentumFactor2 = 0.67f;
        
    }


    void Start () {
        Debug.Log("Start:");
	}

    public void SetBannerList( int banner_num ) {
        SetBannerList( banner_num,  null );
    }

    /// <summary>
    /// Appends to any existing sets with indices restarting at 0, so ClearBannerList comes first
    /// when rebuilding. Banner i sits at cellWidth*i; for example, a cellWidth of 600 puts banner 2
    /// at x=1200.
    /// </summary>
    public void SetBannerList( int banner_num, System.Action<int> select_action  ) {

        Debug.Log("SetBannerList:") ;

        // Mutes the select sound for one second, covering the centring calls that follow a
        // rebuild.
        AwakeWaitTime = 1.0f;
        float scroll_length = grid.cellWidth;
        for (int i = 0; i < banner_num; i++) {
            GameObject banner_item = this.BannerItem;
            BannerSet banner_set = new BannerSet( i,
                                                 scroll_length*i,
                                                 banner_item,
                                                 ScrollView,
                                                 BannerSelect,
                                                 BannerLight,
                                                 Lights,
                                                 no => SetPage(no)
                           );
                        
            bannerSetList.Add( banner_set );
        }

        // Arrows and lights show only when there are at least two banners. In non-loop mode,
        // SetLights below then hides whichever arrow faces the edge.
        if ( banner_num > 1 ) {
            if (BannerLeftBtn != null) {
                BannerLeftBtn.gameObject.SetActive(true);
            }
            if (BannerRightBtn != null) {
                BannerRightBtn.gameObject.SetActive(true);
            }
            if (Lights != null) {
                Lights.SetActive(true);
                
            }
        } else {
            if (BannerLeftBtn != null) {
                BannerLeftBtn.gameObject.SetActive(false);
            }
            if (BannerRightBtn != null) {
                BannerRightBtn.gameObject.SetActive(false);
            }
            if (Lights != null) {
                Lights.SetActive(false);
            }
        }


        if( lightGrid ) {
            lightGrid.enabled = true;
        }

        SetLights();
        springReset = true;

        bannerSelectAction = select_action;

    }


    public void ClearBannerList() {

        foreach( BannerSet banner_set in bannerSetList ) {
            banner_set.DestroyItem();
        }

        bannerSetList.Clear();
    }




    public List<GameObject> GetBannerItemObjects() {
        List<GameObject> objs = new List<GameObject>();
        foreach( BannerSet banner_set in bannerSetList ) {
            objs.Add ( banner_set.banner );
        }
        return objs;
     }


    bool IsBanner { get { return bannerSetList.Count > 0; } }


    /// <summary>
    /// Recovers the index from the name given in BannerSet. For example, "Banner3" becomes 3, and
    /// SetPage is called with the sound enabled.
    /// </summary>
    void DragBanner() {
    	GameObject obj = center.centeredObject;
	if ( obj ) {
            int no = int.Parse( obj.name.Replace("Banner", string.Empty) );
            SetPage( no, true );
        }
	}


   
    void BannerSelect(int idx) {
        if( bannerSelectAction != null ) { bannerSelectAction( idx ); }
    }




    void Update() {

        if ( IsBanner == false ) { return; }

        // Counts the quiet period down; once it is at or below zero, SetPage may play the select
        // sound.
        if( AwakeWaitTime > 0.0f ) { AwakeWaitTime -= Time.deltaTime; }

        if( springReset ) {

            springReset = false;
            SpringPanel.Begin( ScrollView, Vector3.zero, 10.0f );
        }

        // The timer is reset by every page change, so any manual move restarts the countdown.
        // Advancing past the last banner wraps or clamps according to IsNotLoop.
        if(changeBannerTime > 0.0f ) {
            nowChangeBannerTime += Time.deltaTime;

            if( nowChangeBannerTime > changeBannerTime  ) {
                SetPage(nowBanner + 1);
            }
        }
    
    }

    void BannerLeft() {
        SetPage(nowBanner - 1 ,true);        
    }


    void BannerRight() {
        SetPage(nowBanner + 1 ,true);        
    }




    /// <summary>
    /// Snaps the view to page no without animation by moving the panel one way and its clip offset
    /// the other. For example, a cellWidth of 600 and no=2 give a localPosition.x of -1200 and a
    /// clipOffset.x of 1200. The nowBanner value and the lights are left unchanged.
    /// </summary>
    public void RequestPage( int no ) {

        Debug.Log ("RequestPage:" + no +"/"+nowBanner);


            float x = grid.cellWidth * no;

            Vector3 Angad = ScrollView.transform.localPosition;
            Angad.x = -x;

            ScrollView.transform.localPosition = Angad;

            Vector2 move_distance = Panel.clipOffset;
            move_distance.x = x;

            Panel.clipOffset = move_distance;

            springReset = false;
    }


    /// <summary>
    /// Setting nowBanner to -1 ensures the next SetPage(0) differs from the current page, so it
    /// recentres and relights.
    /// </summary>
    public void ResetPage() {
        RequestPage(0);
        nowBanner = -1;
    }
    
    /// <summary>
    /// Does nothing except reset the auto-advance timer when no equals the current page. With
    /// IsNotLoop, out-of-range values clamp to the ends. Otherwise, with 3 banners, no=3 wraps to 0
    /// and no=-1 wraps to 2.
    /// </summary>
    void SetPage( int no, bool se_flag = false) {

        if( nowBanner != no) {



            if( IsNotLoop ) {
                if( no >= bannerSetList.Count ) {
                    nowBanner = bannerSetList.Count-1;
                } else if( no < 0 ) {
                    nowBanner = 0;
                } else {
                    nowBanner = no;
                }                    
            } else {
                if( no >= bannerSetList.Count ) {
                    nowBanner = 0;
                } else if( no < 0 ) {
                    nowBanner = bannerSetList.Count-1;
                } else {
                    nowBanner = no;
                }
                
            }

            center.CenterOn( bannerSetList[nowBanner].banner.transform );
            SetLights();
            
        
            // The sound plays only for user-driven changes (arrows and drags) and only after the
            // post-rebuild quiet period.
            if( se_flag && AwakeWaitTime <= 0.0f ) {
                KotodamaSound.PlaySE(KotodamaSound.SeList.Select );
            }
        }

        nowChangeBannerTime = 0.0f;
    }


    /// <summary>
    /// Lights the current banner's indicator and turns every other one off. In non-loop mode, it
    /// also hides the arrow at either end, for example the left arrow on page 0.
    /// </summary>
    void SetLights() {

        for( int i=0; i<bannerSetList.Count; i++) {
            SetLight(i);
        }
        
        nowChangeBannerTime = 0.0f;

        if( IsNotLoop &&  bannerSetList.Count > 1 ) {
            if (BannerLeftBtn != null) {
                BannerLeftBtn.gameObject.SetActive( nowBanner == 0 ? false : true );
            }
            if (BannerRightBtn != null) {
                BannerRightBtn.gameObject.SetActive( nowBanner == bannerSetList.Count-1 ? false : true );
            }
        }


    }


    void SetLight(int set_no) {
        if (set_no == nowBanner) {
             bannerSetList[set_no].LightOn();
        } else {
              bannerSetList[set_no].LightOff();
        }
    }


    /// <summary>
    /// These lazy getters fetch NGUI components from ScrollView, or from Lights, on first use and
    /// then reuse them.
    /// </summary>
    UIScrollView sview { get { if (__sview == null) { __sview = ScrollView.GetComponent<UIScrollView>(); } return __sview; } }
    UIScrollView __sview;

    UIPanel Panel { get { if (__panel == null) { __panel = ScrollView.GetComponent<UIPanel>(); } return __panel; } }
    UIPanel __panel;

    UICenterOnChild center { get { if (__center == null) { __center = ScrollView.GetComponent<UICenterOnChild>(); } return __center; } }
    UICenterOnChild __center;
    UIGrid grid { get { if (__grid == null) { __grid = ScrollView.GetComponent<UIGrid>(); } return __grid; } }
    UIGrid __grid;
    UIGrid lightGrid { get { if (__lightGrid == null) { __lightGrid = Lights.GetComponent<UIGrid>(); } return __lightGrid; } }
    UIGrid __lightGrid;


    public void SviewOff() {
        sview.enabled = false;
    }

    /// <summary>
    /// Centres on a banner without updating nowBanner, the lights or the timer.
    /// </summary>
    public void SetCenterIdx( int idx ) {
        center.CenterOn( bannerSetList[idx].banner.transform );
    }
}
