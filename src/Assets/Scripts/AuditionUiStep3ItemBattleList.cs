/*
 * Fills one row of the audition battle list from an m_Audition record. SetDifficultButton stores
 * the record and the caller's callback, wires the info button to hand that record back, and sets
 * the title, reward and win-condition labels. It then looks up the player's progress through
 * AuditionCalc.mAudition2uAudition. With no progress the row shows the new icon and hides all
 * three target sprites. Otherwise it shows the best score rank, the best chain rank and how many
 * of the four challenges are cleared.
 */
using UnityEngine;

public class AuditionUiStep3ItemBattleList : MonoBehaviour {
    public UIButton infoBtn;
    public GameObject itemYard;
    public GameObject iconYard;
    public UiLabelTextId infoLabel;
    public UiLabelTextId winLabel;

    public GameObject newIconObj;

    public UISprite target01Spr;
    public UISprite target02Spr;
    public UISprite target03Spr;
    
    public UiLabelTextId titleLabel;

    private m_Audition mAudition;
    private System.Action<m_Audition> infobtnAction;

    /// <summary>
    /// Toggles the sprite's parent rather than the sprite, so anything else under that parent
    /// appears and disappears with it.
    /// </summary>
    void TargetSprSetActive(UISprite spr, bool flag)
    {
        spr.transform.parent.gameObject.SetActive(flag);
    }

    /// <summary>
    /// Both mAudition and infobtnAction are set only in SetDifficultButton, so that method must run
    /// before the button can be clicked.
    /// </summary>
    private void InfoBtnOnClick()
    {
        infobtnAction(mAudition);
    }

	public void SetDifficultButton(m_Audition ma, System.Action<m_Audition> infobtn_action)
	{
	    mAudition = ma;
        infobtnAction = infobtn_action;

        // The handler is added on every call, so calling SetDifficultButton again on the same row
        // registers InfoBtnOnClick once more.
        EventDelegate.Add(infoBtn.onClick, InfoBtnOnClick);
        
        string title_pic_name = string.Empty;

	    switch ((m_Audition.Difficult)ma.difficulty)
        {
            case m_Audition.Difficult.Easy:
                title_pic_name = "uiAuditionRank0001";
                break;
            case m_Audition.Difficult.Normal:
                title_pic_name = "uiAuditionRank0002";
                break;
            case m_Audition.Difficult.Hard:
                title_pic_name = "uiAuditionRank0003";
                break;
            case m_Audition.Difficult.ExHard:
                title_pic_name = "uiAuditionRank0004";
                break;
        }
               
        titleLabel.SetTextId(ma.textId);
        
        // A pointKind of 9 hides the whole item area. Any other kind gets an icon chosen from the
        // kind and pointVol, and pointVol is also passed to LabelReplaceP1ReWrite.
        if(ma.pointKind == 9)
        {
            itemYard.SetActive(false);
        }
        else
        {
            itemYard.SetActive(true);

            KotodamaIconKind.IconSet(iconYard, KotodamaIconKind.IconName(ma.pointKind, 0, ma.pointVol));
            infoLabel.LabelReplaceP1ReWrite(ma.pointVol);
        }
        
        winLabel.SetLabelText(AuditionCalc.JudgeKindText(ma));

        u_Audition u_audition = AuditionCalc.mAudition2uAudition(ma);
        
        // A null record means the player has no entry for this audition. The early return leaves
        // all three target sprites hidden and skips the rank lookups.
        if(u_audition == null){
            newIconObj.SetActive(true);
            TargetSprSetActive(target01Spr, false);
            TargetSprSetActive(target02Spr, false);
            TargetSprSetActive(target03Spr, false);
            return;
        } else {
            newIconObj.SetActive(false);
        }
        
        u_Audition.MaxRankParam score_max = (u_Audition.MaxRankParam)u_audition.scoreMaxRank;
        u_Audition.MaxRankParam chain_max = (u_Audition.MaxRankParam)u_audition.chainMaxRank;
        UserMaxRankSprite(score_max, target01Spr);
        UserMaxRankSprite(chain_max, target02Spr);
        
        // Counts the nonzero S, A, B and C flags, giving 0 to 4. For example, S and B cleared
        // gives 2, which UserClearNumSprite maps to "AuditionBGParts0312".
        int clear_num = 0;
        if (u_audition.challSCleared != 0) clear_num++;
        if (u_audition.challACleared != 0) clear_num++;
        if (u_audition.challBCleared != 0) clear_num++;
        if (u_audition.challCCleared != 0) clear_num++;
        
        UserClearNumSprite(clear_num, target03Spr);
	}

    /// <summary>
    /// None hides the sprite. C, B, A and S map to descending sprite numbers, and any other value
    /// sets an empty sprite name on a visible sprite.
    /// </summary>
    void UserMaxRankSprite(u_Audition.MaxRankParam rank_max, UISprite tgt_spr)
    {
        if (rank_max == u_Audition.MaxRankParam.None)
        {
            TargetSprSetActive(tgt_spr, false);
            return;
        }

        TargetSprSetActive(tgt_spr, true);

        string pic_name = string.Empty;
        switch (rank_max)
        {
            case u_Audition.MaxRankParam.C:
                pic_name = "AuditionBGParts0304";
                break;
            case u_Audition.MaxRankParam.B:
                pic_name = "AuditionBGParts0303";
                break;
            case u_Audition.MaxRankParam.A:
                pic_name = "AuditionBGParts0302";
                break;
            case u_Audition.MaxRankParam.S:
                pic_name = "AuditionBGParts0301";
                break;
        }
        tgt_spr.spriteName = pic_name;
    }

    /// <summary>
    /// Zero hides the sprite and 1 to 4 each pick a sprite. Here clear_num cannot exceed 4, because
    /// only four flags are counted.
    /// </summary>
    private void UserClearNumSprite(int clear_num, UISprite tgt_spr)
    {
        if (clear_num == 0)
        {
            TargetSprSetActive(tgt_spr, false);
            return;
        }

        TargetSprSetActive(tgt_spr, true);

        string pic_name = string.Empty;
        switch (clear_num)
        {
            case 4:
                pic_name = "AuditionBGParts0314";
                break;
            case 3:
                pic_name = "AuditionBGParts0313";
                break;
            case 2:
                pic_name = "AuditionBGParts0312";
                break;
            case 1:
                pic_name = "AuditionBGParts0311";
                break;
        }
        tgt_spr.spriteName = pic_name;
    }

}
