/*
 * Displays a shop category entry and reveals its dress-ownership counts one after another. Init
 * must run first: it stores the category id, sets the title and optional icon, hides the three
 * count labels and sets a negative timer. Update advances that timer each frame and, as it passes
 * 0, 0.1 and 0.2 seconds, fills one label through NumLabelSet and then shows it.
 */
using UnityEngine;
using UniLinq;

public class ShopDressComponent : MonoBehaviour
{
    public UiLabelTextId titleLabel;
    public UiLabelTextId num1Label;
    public UiLabelTextId num2Label;
    public UiLabelTextId num3Label;
    public GameObject num4Obj;
    public UiLabelTextId num4Label;
    public GameObject newIcon;
    public GameObject iconYard;
    public UiLabelTextId iconNumLabel;

    public int programId { get; private set; }

    float wait_pg;

    /// <summary>
    /// Follows lineup rows to prize sets to prizes, counts kind-6 prizes whose prm1 matches a dress
    /// the user owns, and writes that count and the number of matching lineup rows into the label's
    /// two placeholders.
    /// </summary>
    private void NumLabelSet(int c_no, UiLabelTextId tgt_label)
    {
        // c_no picks lineup rows by the last decimal digit of their id, so id 1052 feeds slot 2.
        var pss_list = KotodamaDataManager.getMst<m_ShopLineup>()
            .Where(p => p.shopCateId == programId && p.id % 10 == c_no)
            .Select(p => p.prizeSetId).ToList();

        var ps_list = KotodamaDataManager.getMst<m_PrizeSet>()
            .Where(p => pss_list.Contains(p.no))
            .Select(p => p.prizeId).ToList();

        var m_list = KotodamaDataManager.getMst<m_Prize>()
            .Where(p => ps_list.Contains(p.id))
            .ToList();

        var cnt = 0;
        foreach (var mp in m_list)
        {
            if (mp.kind == 6)
            {
                if (KotodamaDataManager.getUser<u_Dress>().Any(p => p.dressId == mp.prm1))
                {
                    cnt++;
                }
            }
        }

        tgt_label.LabelReplaceP1ReWrite(cnt);
        tgt_label.LabelReplaceP2(pss_list.Count);
    }

    public void Init(int pg_id)
    {
        programId = pg_id;
        var m_hd = KotodamaDataManager.getMst<m_ShopCate>().Where(p => p.id == programId).FirstOrDefault();

        titleLabel.SetTextId(m_hd.textId);
        // The timer starts below zero by the id's last two digits in hundredths, so id 213 gives
        // -0.13 and the first label appears after 0.13 seconds.
        wait_pg = programId % 100 * -0.01f;

        // Update treats a hidden label as a slot still to fill, so hiding them here makes each
        // Init refill all three.
        num1Label.gameObject.SetActive(false);
        num2Label.gameObject.SetActive(false);
        num3Label.gameObject.SetActive(false);

        if (num4Obj != null)
        {
            num4Obj.SetActive(false);
        }

        if(iconYard != null && iconNumLabel != null)
        {
            KotodamaIconKind.IconSet(iconYard, KotodamaIconKind.IconName(programId, 0, 0));
            var pcs = KotodamaIconKind.IconNum(programId, 0);
            iconNumLabel.SetLabelText(pcs.ToString());
        }
        if (newIcon != null)
        {
            newIcon.SetActive(false);
        }
    }

    public void SetNewIcon()
    {
        newIcon.SetActive(true);
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        wait_pg += Time.deltaTime;

        // The return lets at most one label be filled per frame, and the activeSelf check stops a
        // shown slot from being recomputed.
        if (wait_pg >= 0f && !num1Label.gameObject.activeSelf)
        {
            // Ch#衣装入手数digit1
            NumLabelSet(1, num1Label);
            num1Label.gameObject.SetActive(true);
            return;
        }
        if (wait_pg >= 0.1f && !num2Label.gameObject.activeSelf)
        {
            // Ch#衣装入手数digit2
            NumLabelSet(2, num2Label);
            num2Label.gameObject.SetActive(true);
            return;
        }
        if (wait_pg >= 0.2f && !num3Label.gameObject.activeSelf)
        {
            // Ch#衣装入手数digit3
            NumLabelSet(3, num3Label);
            num3Label.gameObject.SetActive(true);
            return;
        }
    }
}
