using System;

/// <summary>
/// The player's own data as SynPlayerData carries it.
/// </summary>
public class NetPlayerData
{
    /// <summary>
    /// The state of today's login reward.
    /// </summary>
    public enum Type
    {
        Unable,
        CanGet,
        HaveGet,
    }

    public Guid guid;
    public string m_Name = string.Empty;
    public UInt16 m_iLv;
    public UInt32 m_iExp;
    public UInt64 m_iGoldCoin;
    public byte m_iUnlockVIP;
    public byte m_iCurVip;
    public byte m_iAwardNum;
    public UInt64 m_iRemainSeconds;
    public UInt32 m_iHuafeiCard;
    public byte m_iLoginRewardNum;
    public Type m_type;
    public UInt32 m_iPurchaseNum;
    public UInt64 m_VipExpireTime;
    public byte m_HeadIconIndex;
    public UInt16 m_goldLockPsw;
    public UInt64 m_totleKillFishScore;
}
