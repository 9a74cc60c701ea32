/*
 * Converts a set of reply and notice messages to and from byte packets: login and account results,
 * player, gold, VIP and mail sync, room membership, firing and hit notices, and announcements.
 * Each class derives from BaseProtocol and passes its own number to the base constructor; no two
 * classes in this document pass the same one. Pack pushes the public fields into a new PackPacket
 * in a fixed order, calls MakePacket on it and returns it. UnPack wraps the received bytes in an
 * UnPackPacket and pops the same fields in that same order, so the push order in Pack is the wire
 * layout. Counts and text lengths are written just before the items they describe, so the reader
 * knows how much to pop. Apart from the two body-less messages, UnPack returns false at the first
 * pop that fails, and any fields already read keep their new values.
 */
using System;
using System.Collections.Generic;

namespace SC_Protocol
{
    // 心跳包
    public class HeartBeat : BaseProtocol
    {
        /// <summary>
        /// Passes 1 to the base constructor. The message has no fields of its own, so the number
        /// and whatever MakePacket adds are all that identify it.
        /// </summary>
        public HeartBeat()
            : base(1)
        { }

        /// <summary>
        /// Adds no body bytes before MakePacket. The empty body is why UnPack below can return true
        /// without reading anything.
        /// </summary>
        public override PackPacket Pack()
        {
            PackPacket packet = new PackPacket();
            
            MakePacket(packet);
            return packet;
        }

        /// <summary>
        /// The heartbeat carries no body, so nothing is popped.
        /// </summary>
        public override bool UnPack(byte[] byte_list)
        {
            return true;
        }


    }

    // 连接服务器返回,只会返回这一个
    public class ConnectedServerResult : BaseProtocol
    {
        /// <summary>
        /// The numbers are explicit, and Pack writes one of them as a single byte. Changing a value
        /// here changes the wire meaning for any peer that still uses the old numbering.
        /// </summary>
        public enum Result
        {
            kError = 0,
            kSuccess = 1,
            kBeyondMaxClients = 2,
            kOtherFaliure = 3
        };

        /// <summary>
        /// Starts as kError (0). An instance packed without setting a result therefore reports an
        /// error, not success.
        /// </summary>
        public Result m_result = Result.kError;
        /// <summary>
        /// Starts empty. Pack always sends a fixed 16-byte field for it, whatever the string
        /// length, and UnPack rebuilds the string from those 16 bytes.
        /// </summary>
        public string m_key = string.Empty;

        public ConnectedServerResult()
            : base(2)
        {
        }

        /// <summary>
        /// Body layout is 1 result byte followed by a 16-byte key block, 17 bytes in all. The key
        /// is converted into a fresh 16-byte buffer, and the full 16 bytes are pushed even when the
        /// key is shorter.
        /// </summary>
        public override PackPacket Pack() {
            PackPacket packet = new PackPacket();
            packet.PushByte((byte)m_result);
            byte[] keyBytes = new byte[16];
            NetFunction.Convert2Bytes(m_key, ref keyBytes);
            packet.PushByteArray(keyBytes, 16);
            MakePacket(packet);
            return packet;
        }

        /// <summary>
        /// Reads the result byte and then exactly 16 key bytes, mirroring Pack. If the key pop
        /// fails, m_result has already been overwritten while m_key still holds its old value.
        /// </summary>
        public override bool UnPack(byte[] byte_list)
        {
            UnPackPacket packet = new UnPackPacket(byte_list);

            byte nRes = 0;
            if (!packet.PopByte(ref nRes))
            {
                return false;
            }
            // The cast does no range check. A byte of 7 gives (Result)7, which equals no named
            // member, so callers that switch on m_result should have a default branch.
            m_result = (Result)(nRes);

            // The buffer size must stay equal to the 16 used in Pack. A different size would shift
            // the read position against what the sender wrote.
            byte[] keyBytes = new byte[16];
            if (!packet.PopByteArray(ref keyBytes, 16))
            {
                return false;
            }
            NetFunction.Convert2String(keyBytes, ref m_key);
            return true;
        }
    }

    // 注册账户返回
    public class RegisterAccountResult : BaseProtocol
    {
        /// <summary>
        /// Unlike ConnectedServerResult, zero here means success. A default-constructed instance
        /// with m_result never assigned therefore reads as kSuccess.
        /// </summary>
        public enum Result
        {
            kSuccess = 0,
            kAccountExist = 1,
            kOtherFail = 2,
            kMaxLimit = 3
        };

        public Result m_result;

        public RegisterAccountResult()
            : base(3)
        { }

        /// <summary>
        /// The body is a single byte holding the numeric value of m_result, for example 1 for
        /// kAccountExist.
        /// </summary>
        public override PackPacket Pack() {
            PackPacket packet = new PackPacket();
            packet.PushByte((byte)m_result);
            MakePacket(packet);
            return packet;
        }

        /// <summary>
        /// Pops one byte and casts it to Result. An empty body makes PopByte fail, and the method
        /// returns false with m_result unchanged.
        /// </summary>
        public override bool UnPack(byte[] byte_list) {
            UnPackPacket packet = new UnPackPacket(byte_list);
            byte nRes = 0;
            if (!packet.PopByte(ref nRes))
            {
                return false;
            }
            m_result = (Result)nRes;
            return true;
        }
    }

    // 登录账户返回
    public class LoginResult : BaseProtocol
    {
        /// <summary>
        /// There are no explicit numbers, so the members count from 0 in declaration order:
        /// kSuccess=0, kLoggedIn=1, kNotExist=2, kAccountError=3. Inserting or reordering a member
        /// renumbers everything after it on the wire.
        /// </summary>
        public enum Result
        {
            kSuccess,   //可以进入游戏
            kLoggedIn,  //账号已经登录
            kNotExist,  //账号不存在
            kAccountError, //账号密码错误
        };

        public Result m_result;
        /// <summary>
        /// A raw byte that is sent after the result. Its values are not interpreted anywhere in
        /// this class.
        /// </summary>
        public byte m_state = 0;
        /// <summary>
        /// Sent as 8 bytes after the state byte.
        /// </summary>
        public UInt64 m_userID = 0;

        public LoginResult()
            : base(4)
        { }

        /// <summary>
        /// Body layout is result byte, state byte and 8-byte user id, 10 bytes in all. UnPack below
        /// pops these three in exactly this order.
        /// </summary>
        public override PackPacket Pack() {
            PackPacket packet = new PackPacket();
            packet.PushByte((byte)m_result);
            packet.PushByte(m_state);
            packet.PushUInt64(m_userID);
	        MakePacket(packet);
	        return packet;
        }

        /// <summary>
        /// Each field is popped straight into the member or through a local. A short buffer that
        /// holds only the result and state bytes leaves those two updated, leaves m_userID at its
        /// old value, and returns false.
        /// </summary>
        public override bool UnPack(byte[] byte_list) {
            UnPackPacket packet = new UnPackPacket(byte_list);
   		    byte nRes = 0;
		    if(!packet.PopByte(ref nRes)) 
		    {
		    	return false;
		    }
		    m_result = (Result)nRes;

	        if(!packet.PopByte(ref m_state)) {
		    	return false;
		    }
	        if(!packet.PopUInt64(ref m_userID)) {
		    	return false;
		    }
            return true;
        }
    }

    // 登出账户返回
    public class LogOutResult : BaseProtocol
    {
        /// <summary>
        /// Implicit numbering: kSuccess=0, kFail=1. That is also the byte Pack writes.
        /// </summary>
        public enum Result
        {
            kSuccess,
            kFail,
        };

        public Result m_result;

        public LogOutResult()
            : base(5)
        { }

        /// <summary>
        /// The body is one byte. Its layout is identical to RegisterAccountResult and
        /// LeaveRoomResult, so only the base number tells these messages apart.
        /// </summary>
        public override PackPacket Pack() {
            PackPacket packet = new PackPacket();
            packet.PushByte((byte)m_result);
	        MakePacket(packet);
	        return packet;
        }

        public override bool UnPack(byte[] byte_list) {
            UnPackPacket packet = new UnPackPacket(byte_list);
            byte nRes = 0;
            if (!packet.PopByte(ref nRes))
            {
                return false;
            }
            m_result = (Result)nRes;
            return true;
        }
    }

    // 同步玩家个人数据
    public class SynPlayerData : BaseProtocol
    {
        /// <summary>
        /// Both objects are created by the field initializers, and UnPack writes into them in place
        /// through ref pops. A caller that holds a reference to m_player sees the new values after
        /// UnPack.
        /// </summary>
        public NetPlayerData m_player = new NetPlayerData();
        public NetHuodongData m_huodong = new NetHuodongData();
        public Guid m_InstanceGUID;
        /// <summary>
        /// Pack overwrites this field with the current local time. On the receiving side it holds
        /// the sender's clock rebuilt from ticks, so it can be compared with the local clock to
        /// estimate a time offset.
        /// </summary>
        public DateTime ServerTime = new DateTime();
        /// <summary>
        /// This field has no initializer. Pack reads its Count and keys, so it must be assigned, or
        /// filled by an earlier UnPack, before Pack is called; otherwise the first access throws
        /// NullReferenceException.
        /// </summary>
        public Dictionary<FishType, int> m_killbossDic;
        /// <summary>
        /// Sent as one raw byte near the end of the body, after the boss-kill table and before the
        /// server time.
        /// </summary>
        public byte IapGift12;
        public SynPlayerData() : base(11)
        { }

        /// <summary>
        /// Writes the largest body in this document in one fixed sequence. The sequence is: GUID,
        /// 17-byte name, level, experience, gold, VIP fields, the remaining player fields, the
        /// share counters and dates, the one-yuan gift flag, the byte-counted boss-kill table,
        /// IapGift12, and finally the send time. Any field added here must be added at the same
        /// position in UnPack.
        /// </summary>
        public override PackPacket Pack()
        {
            PackPacket packet = new PackPacket();
            packet.PushByteArray(m_InstanceGUID.ToByteArray(), ConstLength.GUID_LENGTH); //用户全球ID
            // Names occupy a fixed 17-byte block, the same width used by EnterRoomSuccess,
            // NoticeUserEnterRoom and SynLeadboard. Both sides must agree on 17 or every later
            // field shifts.
            byte[] playerName = new byte[17];
            NetFunction.Convert2Bytes(m_player.m_Name, ref playerName);//昵称
            packet.PushByteArray(playerName, playerName.Length);
            packet.PushUInt16(m_player.m_iLv); //等级
            packet.PushUInt32(m_player.m_iExp);//经验
            packet.PushUInt64(m_player.m_iGoldCoin);//金币
            packet.PushByte(m_player.m_iUnlockVIP);//是否已经开启VIP
            packet.PushByte(m_player.m_iCurVip);//当前VIP
            packet.PushByte(m_player.m_iAwardNum);//领取VIP奖励次数
            packet.PushUInt64(m_player.m_iRemainSeconds);//vip剩余时间
            packet.PushUInt32(m_player.m_iHuafeiCard);//话费
            packet.PushByte(m_player.m_iLoginRewardNum);//领取正常的登录次数
            packet.PushByte((byte)m_player.m_type);//正常玩家还是机器人
            packet.PushUInt32(m_player.m_iPurchaseNum);//玩家充值的数量，单位是角
            packet.PushUInt64(m_player.m_VipExpireTime);//玩家VIP到期时间
            packet.PushByte(m_player.m_HeadIconIndex);//玩家的头像
            packet.PushUInt16(m_player.m_goldLockPsw);//保险箱密码
            packet.PushUInt64(m_player.m_totleKillFishScore);//打死的总分
            packet.PushByte(m_huodong.shareQQ);
            packet.PushByte(m_huodong.shareQzone);
            packet.PushByte(m_huodong.shareWeixin);
            packet.PushByte(m_huodong.shareCircle);
            packet.PushByte(m_huodong.shareOther);
            // DateTime ticks are pushed as an unsigned 8-byte value. UnPack casts them back to
            // long, so any date in DateTime's range round-trips unchanged apart from its Kind.
            packet.PushUInt64((UInt64)m_huodong.shareDate.Ticks);
            packet.PushByte(m_huodong.MembershipValidNum);
            packet.PushUInt64((UInt64)m_huodong.MembershipGetDate.Ticks);
            // The bool is encoded as 1 or 0 because the packet only carries integers. UnPack
            // treats exactly 1 as true.
            packet.PushByte((byte)(m_huodong.bHaveBuyOneYuanGift ? 1 : 0));
            // The entry count is written as a single byte, followed by one pair per entry: a fish
            // type byte and a 4-byte kill count. Each int count is reinterpreted as UInt32, so a
            // negative count arrives as a large value and UnPack casts it back to int.
            packet.PushByte((byte)m_killbossDic.Count);
            foreach (FishType type in m_killbossDic.Keys)
            {
                packet.PushByte((byte)type);
                packet.PushUInt32((UInt32)m_killbossDic[type]);
            }
            packet.PushByte(IapGift12);
            // Stamps the send time as the last field. As a side effect of calling Pack, this also
            // changes the ServerTime field of the object.
            ServerTime = DateTime.Now;
            packet.PushUInt64((UInt64)ServerTime.Ticks);
            MakePacket(packet);
            return packet;
        }

        /// <summary>
        /// Pops fields in the order Pack pushed them and returns false at the first failure.
        /// Objects such as m_player may already be partly updated at that point.
        /// </summary>
        public override bool UnPack(byte[] byte_list)
        {
            UnPackPacket packet = new UnPackPacket(byte_list);
            
            byte[] single_guid = new byte[ConstLength.GUID_LENGTH];
            if (!packet.PopByteArray(ref single_guid, ConstLength.GUID_LENGTH))
            {
                return false;
            }
            m_InstanceGUID = new Guid(single_guid);

            // The name bytes are read here, in wire order, but they are turned into
            // m_player.m_Name only after the remaining-seconds field. Only the order of pops has
            // to match Pack; when each value is converted or assigned does not matter.
            byte[] playerName = new byte[17];
            if (!packet.PopByteArray(ref playerName, playerName.Length))
            {
                return false;
            }

            if (!packet.PopUInt16(ref m_player.m_iLv))
            {
                return false;
            }
            if (!packet.PopUInt32(ref m_player.m_iExp))
            {
                return false;
            }
            // Gold, VIP level, phone credit, player type and purchase count are popped into locals
            // and then assigned. The bytes consumed are the same as popping straight into the
            // members.
            UInt64 gold = 0;
            if (!packet.PopUInt64(ref gold))
            {
                return false;
            }
            m_player.m_iGoldCoin = gold;
            if (!packet.PopByte(ref m_player.m_iUnlockVIP))
            {
                return false;
            }
            byte VipLv = 0;
            if (!packet.PopByte(ref VipLv))
            {
                return false;
            }
            m_player.m_iCurVip = VipLv;
            if (!packet.PopByte(ref m_player.m_iAwardNum))
            {
                return false;
            }
            if (!packet.PopUInt64(ref m_player.m_iRemainSeconds))
            {
                return false;
            }

            NetFunction.Convert2String(playerName, ref m_player.m_Name);
            UInt32 huafei = 0;
            if (!packet.PopUInt32(ref huafei))
            {
                return false;
            }
            m_player.m_iHuafeiCard = huafei;
            if (!packet.PopByte(ref m_player.m_iLoginRewardNum))
            {
                return false;
            }
            byte type = 0;
            if (!packet.PopByte(ref type))
            {
                return false;
            }
            m_player.m_type = (NetPlayerData.Type)type;
            // The purchase count is popped before the VIP expiry time, matching Pack. It is
            // assigned to the player only after that next pop succeeds, so a failure on the expiry
            // field leaves m_iPurchaseNum untouched.
            UInt32 purchasenum = 0;
            if (!packet.PopUInt32(ref purchasenum))
            {
                return false;
            }
            if (!packet.PopUInt64(ref m_player.m_VipExpireTime))
            {
                return false;
            }
            m_player.m_iPurchaseNum = purchasenum;

            if (!packet.PopByte(ref m_player.m_HeadIconIndex))
            {
                return false;
            }
            if (!packet.PopUInt16(ref m_player.m_goldLockPsw))
            {
                return false;
            }
            if (!packet.PopUInt64(ref m_player.m_totleKillFishScore))
            {
                return false;
            }
            if (!packet.PopByte(ref m_huodong.shareQQ))
            {
                return false;
            }
            if (!packet.PopByte(ref m_huodong.shareQzone))
            {
                return false;
            }
            if (!packet.PopByte(ref m_huodong.shareWeixin))
            {
                return false;
            }
            if (!packet.PopByte(ref m_huodong.shareCircle))
            {
                return false;
            }
            if (!packet.PopByte(ref m_huodong.shareOther))
            {
                return false;
            }
            UInt64 ticks = 0;
            if (!packet.PopUInt64(ref ticks))
            {
                return false;
            }
            // new DateTime(long) yields a value with Kind Unspecified. Whether the sender's date
            // was local or UTC is not carried on the wire.
            m_huodong.shareDate = new DateTime((long)ticks);
            if (!packet.PopByte(ref m_huodong.MembershipValidNum))
            {
                return false;
            }
            ticks = 0;
            if (!packet.PopUInt64(ref ticks))
            {
                return false;
            }
            m_huodong.MembershipGetDate = new DateTime((long)ticks);
            byte bHaveBuy = 0;
            if (!packet.PopByte(ref bHaveBuy))
            {
                return false;
            }
            // Only a byte of exactly 1 becomes true. Any other value, such as 2, reads as false,
            // which matches the 1/0 encoding in Pack.
            m_huodong.bHaveBuyOneYuanGift = (bHaveBuy == 1) ? true : false; 



            byte count = 0;
            if (!packet.PopByte(ref count))
            {
                return false;
            }
            // A fresh dictionary replaces any earlier one on each call, so entries from a previous
            // packet never carry over. If a later pop fails, the caller is left with a partly
            // filled table.
            m_killbossDic = new Dictionary<FishType, int>();
            for (int i = 0; i < count; i++)
            {
                byte fishtype = 0;
                uint killcount = 0;
                if (!packet.PopByte(ref fishtype))
                {
                    return false;
                }
                if (!packet.PopUInt32(ref killcount))
                {
                    return false;
                }
                // Dictionary.Add throws ArgumentException on a repeated key. A packet built by
                // Pack cannot contain one, because its pairs come from the keys of a dictionary.
                m_killbossDic.Add((FishType)fishtype, (int)killcount);
            }
            if (!packet.PopByte(ref IapGift12))
            {
                return false;
            }
            ticks = 0;
            if (!packet.PopUInt64(ref ticks))
            {
                return false;
            }
            // Rebuilds the sender's DateTime.Now from the final 8 bytes. For example, ticks 0
            // would give DateTime.MinValue.
            ServerTime = new DateTime((long)ticks);
            return true;
        }
    }

    // 同步玩家金币
    public class SynPlayerGoldCoin : BaseProtocol
    {
        public Guid m_InstanceGUID;
        /// <summary>
        /// Carries the full balance as 8 bytes, not a change, so the receiver can assign it
        /// directly.
        /// </summary>
        public UInt64 m_iGoldCoin;	//金币的数量

        public SynPlayerGoldCoin()
            : base(12)
        { }

        /// <summary>
        /// Body layout is the player's GUID bytes followed by the 8-byte gold count. The GUID lets
        /// one message type name which player the balance belongs to.
        /// </summary>
        public override PackPacket Pack()
        {
            PackPacket packet = new PackPacket();
            packet.PushByteArray(m_InstanceGUID.ToByteArray(), ConstLength.GUID_LENGTH); //用户全球ID
            packet.PushUInt64(m_iGoldCoin);
            MakePacket(packet);
            return packet;
        }

        /// <summary>
        /// Rebuilds the Guid from the popped bytes before reading the gold. If the gold pop fails,
        /// m_InstanceGUID has already been replaced.
        /// </summary>
        public override bool UnPack(byte[] byte_list)
        {
            UnPackPacket packet = new UnPackPacket(byte_list);
            byte[] single_guid = new byte[ConstLength.GUID_LENGTH];
            if (!packet.PopByteArray(ref single_guid, ConstLength.GUID_LENGTH))
            {
                return false;
            }
            m_InstanceGUID = new Guid(single_guid);
            if (!packet.PopUInt64(ref m_iGoldCoin))
            {
                return false;
            }
            return true;
        }
    }

    // 玩家充值的数量，单位是角
    public class SynPlayerCostRMB : BaseProtocol
    {
        public UInt32 m_iCostRMB;//玩家充值的数量，单位是角

        public SynPlayerCostRMB()
            : base(36)
        { }

        /// <summary>
        /// The body is the 4-byte amount alone, so values up to UInt32.MaxValue fit.
        /// </summary>
        public override PackPacket Pack()
        {
            PackPacket packet = new PackPacket();
            packet.PushUInt32(m_iCostRMB);
            MakePacket(packet);
            return packet;
        }

        public override bool UnPack(byte[] byte_list)
        {
            UnPackPacket packet = new UnPackPacket(byte_list);
            if (!packet.PopUInt32(ref m_iCostRMB))
            {
                return false;
            }
            return true;
        }
    }

    // 同步玩家奖池
    public class SynPlayerPump : BaseProtocol
    {
        /// <summary>
        /// UInt16, so the value travels in 2 bytes and is limited to 0–65535.
        /// </summary>
        public UInt16 m_iPump;//奖池的值
        public FishType m_FishType = FishType.None; //那个鱼死了，引起奖池的波动
        /// <summary>
        /// A single byte, so 0–255.
        /// </summary>
        public byte m_SingleFishPump;//鱼的贡献

        public SynPlayerPump()
            : base(13)
        { }

        /// <summary>
        /// Body layout is 2-byte pump value, fish type byte and contribution byte, 4 bytes in all.
        /// UnPack below reads the fish type through a local because it is cast to the FishType
        /// enum.
        /// </summary>
        public override PackPacket Pack()
        {
            PackPacket packet = new PackPacket();
            packet.PushUInt16(m_iPump);
            packet.PushByte((byte)m_FishType);
            packet.PushByte(m_SingleFishPump);
            MakePacket(packet);
            return packet;
        }

        public override bool UnPack(byte[] byte_list)
        {
            UnPackPacket packet = new UnPackPacket(byte_list);
            if (!packet.PopUInt16(ref m_iPump))
            {
                return false;
            }
            byte type = 0;
            if (!packet.PopByte(ref type))
            {
                return false;
            }
            m_FishType = (FishType)type;

            if (!packet.PopByte(ref m_SingleFishPump))
            {
                return false;
            }
            return true;
        }
    }

    // 领取炮台奖励返回
    public class NoticeRewardResult : BaseProtocol
    {
        /// <summary>
        /// Implicit numbering: Success=0, Failure=1, AllReward=2.
        /// </summary>
        public enum Result
        {
            Success,   //可以领取奖励
            Failure,
            AllReward, //所有的奖励都领完了
        };

        public Result m_result;
        public byte m_rewardNum = 0;
        /// <summary>
        /// UInt16, so at most 65535 in whatever unit the sender uses. Its unit is not fixed by this
        /// class.
        /// </summary>
        public UInt16 m_remainingTime = 0;
        public NoticeRewardResult()
            : base(32)
        { }

        /// <summary>
        /// Body layout is result byte, reward count byte and 2-byte remaining time, 4 bytes.
        /// </summary>
        public override PackPacket Pack()
        {
            PackPacket packet = new PackPacket();
            packet.PushByte((byte)m_result);
            packet.PushByte(m_rewardNum);
            packet.PushUInt16(m_remainingTime);
            MakePacket(packet);
            return packet;
        }

        public override bool UnPack(byte[] byte_list)
        {
            UnPackPacket packet = new UnPackPacket(byte_list);
            byte nRes = 0;
            if (!packet.PopByte(ref nRes))
            {
                return false;
            }
            m_result = (Result)nRes;
            if (!packet.PopByte(ref m_rewardNum))
            {
                return false;
            }
            if (!packet.PopUInt16(ref m_remainingTime))
            {
                return false;
            }
            return true;
        }
    }

    // 领取礼包
    public class NoticeGiftResult : BaseProtocol
    {
        /// <summary>
        /// Implicit numbering: Success=0, NoExist=1, Used=2. Pack writes m_result, which defaults
        /// to Success (0) when it is never assigned.
        /// </summary>
        public enum Result
        {
            Success,   //可以领取奖励
            NoExist,  //CDK  不正确
            Used, //CDK已经被使用过
        };

        public Result m_result;
        public UInt32 m_goldCoin = 0;
        public NoticeGiftResult()
            : base(33)
        { }

        /// <summary>
        /// Body layout is result byte followed by 4-byte gold amount. The amount is sent whatever
        /// the result is, so a failed redemption still carries a number.
        /// </summary>
        public override PackPacket Pack()
        {
            PackPacket packet = new PackPacket();
            packet.PushByte((byte)m_result);
            packet.PushUInt32(m_goldCoin);
            MakePacket(packet);
            return packet;
        }

        public override bool UnPack(byte[] byte_list)
        {
            UnPackPacket packet = new UnPackPacket(byte_list);
            byte nRes = 0;
            if (!packet.PopByte(ref nRes))
            {
                return false;
            }
            m_result = (Result)nRes;
            if (!packet.PopUInt32(ref m_goldCoin))
            {
                return false;
            }

            return true;
        }
    }

    // 进行充值验证
    public class PurchaseVerificationResult : BaseProtocol
    {
        /// <summary>
        /// Implicit numbering: Success=0, Failure=1, MembershipSuccess=2.
        /// </summary>
        public enum Result
        {
            Success,   //验证成功
            Failure,
            MembershipSuccess,//验证成功包月生效
        };
        /// <summary>
        /// Written first in the body, ahead of the result. This ties the verification outcome to a
        /// particular Guid.
        /// </summary>
        public Guid net_guid;
        public Result m_result;
        public UInt32 m_goldCoin = 0;
        public PurchaseVerificationResult()
            : base(34)
        { }

        /// <summary>
        /// Body layout is GUID bytes, result byte, 4-byte gold amount. UnPack below reads them in
        /// the same order.
        /// </summary>
        public override PackPacket Pack()
        {
            PackPacket packet = new PackPacket();
            packet.PushByteArray(net_guid.ToByteArray(), ConstLength.GUID_LENGTH);
            packet.PushByte((byte)m_result);
            packet.PushUInt32(m_goldCoin);
            MakePacket(packet);
            return packet;
        }

        public override bool UnPack(byte[] byte_list)
        {
            UnPackPacket packet = new UnPackPacket(byte_list);
            byte[] single_guid = new byte[ConstLength.GUID_LENGTH];
            if (!packet.PopByteArray(ref single_guid, ConstLength.GUID_LENGTH))
            {
                return false;
            }
            net_guid = new Guid(single_guid);
            byte nRes = 0;
            if (!packet.PopByte(ref nRes))
            {
                return false;
            }
            m_result = (Result)nRes;
            if (!packet.PopUInt32(ref m_goldCoin))
            {
                return false;
            }

            return true;
        }
    }

    // 领取登录奖励
    public class NoticeLoginRewardResult : BaseProtocol
    {
        /// <summary>
        /// Implicit numbering: GoldCoin=0, Fail=1. Zero, the default, means a gold reward.
        /// </summary>
        public enum Result
        {
            GoldCoin,   //奖励是金币
            Fail,
        };

        public Result m_result;
        public UInt32 m_num = 0;
        public UInt16 m_VipAward = 0;
        public NoticeLoginRewardResult()
            : base(35)
        { }

        /// <summary>
        /// Body layout is result byte, 4-byte amount and 2-byte VIP award, 7 bytes.
        /// </summary>
        public override PackPacket Pack()
        {
            PackPacket packet = new PackPacket();
            packet.PushByte((byte)m_result);
            packet.PushUInt32(m_num);
            packet.PushUInt16(m_VipAward);
            MakePacket(packet);
            return packet;
        }

        public override bool UnPack(byte[] byte_list)
        {
            UnPackPacket packet = new UnPackPacket(byte_list);
            byte nRes = 0;
            if (!packet.PopByte(ref nRes))
            {
                return false;
            }
            m_result = (Result)nRes;
            if (!packet.PopUInt32(ref m_num))
            {
                return false;
            }
            if (!packet.PopUInt16(ref m_VipAward))
            {
                return false;
            }

            return true;
        }
    }


    // 同步鱼的分数配置和房间限制
    public class SynFishCfg : BaseProtocol
    {
        /// <summary>
        /// scoreList and m_roomLimitList are the payload. m_size and m_roomSize are private copies
        /// of their lengths, set while packing and read back while unpacking to drive the loops.
        /// </summary>
        public List<Score> scoreList = new List<Score>();
        public List<UInt16> m_roomLimitList = new List<UInt16>();
        public byte m_HideNewIapFlag;
        private byte m_size = 0;
        private byte m_roomSize = 0;
        /// <summary>
        /// One fish type with a min and max, each sent as UInt16. This class does not check that
        /// min is not above max.
        /// </summary>
        public class Score
        {
            public FishType m_fishType;
            public UInt16 min;
            public UInt16 max;
        }

        public SynFishCfg()
            : base(41)
        { }

        public override PackPacket Pack()
        {
            PackPacket packet = new PackPacket();
            // The list length is cast to byte, and the loop runs to that byte rather than to the
            // list length. With 260 entries, m_size becomes 4, so only the first 4 entries are
            // written, which still matches the count the receiver reads.
            m_size = (byte)scoreList.Count;
            packet.PushByte(m_size);
            for (int i = 0; i < m_size; i++)
            {
                packet.PushByte((byte)scoreList[i].m_fishType);
                packet.PushUInt16(scoreList[i].min);
                packet.PushUInt16(scoreList[i].max);
            }
            // The same byte truncation applies to the room list. Each limit is sent as UInt16.
            m_roomSize = (byte)m_roomLimitList.Count;
            packet.PushByte(m_roomSize);
            for (int i = 0; i < m_roomSize; i++)
            {
                packet.PushUInt16(m_roomLimitList[i]);
            }
            // The flag comes after both variable-length lists. A receiver can only reach it after
            // consuming exactly the counted entries.
            packet.PushByte(m_HideNewIapFlag);
            MakePacket(packet);
            return packet;
        }

        /// <summary>
        /// Clears each list before refilling it, so calling UnPack again on the same object
        /// replaces the previous contents rather than appending. A failed pop mid-list leaves that
        /// list partly filled.
        /// </summary>
        public override bool UnPack(byte[] byte_list)
        {
            UnPackPacket packet = new UnPackPacket(byte_list);
            if (!packet.PopByte(ref m_size))
            {
                return false;
            }
            scoreList.Clear();
            for (int i = 0; i < m_size; i++)
            {
                Score sc = new Score();
                byte fishType = 0;
                if (!packet.PopByte(ref fishType))
                {
                    return false;
                }
                sc.m_fishType = (FishType)fishType;
                if (!packet.PopUInt16(ref sc.min))
                {
                    return false;
                }
                if (!packet.PopUInt16(ref sc.max))
                {
                    return false;
                }
                scoreList.Add(sc);
            }

            if (!packet.PopByte(ref m_roomSize))
            {
                return false;
            }
            m_roomLimitList.Clear();
            for (int i = 0; i < m_roomSize; i++)
            {
                UInt16 limit = 0;
                if (!packet.PopUInt16(ref limit))
                {
                    return false;
                }
                m_roomLimitList.Add(limit);
            }

            if (!packet.PopByte(ref m_HideNewIapFlag))
            {
                return false;
            }
            return true;
        }
    }

    // 进入房间返回
    public class EnterRoomSuccess : BaseProtocol
    {
        public byte m_roomIndex = 0;
        private byte m_iCount = 0;
        /// <summary>
        /// Defaults to 32 before any packet is read, and is sent as 2 bytes.
        /// </summary>
        public UInt16 m_PumpValue = 32;//奖池的值
        public List<NetRoomMemberInfo> m_MemberList = new List<NetRoomMemberInfo>();

        public EnterRoomSuccess()
            : base(6)
        { }

        /// <summary>
        /// Body layout is room index byte, member count byte, 2-byte pump value, then for each
        /// member: GUID, seat index byte, belong type byte, 17-byte name, 8-byte gold, cannon byte
        /// and VIP byte. The count comes before the pump value, so the reader must pop both before
        /// starting the member loop.
        /// </summary>
        public override PackPacket Pack()
        {
            PackPacket packet = new PackPacket();
            packet.PushByte(m_roomIndex);
            // The count is cast to byte, and the loop uses that byte. With 257 members only 1
            // member record is written, which agrees with the count sent.
            m_iCount = (byte)m_MemberList.Count;
            packet.PushByte(m_iCount);
            packet.PushUInt16(m_PumpValue);
            for (int i = 0; i < m_iCount; ++i)
            {
                packet.PushByteArray(m_MemberList[i].net_guid.ToByteArray(), ConstLength.GUID_LENGTH);
                packet.PushByte(m_MemberList[i].m_Index);
                packet.PushByte((byte)m_MemberList[i].m_BelongType);
                byte[] playerName = new byte[17];
                NetFunction.Convert2Bytes(m_MemberList[i].m_name, ref playerName);//昵称
                packet.PushByteArray(playerName, playerName.Length);
                packet.PushUInt64(m_MemberList[i].m_iGoldCoin);         //玩家金币
                packet.PushByte(m_MemberList[i].m_iCannonIndex);        //炮台类型
                packet.PushByte(m_MemberList[i].m_VipLv);               //VIP等级
            }
            MakePacket(packet);
            return packet;
        }

        /// <summary>
        /// Reads the room index, count and pump value, then one member record per count. Each
        /// record is popped in the same field order Pack used and then added to m_MemberList.
        /// </summary>
        public override bool UnPack(byte[] byte_list)
        {
            UnPackPacket packet = new UnPackPacket(byte_list);
            if (!packet.PopByte(ref m_roomIndex))
            {
                return false;
            }
            if (!packet.PopByte(ref m_iCount))
            {
                return false;
            }
            if (!packet.PopUInt16(ref m_PumpValue))
            {
                return false;
            }
            for (int i = 0; i < m_iCount; ++i)
            {
                NetRoomMemberInfo netRoomMemberInfo = new NetRoomMemberInfo();

                byte[] single_guid = new byte[ConstLength.GUID_LENGTH];
                if (!packet.PopByteArray(ref single_guid, ConstLength.GUID_LENGTH))
                {
                    return false;
                }
                netRoomMemberInfo.net_guid = new Guid(single_guid);
                if (!packet.PopByte(ref netRoomMemberInfo.m_Index))
                {
                    return false;
                }

                byte type = 1;
                if (!packet.PopByte(ref type))
                {
                    return false;
                }
                netRoomMemberInfo.m_BelongType = (BelongType)type;

                byte[] playerName = new byte[17];
                if (!packet.PopByteArray(ref playerName, playerName.Length))
                {
                    return false;
                }
                // The 17-byte name buffer is converted only after it has been fully popped. The
                // buffer width must equal the 17 used in Pack.
                NetFunction.Convert2String(playerName, ref netRoomMemberInfo.m_name);

                UInt64 gold = 0;
                if (!packet.PopUInt64(ref gold))
                {
                    return false;
                }
                netRoomMemberInfo.m_iGoldCoin = gold;//玩家金币
                byte cannonIndex = 0;
                if (!packet.PopByte(ref cannonIndex))   //炮台类型
                { 
                    return false; 
                }
                netRoomMemberInfo.m_iCannonIndex = cannonIndex;
                if (!packet.PopByte(ref netRoomMemberInfo.m_VipLv)) 
                { 
                    return false; 
                }

                m_MemberList.Add(netRoomMemberInfo);
            }
            return true;
        }
    }

    // 进入房间失败
    public class EnterRoomFail : BaseProtocol
    {
        /// <summary>
        /// Like HeartBeat, this message has no body. Failure is signalled by the message itself,
        /// and its UnPack returns true without reading.
        /// </summary>
        public EnterRoomFail()
            : base(7)
        { }

        public override PackPacket Pack()
        {
            PackPacket packet = new PackPacket();
            MakePacket(packet);
            return packet;
        }

        public override bool UnPack(byte[] byte_list)
        {
            return true;
        }
    }

    // 离开房间返回
    public class LeaveRoomResult : BaseProtocol
    {
        /// <summary>
        /// Implicit numbering: kSuccess=0, kFailure=1.
        /// </summary>
        public enum Result
        {
            kSuccess,   //可以离开房间
            kFailure,   //不可以离开房间
        };
        public Result m_result;
        public LeaveRoomResult()
            : base(8)
        { }

        public override PackPacket Pack()
        {
            PackPacket packet = new PackPacket();
            packet.PushByte((byte)m_result);
            MakePacket(packet);
            return packet;
        }

        public override bool UnPack(byte[] byte_list)
        {
            UnPackPacket packet = new UnPackPacket(byte_list);
            byte nRes = 0;
            if (!packet.PopByte(ref nRes))
            {
                return false;
            }
            m_result = (Result)nRes;
            return true;
        }
    }

    // 通报其他玩家进入房间
    public class NoticeUserEnterRoom : BaseProtocol
    {
        /// <summary>
        /// This field has no initializer. Pack dereferences it straight away, so it must be
        /// assigned first, while UnPack always creates a fresh object.
        /// </summary>
        public NetRoomMemberInfo member;

        public NoticeUserEnterRoom()
            : base(9)
        { }

        /// <summary>
        /// Writes a single member record in exactly the per-member layout of EnterRoomSuccess. The
        /// same reading code shape can therefore handle both.
        /// </summary>
        public override PackPacket Pack()
        {
            PackPacket packet = new PackPacket();

            packet.PushByteArray(member.net_guid.ToByteArray(), ConstLength.GUID_LENGTH);
            packet.PushByte(member.m_Index);
            packet.PushByte((byte)member.m_BelongType);
            byte[] playerName = new byte[17];
            NetFunction.Convert2Bytes(member.m_name, ref playerName);//昵称
            packet.PushByteArray(playerName, playerName.Length);
            packet.PushUInt64(member.m_iGoldCoin);         //玩家金币
            packet.PushByte(member.m_iCannonIndex);        //炮台类型
            packet.PushByte(member.m_VipLv);                //VIP等级
            MakePacket(packet);
            return packet;
        }

        public override bool UnPack(byte[] byte_list)
        {
            // Allocated before any pop, so a failed UnPack still replaces member with a partly
            // filled object. An object the caller kept from earlier is never modified.
            member = new NetRoomMemberInfo();
            UnPackPacket packet = new UnPackPacket(byte_list);
            byte[] single_guid = new byte[ConstLength.GUID_LENGTH];
            if (!packet.PopByteArray(ref single_guid, ConstLength.GUID_LENGTH))
            {
                return false;
            }
            member.net_guid = new Guid(single_guid);

            if (!packet.PopByte(ref member.m_Index))
            {
                return false;
            }

            byte type = 1;
            if (!packet.PopByte(ref type))
            {
                return false;
            }
            member.m_BelongType = (BelongType)type;

            byte[] playerName = new byte[17];
            if (!packet.PopByteArray(ref playerName, playerName.Length))
            {
                return false;
            }
            NetFunction.Convert2String(playerName, ref member.m_name);
            UInt64 gold = 0;
            if (!packet.PopUInt64(ref gold))
            {
                return false;
            }
            member.m_iGoldCoin = gold;//玩家金币
            byte cannonIndex = 0;
            if (!packet.PopByte(ref cannonIndex)) 
            { 
                return false; 
            }
            member.m_iCannonIndex = cannonIndex;
            if (!packet.PopByte(ref member.m_VipLv)) 
            { 
                return false; 
            }
            return true;
        }
    }

    // 通报其他玩家离开房间
    public class NoticeUserLeaveRoom : BaseProtocol
    {
        /// <summary>
        /// The whole body is this GUID, which names the member who left.
        /// </summary>
        public Guid net_guid;

        public NoticeUserLeaveRoom()
            : base(10)
        { }

        public override PackPacket Pack()
        {
            PackPacket packet = new PackPacket();

            packet.PushByteArray(net_guid.ToByteArray(), ConstLength.GUID_LENGTH);
            MakePacket(packet);
            return packet;
        }

        public override bool UnPack(byte[] byte_list)
        {
            UnPackPacket packet = new UnPackPacket(byte_list);
            byte[] single_guid = new byte[ConstLength.GUID_LENGTH];
            if (!packet.PopByteArray(ref single_guid, ConstLength.GUID_LENGTH))
            {
                return false;
            }
            net_guid = new Guid(single_guid);
            return true;
        }
    }
   

    // 用户切换炮台
    public class NoticeUserChgCannon : BaseProtocol
    {
        public Guid net_guid;
        /// <summary>
        /// Sent as one byte after the GUID. The layout is identical to NoticeUserFire, and only the
        /// base number 14 versus 16 separates them.
        /// </summary>
        public byte m_iCannonIndex = 0;

        public NoticeUserChgCannon()
            : base(14)
        { }

        public override PackPacket Pack()
        {
            PackPacket packet = new PackPacket();
            packet.PushByteArray(net_guid.ToByteArray(), ConstLength.GUID_LENGTH);
            packet.PushByte(m_iCannonIndex);
            MakePacket(packet);
            return packet;
        }

        public override bool UnPack(byte[] byte_list)
        {
            UnPackPacket packet = new UnPackPacket(byte_list);
            byte[] single_guid = new byte[ConstLength.GUID_LENGTH];
            if (!packet.PopByteArray(ref single_guid, ConstLength.GUID_LENGTH))
            {
                return false;
            }
            net_guid = new Guid(single_guid);
            if (!packet.PopByte(ref m_iCannonIndex))
            {
                return false;
            }
            return true;
        }
    }

    // 用户申请开炮返回
    public class RequestFireResult : BaseProtocol
    {
        /// <summary>
        /// Implicit numbering: kSuccess=0, kFail=1.
        /// </summary>
        public enum Result
        {
            kSuccess,   //可以开炮
            kFail,      //条件不足，快要淘汰了
        }

        /// <summary>
        /// Defaults to kSuccess, so an unset reply packs as allowed to fire.
        /// </summary>
        public Result m_result = Result.kSuccess;
        public UInt64 m_iHaveGoldCoin = 0; //玩家金币

        public RequestFireResult()
            : base(15)
        { }

        /// <summary>
        /// Body layout is result byte followed by the 8-byte gold balance, 9 bytes.
        /// </summary>
        public override PackPacket Pack()
        {
            PackPacket packet = new PackPacket();
            packet.PushByte((byte)m_result);
            packet.PushUInt64(m_iHaveGoldCoin);
            MakePacket(packet);
            return packet;
        }

        public override bool UnPack(byte[] byte_list)
        {
            UnPackPacket packet = new UnPackPacket(byte_list);
  
            byte nRes = 0;
            if (!packet.PopByte(ref nRes))
            {
                return false;
            }
            m_result = (Result)nRes;
            if (!packet.PopUInt64(ref m_iHaveGoldCoin))
            {
                return false;
            }
            return true;
        }
    }

    // 通报其他玩家开炮
    public class NoticeUserFire : BaseProtocol
    {
        public Guid net_guid;
        public byte m_iCannonIndex = 0;

        public NoticeUserFire()
            : base(16)
        { }

        /// <summary>
        /// Body layout is GUID bytes plus cannon index byte.
        /// </summary>
        public override PackPacket Pack()
        {
            PackPacket packet = new PackPacket();
            packet.PushByteArray(net_guid.ToByteArray(), ConstLength.GUID_LENGTH);
            packet.PushByte(m_iCannonIndex);
            MakePacket(packet);
            return packet;
        }

        public override bool UnPack(byte[] byte_list)
        {
            UnPackPacket packet = new UnPackPacket(byte_list);
            byte[] single_guid = new byte[ConstLength.GUID_LENGTH];
            if (!packet.PopByteArray(ref single_guid, ConstLength.GUID_LENGTH))
            {
                return false;
            }
            net_guid = new Guid(single_guid);
            if (!packet.PopByte(ref m_iCannonIndex))
            {
                return false;
            }
            return true;
        }
    }

    // 通报打中鱼的分数
    public class NoticeUserHitFish : BaseProtocol
    {
        public Guid net_guid;
        public FishType m_type;          //鱼类型
        public UInt32 m_iScore = 0;

        public NoticeUserHitFish()
            : base(17)
        { }

        /// <summary>
        /// Body layout is GUID bytes, fish type byte and 4-byte score. UnPack below reads the fish
        /// type through a local to cast it to FishType.
        /// </summary>
        public override PackPacket Pack()
        {
            PackPacket packet = new PackPacket();
            packet.PushByteArray(net_guid.ToByteArray(), ConstLength.GUID_LENGTH);
            packet.PushByte((byte)m_type);
            packet.PushUInt32(m_iScore);
            MakePacket(packet);
            return packet;
        }

        public override bool UnPack(byte[] byte_list)
        {
            UnPackPacket packet = new UnPackPacket(byte_list);
            byte[] single_guid = new byte[ConstLength.GUID_LENGTH];
            if (!packet.PopByteArray(ref single_guid, ConstLength.GUID_LENGTH))
            {
                return false;
            }
            net_guid = new Guid(single_guid);
            byte type = 0;
            if (!packet.PopByte(ref type))
            {
                return false;
            }
            m_type = (FishType)type;

            if (!packet.PopUInt32(ref m_iScore))
            {
                return false;
            }
            return true;
        }
    }

    // 通报boss打死
    public class NoticeBossDie : BaseProtocol
    {
        public string m_userName;
        public FishType m_fishType;
        public byte m_roomType;
        /// <summary>
        /// Only 2 bytes, so scores above 65535 cannot be represented. This is unlike the 4-byte
        /// score in NoticeUserHitFish.
        /// </summary>
        public UInt16 m_score;
        public NoticeBossDie()
            : base(18)
        { }

        public override PackPacket Pack()
        {
            PackPacket packet = new PackPacket();
            // The boss-kill name field is MAX_NAMESIZE (16) bytes wide, unlike the 17-byte name
            // fields in the other messages, so both sides must use that width here.
            byte[] playerName = new byte[ConstLength.MAX_NAMESIZE];
            NetFunction.Convert2Bytes(m_userName, ref playerName);
            packet.PushByteArray(playerName, playerName.Length);
            packet.PushByte((byte)m_fishType);
            packet.PushByte(m_roomType);
            packet.PushUInt16(m_score);
            MakePacket(packet);
            return packet;
        }

        /// <summary>
        /// Reads the name with the same ConstLength.MAX_NAMESIZE width Pack used, then the fish
        /// type, room type and score.
        /// </summary>
        public override bool UnPack(byte[] byte_list)
        {
            UnPackPacket packet = new UnPackPacket(byte_list);
            byte[] playerName = new byte[ConstLength.MAX_NAMESIZE];
            if (!packet.PopByteArray(ref playerName, playerName.Length))
            {
                return false;
            }
            NetFunction.Convert2String(playerName, ref m_userName);

            byte fishType = 0;
            if (!packet.PopByte(ref fishType))
            {
                return false;
            }
            m_fishType = (FishType)fishType;

            if (!packet.PopByte(ref m_roomType))
            {
                return false;
            }
            if (!packet.PopUInt16(ref m_score))
            {
                return false;
            }
            return true;
        }
    }

    // 同步邮件
    public class SynEmail : BaseProtocol
    {
        /// <summary>
        /// Keyed by email id. Pack writes the EmailID stored inside each value, not the dictionary
        /// key, so the two should agree for UnPack to rebuild the same keys.
        /// </summary>
        public Dictionary<ulong, PersonalEmailInfo> emailDic = new Dictionary<ulong, PersonalEmailInfo>();
        public SynEmail()
            : base(19)
        { }

        public override PackPacket Pack()
        {
            PackPacket packet = new PackPacket();
            // The mail count goes out as one byte before the records. Each record is: id, start
            // ticks, end ticks, 2-byte content length, content bytes, 4-byte value, account id,
            // state byte and system email id.
            packet.PushByte((byte)emailDic.Count);
            foreach (ulong id in emailDic.Keys)
            {
                packet.PushUInt64(emailDic[id].EmailID);
                packet.PushUInt64((UInt64)(emailDic[id].startTime.Ticks));
                packet.PushUInt64((UInt64)(emailDic[id].endTime.Ticks));
                // The content is variable length. Its byte length is computed first, cast to
                // UInt16 and sent ahead of the bytes, and the buffer is sized to exactly that
                // length so the receiver can pop the same number.
                UInt16 len = (UInt16)NetFunction.GetStringBytesLength(emailDic[id].content);
                packet.PushUInt16(len);
                byte[] content = new byte[len];
                NetFunction.Convert2Bytes(emailDic[id].content, ref content);
                packet.PushByteArray(content, content.Length);
                packet.PushUInt32(emailDic[id].value);
                packet.PushUInt64(emailDic[id].AccountID);
                packet.PushByte((byte)emailDic[id].mailState);
                packet.PushUInt64(emailDic[id].SysEmailID);
            }
            MakePacket(packet);
            return packet;
        }

        /// <summary>
        /// Rebuilds each mail record in wire order and adds it under its EmailID. Existing entries
        /// in emailDic are not removed first.
        /// </summary>
        public override bool UnPack(byte[] byte_list)
        {
            UnPackPacket packet = new UnPackPacket(byte_list);
            byte count = 0;
            if (!packet.PopByte(ref count))
            {
                return false;
            }
            for (int i = 0; i < count; ++i)
            {
                PersonalEmailInfo mail = new PersonalEmailInfo();
                if (!packet.PopUInt64(ref mail.EmailID))
                {
                    return false;
                }
                UInt64 ticks = 0;
                if (!packet.PopUInt64(ref ticks))
                {
                    return false;
                }
                mail.startTime = new DateTime((long)ticks);
                if (!packet.PopUInt64(ref ticks))
                {
                    return false;
                }

                mail.endTime = new DateTime((long)ticks);
                UInt16 len = 0;
                if (!packet.PopUInt16(ref len))
                {
                    return false;
                }

                // The buffer is sized from the received length. A length of 0 gives an empty
                // array, and the pop and conversion still run.
                byte[] content = new byte[len];
                if (!packet.PopByteArray(ref content, len))
                {
                    return false;
                }
                NetFunction.Convert2String(content, ref mail.content);
                if (!packet.PopUInt32(ref mail.value))
                {
                    return false;
                }
                if (!packet.PopUInt64(ref mail.AccountID))
                {
                    return false;
                }
                byte email_state = 0;
                if (!packet.PopByte(ref email_state))
                {
                    return false;
                }
                mail.mailState = (EmailState)email_state;
                if (!packet.PopUInt64(ref mail.SysEmailID))
                {
                    return false;
                }
                // Dictionary.Add throws ArgumentException if emailDic already holds this EmailID,
                // whether from an earlier record in the same packet or from before the call.
                emailDic.Add(mail.EmailID, mail);
            }

            return true;
        }
    }


    // 打开邮件返回的确认信息
    public class OpenEmailResult : BaseProtocol
    {
        /// <summary>
        /// Implicit numbering: Read=0, GetAttachments=1. Pack sends this as the second field.
        /// </summary>
        public enum Type
        {
            Read,   //读取
            GetAttachments, //领取邮件上的附件
        };
        public UInt64 m_EmailID = 0;
        public Type m_Result = Type.Read;

        public UInt32 value = 0;

     
        public OpenEmailResult()
            : base(20)
        { }

        /// <summary>
        /// Body layout is 8-byte email id, type byte and 4-byte value, 13 bytes.
        /// </summary>
        public override PackPacket Pack()
        {
            PackPacket packet = new PackPacket();
            packet.PushUInt64(m_EmailID);
            packet.PushByte((byte)m_Result);
            packet.PushUInt32(value);
            MakePacket(packet);
            return packet;
        }

        public override bool UnPack(byte[] byte_list)
        {
            UnPackPacket packet = new UnPackPacket(byte_list);
 
            if (!packet.PopUInt64(ref m_EmailID))
            {
                return false;
            }
            byte nRes = 0;
            if (!packet.PopByte(ref nRes))
            {
                return false;
            }
            m_Result = (Type)nRes;
            if (!packet.PopUInt32(ref value))
            {
                return false;
            }

            return true;
        }
    }   

    // 办卡返回
    public class ExchangeHuafeiResult : BaseProtocol
    {
        /// <summary>
        /// Implicit numbering: fail=0, success=1, GoldSuccess=2. The field below defaults to fail.
        /// </summary>
        public enum Type
        {
            fail,   //办卡失败
            success, //办卡成功
            GoldSuccess,//兑换金币成功
        };
        public Type m_Type = Type.fail;
        public UInt16 m_num = 0;

        public ExchangeHuafeiResult()
            : base(43)
        { }

        /// <summary>
        /// Body layout is type byte followed by a 2-byte count.
        /// </summary>
        public override PackPacket Pack()
        {
            PackPacket packet = new PackPacket();
            packet.PushByte((byte)m_Type);
            packet.PushUInt16(m_num);

            MakePacket(packet);
            return packet;
        }

        public override bool UnPack(byte[] byte_list)
        {
            UnPackPacket packet = new UnPackPacket(byte_list);

            byte nRes = 0;
            if (!packet.PopByte(ref nRes))
            {
                return false;
            }
            m_Type = (Type)nRes;
            if (!packet.PopUInt16(ref m_num))
            {
                return false;
            }

            return true;
        }
    }

    // 刷新一定数量的话费鱼
    public class RefeshHuafeiFishResult : BaseProtocol
    {
        /// <summary>
        /// Implicit numbering: kNoDie=0, kCanDie=1.
        /// </summary>
        public enum DieType
        {
            kNoDie,
            kCanDie,
        }

        public DieType m_dieType = DieType.kNoDie;
        /// <summary>
        /// One byte, 0–255. This class puts no further scale on it.
        /// </summary>
        public byte m_Probability = 0;
        public RefeshHuafeiFishResult()
            : base(42)
        { }

        /// <summary>
        /// Body layout is die type byte plus probability byte. It is identical to
        /// RefeshSpecialFishResult, which differs only by passing 53 instead of 42 to the base
        /// constructor.
        /// </summary>
        public override PackPacket Pack()
        {
            PackPacket packet = new PackPacket();
            packet.PushByte((byte)m_dieType);
            packet.PushByte(m_Probability);
            MakePacket(packet);
            return packet;
        }

        public override bool UnPack(byte[] byte_list)
        {
            UnPackPacket packet = new UnPackPacket(byte_list);
            byte nRes = 0;
            if (!packet.PopByte(ref nRes))
            {
                return false;
            }
            m_dieType = (DieType)nRes;

            if (!packet.PopByte(ref m_Probability))
            {
                return false;
            }
            return true;
        }
    }

    // 刷新一定特殊概率的鱼
    public class RefeshSpecialFishResult : BaseProtocol
    {
        public enum DieType
        {
            kNoDie,
            kCanDie,
        }

        public DieType m_dieType = DieType.kNoDie;
        public byte m_Probability = 0;
        public RefeshSpecialFishResult()
            : base(53)
        { }

        /// <summary>
        /// Same two-byte body as RefeshHuafeiFishResult. Any change to one layout does not carry
        /// over to the other.
        /// </summary>
        public override PackPacket Pack()
        {
            PackPacket packet = new PackPacket();
            packet.PushByte((byte)m_dieType);
            packet.PushByte(m_Probability);
            MakePacket(packet);
            return packet;
        }

        public override bool UnPack(byte[] byte_list)
        {
            UnPackPacket packet = new UnPackPacket(byte_list);
            byte nRes = 0;
            if (!packet.PopByte(ref nRes))
            {
                return false;
            }
            m_dieType = (DieType)nRes;

            if (!packet.PopByte(ref m_Probability))
            {
                return false;
            }
            return true;
        }
    }
    
    // 返回测试信息
    public class AskClientResponse : BaseProtocol
    {
        public string msg = string.Empty;

        public AskClientResponse()
            : base(61)
        { }

        /// <summary>
        /// Body layout is a 2-byte byte length and then the message bytes. The length is taken from
        /// GetStringBytesLength and cast to UInt16, so only lengths up to 65535 can be described.
        /// </summary>
        public override PackPacket Pack()
        {
            PackPacket packet = new PackPacket();
            UInt16 len = (UInt16)NetFunction.GetStringBytesLength(msg);
            packet.PushUInt16(len);
            byte[] content = new byte[len];
            NetFunction.Convert2Bytes(msg, ref content);
            packet.PushByteArray(content, content.Length);
            MakePacket(packet);
            return packet;
        }

        /// <summary>
        /// Pops the length, allocates exactly that many bytes, pops them and converts them to msg.
        /// If the content pop fails, msg keeps its previous value.
        /// </summary>
        public override bool UnPack(byte[] byte_list)
        {
            UnPackPacket packet = new UnPackPacket(byte_list);
            UInt16 len = 0;
            if (!packet.PopUInt16(ref len))
            {
                return false;
            }

            byte[] content = new byte[len];
            if (!packet.PopByteArray(ref content, len))
            {
                return false;
            }
            NetFunction.Convert2String(content, ref msg);
            return true;
        }
    }

    // 公告
    public class NoticeAnnouncement : BaseProtocol
    {
        /// <summary>
        /// The numbers are explicit and sent as one byte after the text. Adding a member without a
        /// number would continue from 15.
        /// </summary>
        public enum EventType
        {
            kNull = 0, // 单纯的公告
            kForceQuite = 1, //公告加踢出多开玩家
            kDisConnected = 2,//公告加网络不好玩家被踢下线
            kScreenScroll = 3, //屏幕拉伸
            kForceLeaveRoom = 4, //清理长时间未操作玩家
            kCanShip = 5, //申请开炮成功 避免连发作用
            kNoShip = 6, //申请开炮失败 避免连发作用
            kOnChgGoldlockSuccess = 7, //保险箱密码修改成功
            kOnChgGoldlockFail = 8,//保险箱密码修改失败
            kOnChgHeadIconSuccess = 9,//头像修改
            kOnChgHeadIconFail = 10,//修改失败
            kNickNameError = 11,
            kNickNameSuccess = 12,
            kGiftBuyInfo = 13,
            kMembershipAwardInfo = 14,
        }
        /// <summary>
        /// Holds the content length read by the last UnPack. Pack does not use it and computes the
        /// length afresh.
        /// </summary>
        private UInt16 m_size = 0;
        public string m_content;
        public EventType m_eventType;

        public NoticeAnnouncement()
            : base(31)
        { }

        /// <summary>
        /// The text goes first with a UInt16 length prefix, and the event byte follows it. A
        /// receiver therefore has to read the whole text before it knows the event type.
        /// </summary>
        public override PackPacket Pack()
        {
            PackPacket packet = new PackPacket();
            byte[] bValue = new byte[NetFunction.GetStringBytesLength(m_content)];
            NetFunction.Convert2Bytes(m_content, ref bValue);
            packet.PushUInt16((UInt16)bValue.Length);
            packet.PushByteArray(bValue, bValue.Length);
            packet.PushByte((byte)m_eventType);
            MakePacket(packet);
            return packet;
        }

        /// <summary>
        /// Reads the length into m_size, pops that many bytes, converts them to m_content, then
        /// reads the event byte. A failure on the event byte leaves m_content already replaced.
        /// </summary>
        public override bool UnPack(byte[] byte_list)
        {
            UnPackPacket packet = new UnPackPacket(byte_list);
            if (!packet.PopUInt16(ref m_size))
            {
                return false;
            }
            byte[] content = new byte[m_size];
            if (!packet.PopByteArray(ref content, m_size))
            {
                return false;
            }
            NetFunction.Convert2String(content, ref m_content);

            byte b = 0;
            if (!packet.PopByte(ref b))
            {
                return false;
            }
            m_eventType = (EventType)b;
            return true;
        }
    }

    // 在线返回
    public class OnlineResult : BaseProtocol
    {
        /// <summary>
        /// Implicit numbering: Online=0, NotOnline=1.
        /// </summary>
        public enum Type
        {
            Online,   //在线
            NotOnline, //离线
        }
        public Type m_Type = Type.Online;

        public OnlineResult()
            : base(51)
        { }

        public override PackPacket Pack()
        {
            PackPacket packet = new PackPacket();
            packet.PushByte((byte)m_Type);
            MakePacket(packet);
            return packet;
        }

        public override bool UnPack(byte[] byte_list)
        {
            UnPackPacket packet = new UnPackPacket(byte_list);

            byte nRes = 0;
            if (!packet.PopByte(ref nRes))
            {
                return false;
            }
            m_Type = (Type)nRes;
            return true;
        }
    }

    // 同步节日鱼类型
    public class SynJieRiFish : BaseProtocol
    {
        /// <summary>
        /// Defaults to Fish08, so an instance packed without setting a type sends that fish.
        /// </summary>
        public FishType m_fishType = FishType.Fish08;

        public SynJieRiFish()
            : base(52)
        { }

        public override PackPacket Pack()
        {
            PackPacket packet = new PackPacket();
            packet.PushByte((byte)m_fishType);
            MakePacket(packet);
            return packet;
        }

        public override bool UnPack(byte[] byte_list)
        {
            UnPackPacket packet = new UnPackPacket(byte_list);
            byte fishType = 0;
            if (!packet.PopByte(ref fishType))
            {
                return false;
            }
            m_fishType = (FishType)fishType;
            return true;
        }
    }

    // 通知vip升级
    public class NoticePlayerVipUpgradeResult : BaseProtocol
    {
        /// <summary>
        /// Implicit numbering: Success=0, ActiveForward=1, Failure=2.
        /// </summary>
        public enum Type
        {
            Success,   //升级成功
            ActiveForward,//VIP提前激活
            Failure, 
        }
        public Type m_Type;

        public byte m_VipLv = 0;
        //这个值如果大于0表明VIP还没有到期，就是比剩余时间要多一些时间
        public UInt64 m_EffectiveTime = 0;

        public NoticePlayerVipUpgradeResult()
            : base(37)
        { }

        /// <summary>
        /// Body layout is type byte, VIP level byte and 8-byte effective time, 10 bytes.
        /// </summary>
        public override PackPacket Pack()
        {
            PackPacket packet = new PackPacket();
            packet.PushByte((byte)m_Type);
            packet.PushByte(m_VipLv);
            packet.PushUInt64(m_EffectiveTime);
            MakePacket(packet);
            return packet;
        }

        public override bool UnPack(byte[] byte_list)
        {
            UnPackPacket packet = new UnPackPacket(byte_list);

            byte nRes = 0;
            if (!packet.PopByte(ref nRes))
            {
                return false;
            }
            m_Type = (Type)nRes;
            if (!packet.PopByte(ref m_VipLv))
            {
                return false;
            }
            if (!packet.PopUInt64(ref m_EffectiveTime))
            {
                return false;
            }
            return true;
        }
    }

    // VIP数据修改时进行判断
    public class SynPlayerVipData : BaseProtocol
    {
        public byte m_VipLv = 0;
        public UInt64 m_EffectiveTime = 0;

        public SynPlayerVipData()
            : base(38)
        { }

        /// <summary>
        /// Body layout is VIP level byte and 8-byte effective time. This is the same as
        /// NoticePlayerVipUpgradeResult without its leading type byte.
        /// </summary>
        public override PackPacket Pack()
        {
            PackPacket packet = new PackPacket();
            packet.PushByte(m_VipLv);
            packet.PushUInt64(m_EffectiveTime);
            MakePacket(packet);
            return packet;
        }

        public override bool UnPack(byte[] byte_list)
        {
            UnPackPacket packet = new UnPackPacket(byte_list);

            if (!packet.PopByte(ref m_VipLv))
            {
                return false;
            }
            if (!packet.PopUInt64(ref m_EffectiveTime))
            {
                return false;
            }
            return true;
        }
    }

    // 控制礼包能不能购买
    public class NoticeCanBuyGift : BaseProtocol
    {
        /// <summary>
        /// Implicit numbering: success=0, fail=1.
        /// </summary>
        public enum State
        {
            success,   //可以购买
            fail,//不可以购买
        }
        public byte m_index;
        public State m_state;

        public NoticeCanBuyGift()
            : base(39)
        { }

        /// <summary>
        /// Body layout is gift index byte then state byte. UnPack reads the index first, straight
        /// into m_index.
        /// </summary>
        public override PackPacket Pack()
        {
            PackPacket packet = new PackPacket();
            packet.PushByte(m_index);
            packet.PushByte((byte)m_state);
            MakePacket(packet);
            return packet;
        }

        public override bool UnPack(byte[] byte_list)
        {
            UnPackPacket packet = new UnPackPacket(byte_list);

            if (!packet.PopByte(ref m_index))
            {
                return false;
            }
            byte nRes = 0;
            if (!packet.PopByte(ref nRes))
            {
                return false;
            }
            m_state = (State)nRes;
            return true;
        }
    }

    // 通知排行榜
    public class SynLeadboard : BaseProtocol
    {
        /// <summary>
        /// Implicit numbering: Iap=0, Gold=1. This is the first byte of the body.
        /// </summary>
        public enum LeadBoardType
        {
            Iap,   //请求充值排行
            Gold,//请求金币排行
        }
        public LeadBoardType m_LeadBoardType = LeadBoardType.Iap;
        public List<LeadBoardData> leadBoard = new List<LeadBoardData>();

        public SynLeadboard()
            : base(44)
        { }

        /// <summary>
        /// Body layout is board type byte, entry count byte, then per entry an 8-byte account id, a
        /// 17-byte name block and an 8-byte value.
        /// </summary>
        public override PackPacket Pack()
        {
            PackPacket packet = new PackPacket();
            packet.PushByte((byte)m_LeadBoardType);
            packet.PushByte((byte)leadBoard.Count);
            for (int i = 0; i < leadBoard.Count; i++)
            {
                packet.PushUInt64(leadBoard[i].m_accountID);
                byte[] playerName = new byte[17];
                NetFunction.Convert2Bytes(leadBoard[i].m_NickName, ref playerName);
                packet.PushByteArray(playerName, playerName.Length);
                packet.PushUInt64(leadBoard[i].m_value);
            }
            MakePacket(packet);
            return packet;
        }

        public override bool UnPack(byte[] byte_list)
        {
            UnPackPacket packet = new UnPackPacket(byte_list);
            byte nRes = 0;
            if (!packet.PopByte(ref nRes))
            {
                return false;
            }
            m_LeadBoardType = (LeadBoardType)nRes;
            byte count = 0;
            if (!packet.PopByte(ref count))
            {
                return false;
            }
            // Each entry is rebuilt in wire order and added to leadBoard. Entries already in the
            // list stay in front of the new ones.
            for (int i = 0; i < count;i++ )
            {
                LeadBoardData lead = new LeadBoardData();
                if (!packet.PopUInt64(ref lead.m_accountID))
                {
                    return false;
                }
                byte[] playerName = new byte[17];
                if (!packet.PopByteArray(ref playerName, playerName.Length))
                {
                    return false;
                }
                NetFunction.Convert2String(playerName, ref lead.m_NickName);
                UInt64 value = 0;
                if (!packet.PopUInt64(ref value))
                {
                    return false;
                }
                lead.m_value = value;
                leadBoard.Add(lead);
            }

            return true;
        }
    }
}
