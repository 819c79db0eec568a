/*
 * Fills the card detail panel for one card. InitCardDetail instantiates the card graphic, writes
 * the text labels, shows the matching attribute and character icons, sets view parameters through
 * SetInteger, wires the voice and panel-toggle buttons, and draws the experience gauge.
 * NextGaugeAndLabel is static: it reads the user and master serif tables to measure progress
 * between two growth thresholds. Update drives the child-scene animation only after
 * initialisation.
 */
using UnityEngine;
using System.Linq;

public class CardDetail : SceneChildControll
{
    /// <summary>レア度</summary>
    const string RARE_INT = "Rare_int";
    /// <summary>ボタン</summary>
    const string BUTTON_INT = "Button_int";
    /// <summary>パネルの表示</summary>
    const string PANEL_BOOL = "Panel_bool";
    /// <summary>属性</summary>
    const string ATTR_INT = "Attribute_int";
    /// <summary>レア度用 星3以上</summary>
    const string LESSON_RARE_VIEW_INT = "View_int";

    /// <summary>カードプレハブ</summary>
    public GameObject CardPrefab;

    /// <summary>キャンセルボタン</summary>
    public UIButton CancelBtn;
    /// <summary>ＯＫボタン</summary>
    public UIButton OkBtn;
    /// <summary>ボイス再生ボタン</summary>
    public UIButton VoicePlayBtn;
    /// <summary>ボイス再生デリゲート</summary>
    public System.Action voiceAction;
    /// <summary>画面解除ボタン</summary>
    public UIButtonOnOff WindowDisableOnoff;

    /// <summary>カードのイメージ配置用GameObject</summary>
    public GameObject CardImgYard;

    // ラベル群（Inspectorからリンク）
    /// <summary>カード名ラベル</summary>
    public UiLabelTextId cardLabelName;
    /// <summary>カード声優台詞ラベル</summary>
    public UiLabelTextId cardLabelSerif;
    /// <summary>カードスキル名ラベル</summary>
    public UiLabelTextId cardLabelSkillName;
    /// <summary>カードスキル情報ラベル</summary>
    public UiLabelTextId cardLabelSkillInfo;
    /// <summary>カードパワーラベル</summary>
    public UiLabelTextId cardLabelScore;
    /// <summary>カードＬｖラベル</summary>
    public UiLabelTextId cardLabelLv;
    /// <summary>カード経験値</summary>
    public UiLabelTextId cardLabelExp;
    /// <summary>経験値ゲージ</summary>
    public UISprite cardExpSprite;

    /// <summary>カード属性１</summary>
    public GameObject cardAttr01;
    /// <summary>カード属性２</summary>
    public GameObject cardAttr02;
    /// <summary>カード属性３</summary>
    public GameObject cardAttr03;
    /// <summary>カード属性４</summary>
    public GameObject cardAttr04;

    /// <summary>限界突破</summary>
    public GameObject Breakthrough;
    /// <summary>レベルアップ</summary>
    public GameObject LevelUp;

    Brinotor.Card card;

    CardPrefab2 cdPrefab2;

    /// <summary>
    /// Makes InitCardDetail run only once; it also gates Update.
    /// </summary>
    bool isInitCardDetail =  false;

    /// <summary>カードキャラ１</summary>
    public GameObject cardChara01;
    /// <summary>カードキャラ２</summary>
    public GameObject cardChara02;
    /// <summary>カードキャラ３</summary>
    public GameObject cardChara03;
    /// <summary>カードキャラ４</summary>
    public GameObject cardChara04;

    /// <summary>
    /// 表示オブジェクトを生成する。
    /// </summary>
    /// <param name="obj_prefab"></param>
    /// <param name="parent_obj"></param>
    public GameObject CreateObjYard(GameObject obj_prefab, GameObject parent_obj)
    {
        GameObject obj = Instantiate(obj_prefab) as GameObject;
        obj.SetParent(parent_obj.transform);
        return obj;
    }

    /// <summary>
    /// ここでcardを作ってshowやら++してね
    /// </summary>
    /// <param name="cd"></param>
    public void InitCardDetail(Brinotor.Card cd, System.Action voice_action)
    {
        // Repeat calls return early, so the card graphic is created and the button handlers are
        // added only once.
        if(isInitCardDetail){
            return;
        }
        isInitCardDetail = true;
        InitSceneChildControll();

        card = cd;
        // A new card graphic instance is parented under CardImgYard, and its CardPrefab2 draws cd.
        GameObject obj = CreateObjYard(CardPrefab, CardImgYard);
        cdPrefab2 = obj.GetComponent<CardPrefab2>();
        cdPrefab2.GraphicSet(cd);
        this.cardLabelName.SetLabelText(cd.CardName);
        this.cardLabelSerif.SetLabelText(cd.Words);
        this.cardLabelSkillName.SetLabelText(cd.SkillName);
        this.cardLabelSkillInfo.SetLabelText(cd.SkillText);
        this.cardLabelScore.SetLabelText(cd.Score.ToString());
        this.cardLabelLv.SetLabelText(cd.Level.ToString());
            
        // One attribute object is shown when Attr is Red, Green, Blue or Almighty; any other value
        // shows none. The character objects below work the same way for CardCharaNo 1 to 4.
        cardAttr01.SetActive(card.Attr == Brinotor.CardBase.Attribute.Red);
        cardAttr02.SetActive(card.Attr == Brinotor.CardBase.Attribute.Green);
        cardAttr03.SetActive(card.Attr == Brinotor.CardBase.Attribute.Blue);
        cardAttr04.SetActive(card.Attr == Brinotor.CardBase.Attribute.Almighty);

        cardChara01.SetActive(card.CardCharaNo == 1);
        cardChara02.SetActive(card.CardCharaNo == 2);
        cardChara03.SetActive(card.CardCharaNo == 3);
        cardChara04.SetActive(card.CardCharaNo == 4);

        SetInteger(RARE_INT, (int)cd.Rare);
        SetInteger(ATTR_INT, (int)cd.Attr);
        if(SingletonMonoBehaviour<GameMain>.instance.addCard.isLesson)
            {
                SetInteger(LESSON_RARE_VIEW_INT, 1);
            }
        else
            {
                SetInteger(LESSON_RARE_VIEW_INT, 0);
            }
        SetInteger(BUTTON_INT, 1);
        // VoicePlayBtnDelegate calls this action on every press without testing it, so callers
        // must pass a non-null action.
        voiceAction = voice_action;
        EventDelegate.Add(VoicePlayBtn.onClick, VoicePlayBtnDelegate);
        WindowDisableOnoff.SetAction(WindowDisableOnoffAction);
        NextGaugeAndLabel(card, cardLabelExp, cardExpSprite);
    }


    /// <summary>
    /// 次のレベルへのゲージとラベルを設定。カードのMAX判定を返す。
    /// </summary>
    static public bool NextGaugeAndLabel(Brinotor.Card cd, UiLabelTextId ui_label, UISprite ui_gauge){
        // Returns false and leaves the label and gauge unchanged when the user row, the master
        // row, or a needed growth row is missing.
        u_Serif us = KotodamaDataManager.getUser<u_Serif>().Where(p => p.serifId == cd.CardId).FirstOrDefault();
        m_Serif ms = KotodamaDataManager.getMst<m_Serif>().Where(p => p.id == cd.CardId).FirstOrDefault();
        if (us == null)
        {
            Debug.LogError("ユーザーデータ<uSerif>に存在しないカードIDが指定されました。ID=" + cd.CardId);
            return false;
        }
        if (ms == null)
        {
            Debug.LogError("マスターデータ<m_Serif>に存在しないカードIDが指定されました。ID=" + cd.CardId);
            return false;
        }
        // b is the nextSerifNum of the level below and c that of the current level; the gauge
        // measures us.num between them. At level 1 there is no lower row to look up, so b stays 1.
        int lv1 = us.lv - 1;
        int lv2 = us.lv;

        int b = 1;
        int c = 1;
        if (lv1 > 0)
            {
                var lv1mg = KotodamaDataManager.getMst<m_SerifGrow>().Where(p => p.type == ms.serifGrowType && p.lv == lv1).FirstOrDefault();
                if (lv1mg == null)
                {
                    Debug.LogError("マスターデータ<mSerifGrow>に存在しないタイプ、Lvが指定されました。ID=" + ms.serifGrowType + "/" + lv1);
                    return false;
                }
                b = lv1mg.nextSerifNum;
            }

        var lv2mg = KotodamaDataManager.getMst<m_SerifGrow>().Where(p => p.type == ms.serifGrowType && p.lv == lv2).FirstOrDefault();
        if (lv2mg == null)
        {
            Debug.LogError("マスターデータ<mSerifGrow>に存在しないタイプ、Lvが指定されました。ID=" + ms.serifGrowType + "/" + lv2);
            return false;
        }
        c = lv2mg.nextSerifNum;

        Debug.Log("us=" + us.num);
        Debug.Log("ms1=" + b);
        Debug.Log("ms2=" + c);

        // Example: level 3 with nextSerifNum 10 at level 2 and 20 at level 3, and num 12, gives n1
        // = 2 and n2 = 10. That is a fill of 0.2 and a label of 2 and 10. n2 is raised to at least
        // 1, so the division never has a zero divisor.
        int n1 = us.num - b;
        int n2 = c - b;
        if (n2 < 1) n2 = 1;

        float percent = (float)n1/(float)n2;
        ui_gauge.fillAmount = percent;
        ui_label.LabelReplaceP1ReWrite(n1);
        ui_label.LabelReplaceP2(n2);

        // Returns true only when num is exactly 1; a lookup failure also returns false.
        return (us.num == 1);
    }

    /// <summary>
    /// 初期化
    /// </summary>
    void Awake ()
    {

    }

    /// <summary>
    /// 更新処理
    /// </summary>
    void Update()
    {
        // Skipped until InitCardDetail has run, so UpdateSceneChild never runs before
        // InitSceneChildControll.
        if (!isInitCardDetail) return;
        UpdateSceneChild();
    }

    /// <summary>
    /// 音声ボタン押下アクション
    /// </summary>
    void VoicePlayBtnDelegate()
    {
        KotodamaSound.PlaySE(KotodamaSound.SeList.Select);
        voiceAction();
    }

    /// <summary>
    /// 画面解除ボタン押下アクション
    /// </summary>
    void WindowDisableOnoffAction(bool flag)
    {
        KotodamaSound.PlaySE(KotodamaSound.SeList.Select);
        // The panel parameter receives the inverse of the toggle, so turning the toggle on sets
        // panel display to false.
        SetBool(PANEL_BOOL, !flag);
        Debug.Log("WindowDisableOnoffAction/" + flag);
    }
}
