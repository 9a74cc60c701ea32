// Stand-in for the game server's game logic: answers each CS_Protocol request from the accounts
// it keeps in memory and the game's own config tables.
using System;
using System.Collections.Generic;
using System.Linq;
using CS_Protocol;
using LitJson;
using SC_Protocol;

public partial class GameServer
{
    // Called under s_lock with one unpacked request.
    private void Handle(ServerConnection conn, BaseProtocol request)
    {
        ServerAccount account = conn.m_account;
        GameConfigure cfg = GameConfigure.Instance;
        ServerAccount found;
        switch (request)
        {
            case RequestRegisterAccount msg:
                bool taken = m_accounts.ContainsKey(msg.m_account);
                if (!taken)
                {
                    CreateAccount(msg.m_account, msg.m_password);
                }
                Send(conn, new RegisterAccountResult { m_result = taken ? RegisterAccountResult.Result.kAccountExist : RegisterAccountResult.Result.kSuccess });
                return;
            case RequestLogin msg:
                if (!m_accounts.TryGetValue(msg.m_account.m_account, out found) || found.m_password != msg.m_account.m_password)
                {
                    Send(conn, new LoginResult { m_result = found == null ? LoginResult.Result.kNotExist : LoginResult.Result.kAccountError });
                    return;
                }
                LogIn(conn, found, 1);
                return;
            case RequestQuickLogin msg:
                LogIn(conn, m_accounts.TryGetValue(msg.m_account, out found) ? found : CreateAccount(msg.m_account, string.Empty), 0);
                return;
            case RequestLogOut:
                if (account != null && account.m_conn == conn)
                {
                    account.m_conn = null;
                }
                conn.m_account = null;
                Send(conn, new LogOutResult { m_result = LogOutResult.Result.kSuccess });
                return;
            case ClientResponse msg:
                Write("ClientResponse " + msg.msg);
                return;
        }
        if (account == null)
        {
            Write("not logged in: " + request.GetType().Name + " ignored");
            return;
        }

        RoomItemInfo room;
        bool inRoom = cfg.roomInfoDic.TryGetValue(conn.m_room, out room);
        VipBaseData vip;
        switch (request)
        {
            case RequestCreateRoleName msg:
                string name = msg.m_name.Trim();
                bool used = m_accounts.Values.Any(delegate (ServerAccount other) { return other != account && other.m_nickName == name; });
                if (name.Length == 0 || used)
                {
                    Notice(conn, NoticeAnnouncement.EventType.kNickNameError, used ? "The nickname is taken" : "The nickname is empty");
                    break;
                }
                account.m_nickName = name;
                Notice(conn, NoticeAnnouncement.EventType.kNickNameSuccess, name);
                break;
            case RequestEnterRoom msg:
                if (!cfg.roomInfoDic.TryGetValue(msg.m_RoomType, out room) || account.m_gold < (UInt64)room.limit)
                {
                    Send(conn, new EnterRoomFail());
                    break;
                }
                conn.m_room = msg.m_RoomType;
                conn.m_cannon = msg.m_CannonIndex;
                conn.m_robots.Clear();
                EnterRoomSuccess enter = new EnterRoomSuccess { m_roomIndex = msg.m_RoomType, m_PumpValue = 32 };
                enter.m_MemberList.Add(Member(account.m_guid, 0, BelongType.Own, account.DisplayName, account.m_gold, conn.m_cannon, account.m_vip));
                Send(conn, enter);
                break;
            case RequestLeaveRoom:
                Send(conn, new LeaveRoomResult { m_result = inRoom ? LeaveRoomResult.Result.kSuccess : LeaveRoomResult.Result.kFailure });
                conn.m_room = -1;
                conn.m_robots.Clear();
                break;
            case RequestRobotJoin:
                if (!inRoom || conn.m_robots.Count + 1 >= ConstLength.MAX_ROOM_MEMBER_NUM)
                {
                    Write("no robot joins");
                    break;
                }
                byte index = (byte)Enumerable.Range(1, ConstLength.MAX_ROOM_MEMBER_NUM).First(delegate (int free) { return conn.m_robots.All(delegate (NetRoomMemberInfo robot) { return robot.m_Index != free; }); });
                NetRoomMemberInfo robot = Member(Guid.NewGuid(), index, BelongType.Robot, "Robot" + (++m_robotCount), 100000, 0, 0);
                conn.m_robots.Add(robot);
                Send(conn, new NoticeUserEnterRoom { member = robot });
                break;
            case RequestRobotCancel msg:
                foreach (NetRoomMemberInfo gone in conn.m_robots.Where(delegate (NetRoomMemberInfo robot) { return msg.m_type == RequestRobotCancel.Type.kAll || robot.net_guid == msg.m_robotGUID; }).ToList())
                {
                    conn.m_robots.Remove(gone);
                    Send(conn, new NoticeUserLeaveRoom { net_guid = gone.net_guid });
                }
                break;
            case RequestChgCannon msg:
                conn.m_cannon = msg.m_index;
                Send(conn, new NoticeUserChgCannon { net_guid = account.m_guid, m_iCannonIndex = msg.m_index });
                break;
            case RequestFire msg:
                List<CannonInfo> cannons;
                UInt64 cost = (UInt64)(cfg.roomCannonInfoDic.TryGetValue(conn.m_room, out cannons) && msg.m_iCannonIndex < cannons.Count ? cannons[msg.m_iCannonIndex].score : 1);
                bool fire = account.m_gold >= cost;
                account.m_gold -= fire ? cost : 0;
                Send(conn, new RequestFireResult { m_result = fire ? RequestFireResult.Result.kSuccess : RequestFireResult.Result.kFail, m_iHaveGoldCoin = account.m_gold });
                if (fire)
                {
                    Send(conn, new NoticeUserFire { net_guid = account.m_guid, m_iCannonIndex = msg.m_iCannonIndex });
                }
                break;
            case CS_Protocol.OnHitFish msg:
                if (msg.m_type == FishType.HuaFeiFish)
                {
                    account.m_vouchers += msg.m_score;
                }
                else
                {
                    account.m_gold += msg.m_score;
                    account.m_killScore += msg.m_score;
                }
                Send(conn, new NoticeUserHitFish { net_guid = account.m_guid, m_type = msg.m_type, m_iScore = msg.m_score });
                if (inRoom && (room.m_bossType == msg.m_type || msg.m_type == FishType.HuaFeiFish))
                {
                    int kills;
                    account.m_killBoss.TryGetValue(msg.m_type, out kills);
                    account.m_killBoss[msg.m_type] = kills + 1;
                    Send(conn, new NoticeBossDie { m_userName = account.DisplayName, m_fishType = msg.m_type, m_roomType = (byte)conn.m_room, m_score = msg.m_score });
                }
                break;
            case AddMoney msg:
                account.m_gold += msg.m_iCount;
                SendGold(conn);
                break;
            case RefeshHuafeiFish:
                HuafeiInfo huafei = cfg.huafeiCfgDic.Values.FirstOrDefault(delegate (HuafeiInfo info) { return info.m_roomIndex == conn.m_room; });
                bool canDie = huafei != null && huafei.m_RefeshChance.Count > 0 && account.m_vouchers < huafei.m_iMaxNum;
                Send(conn, new RefeshHuafeiFishResult { m_dieType = canDie ? RefeshHuafeiFishResult.DieType.kCanDie : RefeshHuafeiFishResult.DieType.kNoDie, m_Probability = (byte)(canDie ? huafei.m_RefeshChance[0] * 100 : 0) });
                break;
            case RefeshSpecialFish msg:
                canDie = account.m_gold >= msg.m_score;
                Send(conn, new RefeshSpecialFishResult { m_dieType = canDie ? RefeshSpecialFishResult.DieType.kCanDie : RefeshSpecialFishResult.DieType.kNoDie, m_Probability = (byte)(canDie ? 100 * msg.m_score / (msg.m_score + 100) : 0) });
                break;
            case RequestReward:
                bool reward = account.m_rewardNum < cfg.rewardInfoDic.Count;
                if (reward)
                {
                    account.m_gold += (UInt64)cfg.rewardInfoDic[account.m_rewardNum].num;
                    account.m_rewardNum++;
                }
                Send(conn, new NoticeRewardResult { m_result = reward ? NoticeRewardResult.Result.Success : NoticeRewardResult.Result.AllReward, m_rewardNum = account.m_rewardNum, m_remainingTime = RemainingRewardTime(account) });
                if (reward)
                {
                    SendGold(conn);
                }
                break;
            case RequestGift msg:
                uint gold;
                NoticeGiftResult gift = new NoticeGiftResult { m_result = !s_giftCodes.TryGetValue(msg.code, out gold) ? NoticeGiftResult.Result.NoExist : account.m_usedCodes.Contains(msg.code) ? NoticeGiftResult.Result.Used : NoticeGiftResult.Result.Success };
                if (gift.m_result == NoticeGiftResult.Result.Success)
                {
                    gift.m_goldCoin = gold;
                    account.m_gold += gold;
                    account.m_usedCodes.Add(msg.code);
                }
                Send(conn, gift);
                if (gift.m_result == NoticeGiftResult.Result.Success)
                {
                    SendGold(conn);
                }
                break;
            case RequestPurchaseVerification:
                PurchaseVerificationResult paid = new PurchaseVerificationResult { net_guid = account.m_guid, m_result = PurchaseVerificationResult.Result.Failure };
                if (m_paid)
                {
                    int row = GiftIndex(account.m_giftKey);
                    paid.m_result = account.m_giftKey == "membership" ? PurchaseVerificationResult.Result.MembershipSuccess : PurchaseVerificationResult.Result.Success;
                    paid.m_goldCoin = m_paidGold;
                    account.m_gold += m_paidGold;
                    // In jiao: the gift asked for, else the shop row of that much gold, else 1 yuan per 1000 gold.
                    IapInfo item = row >= 0 ? cfg.iapGiftInfoList[row] : cfg.iapInfoList.FirstOrDefault(delegate (IapInfo shopItem) { return (int)shopItem.rewardCoin == m_paidGold; });
                    account.m_purchase += item != null ? (uint)Math.Round((float)item.costRMB * 10) : m_paidGold / 100;
                    account.m_membershipDays = paid.m_result == PurchaseVerificationResult.Result.MembershipSuccess ? (byte)30 : account.m_membershipDays;
                    account.m_giftBought |= row >= 0 && paid.m_result == PurchaseVerificationResult.Result.Success;
                    account.m_giftKey = null;
                }
                Send(conn, paid);
                if (m_paid)
                {
                    Send(conn, PlayerData(account));
                }
                break;
            case RequestUpgradeVIP msg:
                NoticePlayerVipUpgradeResult upgrade = new NoticePlayerVipUpgradeResult { m_VipLv = msg.m_VipLv, m_Type = NoticePlayerVipUpgradeResult.Type.Failure };
                if (msg.m_VipLv <= account.m_vip)
                {
                    upgrade.m_Type = NoticePlayerVipUpgradeResult.Type.ActiveForward;
                }
                else if (cfg.VipCfgDic.TryGetValue(msg.m_VipLv - 1, out vip) && account.m_purchase >= vip.m_NeedRMB * 10)
                {
                    upgrade.m_Type = NoticePlayerVipUpgradeResult.Type.Success;
                    account.m_vip = msg.m_VipLv;
                    account.m_vipSeconds = upgrade.m_EffectiveTime = (UInt64)vip.m_effectiveData * 86400;
                }
                Send(conn, upgrade);
                break;
            case RequestExchangeHuafei msg:
                ItemExchange exchange;
                ExchangeHuafeiResult change = new ExchangeHuafeiResult();
                if (cfg.itemExchangeDic.TryGetValue(msg.m_index, out exchange) && account.m_vouchers >= exchange.needNum)
                {
                    account.m_vouchers -= (UInt32)exchange.needNum;
                    account.m_gold += exchange.type == 1 ? (UInt64)exchange.needNum * 100 : 0;
                    change.m_Type = exchange.type == 1 ? ExchangeHuafeiResult.Type.GoldSuccess : ExchangeHuafeiResult.Type.success;
                    change.m_num = (UInt16)exchange.needNum;
                }
                Send(conn, change);
                if (change.m_Type == ExchangeHuafeiResult.Type.GoldSuccess)
                {
                    SendGold(conn);
                }
                break;
            case RequestLoginReward:
                if (account.m_loginRewardDate == DateTime.Today)
                {
                    Send(conn, new NoticeLoginRewardResult { m_result = NoticeLoginRewardResult.Result.Fail });
                    break;
                }
                NoticeLoginRewardResult login = new NoticeLoginRewardResult { m_result = NoticeLoginRewardResult.Result.GoldCoin, m_num = (UInt32)cfg.loginRewardDic[0].m_num };
                login.m_VipAward = (UInt16)(account.m_vip > 0 && cfg.VipCfgDic.TryGetValue(account.m_vip - 1, out vip) ? vip.m_loginGoldReward : 0);
                account.m_gold += login.m_num + login.m_VipAward;
                account.m_loginRewardDate = DateTime.Today;
                account.m_loginRewardNum++;
                Send(conn, login);
                SendGold(conn);
                break;
            case RequestBuyGift msg:
                Send(conn, new NoticeCanBuyGift { m_index = msg.m_index, m_state = account.m_giftBought ? NoticeCanBuyGift.State.fail : NoticeCanBuyGift.State.success });
                break;
            case RequestOpenEmail msg:
                PersonalEmailInfo mail;
                if (!account.m_emails.TryGetValue(msg.m_EmailID, out mail))
                {
                    Write("no email " + msg.m_EmailID);
                    break;
                }
                OpenEmailResult open = new OpenEmailResult { m_EmailID = msg.m_EmailID, m_Result = (OpenEmailResult.Type)(int)msg.m_Type };
                if (msg.m_Type == RequestOpenEmail.Type.GetAttachments && mail.mailState != EmailState.Get)
                {
                    open.value = mail.value;
                    account.m_gold += mail.value;
                    mail.mailState = EmailState.Get;
                }
                else if (mail.mailState == EmailState.UnRead)
                {
                    mail.mailState = EmailState.Read;
                }
                Send(conn, open);
                if (open.value > 0)
                {
                    SendGold(conn);
                }
                break;
            case RequestChgUserData msg:
                if (msg.m_Type == RequestChgUserData.Type.ChgPsw)
                {
                    account.m_goldLock = msg.m_value;
                    Notice(conn, NoticeAnnouncement.EventType.kOnChgGoldlockSuccess, string.Empty);
                }
                else if (msg.m_value < cfg.icons.Count && account.m_vip >= cfg.icons[msg.m_value].m_VIP)
                {
                    account.m_icon = (byte)msg.m_value;
                    Notice(conn, NoticeAnnouncement.EventType.kOnChgHeadIconSuccess, msg.m_value.ToString());
                }
                else
                {
                    Notice(conn, NoticeAnnouncement.EventType.kOnChgHeadIconFail, string.Empty);
                }
                break;
            case SendHuodongCode msg:
                HuodongCode(conn, account, msg.code);
                break;
        }
    }

    private void HuodongCode(ServerConnection conn, ServerAccount account, string code)
    {
        const string buy = "BuyIapGift&IndexId=";
        JsonData json = new JsonData();
        int row = code.StartsWith(buy) ? GiftIndex(code.Substring(buy.Length)) : -1;
        int membership = GiftIndex("membership");
        if (row >= 0)
        {
            IapInfo gift = GameConfigure.Instance.iapGiftInfoList[row];
            account.m_giftKey = code.Substring(buy.Length);
            json["title"] = account.m_giftKey;
            json["rewardCoin"] = (int)gift.rewardCoin;
            json["costRMB"] = (double)(float)gift.costRMB;
            json["proudctID"] = gift.proudctID;
            json["proudctUID"] = gift.proudctUID;
            Notice(conn, NoticeAnnouncement.EventType.kGiftBuyInfo, json.ToJson());
        }
        else if (code == "memberShipAward")
        {
            json["result"] = 1;
            if (account.m_membershipDays > 0 && account.m_membershipDate.Date != DateTime.Today && membership >= 0)
            {
                int award = (int)GameConfigure.Instance.iapGiftInfoList[membership].rewardCoin / 30;
                account.m_membershipDays--;
                account.m_membershipDate = DateTime.Now;
                account.m_gold += (UInt64)award;
                json["result"] = 0;
                json["validNum"] = account.m_membershipDays;
                json["award"] = award;
            }
            Notice(conn, NoticeAnnouncement.EventType.kMembershipAwardInfo, json.ToJson());
        }
        else
        {
            Write("huodong code not answered: " + code);
        }
    }

    // Position of an IAPGift key in the file, which is its row in GameConfigure.iapGiftInfoList.
    private int GiftIndex(string key)
    {
        for (int i = 0; key != null && i < m_cfg.CountArray("IAPGift"); i++)
        {
            if (m_cfg.GetKey("IAPGift", i) == key)
            {
                return i;
            }
        }
        return -1;
    }

    private ServerAccount CreateAccount(string name, string password)
    {
        ServerAccount account = new ServerAccount { m_name = name, m_password = password, m_id = m_nextUserId++ };
        PersonalEmailInfo mail = new PersonalEmailInfo { EmailID = 1, AccountID = account.m_id, startTime = DateTime.Now, endTime = DateTime.Now.AddDays(30), content = "Welcome", value = 1000, mailState = EmailState.UnRead };
        account.m_emails.Add(mail.EmailID, mail);
        m_accounts.Add(name, account);
        return account;
    }

    private void LogIn(ServerConnection conn, ServerAccount account, byte state)
    {
        if (account.m_conn != null && account.m_conn != conn && m_conns.Contains(account.m_conn))
        {
            Send(conn, new LoginResult { m_result = LoginResult.Result.kLoggedIn });
            return;
        }
        account.m_conn = conn;
        conn.m_account = account;
        // The player's data goes first: the game decides on the login reward window when the
        // login result arrives.
        Send(conn, PlayerData(account));
        Send(conn, new LoginResult { m_result = LoginResult.Result.kSuccess, m_state = state, m_userID = account.m_id });

        GameConfigure cfg = GameConfigure.Instance;
        SynFishCfg fishCfg = new SynFishCfg();
        foreach (KeyValuePair<FishType, FishBaseInfo> fish in cfg.fishBaseInfo)
        {
            fishCfg.scoreList.Add(new SynFishCfg.Score { m_fishType = fish.Key, min = (UInt16)(int)fish.Value.m_iScore[0], max = (UInt16)(int)fish.Value.m_iScore[fish.Value.m_iScore.Length - 1] });
        }
        foreach (RoomItemInfo room in cfg.roomInfoDic.Values)
        {
            fishCfg.m_roomLimitList.Add((UInt16)(room.limit / 1000));
        }
        Send(conn, fishCfg);
        Send(conn, new SynPlayerCostRMB { m_iCostRMB = account.m_purchase });
        Send(conn, new SynPlayerVipData { m_VipLv = account.m_vip, m_EffectiveTime = account.m_vipSeconds });
        Send(conn, new OnlineResult { m_Type = OnlineResult.Type.Online });
        Send(conn, new SynJieRiFish());
        SynLeadboard board = new SynLeadboard { m_LeadBoardType = SynLeadboard.LeadBoardType.Gold };
        foreach (ServerAccount rich in m_accounts.Values.OrderByDescending(delegate (ServerAccount candidate) { return candidate.m_gold; }).Take(10))
        {
            board.leadBoard.Add(new LeadBoardData { m_accountID = rich.m_id, m_NickName = rich.m_nickName, m_value = rich.m_gold });
        }
        Send(conn, board);
        Send(conn, new SynEmail { emailDic = account.m_emails });
        Send(conn, new SynPlayerPump { m_iPump = 32, m_FishType = FishType.None });
    }

    private SynPlayerData PlayerData(ServerAccount account)
    {
        SynPlayerData data = new SynPlayerData { m_InstanceGUID = account.m_guid, m_killbossDic = new Dictionary<FishType, int>(account.m_killBoss) };
        data.m_player = new NetPlayerData
        {
            guid = account.m_guid, m_Name = account.m_nickName, m_iLv = 1, m_iGoldCoin = account.m_gold,
            m_iUnlockVIP = (byte)(account.m_vip > 0 ? 1 : 0), m_iCurVip = account.m_vip,
            m_iRemainSeconds = account.m_vipSeconds, m_iHuafeiCard = account.m_vouchers, m_iLoginRewardNum = account.m_loginRewardNum,
            m_type = account.m_loginRewardDate == DateTime.Today ? NetPlayerData.Type.HaveGet : NetPlayerData.Type.CanGet,
            m_iPurchaseNum = account.m_purchase, m_VipExpireTime = account.m_vipSeconds, m_HeadIconIndex = account.m_icon,
            m_goldLockPsw = account.m_goldLock, m_totleKillFishScore = account.m_killScore
        };
        data.m_huodong.MembershipValidNum = account.m_membershipDays;
        data.m_huodong.MembershipGetDate = account.m_membershipDate;
        data.m_huodong.bHaveBuyOneYuanGift = account.m_giftBought;
        return data;
    }

    // Time the next turret reward row asks for; 0 when all are taken.
    private UInt16 RemainingRewardTime(ServerAccount account)
    {
        Dictionary<int, RewardData> rewards = GameConfigure.Instance.rewardInfoDic;
        return (UInt16)(account.m_rewardNum < rewards.Count ? rewards[account.m_rewardNum].fTime : 0);
    }

    private static NetRoomMemberInfo Member(Guid guid, byte index, BelongType belong, string name, UInt64 gold, byte cannon, byte vip)
    {
        return new NetRoomMemberInfo { net_guid = guid, m_Index = index, m_BelongType = belong, m_name = name, m_iGoldCoin = gold, m_iCannonIndex = cannon, m_VipLv = vip };
    }

    private void Notice(ServerConnection conn, NoticeAnnouncement.EventType type, string content)
    {
        Send(conn, new NoticeAnnouncement { m_eventType = type, m_content = content });
    }

    private void SendGold(ServerConnection conn)
    {
        Send(conn, new SynPlayerGoldCoin { m_InstanceGUID = conn.m_account.m_guid, m_iGoldCoin = conn.m_account.m_gold });
    }
}
