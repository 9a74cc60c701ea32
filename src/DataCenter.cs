/*
 * Holds the player record taken from the server, together with flat copies of some of its fields
 * and room, activity, leaderboard and mail data. SetPlayerData replaces the record and refreshes
 * the copied VIP, voucher, login-reward and purchase fields. The gold, score, icon, lock-code and
 * GUID methods read or write the record itself, so those copies do not follow later changes made
 * through them.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// What the client knows of the player and the room, filled from the server's messages.
/// </summary>
public class DataCenter
{
    /// <summary>
    /// Starts as an empty record, so the accessors below can run before SetPlayerData is first
    /// called.
    /// </summary>
    private NetPlayerData m_player = new NetPlayerData();

    public UInt32 HuafeiCard;
    public int TotlePurchaseNum;
    public byte PlayerCurVIP;
    public byte PlayerMaxVIP;
    public UInt64 VipExpireTSeconds;
    public NetPlayerData.Type LoginRewardState = NetPlayerData.Type.Unable;
    public bool IsReview;
    public bool IsHideNewIap;
    public DateTime ServerTime;

    public byte ShareQQ;
    public byte ShareQzone;
    public byte ShareWeixin;
    public byte ShareCircle;
    public byte MembershipValidNum;
    public DateTime MembershipGetDate;
    public bool BHaveBuyOneYuanGift;

    public byte PlayerAwardNum;
    public UInt16 AwardTotleSeconds;
    public SC_Protocol.NoticeRewardResult.Result RewardState;

    public double m_PumpValue;
    public Dictionary<FishType, int> m_bigFishPump = new Dictionary<FishType, int>();
    public Dictionary<FishType, int> m_killbossDic = new Dictionary<FishType, int>();
    public List<NetRoomMemberInfo> RoomMemberInfo = new List<NetRoomMemberInfo>();
    public List<LeadBoardData> LeadBoardList = new List<LeadBoardData>();
    public List<PersonalEmailInfo> EmailList = new List<PersonalEmailInfo>();

    public void SetPlayerData(NetPlayerData player)
    {
        m_player = player;
        HuafeiCard = player.m_iHuafeiCard;
        PlayerCurVIP = player.m_iCurVip;
        // Both VIP fields are set from the same current VIP value.
        PlayerMaxVIP = player.m_iCurVip;
        VipExpireTSeconds = player.m_iRemainSeconds;
        LoginRewardState = player.m_type;
        TotlePurchaseNum = (int)player.m_iPurchaseNum;
    }

    public void SetActivitiesData(NetHuodongData huodong)
    {
        ShareQQ = huodong.shareQQ;
        ShareQzone = huodong.shareQzone;
        ShareWeixin = huodong.shareWeixin;
        ShareCircle = huodong.shareCircle;
        MembershipValidNum = huodong.MembershipValidNum;
        MembershipGetDate = huodong.MembershipGetDate;
        BHaveBuyOneYuanGift = huodong.bHaveBuyOneYuanGift;
    }

    public UInt64 GetPlayerGoldCoin()
    {
        return m_player.m_iGoldCoin;
    }

    public void SetPlayerGoldCoin(UInt64 goldCoin)
    {
        m_player.m_iGoldCoin = goldCoin;
    }

    public void AddGoldCoin(int goldCoin)
    {
        // Takes a signed change through long arithmetic. For example, 100 gold plus -30 leaves 70.
        m_player.m_iGoldCoin = (UInt64)((long)m_player.m_iGoldCoin + goldCoin);
    }

    public void AddFishScoreCount(UInt32 score)
    {
        m_player.m_totleKillFishScore += score;
    }

    public void SetIcon(int iconIndex)
    {
        // The cast keeps only the low byte, so an index of 300 is stored as 44.
        m_player.m_HeadIconIndex = (byte)iconIndex;
    }

    public UInt16 GetFreezePsw()
    {
        return m_player.m_goldLockPsw;
    }

    public Guid GetSelfGUID()
    {
        return m_player.guid;
    }

    public bool IsMe(Guid guid)
    {
        // Compares against the GUID of the record most recently set, or of the empty starting
        // record.
        return guid == m_player.guid;
    }
}
