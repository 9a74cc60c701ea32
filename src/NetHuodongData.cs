using System;

/// <summary>
/// The player's activity data: share counts, membership and the one-yuan gift.
/// </summary>
public class NetHuodongData
{
    public byte shareQQ;
    public byte shareQzone;
    public byte shareWeixin;
    public byte shareCircle;
    public byte shareOther;
    public DateTime shareDate;
    public byte MembershipValidNum;
    public DateTime MembershipGetDate;
    public bool bHaveBuyOneYuanGift;
}
