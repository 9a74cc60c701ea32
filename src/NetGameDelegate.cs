/*
 * Static events, one field per kind of server message, that screens subscribe to. Each field stays
 * null until something subscribes, and invoking a null delegate throws.
 */
using System;
using SC_Protocol;

/// <summary>
/// Events that NetLogicFunc raises after it has handled a server message, for the screens to
/// follow.
/// </summary>
public class NetGameDelegate
{
    public static Action<ConnectedServerResult> OnConnectedServerResultEvent;
    public static Action<RegisterAccountResult> OnRegisterAccountResultEvent;
    public static Action<LoginResult> OnLoginResultEvent;
    public static Action<LogOutResult> OnLogOutResultEvent;
    public static Action<SynPlayerData> OnSynPlayerDataEvent;
    public static Action<SynPlayerGoldCoin> OnSynPlayerGoldCoinEvent;
    public static Action<SynPlayerCostRMB> OnSynPlayerCostRMBEvent;
    public static Action<SynPlayerVipData> OnSynPlayerVipData;
    public static Action<EnterRoomSuccess> OnEnterRoomSuccessEvent;
    public static Action<EnterRoomFail> OnEnterRoomFailEvent;
    public static Action<LeaveRoomResult> OnLeaveRoomResultEvent;
    public static Action<NoticeUserEnterRoom> OnNoticePlayerEnterRoomEvent;
    /// <summary>
    /// Carries a NetRoomMemberInfo rather than the NoticeUserLeaveRoom message that the dispatch
    /// table routes to its handler.
    /// </summary>
    public static Action<NetRoomMemberInfo> OnNoticePlayerLeaveRoomEvent;
    public static Action<NoticeUserChgCannon> OnNoticeUserChgCannon;
    public static Action<RequestFireResult> OnRequestUserFireResult;
    public static Action<NoticeUserFire> OnNoticeUserFire;
    public static Action<NoticeUserHitFish> OnNoticeUserHitFish;
    /// <summary>
    /// This event, OnNickNameResult and OnMembershipAwardResultEvent all carry NoticeAnnouncement,
    /// and the dispatch table sends that message only to NetLogicFunc.OnAnnouncement, so which of
    /// the three is raised depends on that handler. This event is separate from
    /// OnNoticeUserChgCannon, which carries NoticeUserChgCannon.
    /// </summary>
    public static Action<NoticeAnnouncement> OnUserChgCannon;
    public static Action<NoticeAnnouncement> OnNickNameResult;
    public static Action<NoticeAnnouncement> OnMembershipAwardResultEvent;
    public static Action<NoticeRewardResult> OnNoticeRewardResult;
    public static Action<NoticeGiftResult> OnNoticeGiftResult;
    public static Action<NoticePlayerVipUpgradeResult> OnNoticePlayerVipUpgradeResult;
    public static Action<PurchaseVerificationResult> OnPurchaseVerificationResultEvent;
    public static Action<RefeshHuafeiFishResult> OnRefeshHuafeiFishResult;
    public static Action<ExchangeHuafeiResult> OnExchangeHuafeiResult;
    public static Action<NoticeLoginRewardResult> OnNoticeLoginRewardResult;
    public static Action<NoticeCanBuyGift> OnNoticeCanBuyGift;
    public static Action<OpenEmailResult> OnOpenEmail;
}
