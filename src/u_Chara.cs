/*
 * Holds user character state. Stamina, BP and PvP BP are stored as the time each gauge becomes
 * full, not as a current value. Each gauge getter reads the current time and the first
 * general-settings row. At or after the full time it returns the maximum plus the stored overflow
 * amount. Before that, one point is missing for each started recovery interval still remaining.
 * Stamina uses this character's maxStamina, while BP and PvP BP use the maxima from the settings.
 */
using System;

/// <summary>キャラデータ</summary>
public class u_Chara
{
    /// <summary>キャラID</summary>
	public int charaId;
    /// <summary>キャラレベル</summary>
	public int lv;
    /// <summary>ファン数</summary>
	public int fan;
    /// <summary>仲良しレベル</summary>
	public int relashipLv;
    /// <summary>仲良し経験値</summary>
	public int relashipExp;
    /// <summary>スタミナ最大値</summary>
	public int maxStamina;
    /// <summary>スタミナMax回復時間</summary>
	public int staminaMaxTime;
    /// <summary>スタミナ最大オーバー回復量</summary>
	public int staminaOverVol;
    /// <summary>BP回復Max時間</summary>
    public int bpMaxTime;
    /// <summary>BPオーバー回復量</summary>
    public int bpOverVol;
    /// <summary>PVP用BP回復Max時間</summary>
    public int pvpBpMaxTime;
    /// <summary>PVP用BPオーバー回復量</summary>
    public int pvpBpOverVol;

    /// <summary>デフォルト使用コーディ</summary>
	public int defCoordiNo;

    /// <summary>デフォルト使用デッキNo</summary>
	public int defDeckNo;

    /// <summary>ステータスポイント数</summary>
	public int statusPoint;

    /// <summary>元気チカラ</summary>
	public int happy;
    /// <summary>怒り仕事適正</summary>
	public int angry;
    /// <summary>素直仕事適正</summary>
	public int sorry;
    /// <summary>笑顔仕事適正</summary>
	public int funny;
    /// <summary>愛情チカラ</summary>
	public int love;
    /// <summary>つんでれ仕事適正</summary>
	public int hate;
    /// <summary>ねつい仕事適正</summary>
	public int desire;
    /// <summary>クール仕事適正</summary>
	public int brave;

    //------------------------ Base でもねんのため
    /// <summary>基本元気チカラ</summary>
    public int wHappy;
    /// <summary>基本怒り仕事適正</summary>
    public int wAngry;
    /// <summary>基本素直仕事適正</summary>
    public int wSorry;
    /// <summary>基本笑顔仕事適正</summary>
    public int wFunny;
    /// <summary>基本愛情チカラ</summary>
    public int wLove;
    /// <summary>基本つんでれ仕事適正</summary>
    public int wHate;
    /// <summary>基本ねつい仕事適正</summary>
    public int wDesire;
    /// <summary>基本クール仕事適正</summary>
    public int wBrave;

    /// <summary>データ登録時間</summary>
    public int regTime;
    /// <summary>最終プレイ時間</summary>
    public int lastPlayTime;

    /// <summary>現在スタミナ値</summary>
    public int stamina
    {
        get
        {
            int ut = KotodamaDataManager.nowTime;
            int recoverTime = KotodamaDataManager.getMst<m_GeneralSetting>()[0].staminaRecoverTime;
            // The test uses <=, so at exactly the full time the gauge counts as full.
            if (staminaMaxTime <= ut)
            {
                // Once full, the stored overflow amount is added on top of the maximum.
                return maxStamina + staminaOverVol;
            }
            else
            {
                // Rounding up counts a partly recovered point as still missing. For example, with
                // maxStamina 100, a 300 s interval and 700 s left, ceil(700/300) is 3, giving 97.
                return maxStamina - (int)Math.Ceiling((double)(staminaMaxTime - ut) / recoverTime);
            }
        }
    }

    /// <summary>現在BP値</summary>
    public int bp
    {
        get
        {
            m_GeneralSetting gs = KotodamaDataManager.getMst<m_GeneralSetting>()[0];

            int ut = KotodamaDataManager.nowTime;
            if (bpMaxTime <= ut)
            {
                // Full BP is the settings maximum plus this character's stored overflow.
                return gs.bpMax + bpOverVol;
            }
            else
            {
                // Same rule with bpMax and bpRecoverTime. For example, with bpMax 5, a 600 s
                // interval and 601 s left, ceil(601/600) is 2, giving 3.
                return gs.bpMax - (int)Math.Ceiling((double)(bpMaxTime - ut) / gs.bpRecoverTime);
            }
        }
    }

    /// <summary>現在PVP用BP値</summary>
    public int pvpBp
    {
        get
        {
            m_GeneralSetting gs = KotodamaDataManager.getMst<m_GeneralSetting>()[0];

            int ut = KotodamaDataManager.nowTime;
            if (pvpBpMaxTime <= ut)
            {
                // Full PvP BP is the settings maximum plus this character's stored overflow.
                return gs.pvpBpMax + pvpBpOverVol;
            }
            else
            {
                // Same rule with pvpBpMax and pvpBpRecoverTime. For example, with a maximum of 5,
                // a 600 s interval and 1200 s left, 5 − 2 gives 3.
                return gs.pvpBpMax - (int)Math.Ceiling((double)(pvpBpMaxTime - ut) / gs.pvpBpRecoverTime);
            }
        }
    }
}
