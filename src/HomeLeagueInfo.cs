/*
 * Shows league BP: the gauge fill, the current and maximum count, and the time left until the next
 * point. The coroutine Start recomputes these every second for as long as the component exists.
 */
using UnityEngine;
using System.Collections;
using Brinotor;

public class HomeLeagueInfo : MonoBehaviour
{
    public UISprite gaugeBp;
    public UiLabelTextId leagueStamina;
    public UiLabelTextId leagueRecoverTime;

    private void SetleagueData()
    {
        m_GeneralSetting mGeneral = KotodamaDataManager.m_general;
        u_Chara uChara = KotodamaDataManager.u_chara;

        int recoverTime = 0;//回復時間

        //回復時間
        int wsubTime = (uChara.pvpBpMaxTime - KotodamaDataManager.nowTime);
        if (wsubTime > 0)
        {
            // Guards the modulo against a zero or negative setting, which would make the int
            // remainder throw. For example, 350 left with a 300 interval gives 50.
            int wrecoverTime = mGeneral.pvpBpRecoverTime <= 0 ? 1 : mGeneral.pvpBpRecoverTime;
            recoverTime = wsubTime % wrecoverTime;
        }


        // The float cast keeps the fraction; for example, 3 of 5 BP fills 0.6 of the gauge.
        float gauge = uChara.pvpBp / (float)mGeneral.pvpBpMax;

        gaugeBp.gameObject.SetActive(true);
        gaugeBp.fillAmount = gauge;

        leagueRecoverTime.SetTextMode(UiLabelTextId.TextMode.TimeSpan);
        leagueRecoverTime.SetLabel();
        leagueRecoverTime.LabelDateTime(recoverTime);

        leagueStamina.LabelReplaceP1ReWrite(uChara.pvpBp);
        leagueStamina.LabelReplaceP2(mGeneral.pvpBpMax);
    }

    IEnumerator Start()
    {
        bool loop = true;
        while (loop)
        {
            SetleagueData();
            yield return new WaitForSeconds(1);
        }
    }

    void Update()
    {

    }
}
