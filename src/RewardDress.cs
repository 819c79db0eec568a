/*
 * Shows a dress reward. It looks up the dress by the record's dress ID, sets its icon, and fills
 * the name label with the character name and the dress name. If no dress matches, nothing is
 * changed.
 */
using UnityEngine;
using Brinotor;
using UniLinq;

public class RewardDress : MonoBehaviour
{
    public RoomComponentIcon dressIcon;
    u_Dress uDress;
    public UiLabelTextId dressNameLabel;

    public void SetReward(u_Dress _uDress)
    {
        uDress = _uDress;
        Init();
    }

    void Init()
    {
        var dress = SingletonMonoBehaviour<AllCsvList>.instance.GetDress2Id(uDress.dressId);
        if (dress == null)
        {
            return;
        }
        dressIcon.SetIcon(dress.TextId, Brinotor.KotodamaCommon.DressIconFileName(dress.IconId));

        var seiyu = SetCharaData(dress.CharaNo);
        if (seiyu != null)
        {
            // Character text sub-index 14 fills the first placeholder only when the character
            // exists.
            dressNameLabel.LabelReplaceP1ReWrite(SingletonMonoBehaviour<AllCsvList>.instance.GetText(seiyu.textId, 14));
        }
        // Still written when the character is missing, so the dress name always shows.
        dressNameLabel.LabelReplaceP2(dress.DressName);




    }

    /// <summary>
    /// Returns the first m_Chara whose id equals the argument, or null.
    /// </summary>
    public m_Chara SetCharaData(int seiyu_no)
    {
        var charas = KotodamaDataManager.getMst<m_Chara>().Where(p => p.id == seiyu_no);
        var chara = charas.FirstOrDefault();
        if (chara != null)
        {
            return chara;
        }
        return null;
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
