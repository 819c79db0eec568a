/*
 * Shows a dress level-up. It finds the dress, puts the same icon in three places, writes the
 * character and dress names to two labels, and shows the current level. It then shows eight type
 * parameters at the level before the gain, and reveals an after value and an increase for each
 * type that rose. The before level is MyDressLevel minus the record's upLv, and the after level is
 * MyDressLevel.
 */
using UnityEngine;
using Brinotor;
using UniLinq;

public class RewardDressUp : MonoBehaviour
{
    public RoomComponentIcon dressIcon;
    public RoomComponentIcon dressIcon2;
    public RoomComponentIcon dressIcon3;
    u_Dress uDress;
    public UiLabelTextId dressInfoLabel;
    public UiLabelTextId dressNameLabel;
    public UiLabelTextId dressLevelLabel;
    /// <summary>
    /// Before values for type indices 1 to 8, in order; index 0 of the TypeParamGet result is never
    /// shown.
    /// </summary>
    public UiLabelTextId typeParam1;
    public UiLabelTextId typeParam2;
    public UiLabelTextId typeParam3;
    public UiLabelTextId typeParam4;
    public UiLabelTextId typeParam5;
    public UiLabelTextId typeParam6;
    public UiLabelTextId typeParam7;
    public UiLabelTextId typeParam8;
    /// <summary>
    /// Rows holding the after value and increase for each type. Init hides all eight, and
    /// CheckParam shows only those that rose.
    /// </summary>
    public GameObject typeObjAfter1;
    public GameObject typeObjAfter2;
    public GameObject typeObjAfter3;
    public GameObject typeObjAfter4;
    public GameObject typeObjAfter5;
    public GameObject typeObjAfter6;
    public GameObject typeObjAfter7;
    public GameObject typeObjAfter8;
    /// <summary>
    /// After-value and increase labels, paired with the row of the same number.
    /// </summary>
    public UiLabelTextId typeParamAfter1;
    public UiLabelTextId typeParamPuls1;
    public UiLabelTextId typeParamAfter2;
    public UiLabelTextId typeParamPuls2;
    public UiLabelTextId typeParamAfter3;
    public UiLabelTextId typeParamPuls3;
    public UiLabelTextId typeParamAfter4;
    public UiLabelTextId typeParamPuls4;
    public UiLabelTextId typeParamAfter5;
    public UiLabelTextId typeParamPuls5;
    public UiLabelTextId typeParamAfter6;
    public UiLabelTextId typeParamPuls6;
    public UiLabelTextId typeParamAfter7;
    public UiLabelTextId typeParamPuls7;
    public UiLabelTextId typeParamAfter8;
    public UiLabelTextId typeParamPuls8;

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
            // With no matching dress, every label, icon and row keeps its previous state.
            return;
        }
        // --- 一時的にfalse
        typeObjAfter1.SetActive(false);
        typeObjAfter2.SetActive(false);
        typeObjAfter3.SetActive(false);
        typeObjAfter4.SetActive(false);
        typeObjAfter5.SetActive(false);
        typeObjAfter6.SetActive(false);
        typeObjAfter7.SetActive(false);
        typeObjAfter8.SetActive(false);

        // All three icons get the same text ID and file name.
        dressIcon.SetIcon(dress.TextId, Brinotor.KotodamaCommon.DressIconFileName(dress.IconId));
        dressIcon2.SetIcon(dress.TextId, Brinotor.KotodamaCommon.DressIconFileName(dress.IconId));
        dressIcon3.SetIcon(dress.TextId, Brinotor.KotodamaCommon.DressIconFileName(dress.IconId));

        var seiyu = SetCharaData(dress.CharaNo);
        if (seiyu != null)
        {
            dressInfoLabel.LabelReplaceP1ReWrite(SingletonMonoBehaviour<AllCsvList>.instance.GetText(seiyu.textId, 14));
            dressNameLabel.LabelReplaceP1ReWrite(SingletonMonoBehaviour<AllCsvList>.instance.GetText(seiyu.textId, 14));
        }
        // Dress names are written even without a character, matching RewardDress.
        dressInfoLabel.LabelReplaceP2(dress.DressName);
        dressNameLabel.LabelReplaceP2(dress.DressName);
        dressLevelLabel.LabelReplaceP1ReWrite(dress.MyDressLevel);
        // Example: MyDressLevel 5 and upLv 2 read the before parameters at level 3 and the after
        // parameters at level 5.
        var beforeParam = dress.TargetLvTypeParam(dress.MyDressLevel - uDress.upLv);
        ShowParam(beforeParam);

        var afterParam = dress.TargetLvTypeParam(dress.MyDressLevel);
        CheckParam(beforeParam, afterParam);


    }
    /// <summary>
    /// Writes entries 1 to 8 of the parameter array to typeParam1 to typeParam8, so the array needs
    /// at least nine entries.
    /// </summary>
    void ShowParam(CharaTypeParam _param)
    {

        var param = _param.TypeParamGet();
        typeParam1.LabelReplaceP1ReWrite(param[1]);
        typeParam2.LabelReplaceP1ReWrite(param[2]);
        typeParam3.LabelReplaceP1ReWrite(param[3]);
        typeParam4.LabelReplaceP1ReWrite(param[4]);
        typeParam5.LabelReplaceP1ReWrite(param[5]);
        typeParam6.LabelReplaceP1ReWrite(param[6]);
        typeParam7.LabelReplaceP1ReWrite(param[7]);
        typeParam8.LabelReplaceP1ReWrite(param[8]);

    }
    /// <summary>
    /// For each type index where the after value is higher, shows that row with the after value and
    /// the gain. Equal or lower values leave the row hidden from Init. Example: before 10 and after
    /// 14 show 14 and 4.
    /// </summary>
    void CheckParam(CharaTypeParam _beforeParam, CharaTypeParam _afterParam)
    {

        var before_param = _beforeParam.TypeParamGet();
        var after_param = _afterParam.TypeParamGet();
        // Reused for every index; it holds only the gain of the row being written.
        var param_puls = 0;
        if (before_param[1] < after_param[1])
        {
            typeObjAfter1.SetActive(true);
            typeParamAfter1.LabelReplaceP1ReWrite(after_param[1]);
            param_puls = after_param[1] - before_param[1];
            typeParamPuls1.LabelReplaceP1ReWrite(param_puls);
        }
        if (before_param[2] < after_param[2])
        {
            typeObjAfter2.SetActive(true);
            typeParamAfter2.LabelReplaceP1ReWrite(after_param[2]);
            param_puls = after_param[2] - before_param[2];
            typeParamPuls2.LabelReplaceP1ReWrite(param_puls);
        }
        if (before_param[3] < after_param[3])
        {
            typeObjAfter3.SetActive(true);
            typeParamAfter3.LabelReplaceP1ReWrite(after_param[3]);
            param_puls = after_param[3] - before_param[3];
            typeParamPuls3.LabelReplaceP1ReWrite(param_puls);
        }
        if (before_param[4] < after_param[4])
        {
            typeObjAfter4.SetActive(true);
            typeParamAfter4.LabelReplaceP1ReWrite(after_param[4]);
            param_puls = after_param[4] - before_param[4];
            typeParamPuls4.LabelReplaceP1ReWrite(param_puls);
        }
        if (before_param[5] < after_param[5])
        {
            typeObjAfter5.SetActive(true);
            typeParamAfter5.LabelReplaceP1ReWrite(after_param[5]);
            param_puls = after_param[5] - before_param[5];
            typeParamPuls5.LabelReplaceP1ReWrite(param_puls);
        }
        if (before_param[6] < after_param[6])
        {
            typeObjAfter6.SetActive(true);
            typeParamAfter6.LabelReplaceP1ReWrite(after_param[6]);
            param_puls = after_param[6] - before_param[6];
            typeParamPuls6.LabelReplaceP1ReWrite(param_puls);
        }
        if (before_param[7] < after_param[7])
        {
            typeObjAfter7.SetActive(true);
            typeParamAfter7.LabelReplaceP1ReWrite(after_param[7]);
            param_puls = after_param[7] - before_param[7];
            typeParamPuls7.LabelReplaceP1ReWrite(param_puls);
        }
        if (before_param[8] < after_param[8])
        {
            typeObjAfter8.SetActive(true);
            typeParamAfter8.LabelReplaceP1ReWrite(after_param[8]);
            param_puls = after_param[8] - before_param[8];
            typeParamPuls8.LabelReplaceP1ReWrite(param_puls);
        }

    }


    /// <summary>
    /// Same lookup as RewardDress: the first m_Chara with the given id, or null.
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
