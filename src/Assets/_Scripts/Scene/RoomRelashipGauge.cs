/*
 * Shows the current character's relaship level, gauge and max icon, refreshing once a second for
 * as long as the component lives.
 */
using UnityEngine;
using System.Collections;
using Brinotor;

/// <summary>
/// ルーム なかよし度(Relaship)のレベルとゲージ
/// </summary>
public class RoomRelashipGauge : MonoBehaviour
{
    public UISprite relashipGaugeSprite;
    public UiLabelTextId relashipLabel;
    public GameObject relashipMaxIcon;

    // RelashipWindowControllerと同じく1秒ごとに見直す
    private IEnumerator Start()
    {
        while (true)
        {
            UpdateParam();
            yield return new WaitForSeconds(1.0f);
        }
    }

    /// <summary>
    /// 今のキャラのなかよし度で表示を更新
    /// </summary>
    public void UpdateParam()
    {
        Seiyu seiyu = KotodamaCommon.myStatus.GetSeiyu();

        relashipLabel.LabelReplaceP1ReWrite((int)seiyu.relashipLv);

        // At max level the gauge is filled fully instead of computing an exp ratio.
        if (seiyu.relashipMaxLv == seiyu.relashipLv)
        {
            relashipGaugeSprite.fillAmount = 1f;
        }
        else
        {
            // For example, 30 of 120 exp gives 0.25; the float casts keep the ratio from
            // truncating to 0.
            relashipGaugeSprite.fillAmount = (float)seiyu.nowRelashipExp / (float)seiyu.nextRelashipExp;
        }

        relashipMaxIcon.SetActive(seiyu.IsRelashipLvMax);
    }
}
