/*
 * Runs the UI of a five-step friends screen, with the step chosen through the Step_int animator
 * value: a top menu, the friend list, offers received, offers sent and a search by id. Back, home
 * and menu choices go to FriendMain. Each list step starts a KotodamaHttpAccessor request and
 * fills its scroll view in the reply callback. It keeps the received list so the matching Update
 * method can redraw after an entry is removed. List rows are FriendListComponent objects that
 * report a chosen user id back through ChangeScene.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brinotor;

using UnityEngine;

public class FriendGameObject : MonoBehaviour {

    FriendMain friendMain;

    public AnimatorPlayController uiRootAnimCtrl;
    public SystemWindowController systemWindow;

    public UIButton backButton;
    public UIButton homeButton;

    const int HELP_TEXT_ID = 50609000;
    /// <summary>
    /// Step n shows help text HELP_TEXT_ID + n; for example, step 3 gives 50609003.
    /// </summary>
    private int HelpTextId(int ex_id)
    {
        return HELP_TEXT_ID + ex_id;
    }

    const string STEP_INT = "Step_int";

    //TOP
    const int TOP_MENU_NUM = 4;

    /// <summary>
    /// Top row i uses TOP_LIST + i as its text. The friend list step also uses this base value as
    /// its subtitle.
    /// </summary>
    const int TOP_LIST = 60009011;
    public ScrollViewItemControll topScrollView;
    /// <summary>
    /// Shared by the three list steps. It is set once a list is drawn and cleared when a reply has
    /// no entries, so the matching ...StepEnd call skips ItemOut when nothing was shown.
    /// </summary>
    bool itemOutFlg = false;

    /// <summary>
    /// The pending and request scroll views are not checked here.
    /// </summary>
    public bool IsActive
    {
        get
        {
            if (uiRootAnimCtrl.IsActive) {
                return true;
            }
            if (systemWindow.IsActive) {
                return true;
            }
            if (topScrollView.IsActive) {
                return true;
            }
            if (listScrollView.IsActive) {
                return true;
            }
            return false;
        }
    }

    public string productText
    {
        get
        {
            return productInput.label.text;
        }
    }
    
    /// <summary>
    /// Only wires the buttons here; each step starts only when its ...StepStart is called.
    /// </summary>
    void Awake()
    {
        friendMain = GetComponent<FriendMain>();

        EventDelegate.Add(backButton.onClick, friendMain.BackButtonClick);
        EventDelegate.Add(homeButton.onClick, friendMain.HomeButtonClick);
        EventDelegate.Add(searchButton.onClick, ProductSearch);
    }

    public UiLabelTextId subTitleLabel;
    public UiLabelTextId friendNumLabel1;
    public UiLabelTextId friendNumLabel2;
    public UiLabelTextId friendNumLabel3;
    public UiLabelTextId friendNumLabel4;
    public UiLabelTextId friendNumLabel5;

    /// <summary>
    /// With no cached user record, a new u_Friend supplies the num and numMax shown in the label.
    /// </summary>
    public void UpdateFriendNum(UiLabelTextId _friendNum)
    {
        u_Friend _u = KotodamaDataManager.getUser<u_Friend>().FirstOrDefault();
        if (_u == null)
        {
            _u = new u_Friend();
        }

        _friendNum.LabelReplaceP1ReWrite(_u.num);
        _friendNum.LabelReplaceP2(_u.numMax);
    }

    public void TopStepStart()
    {
        uiRootAnimCtrl.SetInteger(STEP_INT, 1);
        
        subTitleLabel.SetTextId(60009010);
        helpBar.SetText(HelpTextId(1));

        UpdateFriendNum(friendNumLabel1);

        topScrollView.CreateScrollViewItem(TOP_MENU_NUM);

        topScrollView.ItemIn();

        u_Friend _u = KotodamaDataManager.getUser<u_Friend>().FirstOrDefault();
        if (_u == null)
        {
            _u = new u_Friend();
        }
        
        // Rows 1 and 2 carry the offeredNum and offerNum counts, and their badges show only above
        // zero. Every row's click returns to ChangeStep.
        List<GameObject> _v_obj = topScrollView.ItemList;
        for (int i = 0; i < _v_obj.Count; i++)
        {
            GameObject _obj = _v_obj[i];

            FriendComponent _c = _obj.GetComponent<FriendComponent>();
            _c.Init(ChangeStep);
            switch (i)
            {
                case 0:
                    _c.SetLabel(TOP_LIST + i);
                    break;
                case 1:
                    _c.SetLabel(TOP_LIST + i, _u.offeredNum);
                    break;
                case 2:
                    _c.SetLabel(TOP_LIST + i, _u.offerNum);
                    break;
                case 3:
                    _c.SetLabel(TOP_LIST + i);
                    break;
            }
        }
    }

    public void TopStepEnd()
    {
        topScrollView.ItemOut();
    }

    /// <summary>
    /// Finds the pressed row by its index in the top list and passes it to FriendMain. A press is
    /// ignored while the UI is busy or outside the Top step, and a row not in the list gives -1
    /// from IndexOf.
    /// </summary>
    void  ChangeStep(GameObject _obj)
    {
            if (IsActive)
            {
                return;
            }

            if (friendMain.IsDifferStep(FriendMain.FriendStep.Top))
            {
                return;
            }

            Debug.Log("push");

            List<GameObject> _v_obj = new List<GameObject>();
            _v_obj = topScrollView.ItemList;
            int _int = _v_obj.IndexOf(_obj);

            friendMain.TopChangeStep(_int);
    }

    /// <summary>
    /// Callback given to each list row; passes the selected user id on to FriendMain.
    /// </summary>
    void ChangeScene(int friend_id)
    {
        Debug.Log("push" + friend_id);
        friendMain.ChangeScene(friend_id);
    }
    
    public ScrollViewItemControll listScrollView;

    public void FriendListStepStart()
    {
        uiRootAnimCtrl.SetInteger(STEP_INT, 2);
        
        subTitleLabel.SetTextId(TOP_LIST);
        helpBar.SetText(HelpTextId(2));

        UpdateFriendNum(friendNumLabel2);

        // Only starts the request; SetFriendList draws the list when the reply arrives.
        KotodamaHttpAccessor.friend_List(SetFriendList);
    }

    public void FriendListStepEnd()
    {
        if (!itemOutFlg) {
            return;
        }
        listScrollView.ItemOut();
    }

    List<MinUserDataSet> friendList;

    /// <summary>
    /// Redraws from the cached list, removing _userData first when one is given; with no cache it
    /// sends a new request instead. If the removal empties the list, the method returns after
    /// ItemOut and leaves the view empty. Example: a cache of 3 with one entry removed is rebuilt
    /// as 2 rows.
    /// </summary>
    public void UpdateFriendList(MinUserDataSet _userData = null)
    {
        listScrollView.gameObject.SetActive(true);
        UpdateFriendNum(friendNumLabel2);
        
        listScrollView.ItemOut();

        if (friendList == null)
        {
            KotodamaHttpAccessor.friend_List(SetFriendList);
            return;
        }

        if (_userData != null)
        {
            friendList.Remove(_userData);
            if(friendList.Count <= 0)
            {
                return;
            }
        }

        int _int = friendList.Count;
        // Row i shows friendList[i], so rows and cache share the same order.
        listScrollView.CreateScrollViewItem("FriendList", _int);

        listScrollView.ItemIn();

        List<GameObject> _v_obj = listScrollView.ItemList;
        for (int i = 0; i < _v_obj.Count; i++)
        {
            GameObject _obj = _v_obj[i];

            FriendListComponent _c = _obj.GetComponent<FriendListComponent>();
            _c.Init(ChangeScene);
            _c.SetFriendData(friendList[i], this);
            _c.FriendListBtn();

        }
    }

    /// <summary>
    /// The UI changes only when r is 0; any other value is just logged. A null array hides the view
    /// and clears itemOutFlg. Otherwise the array becomes the cache and one row is built for each
    /// entry. The method always returns 0.
    /// </summary>
    int SetFriendList(HttpRecvData_friend_List recvData)
    {
        if (recvData.r == 0)
        {
            UpdateFriendNum(friendNumLabel2);

            if (recvData.minFriendDataArr == null)
            {
                itemOutFlg = false;
                listScrollView.gameObject.SetActive(false);
                
                return 0;
            }

            listScrollView.gameObject.SetActive(true);

            friendList = recvData.minFriendDataArr;
            
            int _int = recvData.minFriendDataArr.Count;

            listScrollView.CreateScrollViewItem("FriendList", _int);

            listScrollView.ItemIn();
            itemOutFlg = true;

            List<GameObject> _v_obj = listScrollView.ItemList;

            for (int i = 0; i < _v_obj.Count; i++)
            {
                GameObject _obj = _v_obj[i];


                FriendListComponent _c = _obj.GetComponent<FriendListComponent>();
                _c.Init(ChangeScene);
                _c.SetFriendData(recvData.minFriendDataArr[i], this);
                _c.FriendListBtn();
            }
        }
        Debug.Log(LitJson.JsonMapper.ToJson(recvData));
        return 0;
    }

    public ScrollViewItemControll pendingScrollView;

    /// <summary>
    /// Follows the friend list pattern, using the offered-list request and PendingBtn rows.
    /// </summary>
    public void PendingStepStart()
    {
        uiRootAnimCtrl.SetInteger(STEP_INT, 3);
        
        subTitleLabel.SetTextId(60009012);
        helpBar.SetText(HelpTextId(3));

        UpdateFriendNum(friendNumLabel3);

        KotodamaHttpAccessor.friend_OfferedList(SetPending);
    }

    public void PendingStepEnd()
    {
        if (!itemOutFlg) {
            return;
        }
        pendingScrollView.ItemOut();
    }

    List<MinUserDataSet> pendingList;

    /// <summary>
    /// Mirrors UpdateFriendList for pendingList, but also sets itemOutFlg after drawing.
    /// </summary>
    public void UpdatePendingStep(MinUserDataSet _userData = null)
    {
        pendingScrollView.gameObject.SetActive(true);
        UpdateFriendNum(friendNumLabel3);
        
        pendingScrollView.ItemOut();

        if (pendingList == null)
        {
            KotodamaHttpAccessor.friend_OfferedList(SetPending);
            return;
        }

        if (_userData != null)
        {
            pendingList.Remove(_userData);
            if (pendingList.Count <= 0)
            {
                return;
            }
        }

        int _int = pendingList.Count;
        pendingScrollView.CreateScrollViewItem("FriendPending", _int);

        pendingScrollView.ItemIn();
        itemOutFlg = true;

        List<GameObject> _v_obj = pendingScrollView.ItemList;
        for (int i = 0; i < _v_obj.Count; i++)
        {
            GameObject _obj = _v_obj[i];

            FriendListComponent _c = _obj.GetComponent<FriendListComponent>();
            _c.Init(ChangeScene);
            _c.SetFriendData(pendingList[i], this);
            _c.PendingBtn();

        }
    }

    /// <summary>
    /// Same handling as SetFriendList, filling pendingList and the pending view.
    /// </summary>
    int SetPending(HttpRecvData_friend_OfferedList recvData)
    {
        if (recvData.r == 0)
        {
            UpdateFriendNum(friendNumLabel3);

            if (recvData.minFriendDataArr == null)
            {
                itemOutFlg = false;
                pendingScrollView.gameObject.SetActive(false);

                return 0;
            }
            
            pendingScrollView.gameObject.SetActive(true);

            pendingList = recvData.minFriendDataArr;

            int _int = recvData.minFriendDataArr.Count;

            pendingScrollView.CreateScrollViewItem("FriendPending", _int);

            pendingScrollView.ItemIn();
            itemOutFlg = true;

            List<GameObject> _v_obj = pendingScrollView.ItemList;

            for (int i = 0; i < _v_obj.Count; i++)
            {
                GameObject _obj = _v_obj[i];

                FriendListComponent _c = _obj.GetComponent<FriendListComponent>();
                _c.Init(ChangeScene);
                _c.SetFriendData(recvData.minFriendDataArr[i], this);
                _c.PendingBtn();
            }
        }
        Debug.Log(LitJson.JsonMapper.ToJson(recvData));
        return 0;
    }

    public ScrollViewItemControll requestScrollView;

    /// <summary>
    /// Follows the friend list pattern, using the offer-list request and RequestBtn rows.
    /// </summary>
    public void RequestStepStart()
    {
        uiRootAnimCtrl.SetInteger(STEP_INT, 4);
        
        subTitleLabel.SetTextId(60009013);
        helpBar.SetText(HelpTextId(4));

        UpdateFriendNum(friendNumLabel4);

        KotodamaHttpAccessor.friend_OfferList(SetRequest);
    }

    public void RequestStepEnd()
    {
        if (!itemOutFlg) {
            return;
        }
        requestScrollView.ItemOut();
    }

    List<MinUserDataSet> requestList;

    /// <summary>
    /// Mirrors UpdatePendingStep for requestList and the request view.
    /// </summary>
    public void UpdateRequestStep(MinUserDataSet _userData = null)
    {
        requestScrollView.gameObject.SetActive(true);
        UpdateFriendNum(friendNumLabel4);
        
        requestScrollView.ItemOut();

        if (requestList == null)
        {
            KotodamaHttpAccessor.friend_OfferList(SetRequest);
            return;
        }

        if(_userData != null)
        {
            requestList.Remove(_userData);
            if(requestList.Count <= 0)
            {
                return;
            }
        }

        int _int = requestList.Count;
        requestScrollView.CreateScrollViewItem("FriendRequest", _int);

        requestScrollView.ItemIn();
        itemOutFlg = true;

        List<GameObject> _v_obj = requestScrollView.ItemList;
        for (int i = 0; i < _v_obj.Count; i++)
        {
            GameObject _obj = _v_obj[i];

            FriendListComponent _c = _obj.GetComponent<FriendListComponent>();
            _c.Init(ChangeScene);
            _c.SetFriendData(requestList[i], this);
            _c.RequestBtn();

        }
    }

    /// <summary>
    /// Same handling as SetFriendList, filling requestList and the request view.
    /// </summary>
    int SetRequest(HttpRecvData_friend_OfferList recvData)
    {
        if (recvData.r == 0)
        {
            UpdateFriendNum(friendNumLabel4);

            if (recvData.minFriendDataArr == null)
            {
                itemOutFlg = false;
                requestScrollView.gameObject.SetActive(false);

                return 0;
            }

            requestScrollView.gameObject.SetActive(true);

            requestList = recvData.minFriendDataArr;

            int _int = recvData.minFriendDataArr.Count;

            requestScrollView.CreateScrollViewItem("FriendRequest", _int);

            requestScrollView.ItemIn();
            itemOutFlg = true;

            List<GameObject> _v_obj = requestScrollView.ItemList;
            for (int i = 0; i < _v_obj.Count; i++)
            {
                GameObject _obj = _v_obj[i];

                FriendListComponent _c = _obj.GetComponent<FriendListComponent>();
                _c.Init(ChangeScene);
                _c.SetFriendData(recvData.minFriendDataArr[i], this);
                _c.RequestBtn();
            }
        }
        Debug.Log(LitJson.JsonMapper.ToJson(recvData));
        return 0;
    }

    public UIButton searchButton;
    public UIInput productInput;

    /// <summary>
    /// No request is sent here; a search starts only when searchButton calls ProductSearch, as
    /// wired in Awake.
    /// </summary>
    public void SearchStepStart()
    {
        uiRootAnimCtrl.SetInteger(STEP_INT, 5);
        
        subTitleLabel.SetTextId(60009014);
        UpdateFriendNum(friendNumLabel5);

        helpBar.SetText(HelpTextId(5));
    }

    public void SearchStepEnd()
    {
    }

    /// <summary>
    /// A blank or null input sends no request.
    /// </summary>
    public void ProductSearch()
    {
        if (!string.IsNullOrEmpty(productText)) {
            Debug.Log(productText);
            KotodamaHttpAccessor.friend_Search(productText, OnFinishfriend_Search);
        }
    }

    /// <summary>
    /// No result and a match on the player's own id both open the same system message; any other
    /// user goes on through ChangeScene with that id. The input field is cleared in every case.
    /// </summary>
    int OnFinishfriend_Search(HttpRecvData_friend_Search recvData)
    {
        if (recvData.minFriendData == null)
        {
            systemWindow.SystemWindowOpen(60009151);
        }
        else
        {
            if (KotodamaDataManager.u_user.id == recvData.minFriendData.u_user.id)
            {
                systemWindow.SystemWindowOpen(60009151);
            }
            else
            {
                ChangeScene(recvData.minFriendData.u_user.id);
            }

            Debug.Log(LitJson.JsonMapper.ToJson(recvData.minFriendData));
        }
        
        productInput.value = null;

        return 0;
    }

    public UiLabelScroll helpBar;

	void Start () {
	}
	
	void Update () {
	}
}
