/*
 * Routes each whole server frame by the message id in its header. A table, built on first use,
 * maps each id to a closure. The closure makes a new message, unpacks the frame into it and calls
 * the NetLogicFunc handler only when unpacking succeeds. Frames with an unknown id, and frames
 * that fail to unpack, are logged as warnings and dropped.
 */
using System;
using System.Collections.Generic;
using SC_Protocol;

namespace NetSockets
{
    /// <summary>
    /// Hands each whole frame from the server to the NetLogicFunc handler of its message id.
    /// </summary>
    public class SocketComponentLogicEvents
    {
        /// <summary>
        /// Null until the first Dispatch calls Build. Each key is a message id, and each value
        /// unpacks and handles a frame of that id.
        /// </summary>
        private static Dictionary<ushort, Action<byte[]>> m_handlers;

        /// <summary>
        /// The key is read from the m_id of a throwaway instance, so each type's parameterless
        /// constructor must set its id. Dictionary.Add throws on a repeated key, so no two
        /// registered types may share an id.
        /// </summary>
        private static void Add<T>(Action<T> handler) where T : BaseProtocol, new()
        {
            m_handlers.Add(new T().m_id, delegate (byte[] frame)
            {
                // A fresh message is made for each frame, so no field values carry over from one
                // frame to the next.
                T message = new T();
                if (message.UnPack(frame))
                {
                    handler(message);
                }
                else
                {
                    SDebug.LogWarning("Bad packet of message " + typeof(T).Name);
                }
            });
        }

        private static void Build()
        {
            m_handlers = new Dictionary<ushort, Action<byte[]>>();
            // Heartbeats get an empty handler, so they are consumed without the missing-handler
            // warning.
            Add<HeartBeat>(delegate (HeartBeat param) { });
            Add<ConnectedServerResult>(NetLogicFunc.SC_ConnectedServerResult);
            Add<RegisterAccountResult>(NetLogicFunc.SC_RegisterAccountResult);
            Add<LoginResult>(NetLogicFunc.SC_LoginResult);
            Add<LogOutResult>(NetLogicFunc.SC_LogOutResult);
            Add<SynPlayerData>(NetLogicFunc.SC_SynPlayerData);
            Add<SynPlayerGoldCoin>(NetLogicFunc.SC_SynPlayerGoldCoin);
            Add<SynPlayerCostRMB>(NetLogicFunc.SC_SynPlayerCostRMB);
            Add<SynPlayerPump>(NetLogicFunc.SC_SynPlayerPumpValue);
            Add<EnterRoomSuccess>(NetLogicFunc.SC_EnterRoomSuccess);
            Add<EnterRoomFail>(NetLogicFunc.SC_EnterRoomFail);
            Add<LeaveRoomResult>(NetLogicFunc.SC_LeaveRoomResult);
            Add<NoticeUserEnterRoom>(NetLogicFunc.SC_NoticePlayerEnterRoom);
            Add<NoticeUserLeaveRoom>(NetLogicFunc.SC_NoticePlayerLeaveRoom);
            Add<NoticeUserChgCannon>(NetLogicFunc.SC_NoticeUserChgCannon);
            Add<RequestFireResult>(NetLogicFunc.SC_RequestFireResult);
            Add<NoticeUserFire>(NetLogicFunc.SC_NoticeUserFire);
            Add<NoticeUserHitFish>(NetLogicFunc.SC_OnNoticeUserHitFish);
            Add<NoticeBossDie>(NetLogicFunc.SC_OnNoticeBossDie);
            Add<NoticeAnnouncement>(NetLogicFunc.OnAnnouncement);
            Add<NoticeRewardResult>(NetLogicFunc.OnRewardResult);
            Add<NoticeGiftResult>(NetLogicFunc.OnGiftResult);
            Add<NoticePlayerVipUpgradeResult>(NetLogicFunc.OnNoticePlayerVipUpgradeResult);
            Add<SynPlayerVipData>(NetLogicFunc.OnSynPlayerVipData);
            Add<PurchaseVerificationResult>(NetLogicFunc.OnOnPurchaseVerificationResult);
            Add<SynFishCfg>(NetLogicFunc.OnSynFishCfg);
            Add<RefeshHuafeiFishResult>(NetLogicFunc.OnRefeshHuafeiFishResult);
            Add<RefeshSpecialFishResult>(NetLogicFunc.OnRefeshSpecialFishResult);
            Add<ExchangeHuafeiResult>(NetLogicFunc.OnExchangeHuafeiResult);
            Add<OnlineResult>(NetLogicFunc.OnOnlineResult);
            Add<NoticeLoginRewardResult>(NetLogicFunc.OnNoticeLoginRewardResult);
            Add<NoticeCanBuyGift>(NetLogicFunc.OnNoticeCanBuyGift);
            Add<SynJieRiFish>(NetLogicFunc.OnSynJieRiFish);
            Add<SynLeadboard>(NetLogicFunc.OnSynLeadboard);
            Add<SynEmail>(NetLogicFunc.OnSynEmail);
            Add<OpenEmailResult>(NetLogicFunc.OnOpenEmailResult);
            Add<AskClientResponse>(NetLogicFunc.OnAskClientResponse);
        }

        public static void Dispatch(byte[] frame)
        {
            if (m_handlers == null)
            {
                Build();
            }
            // The id is read from bytes 2 and 3, after the two-byte length that
            // PackPacket.PushHead puts first. Both sides use BitConverter, so the byte order
            // matches. A frame shorter than four bytes throws here.
            ushort id = BitConverter.ToUInt16(frame, 2);
            Action<byte[]> handler;
            if (m_handlers.TryGetValue(id, out handler))
            {
                handler(frame);
            }
            else
            {
                SDebug.LogWarning("No handler for message id " + id);
            }
        }
    }
}
