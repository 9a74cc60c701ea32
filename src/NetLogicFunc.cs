/*
 * Client-side message layer of a multiplayer fish-shooting game. Request methods build CS_Protocol
 * packets from login data, device info and game state, then send them through ClientNetWork. The
 * SC_ and On handlers apply server replies to FishGameApp's data center, game state and
 * configuration, and to the UI. Most handlers then raise the matching NetGameDelegate event, so
 * listeners see data that is already updated. Login and register calls made while disconnected
 * park themselves in one pending callback and start a connection; SC_ConnectedServerResult replays
 * that callback after a successful connect. Room state is shared through CurRoomIndex, where -1
 * means outside a room, and DataCenter.RoomMemberInfo, whose entries are matched by net_guid.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Text;
using NetBox;
using CS_Protocol;
using SC_Protocol;
using CodeStage.AntiCheat.ObscuredTypes;
using NetSockets;
using LitJson;
using static UnityAndroidCommon;
using NetLogicEvent = NetSockets.SocketComponentLogicEvents;
#region  网络GameLogic部分
/// <summary>
/// Every member is static and the class keeps no instance state. The only field is the pending
/// connect callback; everything else reads or writes FishGameApp and UI singletons.
/// </summary>
public class NetLogicFunc
{
    #region connect
    /// <summary>
    /// Parameterless signature shared by the request methods that can be replayed after a
    /// connection succeeds.
    /// </summary>
    public delegate void OnConnectedDelegate();

    /// <summary>
    /// Holds at most one request to replay after connecting. RequestAccountLogin,
    /// RequestQuickLogin, ThirdSdkQuickLogin and RequestRegisterAccount store themselves here when
    /// not connected, and a later call overwrites an earlier one. It is invoked and cleared only on
    /// a successful connection result, so after a failed attempt it stays pending for the next
    /// success.
    /// </summary>
    static OnConnectedDelegate OnConnectedServerSucess;

    /// <summary>
    /// Checks run in a fixed order: account emptiness, account length and account characters, then
    /// the same three for the password. The first failure shows exactly one localized dialog and
    /// returns false; true means every check passed. For example, account "abc@d" has 5 characters
    /// and fails the length check before its characters are examined.
    /// </summary>
    static public bool CheckAccountFormat(string account, string psw)
    {
        if (string.IsNullOrEmpty(account))
        {
            UIPopupDialog.Instance.ShowDialog(UICommon.GetString("UI_Login_AccountNull"), null, UIPopupDialog.DialogButtonType.kOk);
            return false;
        }
        else if (account.Length < 6 || account.Length > ConstLength.MAX_ACCOUNT)
        {
            // Length bounds are inclusive: anything from 6 characters up to
            // ConstLength.MAX_ACCOUNT is accepted.
            UIPopupDialog.Instance.ShowDialog(UICommon.GetString("UI_Login_AccountLengthError"), null, UIPopupDialog.DialogButtonType.kOk);
            return false;
        }
        else if (!CheckAccountIsLegal(account))
        {
            UIPopupDialog.Instance.ShowDialog(UICommon.GetString("UI_Login_AccountError"), null, UIPopupDialog.DialogButtonType.kOk);
            return false;
        }
        else if (string.IsNullOrEmpty(psw))
        {
            UIPopupDialog.Instance.ShowDialog(UICommon.GetString("UI_Login_PswNull"), null, UIPopupDialog.DialogButtonType.kOk);
            return false;
        }
        else if (psw.Length < 6 || psw.Length > ConstLength.MAX_PASSWORD)
        {
            // Same inclusive rule for the password: 6 characters up to ConstLength.MAX_PASSWORD.
            UIPopupDialog.Instance.ShowDialog(UICommon.GetString("UI_Login_PswLengthError"), null, UIPopupDialog.DialogButtonType.kOk);
            return false;
        }
        else if (!CheckPasswordIsLegal(psw))
        {
            UIPopupDialog.Instance.ShowDialog(UICommon.GetString("UI_Login_PswError"), null, UIPopupDialog.DialogButtonType.kOk);
            return false;
        }
        return true;
    }

    /// <summary>
    /// Accepts only ASCII letters, ASCII digits, '@' and '.'. The comparisons are on character
    /// codes, so accented letters and characters such as '_' or '-' are rejected. An empty string
    /// returns true because the loop never runs, which is why CheckAccountFormat tests for empty
    /// first.
    /// </summary>
    static public bool CheckAccountIsLegal(string account)
    {
        foreach (char ch in account)
        {
            if (ch == '@' || ch == '.')
            {
                continue;
            }
            else if((ch >= 'A' && ch <= 'Z') || (ch >= 'a' && ch <= 'z') || (ch >= '0' && ch <= '9'))
            {
                continue;
            }
            else
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Stricter than the account rule: only ASCII letters and digits pass, so '@', '.' and spaces
    /// are rejected. An empty string also returns true here.
    /// </summary>
    static public bool CheckPasswordIsLegal(string psw)
    {
        foreach (char ch in psw)
        {
            if ((ch >= 'A' && ch <= 'Z') || (ch >= 'a' && ch <= 'z') || (ch >= '0' && ch <= '9'))
            {
                continue;
            }
            else
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Linear search of the room member list by net_guid. Returns the first match, or null when the
    /// list is null or no member has that guid.
    /// </summary>
    static public NetRoomMemberInfo GetYourRoomMemberInfo(Guid net_guid)
    {
        List<NetRoomMemberInfo> memberlist = FishGameApp.Instance.DataCenter.RoomMemberInfo;
        if(memberlist != null) {
            for(int idx=0; idx < memberlist.Count; ++idx)
            {
                if(memberlist[idx].net_guid == net_guid)
                {
                    return memberlist[idx];
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Shows the connecting spinner and starts a connection; the outcome arrives later in
    /// SC_ConnectedServerResult, which replays any pending request. MakePacket.m_flag is reset to 0
    /// on every attempt.
    /// </summary>
    static void Connect2Server()
    {
        UILoadingWidget.Instance.Show(UICommon.GetString("UI_Connect_Server"), 0.7f);
        NetBox.ClientNetWork.Instance.Connect2Server();

        MakePacket.m_flag = 0;
    }

    /// <summary>
    /// When connected, sends the stored account and password together with channel, version and
    /// key. Otherwise it registers itself as the pending callback and connects, so the same method
    /// runs again once the connection succeeds. SC_LoginResult handles the reply.
    /// </summary>
    static public void RequestAccountLogin()
    {
        if (NetBox.ClientNetWork.Instance.IsConnected)
        {
            RequestLogin logAccountInfo = new RequestLogin();
            logAccountInfo.m_account.m_account = FishGameApp.Instance.DataLogin.Account;
            logAccountInfo.m_account.m_password = FishGameApp.Instance.DataLogin.Password;
            logAccountInfo.m_account.m_channel = FishGameApp.GetTgChannel;

            // The version is multiplied by 10 and rounded up to a whole number: 1.5 becomes 15,
            // and 1.25 becomes 13 (12.5 rounded up).
            logAccountInfo.m_version = (ushort)Mathf.CeilToInt(FishGameApp.GetVersion() * 10);
            // The key is PublicKey's hash code reinterpreted as unsigned, so a negative hash wraps
            // to a large value instead of failing.
            logAccountInfo.m_key = (uint)PublicKey.GetHashCode();
            PackPacket pack = logAccountInfo.Pack();
            UILoadingWidget.Instance.Show(UICommon.GetString("UI_Send_Login"), 0.7f);
            NetBox.ClientNetWork.Instance.Send(pack.ByteArray());
        }
        else
        {
            OnConnectedServerSucess = RequestAccountLogin;
            Connect2Server();
        }
    }

    /// <summary>
    /// Device-based login: the device's unique identifier is sent as both device id and account, so
    /// one device always maps to one account. The device name joins model and type with an
    /// underscore. When not connected, it takes the same pending-callback route as
    /// RequestAccountLogin.
    /// </summary>
    static public void RequestQuickLogin()
    {
        if (NetBox.ClientNetWork.Instance.IsConnected)
        {
            RequestQuickLogin logDeviceInfo = new RequestQuickLogin();
            logDeviceInfo.m_deviceId = SystemInfo.deviceUniqueIdentifier;
            logDeviceInfo.m_deviceName = SystemInfo.deviceModel + "_" + SystemInfo.deviceType;
            logDeviceInfo.m_channel = FishGameApp.GetTgChannel;
            logDeviceInfo.m_version = (ushort)Mathf.CeilToInt(FishGameApp.GetVersion() * 10);
            logDeviceInfo.m_account = SystemInfo.deviceUniqueIdentifier;
            logDeviceInfo.m_key = (uint)PublicKey.GetHashCode();
            PackPacket pack = logDeviceInfo.Pack();
            UILoadingWidget.Instance.Show(UICommon.GetString("UI_Send_QuickLogin"), 0.7f);
            NetBox.ClientNetWork.Instance.Send(pack.ByteArray());
        }
        else
        {
            OnConnectedServerSucess = RequestQuickLogin;
            Connect2Server();
        }
    }
    /// <summary>
    /// Sends the same RequestQuickLogin packet type, but the account and device name come from the
    /// login data's Account and UserName rather than from the device. The device id is still the
    /// device identifier.
    /// </summary>
    static public void ThirdSdkQuickLogin() {
        if (NetBox.ClientNetWork.Instance.IsConnected) {
            RequestQuickLogin logDeviceInfo = new RequestQuickLogin();
            logDeviceInfo.m_deviceId = SystemInfo.deviceUniqueIdentifier;
            logDeviceInfo.m_deviceName = FishGameApp.Instance.DataLogin.UserName;
            logDeviceInfo.m_channel = FishGameApp.GetTgChannel;
            logDeviceInfo.m_version = (ushort)Mathf.CeilToInt(FishGameApp.GetVersion() * 10);
            logDeviceInfo.m_account = FishGameApp.Instance.DataLogin.Account;
            logDeviceInfo.m_key = (uint)PublicKey.GetHashCode();
            PackPacket pack = logDeviceInfo.Pack();
            UILoadingWidget.Instance.Show(UICommon.GetString("UI_Send_Login"), 0.7f);
            NetBox.ClientNetWork.Instance.Send(pack.ByteArray());
        }
        else {
            OnConnectedServerSucess = ThirdSdkQuickLogin;
            Connect2Server();
        }
    }
    /// <summary>
    /// Sends only when connected. Unlike the login requests it neither queues itself nor connects,
    /// so a call while disconnected does nothing. SC_LogOutResult handles the reply.
    /// </summary>
    static public void RequestLogout()
    {
        if (NetBox.ClientNetWork.Instance.IsConnected)
        {
            RequestLogOut request = new RequestLogOut();
            PackPacket pack = request.Pack();
            NetBox.ClientNetWork.Instance.Send(pack.ByteArray());
        }
    }

    /// <summary>
    /// Registers the stored account and password together with the device identifier. On success,
    /// SC_RegisterAccountResult immediately calls RequestAccountLogin with the same stored
    /// credentials, so DataLogin must still hold them when the reply arrives.
    /// </summary>
    static public void RequestRegisterAccount()
    {
        if (NetBox.ClientNetWork.Instance.IsConnected)
        {
            RequestRegisterAccount logAccountInfo = new RequestRegisterAccount();
            logAccountInfo.m_account = FishGameApp.Instance.DataLogin.Account;
            logAccountInfo.m_password = FishGameApp.Instance.DataLogin.Password;
            logAccountInfo.m_channel = FishGameApp.GetTgChannel;
            logAccountInfo.m_RegisterDeviceID = SystemInfo.deviceUniqueIdentifier;
            PackPacket pack = logAccountInfo.Pack();
            UILoadingWidget.Instance.Show(UICommon.GetString("UI_Send_Register"), 0.7f);
            NetBox.ClientNetWork.Instance.Send(pack.ByteArray());
        }
        else
        {
            OnConnectedServerSucess = RequestRegisterAccount;
            Connect2Server();
        }
    }

    #endregion

    /// <summary>
    /// This and every later sender except RequestPurchaseVerification send without checking
    /// IsConnected.
    /// </summary>
    static public void CreateNickName(string nickName)
    {
        RequestCreateRoleName request = new RequestCreateRoleName();
        request.m_name = nickName;
        PackPacket pack = request.Pack();
        NetBox.ClientNetWork.Instance.Send(pack.ByteArray());
    }

    /// <summary>
    /// Both indices are narrowed to byte, so values above 255 wrap (256 is sent as 0). The
    /// scene-loading overlay shown here is hidden by SC_EnterRoomFail on failure; on success,
    /// SC_EnterRoomSuccess loads the game scene.
    /// </summary>
    static public void RequestEnterRoom(int roomIndex, int cannonIndex)
    {
        RequestEnterRoom request = new RequestEnterRoom();
        request.m_RoomType = (byte)roomIndex;
        request.m_CannonIndex = (byte)cannonIndex;
        PackPacket pack = request.Pack();
        UISceneLoadingWidget.Instance.Show(string.Empty);
        NetBox.ClientNetWork.Instance.Send(pack.ByteArray());
    }

    /// <summary>
    /// The spinner shown here is hidden by SC_LeaveRoomResult on both success and failure.
    /// </summary>
    static public void RequestLeaveRoom()
    {
        RequestLeaveRoom request = new RequestLeaveRoom();
        PackPacket pack = request.Pack();
        UILoadingWidget.Instance.Show(UICommon.GetString("UI_Send_LeaveRoom"), 0.7f);
        NetBox.ClientNetWork.Instance.Send(pack.ByteArray());
    }

    static public void RequestRobotJoin()
    {
        RequestRobotJoin request = new RequestRobotJoin();
        PackPacket pack = request.Pack();
        NetBox.ClientNetWork.Instance.Send(pack.ByteArray());
    }

    /// <summary>
    /// robotGUID is optional; omitting it sends the default Guid value.
    /// </summary>
    static public void RequestRobotCancel(RequestRobotCancel.Type type, System.Guid robotGUID = new System.Guid() )
    {
        RequestRobotCancel request = new RequestRobotCancel();
        request.m_type = type;
        request.m_robotGUID = robotGUID;
        PackPacket pack = request.Pack();
        NetBox.ClientNetWork.Instance.Send(pack.ByteArray());
    }

    static public void RequestChgCannon(int cannonIndex)
    {
        RequestChgCannon request = new RequestChgCannon();
        request.m_index = (byte)cannonIndex;
        PackPacket pack = request.Pack();
        NetBox.ClientNetWork.Instance.Send(pack.ByteArray());
    }

    /// <summary>
    /// Takes no parameter: the cannon index is read from GameState.CurCannonIndex at send time,
    /// narrowed to byte.
    /// </summary>
    static public void RequestFire()
    {
        RequestFire request = new RequestFire();
        request.m_iCannonIndex = (byte)FishGameApp.Instance.GameState.CurCannonIndex;
        PackPacket pack = request.Pack();
        NetBox.ClientNetWork.Instance.Send(pack.ByteArray());
    }

    /// <summary>
    /// The score is narrowed to UInt16, so 70000 would be sent as 4464 (70000 - 65536). The cannon
    /// index is narrowed to byte.
    /// </summary>
    public static void OnHitFish(FishType type, int score, int cannonIndex )
    {
        CS_Protocol.OnHitFish request = new CS_Protocol.OnHitFish();
        request.m_type = type;
        request.m_score = (UInt16)score;
        request.m_iCannonIndex = (byte)cannonIndex;
        PackPacket pack = request.Pack();
        NetBox.ClientNetWork.Instance.Send(pack.ByteArray());
    }

    /// <summary>
    /// The count is cast to UInt32 with no range check, so -1 would be sent as 4294967295.
    /// </summary>
    public static void AddMoeny(int count )
    {
        AddMoney request = new AddMoney();
        request.m_iCount = (UInt32)count;
        PackPacket pack = request.Pack();
        NetBox.ClientNetWork.Instance.Send(pack.ByteArray());
    }

    public static void RequestReward()
    {
        RequestReward requestReward = new RequestReward();
        PackPacket pack = requestReward.Pack();
        NetBox.ClientNetWork.Instance.Send(pack.ByteArray());
    }

    public static void RequestGift(string code)
    {
        RequestGift request = new RequestGift();
        request.code = code;
        PackPacket pack = request.Pack();
        NetBox.ClientNetWork.Instance.Send(pack.ByteArray());
    }

    /// <summary>
    /// The only sender outside the login group that checks IsConnected. When disconnected it sends
    /// nothing, and no verification result follows for that call.
    /// </summary>
    public static void RequestPurchaseVerification()
    {
        if (NetBox.ClientNetWork.Instance.IsConnected)
        {
            RequestPurchaseVerification request = new RequestPurchaseVerification();
            PackPacket pack = request.Pack();
            NetBox.ClientNetWork.Instance.Send(pack.ByteArray());
        }
    }

    /// <summary>
    /// The VIP level is narrowed to byte. Replies arrive as NoticePlayerVipUpgradeResult packets.
    /// </summary>
    public static void RequestUpgradeVIP(int vipLv)
    {
        RequestUpgradeVIP request = new RequestUpgradeVIP();
        request.m_VipLv = (byte)vipLv;
        NetBox.ClientNetWork.Instance.Send( request.Pack().ByteArray() );
    }

    /// <summary>
    /// The score is narrowed to UInt16. The reply goes to OnRefeshHuafeiFishResult, which writes
    /// into GameHuafeiFishMgr.s_HuafeiData.
    /// </summary>
    public static void RequestRefeshHuafei(int score)
    {
        RefeshHuafeiFish request = new RefeshHuafeiFish();
        request.m_score = (UInt16)score;
        PackPacket pack = request.Pack();
        NetBox.ClientNetWork.Instance.Send(pack.ByteArray());
    }

    /// <summary>
    /// The reply goes to OnRefeshSpecialFishResult, which writes into
    /// GameGoldShipFishMgr.s_GoldShipData.
    /// </summary>
    public static void RequestRefeshSpecialFish(FishType fishType, int score)
    {
        RefeshSpecialFish request = new RefeshSpecialFish();
        request.m_fishType = fishType;
        request.m_score = (UInt16)score;
        PackPacket pack = request.Pack();
        NetBox.ClientNetWork.Instance.Send(pack.ByteArray());
    }

    /// <summary>
    /// The index is narrowed to byte. On a failure reply, OnExchangeHuafeiResult removes the last
    /// entry of ExchangeHistory's log list.
    /// </summary>
    public static void RequestExchangeHuafei(int index , string contactInfo)
    {
        RequestExchangeHuafei request = new RequestExchangeHuafei();
        request.m_index = (byte)index;
        request.m_ContactInfo = contactInfo;
        PackPacket pack = request.Pack();
        NetBox.ClientNetWork.Instance.Send(pack.ByteArray());
    }

    public static void RequestLoginReward()
    {
        RequestLoginReward request = new RequestLoginReward();
        NetBox.ClientNetWork.Instance.Send(request.Pack().ByteArray());
    }

    public static void RequestBuyGift(int index)
    {
        RequestBuyGift request = new RequestBuyGift();
        request.m_index = (byte)index;
        NetBox.ClientNetWork.Instance.Send(request.Pack().ByteArray());
    }

    /// <summary>
    /// Sends a request the caller has already filled in, unlike the other senders, which build
    /// their own.
    /// </summary>
    public static void RequestOpenEmail(RequestOpenEmail param)
    {
        NetBox.ClientNetWork.Instance.Send(param.Pack().ByteArray());
    }

    /// <summary>
    /// Icon changes and gold-lock passwords share RequestChgUserData and are told apart by m_Type.
    /// Their outcomes arrive as announcements (kOnChgHeadIconSuccess, kOnChgHeadIconFail,
    /// kOnChgGoldlockSuccess) handled in OnAnnouncement.
    /// </summary>
    public static void RequestChgUserIcon(int iconIndex)
    {
        RequestChgUserData request = new RequestChgUserData();
        request.m_Type = RequestChgUserData.Type.ChgIcon;
        request.m_value = (UInt16)iconIndex;
        NetBox.ClientNetWork.Instance.Send(request.Pack().ByteArray());
    }

    /// <summary>
    /// The numeric password is narrowed to UInt16, so only 0 through 65535 survive unchanged; 70000
    /// would be sent as 4464.
    /// </summary>
    public static void RequestChgUserGoldLock(int psw)
    {
        RequestChgUserData request = new RequestChgUserData();
        request.m_Type = RequestChgUserData.Type.ChgPsw;
        request.m_value = (UInt16)psw;
        NetBox.ClientNetWork.Instance.Send(request.Pack().ByteArray());
    }

    public static void RequestSendHuodongCode(string code)
    {
        SendHuodongCode request = new SendHuodongCode();
        request.code = code;
        NetBox.ClientNetWork.Instance.Send(request.Pack().ByteArray());
    }

    #region OnPacket_
    /// <summary>
    /// On success, the server key is stored before the pending request is replayed, so a login or
    /// register queued while disconnected is sent after the key is in place. The pending callback
    /// is then cleared and ClientNetWork is given the result. On failure, the stored key is reset
    /// to string.Empty and the pending callback is kept. The event is raised in both cases.
    /// </summary>
    static public void SC_ConnectedServerResult(SC_Protocol.ConnectedServerResult param)
    {
        SDebug.Log(" SC_ConnectedResult  :  " + param.m_result);
        if (param.m_result == SC_Protocol.ConnectedServerResult.Result.kSuccess)
        {
            FishGameApp.Instance.NetSecretKey = param.m_key;
            if (OnConnectedServerSucess != null)
            {
                OnConnectedServerSucess();
                OnConnectedServerSucess = null;
            }

            ClientNetWork.Client_OnConnectedResult(param);
        }
        else
        {
            FishGameApp.Instance.NetSecretKey = string.Empty;
        }

        if (NetGameDelegate.OnConnectedServerResultEvent != null)
        {
            NetGameDelegate.OnConnectedServerResultEvent(param);
        }
    }

    /// <summary>
    /// Success chains straight into RequestAccountLogin and leaves the loading widget up for that
    /// request. Each listed failure shows its own dialog and hides the widget. A result not listed
    /// here changes nothing locally but is still passed to the event.
    /// </summary>
    static public void SC_RegisterAccountResult(SC_Protocol.RegisterAccountResult param)
    {
        SDebug.Log(" SC_RegisterAccountResult :  " + param.m_result);
        if (param.m_result == RegisterAccountResult.Result.kSuccess)
        {
            RequestAccountLogin();
        }
        else if (param.m_result == RegisterAccountResult.Result.kOtherFail)
        {
            UIPopupDialog.Instance.ShowDialog(UICommon.GetString("UI_Account_Error"), null, UIPopupDialog.DialogButtonType.kOk);
            UILoadingWidget.Instance.Hide();
        }
        else if (param.m_result == RegisterAccountResult.Result.kAccountExist)
        {
            UIPopupDialog.Instance.ShowDialog(UICommon.GetString("UI_Login_Register_Exist"), null, UIPopupDialog.DialogButtonType.kOk);
            UILoadingWidget.Instance.Hide();
        }
        else if (param.m_result == RegisterAccountResult.Result.kMaxLimit)
        {
            UIPopupDialog.Instance.ShowDialog(UICommon.GetString("UI_Max_Register"), null, UIPopupDialog.DialogButtonType.kOk);
            UILoadingWidget.Instance.Hide();
        }

        if (NetGameDelegate.OnRegisterAccountResultEvent != null)
        {
            NetGameDelegate.OnRegisterAccountResultEvent(param);
        }
    }

    /// <summary>
    /// On success: stores the user id, records how the player logged in, saves login data, sets
    /// IsLogin and switches to the room window. If a freeze password is set, it shows the unfreeze
    /// panel and runs the login-reward check in that panel's callback; otherwise it checks at once.
    /// Each listed failure clears IsLogin, shows a dialog, hides the spinner and disconnects. The
    /// event is raised for every result.
    /// </summary>
    static public void SC_LoginResult(SC_Protocol.LoginResult param)
    {
        SDebug.Log(" SC_LoginResult  :  " + param.m_result);
        if (param.m_result == LoginResult.Result.kSuccess)
        {
            FishGameApp.Instance.DataLogin.AccountID = param.m_userID.ToString();
            SDebug.Log("登录成功");
            // State 1 is saved under the real account name; any other state is saved under the
            // localized visitor label. Both use the password from DataLogin.
            if (param.m_state == 1)
            {
                FishGameApp.Instance.DataLogin.LastLoginState = LoginState.kAccountLogin;
                FishGameApp.Instance.DataLogin.Add2AllAccountDic(FishGameApp.Instance.DataLogin.Account, FishGameApp.Instance.DataLogin.Password);
            }
            else
            {
                FishGameApp.Instance.DataLogin.LastLoginState = LoginState.kQuickLogin;
                FishGameApp.Instance.DataLogin.Add2AllAccountDic(UICommon.GetString("UI_Login_Visitor"), FishGameApp.Instance.DataLogin.Password);
            }
            FishGameApp.Instance.DataLogin.SaveLoginData();
            UILoadingWidget.Instance.Hide();
            FishGameApp.Instance.DataLogin.IsLogin = true;

            // The room window is set before the reward check, so the S_CLOSE_STATE assignments
            // below record the state current after this switch, unless something changes it in
            // between.
            UIStateManage.SetState(UI_STATE.RoomWindow);
            if (FishGameApp.Instance.DataCenter.GetFreezePsw() != 0)
            {
                UIUnFreezeCoin.Instance.Show(UICamera.mainCamera.gameObject, delegate () {
                    // The reward window opens only when LoginRewardState is anything other than
                    // Unable.
                    if (FishGameApp.Instance.DataCenter.LoginRewardState != NetPlayerData.Type.Unable)
                    {
                        if (FishGameApp.Instance.DataCenter.IsHideNewIap)
                        {
                            UILoginReward.S_CLOSE_STATE = UIStateManage.Instance.CurState;
                            UIStateManage.SetState(UI_STATE.LoginRewardWindow);
                        }
                        else
                        {
                            UILoginReward.S_CLOSE_STATE = UIStateManage.Instance.CurState;
                            UIStateManage.SetState(UI_STATE.LoginRewardWindow);
                        }
                    }
                });
            }
            else
            {
                if (FishGameApp.Instance.DataCenter.LoginRewardState != NetPlayerData.Type.Unable)
                {
                    if (FishGameApp.Instance.DataCenter.IsHideNewIap)
                    {
                        UILoginReward.S_CLOSE_STATE = UIStateManage.Instance.CurState;
                        UIStateManage.SetState(UI_STATE.LoginRewardWindow);
                    }
                    else
                    {
                        UILoginReward.S_CLOSE_STATE = UIStateManage.Instance.CurState;
                        UIStateManage.SetState(UI_STATE.LoginRewardWindow);
                    }
                }
            }
        }
        else if (param.m_result == SC_Protocol.LoginResult.Result.kLoggedIn)        // 已登录
        {
            FishGameApp.Instance.DataLogin.IsLogin = false;
            UIPopupDialog.Instance.ShowDialog(UICommon.GetString("UI_Login_LoggedIn"), null, UIPopupDialog.DialogButtonType.kOk);
            UILoadingWidget.Instance.Hide();
            NetBox.ClientNetWork.Instance.DisConnected(NetStoppedReason.ComponentStopped);
            // Only the already-logged-in case also asks the SDK manager to quit, after
            // disconnecting.
            Qihu360SdkMgr.Instance.doSdkQuit360();
        }
        else if (param.m_result == SC_Protocol.LoginResult.Result.kNotExist)        // 账户不存在
        {
            FishGameApp.Instance.DataLogin.IsLogin = false;
            UIPopupDialog.Instance.ShowDialog(UICommon.GetString("UI_Login_NoExistAccount"), null, UIPopupDialog.DialogButtonType.kOk);
            UILoadingWidget.Instance.Hide();
            NetBox.ClientNetWork.Instance.DisConnected(NetStoppedReason.ComponentStopped);
        }
        else if (param.m_result == SC_Protocol.LoginResult.Result.kAccountError)    // 账户密码错误
        {
            FishGameApp.Instance.DataLogin.IsLogin = false;
            UIPopupDialog.Instance.ShowDialog(UICommon.GetString("UI_Login_AccountorPswError"), null, UIPopupDialog.DialogButtonType.kOk);
            UILoadingWidget.Instance.Hide();
            NetBox.ClientNetWork.Instance.DisConnected(NetStoppedReason.ComponentStopped);
        }

        if (NetGameDelegate.OnLoginResultEvent != null)
        {
            NetGameDelegate.OnLoginResultEvent(param);
        }
    }

    /// <summary>
    /// Success clears IsLogin and disconnects; any other result quits the application. After either
    /// branch, the third-party login window is set, the spinner is hidden and the event is raised.
    /// </summary>
    static public void SC_LogOutResult(SC_Protocol.LogOutResult param)
    {
        SDebug.Log(" SC_LogOutResult  :  " + param.m_result);
        if (param.m_result == SC_Protocol.LogOutResult.Result.kSuccess)
        {
            FishGameApp.Instance.DataLogin.IsLogin = false;
            NetBox.ClientNetWork.Instance.DisConnected(NetStoppedReason.ComponentStopped);
        }
        else
        {
            QuiteApplication.Quit();
        }
        UIStateManage.SetState(UI_STATE.ThirdSDKLoginWindow);
        UILoadingWidget.Instance.Hide();
        if (NetGameDelegate.OnLogOutResultEvent != null)
        {
            NetGameDelegate.OnLogOutResultEvent(param);
        }
    }

    static public void SC_SynPlayerData(SC_Protocol.SynPlayerData param)
    {
        SDebug.Log(" SC_SynPlayerData  :  " + param.m_player.m_Name + "@@@");
        SDebug.Log("同步角色数据");
        // The packet's instance guid is written into the player record before it is stored, so the
        // stored player data carries its own guid. Activities, the boss-kill dictionary and server
        // time are replaced wholesale.
        param.m_player.guid = param.m_InstanceGUID;
        FishGameApp.Instance.DataCenter.SetPlayerData(param.m_player);
        FishGameApp.Instance.DataCenter.SetActivitiesData(param.m_huodong);
        FishGameApp.Instance.DataCenter.m_killbossDic = param.m_killbossDic;
        FishGameApp.Instance.DataCenter.ServerTime = param.ServerTime;
        if (FishGameApp.Instance.DataCenter.LoginRewardState == NetPlayerData.Type.Unable)
        {
            param.m_player.m_iLoginRewardNum--;
        }
        if (NetGameDelegate.OnSynPlayerDataEvent != null)
        {
            NetGameDelegate.OnSynPlayerDataEvent(param);
        }
    }

    /// <summary>
    /// Sets the local player's coins only when the guid is theirs. Separately, it overwrites the
    /// coin count of the first room member with that guid, so other players' coin counts in the
    /// member list also track the server.
    /// </summary>
    static public void SC_SynPlayerGoldCoin(SC_Protocol.SynPlayerGoldCoin param)
    {
        SDebug.Log("SC_SynPlayerGoldCoin");
        if (FishGameApp.Instance.DataCenter.IsMe(param.m_InstanceGUID))
        {
            FishGameApp.Instance.DataCenter.SetPlayerGoldCoin(param.m_iGoldCoin);
        }

        List<NetRoomMemberInfo> memberlist = FishGameApp.Instance.DataCenter.RoomMemberInfo;
        for (int i = 0; i < memberlist.Count; ++i)
        {
            if (param.m_InstanceGUID == memberlist[i].net_guid)
            {
                memberlist[i].m_iGoldCoin = param.m_iGoldCoin;
                break;
            }
        }

        if (NetGameDelegate.OnSynPlayerGoldCoinEvent != null)
        {
            NetGameDelegate.OnSynPlayerGoldCoinEvent(param);
        }
    }

    /// <summary>
    /// The cumulative spend is cast to int and replaces the previous total.
    /// </summary>
    static public void SC_SynPlayerCostRMB(SC_Protocol.SynPlayerCostRMB param)
    {
        FishGameApp.Instance.DataCenter.TotlePurchaseNum = (int)param.m_iCostRMB;

        if (NetGameDelegate.OnSynPlayerCostRMBEvent != null)
        {
            NetGameDelegate.OnSynPlayerCostRMBEvent(param);
        }
    }

    /// <summary>
    /// Updates the global pump value and maintains m_bigFishPump per fish type; no event is raised.
    /// The raw value is read as a signed 16-bit number and divided by 1000, so 250 becomes 0.25 and
    /// -500 becomes -0.5.
    /// </summary>
    static public void SC_SynPlayerPumpValue(SC_Protocol.SynPlayerPump param)
    {
        SDebug.Log("SC_SynPlayerPumpValue");
        Int16 pump = (Int16)param.m_iPump;
        FishGameApp.Instance.DataCenter.m_PumpValue = pump * 0.001;

        // Rules for the per-fish dictionary: a known type with pump 0 is removed, and any other
        // value overwrites it. An unknown type is added only for a positive pump, and
        // FishType.None with no entry of its own clears the whole dictionary. For example, a type
        // added with 30 disappears when a later packet sends it with 0.
        if (FishGameApp.Instance.DataCenter.m_bigFishPump.ContainsKey(param.m_FishType))
        {
            if (param.m_SingleFishPump == 0)
            {
                FishGameApp.Instance.DataCenter.m_bigFishPump.Remove(param.m_FishType);
            }
            else
            {
                FishGameApp.Instance.DataCenter.m_bigFishPump[param.m_FishType] = param.m_SingleFishPump;
            }
        }
        else
        {
            if (param.m_FishType == FishType.None)
            {
                FishGameApp.Instance.DataCenter.m_bigFishPump.Clear();
            }
            else
            {
                if (param.m_SingleFishPump > 0)
                {
                    FishGameApp.Instance.DataCenter.m_bigFishPump.Add(param.m_FishType, param.m_SingleFishPump);
                }
            }
        }
    }

    /// <summary>
    /// Returns before any change when CurRoomIndex is above 0; indices 0 and -1 both pass.
    /// Otherwise it records the room and members and starts an additive async load of GameScene.
    /// That load's callbacks switch to the gaming window and set the scene state to kGame. It also
    /// converts the pump value as SC_SynPlayerPumpValue does and swaps the background music.
    /// </summary>
    static public void SC_EnterRoomSuccess(SC_Protocol.EnterRoomSuccess param)
    {
        SDebug.Log("SC_EnterRoomSuccess : " + param.m_MemberList.Count);
        if (FishGameApp.Instance.GameState.CurRoomIndex > 0)
            return;
        UISceneLoadingWidget.Instance.Show(string.Empty);

        List<UnityCommonFunction.EventEndwithNoParamDelegate> endCallback = new List<UnityCommonFunction.EventEndwithNoParamDelegate>();
        endCallback.Add(delegate ()  {
            UIStateManage.SetState(UI_STATE.GamingWindow);
        });
        endCallback.Add(delegate () {
            FishGameApp.Instance.GameState.SceneState = GameStateMgr.State.kGame;
        });

        // The room index and member list are stored before the load starts, so both are already
        // set when the completion callbacks run.
        FishGameApp.Instance.GameState.CurRoomIndex = param.m_roomIndex;
        FishGameApp.Instance.DataCenter.RoomMemberInfo = param.m_MemberList;
        UnityCommonFunction.Instance.LoadLevelAdditiveAsync("GameScene", endCallback.ToArray(), 2f);
        Int16 pump = (Int16)param.m_PumpValue;
        FishGameApp.Instance.DataCenter.m_PumpValue = pump * 0.001;

        AudioController.Stop("BG_01");
        AudioController.PlayMusic("BG_02");
        if (NetGameDelegate.OnEnterRoomSuccessEvent != null)
        {
            NetGameDelegate.OnEnterRoomSuccessEvent(param);
        }
    }

    /// <summary>
    /// Both loading overlays are hidden. The failure dialog appears only when CurRoomIndex is
    /// negative (outside a room, as SC_LeaveRoomResult sets it), and the event is raised either
    /// way.
    /// </summary>
    static public void SC_EnterRoomFail(SC_Protocol.EnterRoomFail param)
    {
        UILoadingWidget.Instance.Hide();
        UISceneLoadingWidget.Instance.Hide();
        if (FishGameApp.Instance.GameState.CurRoomIndex < 0 )
        {
            UIPopupDialog.Instance.ShowDialog(UICommon.GetString("UI_Enter_Room_Fail"), null, UIPopupDialog.DialogButtonType.kOk);
        }

        if (NetGameDelegate.OnEnterRoomFailEvent != null)
        {
            NetGameDelegate.OnEnterRoomFailEvent(param);
        }
    }

    /// <summary>
    /// On success it reverses what SC_EnterRoomSuccess set up: index back to -1, members cleared,
    /// and the game scene unloaded through its GameSceneUnload object. UI and scene state return to
    /// the room window and kUI, and the first background track plays again. The GameSceneUnload
    /// object must be present, because FindObjectOfType returns null when none is loaded.
    /// </summary>
    static public void SC_LeaveRoomResult(SC_Protocol.LeaveRoomResult param)
    {
        if (param.m_result == LeaveRoomResult.Result.kSuccess)
        {
            FishGameApp.Instance.GameState.CurRoomIndex = -1;
            FishGameApp.Instance.DataCenter.RoomMemberInfo.Clear();
            GameSceneUnload unloadScene = GameObject.FindObjectOfType<GameSceneUnload>();
            unloadScene.UnloadScene();
            UIStateManage.SetState(UI_STATE.RoomWindow);
            FishGameApp.Instance.GameState.SceneState = GameStateMgr.State.kUI;
            AudioController.PlayMusic("BG_01");
        }
        else {
            UIPopupDialog.Instance.ShowDialog(UICommon.GetString("UI_Leave_Room_Fail"), null, UIPopupDialog.DialogButtonType.kOk);
        }
        UILoadingWidget.Instance.Hide();

        if (NetGameDelegate.OnLeaveRoomResultEvent != null)
        {
            NetGameDelegate.OnLeaveRoomResultEvent(param);
        }
    }

    static public void SC_NoticePlayerEnterRoom(SC_Protocol.NoticeUserEnterRoom param)
    {
        SDebug.Log("SC_NoticePlayerEnterRoom  " + param.member.m_BelongType + "   " + param.member.m_name);
        // Appends the member as received. A repeated net_guid would give two entries, and the
        // lookups in this class stop at the first.
        FishGameApp.Instance.DataCenter.RoomMemberInfo.Add(param.member);

        if (NetGameDelegate.OnNoticePlayerEnterRoomEvent != null)
        {
            NetGameDelegate.OnNoticePlayerEnterRoomEvent(param);
        }
    }

    /// <summary>
    /// Removes the first member with the matching guid. If none matches, it returns without raising
    /// the event. Listeners get the removed member record, not the packet, so its data is still
    /// available after removal.
    /// </summary>
    static public void SC_NoticePlayerLeaveRoom(SC_Protocol.NoticeUserLeaveRoom param)
    {
        SDebug.Log("SC_NoticePlayerLeaveRoom");
        NetRoomMemberInfo memberInfos = null;
        for (int idx = 0; idx < FishGameApp.Instance.DataCenter.RoomMemberInfo.Count; ++idx)
        {
            if (FishGameApp.Instance.DataCenter.RoomMemberInfo[idx].net_guid == param.net_guid)
            {
                memberInfos = FishGameApp.Instance.DataCenter.RoomMemberInfo[idx];
                FishGameApp.Instance.DataCenter.RoomMemberInfo.Remove(memberInfos);
                break;
            }
        }

        if (memberInfos == null)
        {
            return;
        }

        if (NetGameDelegate.OnNoticePlayerLeaveRoomEvent != null)
        {
            NetGameDelegate.OnNoticePlayerLeaveRoomEvent(memberInfos);
        }
    }

    static public void SC_NoticeUserChgCannon(SC_Protocol.NoticeUserChgCannon param)
    {
        SDebug.Log("SC_NoticeUserChgCannon");
        // Updates the cannon index of the first matching member. The event is raised even when no
        // member matches.
        for (int i = 0; i < FishGameApp.Instance.DataCenter.RoomMemberInfo.Count; ++i)
        {
            if (FishGameApp.Instance.DataCenter.RoomMemberInfo[i].net_guid == param.net_guid)
            {
                FishGameApp.Instance.DataCenter.RoomMemberInfo[i].m_iCannonIndex = param.m_iCannonIndex;
                break;
            }
        }

        if (NetGameDelegate.OnNoticeUserChgCannon != null)
        {
            NetGameDelegate.OnNoticeUserChgCannon(param);
        }
    }

    /// <summary>
    /// Only logs and forwards the result; no local state changes here or in SC_NoticeUserFire.
    /// </summary>
    static public void SC_RequestFireResult(SC_Protocol.RequestFireResult param)
    {
        SDebug.LogWarning("SC_RequestFireResult  " + param.m_result);
        if (NetGameDelegate.OnRequestUserFireResult != null)
        {
            NetGameDelegate.OnRequestUserFireResult(param);
        }
    }

    static public void SC_NoticeUserFire(SC_Protocol.NoticeUserFire param)
    {
        SDebug.Log("SC_NoticeUserFire");
        if (NetGameDelegate.OnNoticeUserFire != null)
        {
            NetGameDelegate.OnNoticeUserFire(param);
        }
    }

    /// <summary>
    /// For the local player, a HuaFeiFish score is added to HuafeiCard, and any other fish adds to
    /// gold coins and the fish score count. The room member entry adds the score to m_iGoldCoin for
    /// every fish type, HuaFeiFish included.
    /// </summary>
    static public void SC_OnNoticeUserHitFish(SC_Protocol.NoticeUserHitFish param)
    {
        SDebug.Log("SC_OnNoticeUserHitFish");
        if (FishGameApp.Instance.DataCenter.IsMe(param.net_guid))
        {
            if (param.m_type != FishType.HuaFeiFish)
            {
                FishGameApp.Instance.DataCenter.AddGoldCoin((int)param.m_iScore);
                FishGameApp.Instance.DataCenter.AddFishScoreCount(param.m_iScore);
            }
            else
            {
                FishGameApp.Instance.DataCenter.HuafeiCard += param.m_iScore;
            }
        }

        List<NetRoomMemberInfo> memberlist = FishGameApp.Instance.DataCenter.RoomMemberInfo;
        for (int i = 0; i < memberlist.Count; ++i)
        {
            if (param.net_guid == memberlist[i].net_guid)
            {
                memberlist[i].m_iGoldCoin += param.m_iScore;
                break;
            }
        }

        if (NetGameDelegate.OnNoticeUserHitFish != null)
        {
            NetGameDelegate.OnNoticeUserHitFish(param);
        }
    }

    /// <summary>
    /// Builds a one-shot scrolling notice from configuration lookups; both dictionary indexers
    /// throw KeyNotFoundException if the fish type or room type is missing. For HuaFeiFish, the
    /// fish-name entry is used as a format string filled with the score. Other fish names are
    /// localized directly, and each case uses its own notification template.
    /// </summary>
    static public void SC_OnNoticeBossDie(SC_Protocol.NoticeBossDie param)
    {
        SDebug.Log(param.m_fishType);
        NotificationInfo info = new NotificationInfo();
        info.bLoop = false;

        string fishName = GameConfigure.Instance.fishBaseInfo[param.m_fishType].m_strFishName;
        string roomName = UICommon.GetString(GameConfigure.Instance.roomInfoDic[param.m_roomType].name);
        if (param.m_fishType == FishType.HuaFeiFish)
        {
            fishName = UICommon.LocalizationStringFormat(fishName, param.m_score);
            info.content = UICommon.LocalizationStringFormat("LocalNotificaiton_5", param.m_userName, roomName, fishName);
        }
        else
        {
            fishName = UICommon.GetString(fishName);
            info.content = UICommon.LocalizationStringFormat("LocalNotificaiton_3", param.m_userName, roomName, fishName); 
        }
        UINotificationBar.InsertMsg(info);
    }

    /// <summary>
    /// Dispatches on the announcement type, one branch per type. Any type not listed falls through
    /// to the final branch, which shows the content in the announcement dialog. The quit,
    /// disconnect and leave-room actions run only after the player presses OK.
    /// </summary>
    static public void OnAnnouncement(SC_Protocol.NoticeAnnouncement param)
    {
        if (param.m_eventType == NoticeAnnouncement.EventType.kForceQuite)
        {
            UIPopupDialog.Instance.ShowDialogOnlyOKBtn(param.m_content, delegate ()
            {
                QuiteApplication.Quit();
            });
        }
        else if (param.m_eventType == NoticeAnnouncement.EventType.kDisConnected)
        {
            UIPopupDialog.Instance.ShowDialogOnlyOKBtn(param.m_content, delegate ()
            {
                NetBox.ClientNetWork.Instance.DisConnected(NetStoppedReason.UnKnown);
            });
        }
        else if (param.m_eventType == NoticeAnnouncement.EventType.kScreenScroll)
        {
            NotificationInfo info = new NotificationInfo();
            info.content = param.m_content;
            info.bLoop = false;
            UINotificationBar.InsertMsg(info);
        }
        else if (param.m_eventType == NoticeAnnouncement.EventType.kForceLeaveRoom)
        {
            UIPopupDialog.Instance.ShowDialogOnlyOKBtn(param.m_content, delegate ()
            {
                RequestLeaveRoom();
            });
        }

        else if ((param.m_eventType == NoticeAnnouncement.EventType.kCanShip) || (param.m_eventType == NoticeAnnouncement.EventType.kNoShip))
        {
            // One assignment covers both types: kCanShip sets CanRefeshShip true and kNoShip sets
            // it false.
            FishRefreshTrigger.CanRefeshShip = param.m_eventType == NoticeAnnouncement.EventType.kCanShip;
        }
        else if (param.m_eventType == NoticeAnnouncement.EventType.kOnChgGoldlockSuccess)
        {
            UIPopupDialog.Instance.ShowDialogOnlyOKBtn(UICommon.GetString("UI_PlayerInfo_SetPswSuccess"));
        }
        else if (param.m_eventType == NoticeAnnouncement.EventType.kOnChgHeadIconFail)
        {
            UIPopupDialog.Instance.ShowDialogOnlyOKBtn(UICommon.GetString("UI_PlayerInfo_ChangeIconFail"));
        }
        else if (param.m_eventType == NoticeAnnouncement.EventType.kOnChgHeadIconSuccess)
        {
            // For an icon success, the content string carries the icon index; Convert.ToInt32
            // throws FormatException if it is not a number.
            FishGameApp.Instance.DataCenter.SetIcon(Convert.ToInt32(param.m_content));
            UIPopupDialog.Instance.ShowDialogOnlyOKBtn(UICommon.GetString("UI_PlayerInfo_ChangeIconSuccess"));
            if(NetGameDelegate.OnUserChgCannon != null)
            {
                NetGameDelegate.OnUserChgCannon(param);
            }
        }
        else if (param.m_eventType == NoticeAnnouncement.EventType.kNickNameSuccess || param.m_eventType == NoticeAnnouncement.EventType.kNickNameError)
        {
            if (NetGameDelegate.OnNickNameResult != null)
            {
                NetGameDelegate.OnNickNameResult(param);
            }
        }
        else if(param.m_eventType == NoticeAnnouncement.EventType.kGiftBuyInfo)
        {
            // For a gift purchase, the content is JSON with title, rewardCoin, costRMB, proudctID
            // and proudctUID. The numbers go through int.Parse and float.Parse, which throw on
            // malformed text; float.Parse follows the current culture's decimal separator.
            JsonData json = JsonMapper.ToObject(param.m_content);
            IapInfo iapInfo = new IapInfo();
            string title = json["title"].ToString();
            iapInfo.rewardCoin = int.Parse(json["rewardCoin"].ToString());
            iapInfo.costRMB = float.Parse(json["costRMB"].ToString());
            iapInfo.proudctID = json["proudctID"].ToString();
            iapInfo.proudctUID = json["proudctUID"].ToString();
            IAPCenter.Instance.BuyIapFromWeb(iapInfo, title, false);
        }
        else if(param.m_eventType == NoticeAnnouncement.EventType.kMembershipAwardInfo)
        {
            JsonData json = JsonMapper.ToObject(param.m_content);
            // Membership award: result 0 stores validNum as a byte, adds the award to gold coins,
            // stamps the claim date with ServerTime, shows the amount and raises the event. Result
            // 1 only shows a dialog, and any other result does nothing.
            int result = int.Parse(json["result"].ToString());
            if(result == 0)
            {
                FishGameApp.Instance.DataCenter.MembershipValidNum = byte.Parse(json["validNum"].ToString());
                FishGameApp.Instance.DataCenter.AddGoldCoin(int.Parse(json["award"].ToString()));
                FishGameApp.Instance.DataCenter.MembershipGetDate = FishGameApp.Instance.DataCenter.ServerTime;
                UIRewardDialog.Instance.Show(UICommon.LocalizationStringFormat("UI_Box", json["award"].ToString()));
                if (NetGameDelegate.OnMembershipAwardResultEvent != null)
                {
                    NetGameDelegate.OnMembershipAwardResultEvent(param);
                }
            }
            else if(result == 1)
            {
                UISmallDialog.Instance.ShowDialog(UICommon.GetString("UIHuoDongGettedMemberShip"));
            }
        }
        else
        {
            UIAnnouncement.Instance.ShowDialog(param.m_content);
        }
    }

    /// <summary>
    /// Copies the award count, remaining seconds and reward state into the data center before
    /// raising the event, so listeners read the new values.
    /// </summary>
    static public void OnRewardResult(SC_Protocol.NoticeRewardResult param)
    {
        FishGameApp.Instance.DataCenter.PlayerAwardNum = param.m_rewardNum;
        FishGameApp.Instance.DataCenter.AwardTotleSeconds = param.m_remainingTime;
        FishGameApp.Instance.DataCenter.RewardState = param.m_result;

        if (NetGameDelegate.OnNoticeRewardResult != null)
        {
            NetGameDelegate.OnNoticeRewardResult(param);
        }
    }

    /// <summary>
    /// Takes the same packet type as OnNoticePlayerVipUpgradeResult but only updates data on
    /// Success. Max and current VIP both become the new level, and the expiry is replaced. It shows
    /// nothing and raises no event.
    /// </summary>
    static public void OnNoticeUpgradeVipResult(SC_Protocol.NoticePlayerVipUpgradeResult param)
    {
        if (param.m_Type == NoticePlayerVipUpgradeResult.Type.Success)
        {
            FishGameApp.Instance.DataCenter.PlayerMaxVIP = param.m_VipLv;
            FishGameApp.Instance.DataCenter.PlayerCurVIP = param.m_VipLv;
            FishGameApp.Instance.DataCenter.VipExpireTSeconds = param.m_EffectiveTime;
        }
    }

    static public void OnGiftResult(SC_Protocol.NoticeGiftResult param)
    {
        if (NetGameDelegate.OnNoticeGiftResult != null)
        {
            NetGameDelegate.OnNoticeGiftResult(param);
        }
    }

    /// <summary>
    /// On Success it updates VIP data and shows a reward text whose extra gold comes from VipCfgDic
    /// at level minus one (level 3 reads entry 2). ActiveForward and Failure show short dialogs,
    /// and the event is raised for every type.
    /// </summary>
    static public void OnNoticePlayerVipUpgradeResult(SC_Protocol.NoticePlayerVipUpgradeResult param)
    {
        if (param.m_Type == NoticePlayerVipUpgradeResult.Type.Success)
        {
            FishGameApp.Instance.DataCenter.VipExpireTSeconds = param.m_EffectiveTime;
            FishGameApp.Instance.DataCenter.PlayerMaxVIP = param.m_VipLv;
            FishGameApp.Instance.DataCenter.PlayerCurVIP = param.m_VipLv;
            string reward = UICommon.LocalizationStringFormat("UI_VIP_Activity", param.m_VipLv, GameConfigure.Instance.VipCfgDic[param.m_VipLv - 1].m_extraGoldReward);
            UIRewardDialog.Instance.Show(reward);
        }
        else if (param.m_Type == NoticePlayerVipUpgradeResult.Type.ActiveForward)
        {
            UISmallDialog.Instance.ShowDialog(UICommon.GetString("UI_VIP_Activity01"));
        }
        else if (param.m_Type == NoticePlayerVipUpgradeResult.Type.Failure)
        {
            UISmallDialog.Instance.ShowDialog(UICommon.GetString("UI_VIP_ActivityFail"));
        }

        if (NetGameDelegate.OnNoticePlayerVipUpgradeResult != null)
        {
            NetGameDelegate.OnNoticePlayerVipUpgradeResult(param);
        }
    }

    /// <summary>
    /// Overwrites the expiry and sets both max and current VIP to the synced level.
    /// </summary>
    static public void OnSynPlayerVipData(SC_Protocol.SynPlayerVipData param)
    {
        FishGameApp.Instance.DataCenter.VipExpireTSeconds = param.m_EffectiveTime;
        FishGameApp.Instance.DataCenter.PlayerMaxVIP = param.m_VipLv;
        FishGameApp.Instance.DataCenter.PlayerCurVIP = param.m_VipLv;

        if (NetGameDelegate.OnSynPlayerVipData != null)
        {
            NetGameDelegate.OnSynPlayerVipData(param);
        }
    }

    /// <summary>
    /// The buying flag and spinner are cleared first, whatever the result. Success and
    /// MembershipSuccess show different reward texts, but both add m_goldCoin to the local player
    /// (when the guid is theirs) and to the matching room member. Any other result shows the error
    /// dialog, and the event is raised in every case.
    /// </summary>
    static public void OnOnPurchaseVerificationResult(SC_Protocol.PurchaseVerificationResult param)
    {
        if (IAPCenter.Instance.IsBuying)
        {
            IAPCenter.Instance.IsBuying = false;
        }

        UILoadingWidget.Instance.Hide();
        if (param.m_result == PurchaseVerificationResult.Result.Success || param.m_result == PurchaseVerificationResult.Result.MembershipSuccess)
        {
            if (param.m_result == PurchaseVerificationResult.Result.MembershipSuccess)
            {
                UIRewardDialog.Instance.Show(UICommon.GetString("UI_ChengGong2"));
            }
            else
            {
                UIRewardDialog.Instance.Show(UICommon.LocalizationStringFormat("UI_ChengGong1", param.m_goldCoin));
            }
            if (FishGameApp.Instance.DataCenter.IsMe(param.net_guid))
            {
                FishGameApp.Instance.DataCenter.AddGoldCoin((int)param.m_goldCoin);
            }

            List<NetRoomMemberInfo> memberlist = FishGameApp.Instance.DataCenter.RoomMemberInfo;
            for (int i = 0; i < memberlist.Count; ++i)
            {
                if (param.net_guid == memberlist[i].net_guid)
                {
                    memberlist[i].m_iGoldCoin += param.m_goldCoin;
                    break;
                }
            }
        }
        else
        {
            UIPopupDialog.Instance.ShowDialog(UICommon.GetString("UI_IAPSuccessError"), null, UIPopupDialog.DialogButtonType.kOk);
        }

        if (NetGameDelegate.OnPurchaseVerificationResultEvent != null)
        {
            NetGameDelegate.OnPurchaseVerificationResultEvent(param);
        }
    }

    /// <summary>
    /// Rebuilds fish score ranges: when max exceeds min the array becomes {min, max}, otherwise
    /// just {min}. For example, min 2 and max 5 give {2, 5}, while min 3 and max 3 give {3}. Each
    /// fish type in scoreList must already exist in fishBaseInfo.
    /// </summary>
    static public void OnSynFishCfg(SC_Protocol.SynFishCfg param)
    {
        for (int i = 0; i < param.scoreList.Count; ++i)
        {
            FishType fishType = param.scoreList[i].m_fishType;
            if (param.scoreList[i].max > param.scoreList[i].min)
            {
                GameConfigure.Instance.fishBaseInfo[fishType].m_iScore = new ObscuredInt[2];
                GameConfigure.Instance.fishBaseInfo[fishType].m_iScore[0] = param.scoreList[i].min;
                GameConfigure.Instance.fishBaseInfo[fishType].m_iScore[1] = param.scoreList[i].max;
            }
            else
            {
                GameConfigure.Instance.fishBaseInfo[fishType].m_iScore = new ObscuredInt[1];
                GameConfigure.Instance.fishBaseInfo[fishType].m_iScore[0] = param.scoreList[i].min;
            }
        }

        // Every configured room type needs an entry in m_roomLimitList. The received limit is
        // multiplied by 1000, so 50 becomes 50000.
        foreach (ObscuredInt roomType in GameConfigure.Instance.roomInfoDic.Keys)
        {
            GameConfigure.Instance.roomInfoDic[roomType].limit = param.m_roomLimitList[roomType] * 1000;
        }

        // Only the flag value 1 sets IsHideNewIap; any other value clears it.
        if (param.m_HideNewIapFlag == 1)
        {
            FishGameApp.Instance.DataCenter.IsHideNewIap = true;
        }
        else
        {
            FishGameApp.Instance.DataCenter.IsHideNewIap = false;
        }
    }

    /// <summary>
    /// Does nothing, not even raise the event, while s_HuafeiData is null. Otherwise it sets
    /// m_bCanDie from the die type and copies the probability in both cases.
    /// </summary>
    static public void OnRefeshHuafeiFishResult(SC_Protocol.RefeshHuafeiFishResult param)
    {
        if (GameHuafeiFishMgr.s_HuafeiData == null)
            return;

        if (param.m_dieType == RefeshHuafeiFishResult.DieType.kCanDie)
        {
            GameHuafeiFishMgr.s_HuafeiData.m_bCanDie = true;
        }
        else
        {
            GameHuafeiFishMgr.s_HuafeiData.m_bCanDie = false;
        }
        GameHuafeiFishMgr.s_HuafeiData.m_Probability = param.m_Probability;

        if (NetGameDelegate.OnRefeshHuafeiFishResult != null)
        {
            NetGameDelegate.OnRefeshHuafeiFishResult(param);
        }
    }

    /// <summary>
    /// Returns early when s_GoldShipData is null. The server probability is kept only for kCanDie;
    /// otherwise m_bCanDie is false and the probability is forced to 1. No event is raised.
    /// </summary>
    static public void OnRefeshSpecialFishResult(SC_Protocol.RefeshSpecialFishResult param)
    {
        SDebug.LogError("OnRefeshSpecialFishResult :" + param.m_dieType + "    P:" + param.m_Probability);
        if (GameGoldShipFishMgr.s_GoldShipData == null)
            return;

        if (param.m_dieType == RefeshSpecialFishResult.DieType.kCanDie)
        {
            GameGoldShipFishMgr.s_GoldShipData.m_bCanDie = true;
            GameGoldShipFishMgr.s_GoldShipData.m_Probability = param.m_Probability;
        }
        else
        {
            GameGoldShipFishMgr.s_GoldShipData.m_bCanDie = false;
            GameGoldShipFishMgr.s_GoldShipData.m_Probability = 1;
        }
    }

    static public void OnExchangeHuafeiResult(SC_Protocol.ExchangeHuafeiResult param)
    {
        // success and GoldSuccess both hide the spinner, deduct m_num from HuafeiCard and save the
        // exchange history, but only success shows the confirmation dialog.
        if (param.m_Type == ExchangeHuafeiResult.Type.success)
        {
            UILoadingWidget.Instance.Hide();
            FishGameApp.Instance.DataCenter.HuafeiCard -= param.m_num;

            UIRewardDialog.Instance.Show(UICommon.GetString("UI_ExchangeSucess"));///兑换成功请耐心等待！
            ExchangeHistory.Instance.SaveExchangeData();
        }
        else if (param.m_Type == ExchangeHuafeiResult.Type.GoldSuccess)
        {
            UILoadingWidget.Instance.Hide();
            FishGameApp.Instance.DataCenter.HuafeiCard -= param.m_num;
            ExchangeHistory.Instance.SaveExchangeData();
        }
        else
        {
            UIPopupDialog.Instance.ShowDialogOnlyOKBtn(UICommon.GetString("UI_ExchangeFailure"));////兑换失败
            // Drops the newest exchange log entry; RemoveAt throws ArgumentOutOfRangeException if
            // the log list is empty.
            ExchangeHistory.Instance.m_exchangeLogList.RemoveAt(ExchangeHistory.Instance.m_exchangeLogList.Count - 1);
        }
        SDebug.Log(FishGameApp.Instance.DataCenter.HuafeiCard);
        if (NetGameDelegate.OnExchangeHuafeiResult != null)
        {
            NetGameDelegate.OnExchangeHuafeiResult(param);
        }
    }

    static public void OnOnlineResult(SC_Protocol.OnlineResult param)
    {
        // NotOnline sets the data center flag true; every other type sets it false.
        if (param.m_Type == OnlineResult.Type.NotOnline)
        {
            FishGameApp.Instance.DataCenter.IsReview = true;
        }
        else
        {
            FishGameApp.Instance.DataCenter.IsReview = false;
        }
    }

    /// <summary>
    /// Only the GoldCoin result marks the reward as taken and shows it, adding a VIP line when
    /// m_VipAward is non-zero. The event is raised for every result.
    /// </summary>
    static public void OnNoticeLoginRewardResult(SC_Protocol.NoticeLoginRewardResult param)
    {
        SDebug.Log("OnNoticeLoginRewardResult!!!!!!!!!!!!");
        if (param.m_result == NoticeLoginRewardResult.Result.GoldCoin)
        {
            FishGameApp.Instance.DataCenter.LoginRewardState = NetPlayerData.Type.HaveGet;

            if (param.m_VipAward == 0)
            {
                UIRewardDialog.Instance.Show(UICommon.LocalizationStringFormat("UI_Box", param.m_num));
            }
            else
            {
                UIRewardDialog.Instance.Show(UICommon.LocalizationStringFormat("UI_Box", param.m_num) + "\n\n" + UICommon.LocalizationStringFormat("UI_VIPBox", param.m_VipAward));
            }
        }
        if (NetGameDelegate.OnNoticeLoginRewardResult != null)
        {
            NetGameDelegate.OnNoticeLoginRewardResult(param);
        }
    }

    static public void OnNoticeCanBuyGift(SC_Protocol.NoticeCanBuyGift param)
    {
        if (NetGameDelegate.OnNoticeCanBuyGift != null)
        {
            NetGameDelegate.OnNoticeCanBuyGift(param);
        }
    }

    /// <summary>
    /// Stores the fish type in a static on FishGroup, where it stays until the next sync.
    /// </summary>
    static public void OnSynJieRiFish(SC_Protocol.SynJieRiFish param)
    {
        FishGroup.JieRiFish = param.m_fishType;
    }

    /// <summary>
    /// Keeps the received list object itself as the data center's leaderboard.
    /// </summary>
    static public void OnSynLeadboard(SC_Protocol.SynLeadboard param)
    {
        FishGameApp.Instance.DataCenter.LeadBoardList = param.leadBoard;
    }

    /// <summary>
    /// Rebuilds EmailList from scratch in the dictionary's enumeration order, so mail absent from
    /// the packet disappears locally.
    /// </summary>
    static public void OnSynEmail(SC_Protocol.SynEmail param)
    {
        FishGameApp.Instance.DataCenter.EmailList.Clear();
       foreach(ulong key in param.emailDic.Keys)
        {
            FishGameApp.Instance.DataCenter.EmailList.Add(param.emailDic[key]);
        }
    }

    /// <summary>
    /// The reward dialog appears only for GetAttachments with a positive value. The event is raised
    /// for every result.
    /// </summary>
    static public void OnOpenEmailResult(SC_Protocol.OpenEmailResult param)
    {
        if (param.m_Result == OpenEmailResult.Type.GetAttachments)
        {
            if (param.value > 0)
            {
                UIRewardDialog.Instance.Show(UICommon.LocalizationStringFormat("UI_Box", param.value));
            }
        }

        if (NetGameDelegate.OnOpenEmail != null)
        {
            NetGameDelegate.OnOpenEmail(param);
        }
    }

    /// <summary>
    /// Echoes the server's msg back unchanged in a ClientResponse, with no connection check.
    /// </summary>
    static public void OnAskClientResponse(SC_Protocol.AskClientResponse param)
    {
        ClientResponse pkg = new ClientResponse();
        pkg.msg = param.msg;
        PackPacket pack = pkg.Pack();
        ClientNetWork.Instance.Send(pack.ByteArray());
    }
    #endregion
}
#endregion
