/*
 * One row in the friend, pending or request list. SetFriendData fills the production name, level,
 * character icon and support card from a MinUserDataSet. FriendListBtn, PendingBtn or RequestBtn
 * then chooses which action buttons are shown. Each action button opens a confirm dialog in the
 * shared systemWindow; a nonzero answer sends the request, and the result handler shows a message
 * and may ask FriendGameObject to refresh a list. After each dialog opens, ChangeProductLabel puts
 * the other user's production name into its text. Init must run before a tap on the row can report
 * the other user's id.
 */
using System.Linq;
using UnityEngine;

/// <summary>
/// フレンド一覧・申請待ち・申請中のリストの項目
/// </summary>
public class FriendListComponent : MonoBehaviour {

    /// <summary>
    /// The character name text id is this base plus the character number, for example 17000001 for
    /// character 1.
    /// </summary>
    const int CHARA_ID = 17000000;

    public delegate void FriendListComponentDelegate(int friend_id);
    FriendListComponentDelegate clickDelegate;

    UiButtonPressed uiBtnPressed;

    MinUserDataSet userData;
    FriendGameObject friendGameObject;

    public CardYard cardYard;               // 支援カード
    public UiLabelTextId productLabel;      // 事務所名
    public UiLabelTextId levelLabel;        // レベル
    public UiLabelTextId charaLabel;        // キャラ名

    //キャラアイコン
    public GameObject subaruIcon;
    public GameObject natuhiIcon;
    public GameObject kotomiIcon;
    public GameObject soraIcon;

    public UIButton releaseButton;          // フレンド解除（フレンド一覧）
    public UIButton approvalButton;         // 承認（申請待ち）
    public UIButton denialButton;           // 拒否（申請待ち）
    public UIButton cancelButton;           // 申請取消（申請中）

    void Awake()
    {
        EventDelegate.Add(releaseButton.onClick, ReleaseButtonClick);
        EventDelegate.Add(approvalButton.onClick, ApprovalButtonClick);
        EventDelegate.Add(denialButton.onClick, DenialButtonClick);
        EventDelegate.Add(cancelButton.onClick, CancelButtonClick);
    }

    public void Init(FriendListComponentDelegate click_Delegate)
    {
        clickDelegate = click_Delegate;
        uiBtnPressed = GetComponent<UiButtonPressed>();
        // Taps on the row itself come through UiButtonPressed, separate from the four buttons
        // wired in Awake.
        uiBtnPressed.clickAction = ButtonClick;
    }

    //押されたら相手のマネージャー画面へ
    void ButtonClick()
    {
        if (clickDelegate != null) {
            // userData is set by SetFriendData, so that call must come before the row is tapped.
            clickDelegate(userData.u_user.id);
        }
    }

    public void SetFriendData(MinUserDataSet _userData, FriendGameObject _friendGameObject)
    {
        userData = _userData;
        friendGameObject = _friendGameObject;

        //事務所名
        productLabel.LabelReplaceP1ReWrite(userData.u_user.productionName);

        //プロフィールレベル
        levelLabel.LabelReplaceP1ReWrite(userData.u_chara.lv);

        SetCharaInfo(userData.u_chara.charaId);

        //支援カード
        SetCard(userData.u_serif);
    }

    //----------------支援カード設定
    void SetCard(u_Serif _uSerif)
    {
        // The master row supplies the character id; the card takes the serif id and level from the
        // user data.
        var m_Serif = KotodamaDataManager.getMst<m_Serif>().Where(p => p.id == _uSerif.serifId).FirstOrDefault();

        Brinotor.Card tempCard = new Brinotor.Card(m_Serif.charaId, _uSerif.serifId, _uSerif.lv);

        cardYard.Init(tempCard, null, null, CardYard.YardIconBusyMode.None, null);
        cardYard.SetCard(tempCard);
    }

    //----------------キャラアイコンの表示分岐
    void SetCharaInfo(int chara_no)
    {
        // At most one icon is active, for numbers 1 to 4; any other number hides all four.
        subaruIcon.SetActive(chara_no == 1);
        natuhiIcon.SetActive(chara_no == 2);
        kotomiIcon.SetActive(chara_no == 3);
        soraIcon.SetActive(chara_no == 4);
        charaLabel.SetTextId(CHARA_ID + chara_no);
    }

    void ButtonActive(bool release, bool approval, bool denial, bool cancel)
    {
        releaseButton.gameObject.SetActive(release);
        approvalButton.gameObject.SetActive(approval);
        denialButton.gameObject.SetActive(denial);
        cancelButton.gameObject.SetActive(cancel);
    }

    //フレンド一覧のボタン
    public void FriendListBtn()
    {
        ButtonActive(true, false, false, false);
    }

    //申請待ちのボタン
    public void PendingBtn()
    {
        ButtonActive(false, true, true, false);
    }

    //申請中のボタン
    public void RequestBtn()
    {
        ButtonActive(false, false, false, true);
    }

    //----------------フレンド解除
    void ReleaseButtonClick()
    {
        friendGameObject.systemWindow.SystemWindowOpen(60009111, ReleaseFriend);
        // This is called after the dialog opens, so it edits the text the dialog has just set.
        ChangeProductLabel();
    }

    void ReleaseFriend(int _num)
    {
        // An answer of 0 sends nothing; any other answer sends the break request.
        if (_num == 0) { return; }
        KotodamaHttpAccessor.friend_Break(userData.u_user.id, OnFinishRelease);
    }

    int OnFinishRelease(HttpRecvData_friend_Break recvData)
    {
        // Not being friends any more gets the same message and list refresh as success; only
        // FriendBreakStillCanNot leaves the list as it is.
        if (recvData.r == HttpRecvDataBase.RCode.FriendBreakNotFriend) {
            friendGameObject.systemWindow.SystemWindowOpen(60009112);
            friendGameObject.UpdateFriendList(userData);
        } else if (recvData.r == HttpRecvDataBase.RCode.FriendBreakStillCanNot) {
            friendGameObject.systemWindow.SystemWindowOpen(60009113);
        } else {
            friendGameObject.systemWindow.SystemWindowOpen(60009112);
            friendGameObject.UpdateFriendList(userData);
        }
        ChangeProductLabel();
        return 0;
    }

    //----------------承認
    void ApprovalButtonClick()
    {
        friendGameObject.systemWindow.SystemWindowOpen(60009121, ApprovalFriend);
        ChangeProductLabel();
    }

    void ApprovalFriend(int _num)
    {
        if (_num == 0) { return; }
        KotodamaHttpAccessor.friend_Agree(userData.u_user.id, true, OnFinishApproval);
    }

    int OnFinishApproval(HttpRecvData_friend_Agree recvData)
    {
        // Approval and denial share OnFinishAgree and differ only in the two text ids.
        return OnFinishAgree(recvData, 60009122, 60009126);
    }

    // 承認・拒否の結果(成功時と申請がない時のテキストだけが違う)
    int OnFinishAgree(HttpRecvData_friend_Agree recvData, int done_text, int not_offer_text)
    {
        // No pending offer and a missing user refresh the pending list, as success does; the two
        // friend-limit codes only show a message.
        if (recvData.r == HttpRecvDataBase.RCode.FriendAgreeNotOffer) {
            friendGameObject.systemWindow.SystemWindowOpen(not_offer_text);
            friendGameObject.UpdatePendingStep(userData);
        } else if (recvData.r == HttpRecvDataBase.RCode.FriendAgreeUserNotExist) {
            friendGameObject.systemWindow.SystemWindowOpen(60009125);
            friendGameObject.UpdatePendingStep(userData);
        } else if (recvData.r == HttpRecvDataBase.RCode.FriendAgreeMyNumMax) {
            friendGameObject.systemWindow.SystemWindowOpen(60009124);
        } else if (recvData.r == HttpRecvDataBase.RCode.FriendAgreeHisNumMax) {
            friendGameObject.systemWindow.SystemWindowOpen(60009123);
        } else {
            friendGameObject.systemWindow.SystemWindowOpen(done_text);
            friendGameObject.UpdatePendingStep(userData);
        }
        ChangeProductLabel();
        return 0;
    }

    //----------------拒否
    void DenialButtonClick()
    {
        friendGameObject.systemWindow.SystemWindowOpen(60009131, DenialFriend);
        ChangeProductLabel();
    }

    void DenialFriend(int _num)
    {
        if (_num == 0) { return; }
        KotodamaHttpAccessor.friend_Agree(userData.u_user.id, false, OnFinishDenial);
    }

    int OnFinishDenial(HttpRecvData_friend_Agree recvData)
    {
        // Denial uses the same text when it succeeds and when there is no offer.
        return OnFinishAgree(recvData, 60009132, 60009132);
    }

    //----------------申請取消
    void CancelButtonClick()
    {
        friendGameObject.systemWindow.SystemWindowOpen(60009141, CancelFriend);
        ChangeProductLabel();
    }

    void CancelFriend(int _num)
    {
        if (_num == 0) { return; }
        KotodamaHttpAccessor.friend_OfferCancel(userData.u_user.id, OnFinishCancel);
    }

    int OnFinishCancel(HttpRecvData_friend_OfferCancel recvData)
    {
        // Every result refreshes the request list; only FriendOfferAlreadyFriend gets its own
        // message.
        if (recvData.r == HttpRecvDataBase.RCode.FriendOfferAlreadyFriend) {
            friendGameObject.systemWindow.SystemWindowOpen(60009143);
        } else {
            friendGameObject.systemWindow.SystemWindowOpen(60009142);
        }
        friendGameObject.UpdateRequestStep(userData);
        ChangeProductLabel();
        return 0;
    }

    //システムウィンドウの@param1@を相手の事務所名に
    void ChangeProductLabel()
    {
        var text = new System.Text.StringBuilder(friendGameObject.systemWindow.SystemLabel.text);
        // Every occurrence is replaced. When there is none, the text is written back unchanged.
        if (friendGameObject.systemWindow.SystemLabel.text.Contains("@param1@")) {
            text.Replace("@param1@", userData.u_user.productionName);
        }
        friendGameObject.systemWindow.SystemLabel.text = text.ToString();
    }

	void Start () {
	}
	
	void Update () {
	}
}
