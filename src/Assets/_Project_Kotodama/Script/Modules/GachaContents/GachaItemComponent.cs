/// <summary>
/// Drives one gacha list item. Init stores the lesson, chooses one button set or two from how many
/// draws the player can buy, fills each button's icon, label and price, and collects the buttons in
/// uiButton for the caller to bind. The static GetOnClickComponent overloads find the item from the
/// clicked button by walking up its parents. When images are enabled, Update checks every 60 frames
/// whether the lesson's ImgId changed and loads the gacha image asynchronously into the
/// Panel/GachaImg UITexture.
/// </summary>
public class GachaItemComponent : UnityEngine.MonoBehaviour
{
    public enum ButtonMode
    {
        Single,
        Double
    }
    private const int POINT_KIND_RESOURCE_NO = 100;
    public m_Lesson masterLesson { get; private set; }
	public ButtonMode btnMode;
	private UnityEngine.GameObject buttonSet1;
	private UnityEngine.GameObject buttonSet2;
    /// <summary>
    /// Set to false before Init to skip image loading, as done for the re-buy item.
    /// </summary>
    [UnityEngine.HideInInspector] public bool enableImage = true;
    private int setImg;

    private UnityEngine.GameObject objImg;

    private int waitCount;
    /// <summary>
    /// Filled by SetButton in creation order, so index 0 is the first or only button and index 1
    /// the second button in Double mode.
    /// </summary>
    public System.Collections.Generic.List<UIButton> uiButton = new System.Collections.Generic.List<UIButton>();

    /// <summary>
    /// Assumes the clicked button sits exactly three levels below the item, as in
    /// item/Panel/ButtonSet1/Button.
    /// </summary>
    static public GachaItemComponent GetOnClickComponent()
    {
        UIButton but_temp = UIButton.current;
        return but_temp.gameObject.transform.parent.parent.parent.gameObject.GetComponent<GachaItemComponent>();
    }
    /// <summary>
    /// Walks _num parents up from UIButton.current; e.g. _num 3 returns the same component as the
    /// overload without an argument.
    /// </summary>
    static public GachaItemComponent GetOnClickComponent(int _num)
    {
        UIButton but_temp = UIButton.current;
        UnityEngine.GameObject par_serch = null;
        for (int ii = 0; ii < _num; ii++)
        {
            if (par_serch == null)
            {
                par_serch = but_temp.gameObject.transform.parent.gameObject;
            }
            else
            {
                par_serch = par_serch.transform.parent.gameObject;
            }
        }
        return par_serch.GetComponent<GachaItemComponent>();
    }

    private T GetComponentInChildren<T>(UnityEngine.GameObject g_obj, string find_child) where T : UnityEngine.Component
    {
        UnityEngine.GameObject temp_g = g_obj.transform.FindChild(find_child).gameObject;
        return temp_g.GetComponent<T>();
    }

    /// <summary>
    /// Builds one button. The price starts as the per-draw cost, item or point as BuyModeCheck
    /// decides; for kind 1 it is multiplied by the draw count, where idx 0 draws once and idx 1 as
    /// many as BuyCheckAndNum allows, e.g. pointVol 100 and 5 allowed give 500. Other kinds keep
    /// outNum and the unmultiplied price. b_mode 1 shows the lesson's text, any other value the
    /// count.
    /// </summary>
    private void SetButton(UnityEngine.GameObject btnset, string find_child, m_Lesson m_lesson, int idx, int buy_item_num, int buy_point_num, int b_mode)
    {
        UnityEngine.GameObject temp_btn_obj = btnset.transform.FindChild(find_child).gameObject;

        int u_imgId = m_lesson.pointVol;
        if (GachaProgress.BuyModeCheck(m_lesson, buy_item_num) == GachaProgress.BuyMode.ITEM)
        {
            u_imgId = m_lesson.itemVol;
        }

        int num = m_lesson.outNum;
        if (m_lesson.kind == 1)
        {
            if (idx == 0)
            {
                num = 1;
            }
            else
            {
                num = GachaProgress.BuyCheckAndNum(m_lesson, buy_item_num, buy_point_num);
            }
            u_imgId *= num; //消費合計値
        }

        UnityEngine.GameObject temp = temp_btn_obj.transform.FindChild("Icon").gameObject;
        if (GachaProgress.BuyModeCheck(m_lesson, buy_item_num) == GachaProgress.BuyMode.ITEM)
        {
            KotodamaIconKind.IconSet(temp, KotodamaIconKind.IconName(KotodamaIconKind.IconKind.Item, m_lesson.itemId, 0), true);
        }
        else
        {
            KotodamaIconKind.IconSet(temp, KotodamaIconKind.IconName(m_lesson.pointKind, 0, 0), true);
        }
        if (b_mode == 1)
        {
            this.GetComponentInChildren<UILabel>(temp_btn_obj, "LabelArticle").text = SingletonMonoBehaviour<AllCsvList>.instance.GetText(m_lesson.textId, 1);
        }
        else
        {
            this.GetComponentInChildren<UiLabelTextId>(temp_btn_obj, "LabelArticle").LabelReplaceP1ReWrite(num);
        }
        this.GetComponentInChildren<UILabel>(temp_btn_obj, "LabelPlice").text = u_imgId.ToString();
        this.uiButton.Add(temp_btn_obj.GetComponent<UIButton>());
    }
    /// <summary>
    /// Double mode needs kind 1 and more than one buyable draw; e.g. 5 allowed gives a one-draw and
    /// a five-draw button in ButtonSet2 and hides ButtonSet1, while every other case gets one
    /// button in ButtonSet1 and hides ButtonSet2.
    /// </summary>
    public void Init(m_Lesson m_lesson, int buy_item_num, int buy_point_num)
    {
        this.masterLesson = m_lesson;
        if (this.enableImage)
        {
            this.ImgSetting(this.gameObject.transform.FindChild("Panel/GachaImg").gameObject, masterLesson);
        }
        else
        {
            this.objImg = null;
        }
        this.buttonSet1 = base.gameObject.transform.FindChild("Panel/ButtonSet1").gameObject;
        this.buttonSet2 = base.gameObject.transform.FindChild("Panel/ButtonSet2").gameObject;

        int num = m_lesson.outNum;
        if (m_lesson.kind == 1)
        {
            num = GachaProgress.BuyCheckAndNum(m_lesson, buy_item_num, buy_point_num);
        }

        if (masterLesson.kind == 1 && num > 1)
        {
			this.btnMode = ButtonMode.Double;
            this.SetButton(this.buttonSet2, "Button01", m_lesson, 0, buy_item_num, buy_point_num, 2);
            this.SetButton(this.buttonSet2, "Button02", m_lesson, 1, buy_item_num, buy_point_num, 2);
            this.buttonSet1.SetActive(false);
        }
        else
        {
			this.btnMode = ButtonMode.Single;
            this.SetButton(this.buttonSet1, "Button", m_lesson, 0, buy_item_num, buy_point_num, 1);
            this.buttonSet2.SetActive(false);

        }
    }
    /// <summary>
    /// Destroys the parent's children from last to first, then loads the point kind's icon into it
    /// asynchronously.
    /// </summary>
    public void IconSetting(UnityEngine.GameObject parent, m_Lesson m_lesson)
    {
        int child = parent.transform.childCount - 1;
        for(int ii = child; ii >= 0; --ii)
        {
            UnityEngine.Object.Destroy(parent.transform.GetChild(ii).gameObject);
        }
        string file_path = Brinotor.KotodamaCommon.IconName(m_lesson.pointKind);
        System.Action<UnityEngine.GameObject, ResourceData> ld = LogoLoadAsyncDelegete;
        SingletonMonoBehaviour<ResourceLoader>.instance.LoadResourceAsync(file_path, ld, parent, CacheLevel.Normal);

    }
    public void LogoLoadAsyncDelegete(UnityEngine.GameObject target_obj, ResourceData resData)
    {
        if (resData.obj && target_obj)
        {
            var game_obj = Instantiate(resData.obj) as UnityEngine.GameObject;
            game_obj.SetParent(target_obj.transform);
        }        
    }

    void ImgSetting(UnityEngine.GameObject parent, m_Lesson m_lesson)
    {
        this.objImg = parent;
        // Starting at 60 makes the first Update load at once, since the increment gives 61.
        this.waitCount = 60;
    }
    void Update()
    {
        if(this.objImg == null)
        {
            return;
        }
        // After the counter is reset to 0, the check runs once every 60 frames.
        ++this.waitCount;
        if (this.waitCount < 60)
        {
            return;
        }
        this.waitCount = 0;

        UnityEngine.Debug.Log("Check:" + this.masterLesson.id);
        // Reloads only when ImgId differs from the last one requested, so an unchanged lesson
        // costs just the comparison.
        if (this.masterLesson.ImgId != setImg)
        {
            setImg = this.masterLesson.ImgId;
            string file_path = Brinotor.KotodamaCommon.GachaImgName(this.masterLesson.ImgId);
            System.Action<UnityEngine.GameObject, ResourceData> ld = ImgLoadAsyncDelegete;

            SingletonMonoBehaviour<ResourceLoader>.instance.LoadResourceAsync(file_path, ld, this.objImg, CacheLevel.Normal);
        }
    }
    public void ImgLoadAsyncDelegete(UnityEngine.GameObject target_obj, ResourceData resData)
    {
        // The target object must carry a UITexture; the loaded asset is used as its texture.
        if (resData.obj && target_obj)
        {
            target_obj.GetComponent<UITexture>().mainTexture = resData.obj as UnityEngine.Texture;
        }
    }
}
