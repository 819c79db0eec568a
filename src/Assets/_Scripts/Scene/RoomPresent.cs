/*
 * Lets the player give owned gift items to the current character. PresentListMake builds one
 * PresentIconSet for each gift defined for that character that the player holds, and fills the
 * scroll view with matching icons. Tapping an icon toggles its info window, and dropping one sends
 * it, possibly after a system window. The HTTP reply starts CharactorReaction, which plays the
 * character's reaction, shows any reward windows in turn and rebuilds the list. isSendHttp and the
 * scroll view's activity block input while a send or list animation runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

using Ionic.Zlib;
using Brinotor;

public class RoomPresent : SceneChildControll
{
    public CardModelView cdModelView;
    public KotodamaBG    kotodamaBG;
    public ScrollViewItemControll ScrView;
    public UiLabelTextId presentNameLabel;
    public UiLabelTextId presentInfoLabel;
    public SystemWindowController systemWindowCtrl;
    public RewardWindowController2 rewardWindowCtrl2;
    public RoomRelashipGauge relashipGauge;
    public UIButtonOnOff send10OnOff;

    /// <summary>
    /// Value of NowSelectPresentIdx when no icon is selected; the info window is closed in that
    /// state.
    /// </summary>
    private const int NOT_PRESSENT_SELECT_IDX = -1;
    private const string WINDOW_BOOL = "Window_bool";

    private PresentIconSet selPresentIcon;
    private int NowSelectPresentIdx;
    /// <summary>
    /// Set from the HTTP request until its reply; it blocks taps, the end button action and
    /// child-scene updates.
    /// </summary>
    private bool isSendHttp = false;
    private enum ReactionMode
    {
        None,
        Normal,
        DoubleStep1,
        DoubleStep2
    }
    private ReactionMode reactionMode = ReactionMode.None;
    /// <summary>
    /// Item and reaction IDs of the gift being sent, fixed when it is dropped; read by
    /// CharactorReaction and cleared when that routine finishes.
    /// </summary>
    private PresentIconReactionSet isSendItemIOS;

    private int lastSendNum = 0;     // 10個以上で10回以上送れない仕様の為、送信出来る回数に関わらず送信した数を設定する

    /// <summary>
    /// True while a reward window opened by RewardOpenCheck is shown; CharactorReaction polls it to
    /// wait for the window to close.
    /// </summary>
    private bool rewardIsActiveFlag = false;

    /// <summary>
    /// Kept in the same order as the scroll view items, so a select_no from an icon indexes
    /// straight into this list.
    /// </summary>
    private List<PresentIconSet> presentIconSetList = new List<PresentIconSet>();

    private bool IsActiveRoomPresent { get {
        if (isSendHttp) { return true; }
        if (ScrView.IsActive) { return true; }
        return false;
    } }
    
    /// <summary>
    /// Routes the shared end button to EndButtonAction, so it is ignored while a send or scroll
    /// animation is in progress.
    /// </summary>
    private void Awake()
    {
        InitSceneChildControll();
        endBtnAction = EndButtonAction;
        send10OnOff.gameObject.SetActive(true);
    }

    private void EndButtonAction()
    {
        if (IsActiveRoomPresent)
        {
            return;
        }
        EndSceneChild();
    }

    /// <summary>
    /// Child-scene updates stop entirely while a send or scroll animation is active.
    /// </summary>
    private void Update()
    {
        if (IsActiveRoomPresent)
        {
            return;
        }
        UpdateSceneChild();
        if (kotodamaBG.IsActive)
        {
            return;
        }
    }

    /// <summary>
    /// Each start rebuilds the list, so the item counts shown reflect the current inventory.
    /// </summary>
    public override void StartSceneChild()
    {
        base.StartSceneChild();

        PresentListMake();
    }

    public override void EndSceneChild()
    {
        base.EndSceneChild();

        ScrView.ItemOut();
    }

    /// <summary>
    /// Runs after the server reply with the end button disabled. The gift reaction plays, and after
    /// one second the routine waits until lip sync ends or a touch release skips it. Relationship
    /// rewards, if any, are shown and waited on. A return gift adds another pause, the return
    /// reaction, the same lip sync wait and its own rewards. Finally the list is rebuilt, which
    /// also closes the info window and restores the default motion.
    /// </summary>
    private IEnumerator CharactorReaction(HttpRecvData_chara_PresentToChara recvData)
    {
        endBtn.enabled = false;
        cdModelView.ReactionSet(isSendItemIOS.ReactionId);
        yield return new WaitForSeconds(1.0f);

        while (cdModelView.activeChara.LipSyncIsActive && !SingletonMonoBehaviour<Controller>.instance.TouchUp)
        {
            yield return 0;
        }

        if (recvData.showPrizeRelaship != null)
        {
            Debug.Log("a");
            RewardOpenCheck(recvData.showPrizeRelaship);

            while (rewardIsActiveFlag)
            {
                yield return 0;
            }
        }

        Debug.Log("b");

        if (recvData.showPrizeReturn != null)
        {
            yield return new WaitForSeconds(1.0f);
            cdModelView.ReactionSet(isSendItemIOS.ReturnReactionId);
            yield return new WaitForSeconds(1.0f);

            while (cdModelView.activeChara.LipSyncIsActive && !SingletonMonoBehaviour<Controller>.instance.TouchUp)
            {
                yield return 0;
            }
            RewardOpenCheck(recvData.showPrizeReturn);

            while (rewardIsActiveFlag)
            {
                yield return 0;
            }
        }
        Debug.Log("c");

        isSendItemIOS = null;
        PresentListMake();
        endBtn.enabled = true;
    }

    /// <summary>
    /// A null list clears the flag at once so the caller does not wait. Otherwise the flag stays
    /// set until the reward window's completion callback runs, which also refreshes the
    /// relationship gauge.
    /// </summary>
    private void RewardOpenCheck(List<ShowPrize> sp_list)
    {
        if (sp_list == null)
        {
            rewardIsActiveFlag = false;
            return;
        }

        rewardIsActiveFlag = true;
        rewardWindowCtrl2.Open ();
        rewardWindowCtrl2.SetPrizeList (sp_list, systemWindowCtrl, () => {
            rewardIsActiveFlag = false;
            relashipGauge.UpdateParam();
        });
    }

    /// <summary>
    /// Resets the selection and closes the info window first, since rebuilding replaces the icons
    /// the old index pointed to. Gifts are taken from the master table for the current character.
    /// Sets that are not owned or are missing from the item master are dropped before the scroll
    /// view is sized, so item i matches presentIconSetList[i].
    /// </summary>
    private void PresentListMake()
    {
        Debug.Log("PresentListMake:");
        PresentInfomationInit();
        presentIconSetList.Clear();

        var m_gifts = KotodamaDataManager.getMst<m_Gift>().Where(p => p.charaId == KotodamaCommon.NowCharaNo).ToList();
        foreach (var mg in m_gifts)
        {
            var iconset = new PresentIconSet(mg);
            if (iconset.Validity)
            {
                presentIconSetList.Add(iconset);
            }
        }

        ScrView.CreateScrollViewItem(GetType().ToString(), presentIconSetList.Count);
        var list = ScrView.ItemList;
        for (int i = 0; i < list.Count; i++)
        {
            var gameObject = list[i];
            var icon       = gameObject.GetComponent<RoomComponentIcon>(); 
            var iconset    = presentIconSetList[i];

            iconset.SetRoomIcon(icon);
            icon.SetIcon (iconset.TextId(), iconset.IconName());
            icon.NumIconSetting(iconset.ItemNum(), true);
            // The select_no passed to the drop and tap callbacks is used as an index into
            // presentIconSetList.
            icon.PressedControllOn(96, PresentDropAction, PresentSelectDelegate);
        }
        ScrView.ItemIn();
        cdModelView.DefaultMotion();
    }

    /// <summary>
    /// Tapping the selected icon again closes the window, and tapping another one moves the
    /// selection and fills the labels. The select sound plays in either case, but nothing happens
    /// while busy.
    /// </summary>
    private void PresentSelectDelegate(int select_no)
    {
        if (IsActiveRoomPresent)
        {
            return;
        }
        Debug.Log("PresentSelectDelegate:" + select_no);

        if (NowSelectPresentIdx != select_no)
        {
            PresentInfomationOpen(select_no);
            PresentInfomationUpdate();
        }
        else
        {
            PresentInfomationClose();
        }
        KotodamaSound.PlaySE(KotodamaSound.SeList.Select);
    }

    private void PresentInfomationInit()
    {
        NowSelectPresentIdx = NOT_PRESSENT_SELECT_IDX;
        SetBool (WINDOW_BOOL, false);
    }

    /// <summary>
    /// Deselects the previous icon before highlighting the new one, so at most one icon shows as
    /// selected.
    /// </summary>
    private void PresentInfomationOpen(int select_no)
    {
        if (NowSelectPresentIdx != NOT_PRESSENT_SELECT_IDX)
        {
            presentIconSetList[NowSelectPresentIdx].roomIcon.SelectIcon(false);
        }
        NowSelectPresentIdx = select_no;
        presentIconSetList[NowSelectPresentIdx].roomIcon.SelectIcon(true);
        SetBool(WINDOW_BOOL, true);
    }

    private void PresentInfomationClose()
    {
        if (NowSelectPresentIdx != NOT_PRESSENT_SELECT_IDX)
        {
            presentIconSetList[NowSelectPresentIdx].roomIcon.SelectIcon(false);
            NowSelectPresentIdx = NOT_PRESSENT_SELECT_IDX;
        }
        SetBool(WINDOW_BOOL, false);
    }
    
    /// <summary>
    /// Fills the labels only when an icon is selected and the window flag is on; both labels take
    /// the item's text ID.
    /// </summary>
    private void PresentInfomationUpdate()
    {
        if (NowSelectPresentIdx != NOT_PRESSENT_SELECT_IDX && GetBool(WINDOW_BOOL))
        {
            presentNameLabel.SetTextId(presentIconSetList[NowSelectPresentIdx].TextId());
            presentInfoLabel.SetTextId(presentIconSetList[NowSelectPresentIdx].TextId());
        }
    }

    /// <summary>
    /// The send count is 1, or, with the ten-at-once toggle on, the held count capped at 10: 7 held
    /// gives 7 and 25 held gives 10. Only a count of exactly 10 selects the second reaction set.
    /// For items whose kind1 or kind2 is 11 with a positive second parameter, the character's type
    /// value for the first parameter is looked up, with kind2 winning when both match. If that
    /// value reaches the level's maxStatusTypeVol, a system window opens first and its result is
    /// passed to PresentDropActionSend; otherwise the send goes ahead directly.
    /// </summary>
    private void PresentDropAction(int select_no)
    {
        lastSendNum = 1;
        if (send10OnOff.IsOnActive == true) {
            lastSendNum = presentIconSetList[select_no].ItemNum() < 10 ? presentIconSetList[select_no].ItemNum() : 10;
        }
        Debug.LogWarning("lastSendNum=" + lastSendNum);
        isSendItemIOS = new PresentIconReactionSet(presentIconSetList[select_no], lastSendNum);
        Debug.Log("PresentDropAction:" + select_no + "/item_id=" + isSendItemIOS.ItemId);

        var lv = KotodamaCommon.myStatus.GetSeiyu().mCharaLv;
        if (lv == null)
        {
            Debug.LogError("mclv null");
            return;
        }

        var selectiemIcon = presentIconSetList[select_no];
        selPresentIcon = selectiemIcon;

        var mitem  = selectiemIcon.mItem();
        int type_id = 0;
        if (mitem.kind1 == 11 && mitem.prm12 > 0)
        {
            type_id = KotodamaCommon.myStatus.GetSeiyu().ExtraTypesParam.TypeParamGet(mitem.prm11);
        }
        if (mitem.kind2 == 11 && mitem.prm22 > 0)
        {
            type_id = KotodamaCommon.myStatus.GetSeiyu().ExtraTypesParam.TypeParamGet(mitem.prm21);
        }

        if (lv.maxStatusTypeVol <= type_id)
        {
            systemWindowCtrl.SystemWindowOpen(57060120, PresentDropActionSend);
        }
        else
        {
            PresentDropActionSend();
        }
    }

    /// <summary>
    /// Called directly with the default 1, or from the system window, where 0 stops the send. The
    /// count is recomputed from the toggle the same way as in PresentDropAction. The scroll view is
    /// hidden and input is blocked until the reply arrives.
    /// </summary>
    private void PresentDropActionSend(int prm = 1)
    {
        if (prm == 0)
        {
            return;
        }
        isSendHttp = true;
        endBtn.isEnabled = false;
        ScrView.ItemOut();

        int send_num = 1;
        if (send10OnOff.IsOnActive == true) {
            send_num = selPresentIcon.ItemNum() < 10 ? selPresentIcon.ItemNum() : 10;
        }
        Debug.Log("send_num=" + send_num);
        KotodamaHttpAccessor.chara_PresentToChara(isSendItemIOS.ItemId, send_num, OnFinishchara_PresentToChara);
    }

    /// <summary>
    /// Releases the send lock and the end button, then hands the reply to CharactorReaction, which
    /// disables the end button again while the reaction runs.
    /// </summary>
    private int OnFinishchara_PresentToChara(HttpRecvData_chara_PresentToChara recvData)
    {
        endBtn.isEnabled   = true;
        isSendHttp         = false;

        StartCoroutine(CharactorReaction(recvData));
        return 0;
    }

    /// <summary>
    /// プレゼントアイコンセットクラス
    /// </summary>
    private class PresentIconSet
    {
        public RoomComponentIcon roomIcon { get; private set; }
        private m_Gift m_gift { get; set; }
        private u_Item u_item { get; set; }
        private m_Item m_item { get; set; }
        /// <summary>
        /// False when the player holds none of the item, in which case the master lookup is
        /// skipped, or when the held item is missing from the item master. Only valid sets are
        /// listed, so the accessors below can assume both records exist.
        /// </summary>
        public bool Validity { get {
            if (u_item == null || m_item == null)
            {
                return false;
            }
            return true;
        } }

        public PresentIconSet(m_Gift mg)
        {
            m_gift = mg;
            u_item = KotodamaDataManager.getUser<u_Item>().Where(p => p.itemId == mg.itemId && p.num > 0).FirstOrDefault();
            if (u_item == null)
            {
                return;
            }
            m_item = KotodamaDataManager.getMst<m_Item>().Where(p => p.id == mg.itemId).FirstOrDefault();
            if (m_item == null)
            {
                Debug.LogError("マスタデータに存在しないアイテムを所持しています!ID=" + u_item.itemId);
            }
        }

        public void SetRoomIcon(RoomComponentIcon icon)
        {
            roomIcon = icon;
        }

        public int ItemId()
        {
            return u_item.itemId;
        }
        public int ItemNum()
        {
            return u_item.num;
        }
        public int TextId()
        {
            return m_item.textId;
        }
        public string IconName()
        {
            return KotodamaCommon.IconTextureName(m_item.imgId);
        }
        
        /// <summary>
        /// A count of exactly 10 picks the second reaction ID; any other count picks the first.
        /// </summary>
        public int ReactionId(int last_send_num)
        {
            return last_send_num != 10 ? m_gift.reactionId : m_gift.ReactionId2;
        }
        public int ReturnReactionId(int last_send_num)
        {
            return last_send_num != 10 ? m_gift.returnReactionId : m_gift.ReturnReactionId2;
        }
        public m_Item mItem()
        {
            return m_item;
        }
    }

    /// <summary>
    /// Snapshot of the dropped gift's IDs, with the reaction choice already made from the send
    /// count.
    /// </summary>
    private class PresentIconReactionSet
    {
        public int ItemId;
        public int ReactionId;
        public int ReturnReactionId;
        public PresentIconReactionSet(PresentIconSet set, int last_send_num)
        {
            ItemId           = set.ItemId();
            ReactionId       = set.ReactionId(last_send_num);
            ReturnReactionId = set.ReturnReactionId(last_send_num);
        }
    }
}
