/*
 * Declares the client's request messages. Each class passes its fixed id, 101 through 126 in
 * order, to BaseProtocol and mirrors one body layout in a Pack and an UnPack. Pack creates a new
 * PackPacket, pushes the body fields in order and calls MakePacket last, which adds the head with
 * the id and the next value of the shared flag counter. UnPack reads the same fields in the same
 * order from an UnPackPacket and returns false at the first read that fails, leaving the fields
 * read before it already changed. Text travels either in a fixed-width buffer or as a UInt16 byte
 * count followed by that many bytes, and enums travel as one byte.
 */
using System;

namespace CS_Protocol
{
    // 登录账户
    public class RequestLogin : BaseProtocol
    {
        // 账号、密码、渠道在包里都是定长的字段,不足补0
        public class Account
        {
            /// <summary>
            /// The three strings start empty rather than null, so a request can be packed without
            /// setting all of them.
            /// </summary>
            public string m_account = string.Empty;
            public string m_password = string.Empty;
            public string m_channel = string.Empty;
        }

        /// <summary>
        /// Created with the message so that callers fill its fields directly; the host's Parse can
        /// also build one from "m_account=a m_password=b m_channel=c".
        /// </summary>
        public Account m_account = new Account();
        public UInt16 m_version = 0;
        public UInt32 m_key = 0;

        public RequestLogin()
            : base(101)
        { }

        /// <summary>
        /// Body layout: account, password and channel buffers of MAX_ACCOUNT+1, MAX_PASSWORD+1 and
        /// MAX_CHANNEL+1 bytes, then 2 bytes of version and 4 of key. The widths do not depend on
        /// the text, so the body size is the sum of those constants plus 6, and changing any
        /// constant moves every field after it.
        /// </summary>
        public override PackPacket Pack()
        {
            PackPacket packet = new PackPacket();
            // Each buffer is one byte longer than its maximum, and the whole buffer is pushed
            // whatever the length of the text written into it.
            byte[] accountBytes = new byte[ConstLength.MAX_ACCOUNT + 1];
            NetFunction.Convert2Bytes(m_account.m_account, ref accountBytes);
            packet.PushByteArray(accountBytes, accountBytes.Length);
            byte[] passwordBytes = new byte[ConstLength.MAX_PASSWORD + 1];
            NetFunction.Convert2Bytes(m_account.m_password, ref passwordBytes);
            packet.PushByteArray(passwordBytes, passwordBytes.Length);
            byte[] channelBytes = new byte[ConstLength.MAX_CHANNEL + 1];
            NetFunction.Convert2Bytes(m_account.m_channel, ref channelBytes);
            packet.PushByteArray(channelBytes, channelBytes.Length);
            packet.PushUInt16(m_version);
            packet.PushUInt32(m_key);
            // MakePacket comes after the body in every Pack here, and each call takes a fresh flag
            // value, so packing the same request twice gives frames that differ in the flag byte.
            MakePacket(packet);
            return packet;
        }

        /// <summary>
        /// Reads back exactly the widths Pack wrote. A byte array shorter than the body fails at
        /// the first field it cannot supply and returns false, with the earlier fields already
        /// replaced.
        /// </summary>
        public override bool UnPack(byte[] byte_list)
        {
            UnPackPacket packet = new UnPackPacket(byte_list);
            byte[] accountBytes = new byte[ConstLength.MAX_ACCOUNT + 1];
            if (!packet.PopByteArray(ref accountBytes, accountBytes.Length))
            {
                return false;
            }
            NetFunction.Convert2String(accountBytes, ref m_account.m_account);
            byte[] passwordBytes = new byte[ConstLength.MAX_PASSWORD + 1];
            if (!packet.PopByteArray(ref passwordBytes, passwordBytes.Length))
            {
                return false;
            }
            NetFunction.Convert2String(passwordBytes, ref m_account.m_password);
            byte[] channelBytes = new byte[ConstLength.MAX_CHANNEL + 1];
            if (!packet.PopByteArray(ref channelBytes, channelBytes.Length))
            {
                return false;
            }
            NetFunction.Convert2String(channelBytes, ref m_account.m_channel);
            if (!packet.PopUInt16(ref m_version))
            {
                return false;
            }
            if (!packet.PopUInt32(ref m_key))
            {
                return false;
            }
            return true;
        }
    }

    // 快速登录(游客或第三方账号)
    public class RequestQuickLogin : BaseProtocol
    {
        public string m_deviceId = string.Empty;
        public string m_deviceName = string.Empty;
        public string m_channel = string.Empty;
        public UInt16 m_version = 0;
        public string m_account = string.Empty;
        public UInt32 m_key = 0;

        public RequestQuickLogin()
            : base(102)
        { }

        /// <summary>
        /// The field order differs from RequestLogin: device id, device name, channel, version,
        /// then account and key, so the version sits between text fields. Device name and account
        /// share the MAX_THIRD_USER_NAME_SIZE width, while the device id uses MAX_DEVICEID.
        /// </summary>
        public override PackPacket Pack()
        {
            PackPacket packet = new PackPacket();
            byte[] deviceIdBytes = new byte[ConstLength.MAX_DEVICEID + 1];
            NetFunction.Convert2Bytes(m_deviceId, ref deviceIdBytes);
            packet.PushByteArray(deviceIdBytes, deviceIdBytes.Length);
            byte[] deviceNameBytes = new byte[ConstLength.MAX_THIRD_USER_NAME_SIZE + 1];
            NetFunction.Convert2Bytes(m_deviceName, ref deviceNameBytes);
            packet.PushByteArray(deviceNameBytes, deviceNameBytes.Length);
            byte[] channelBytes = new byte[ConstLength.MAX_CHANNEL + 1];
            NetFunction.Convert2Bytes(m_channel, ref channelBytes);
            packet.PushByteArray(channelBytes, channelBytes.Length);
            packet.PushUInt16(m_version);
            byte[] accountBytes = new byte[ConstLength.MAX_THIRD_USER_NAME_SIZE + 1];
            NetFunction.Convert2Bytes(m_account, ref accountBytes);
            packet.PushByteArray(accountBytes, accountBytes.Length);
            packet.PushUInt32(m_key);
            MakePacket(packet);
            return packet;
        }

        /// <summary>
        /// Pops must follow Pack's order exactly; swapping any two would read, for example, the
        /// version from the middle of a text buffer.
        /// </summary>
        public override bool UnPack(byte[] byte_list)
        {
            UnPackPacket packet = new UnPackPacket(byte_list);
            byte[] deviceIdBytes = new byte[ConstLength.MAX_DEVICEID + 1];
            if (!packet.PopByteArray(ref deviceIdBytes, deviceIdBytes.Length))
            {
                return false;
            }
            NetFunction.Convert2String(deviceIdBytes, ref m_deviceId);
            byte[] deviceNameBytes = new byte[ConstLength.MAX_THIRD_USER_NAME_SIZE + 1];
            if (!packet.PopByteArray(ref deviceNameBytes, deviceNameBytes.Length))
            {
                return false;
            }
            NetFunction.Convert2String(deviceNameBytes, ref m_deviceName);
            byte[] channelBytes = new byte[ConstLength.MAX_CHANNEL + 1];
            if (!packet.PopByteArray(ref channelBytes, channelBytes.Length))
            {
                return false;
            }
            NetFunction.Convert2String(channelBytes, ref m_channel);
            if (!packet.PopUInt16(ref m_version))
            {
                return false;
            }
            byte[] accountBytes = new byte[ConstLength.MAX_THIRD_USER_NAME_SIZE + 1];
            if (!packet.PopByteArray(ref accountBytes, accountBytes.Length))
            {
                return false;
            }
            NetFunction.Convert2String(accountBytes, ref m_account);
            if (!packet.PopUInt32(ref m_key))
            {
                return false;
            }
            return true;
        }
    }

    // 登出账户
    public class RequestLogOut : BaseProtocol
    {
        public RequestLogOut()
            : base(103)
        { }

        /// <summary>
        /// No body: the frame is only the head.
        /// </summary>
        public override PackPacket Pack()
        {
            PackPacket packet = new PackPacket();
            MakePacket(packet);
            return packet;
        }

        /// <summary>
        /// Returning true without reading means that any input, even an empty array, unpacks.
        /// </summary>
        public override bool UnPack(byte[] byte_list)
        {
            return true;
        }
    }

    // 注册账户
    public class RequestRegisterAccount : BaseProtocol
    {
        public string m_account = string.Empty;
        public string m_password = string.Empty;
        public string m_channel = string.Empty;
        public string m_RegisterDeviceID = string.Empty;

        public RequestRegisterAccount()
            : base(104)
        { }

        /// <summary>
        /// Four fixed-width buffers: account, password and channel with the same widths as
        /// RequestLogin, then the device id with MAX_DEVICEID+1 bytes, as in RequestQuickLogin.
        /// </summary>
        public override PackPacket Pack()
        {
            PackPacket packet = new PackPacket();
            byte[] accountBytes = new byte[ConstLength.MAX_ACCOUNT + 1];
            NetFunction.Convert2Bytes(m_account, ref accountBytes);
            packet.PushByteArray(accountBytes, accountBytes.Length);
            byte[] passwordBytes = new byte[ConstLength.MAX_PASSWORD + 1];
            NetFunction.Convert2Bytes(m_password, ref passwordBytes);
            packet.PushByteArray(passwordBytes, passwordBytes.Length);
            byte[] channelBytes = new byte[ConstLength.MAX_CHANNEL + 1];
            NetFunction.Convert2Bytes(m_channel, ref channelBytes);
            packet.PushByteArray(channelBytes, channelBytes.Length);
            byte[] registerDeviceIDBytes = new byte[ConstLength.MAX_DEVICEID + 1];
            NetFunction.Convert2Bytes(m_RegisterDeviceID, ref registerDeviceIDBytes);
            packet.PushByteArray(registerDeviceIDBytes, registerDeviceIDBytes.Length);
            MakePacket(packet);
            return packet;
        }

        public override bool UnPack(byte[] byte_list)
        {
            UnPackPacket packet = new UnPackPacket(byte_list);
            byte[] accountBytes = new byte[ConstLength.MAX_ACCOUNT + 1];
            if (!packet.PopByteArray(ref accountBytes, accountBytes.Length))
            {
                return false;
            }
            NetFunction.Convert2String(accountBytes, ref m_account);
            byte[] passwordBytes = new byte[ConstLength.MAX_PASSWORD + 1];
            if (!packet.PopByteArray(ref passwordBytes, passwordBytes.Length))
            {
                return false;
            }
            NetFunction.Convert2String(passwordBytes, ref m_password);
            byte[] channelBytes = new byte[ConstLength.MAX_CHANNEL + 1];
            if (!packet.PopByteArray(ref channelBytes, channelBytes.Length))
            {
                return false;
            }
            NetFunction.Convert2String(channelBytes, ref m_channel);
            byte[] registerDeviceIDBytes = new byte[ConstLength.MAX_DEVICEID + 1];
            if (!packet.PopByteArray(ref registerDeviceIDBytes, registerDeviceIDBytes.Length))
            {
                return false;
            }
            NetFunction.Convert2String(registerDeviceIDBytes, ref m_RegisterDeviceID);
            return true;
        }
    }

    // 创建昵称
    public class RequestCreateRoleName : BaseProtocol
    {
        public string m_name = string.Empty;

        public RequestCreateRoleName()
            : base(105)
        { }

        public override PackPacket Pack()
        {
            PackPacket packet = new PackPacket();
            // The name buffer is MAX_NAMESIZE+1 bytes long whatever the length of the name.
            byte[] nameBytes = new byte[ConstLength.MAX_NAMESIZE + 1];
            NetFunction.Convert2Bytes(m_name, ref nameBytes);
            packet.PushByteArray(nameBytes, nameBytes.Length);
            MakePacket(packet);
            return packet;
        }

        public override bool UnPack(byte[] byte_list)
        {
            UnPackPacket packet = new UnPackPacket(byte_list);
            byte[] nameBytes = new byte[ConstLength.MAX_NAMESIZE + 1];
            if (!packet.PopByteArray(ref nameBytes, nameBytes.Length))
            {
                return false;
            }
            NetFunction.Convert2String(nameBytes, ref m_name);
            return true;
        }
    }

    // 进入房间
    public class RequestEnterRoom : BaseProtocol
    {
        public byte m_RoomType = 0;
        public byte m_CannonIndex = 0;

        public RequestEnterRoom()
            : base(106)
        { }

        /// <summary>
        /// The body is two bytes, room type then cannon index: room type 2 with cannon 0 packs as
        /// 02 00.
        /// </summary>
        public override PackPacket Pack()
        {
            PackPacket packet = new PackPacket();
            packet.PushByte(m_RoomType);
            packet.PushByte(m_CannonIndex);
            MakePacket(packet);
            return packet;
        }

        public override bool UnPack(byte[] byte_list)
        {
            UnPackPacket packet = new UnPackPacket(byte_list);
            if (!packet.PopByte(ref m_RoomType))
            {
                return false;
            }
            if (!packet.PopByte(ref m_CannonIndex))
            {
                return false;
            }
            return true;
        }
    }

    // 离开房间
    public class RequestLeaveRoom : BaseProtocol
    {
        public RequestLeaveRoom()
            : base(107)
        { }

        public override PackPacket Pack()
        {
            // Head only, like RequestLogOut.
            PackPacket packet = new PackPacket();
            MakePacket(packet);
            return packet;
        }

        public override bool UnPack(byte[] byte_list)
        {
            return true;
        }
    }

    // 机器人加入房间
    public class RequestRobotJoin : BaseProtocol
    {
        public RequestRobotJoin()
            : base(108)
        { }

        public override PackPacket Pack()
        {
            // Head only; UnPack accepts anything.
            PackPacket packet = new PackPacket();
            MakePacket(packet);
            return packet;
        }

        public override bool UnPack(byte[] byte_list)
        {
            return true;
        }
    }

    // 机器人离开房间
    public class RequestRobotCancel : BaseProtocol
    {
        public enum Type
        {
            kAll, //房间里所有机器人
            kOne, //m_robotGUID 指定的机器人
        };

        /// <summary>
        /// With kAll the GUID is still packed and UnPack still reads it, so the layout does not
        /// change with the type.
        /// </summary>
        public Type m_type = Type.kAll;
        public Guid m_robotGUID;

        public RequestRobotCancel()
            : base(109)
        { }

        public override PackPacket Pack()
        {
            PackPacket packet = new PackPacket();
            // Body: one type byte, then GUID_LENGTH bytes of the GUID as ToByteArray gives them.
            packet.PushByte((byte)m_type);
            packet.PushByteArray(m_robotGUID.ToByteArray(), ConstLength.GUID_LENGTH);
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
            // The byte is cast without a range check, so a value of 2 yields a Type that is
            // neither kAll nor kOne.
            m_type = (Type)nRes;
            byte[] guidBytes = new byte[ConstLength.GUID_LENGTH];
            if (!packet.PopByteArray(ref guidBytes, ConstLength.GUID_LENGTH))
            {
                return false;
            }
            // new Guid reads the bytes in the order ToByteArray wrote them, so a GUID comes
            // through Pack and UnPack unchanged.
            m_robotGUID = new Guid(guidBytes);
            return true;
        }
    }

    // 切换炮台
    public class RequestChgCannon : BaseProtocol
    {
        public byte m_index = 0;

        public RequestChgCannon()
            : base(110)
        { }

        public override PackPacket Pack()
        {
            PackPacket packet = new PackPacket();
            // One byte, so cannon indices run from 0 to 255.
            packet.PushByte(m_index);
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
            return true;
        }
    }

    // 开炮
    public class RequestFire : BaseProtocol
    {
        public byte m_iCannonIndex = 0;

        public RequestFire()
            : base(111)
        { }

        public override PackPacket Pack()
        {
            PackPacket packet = new PackPacket();
            // The same one-byte body as RequestChgCannon.
            packet.PushByte(m_iCannonIndex);
            MakePacket(packet);
            return packet;
        }

        public override bool UnPack(byte[] byte_list)
        {
            UnPackPacket packet = new UnPackPacket(byte_list);
            if (!packet.PopByte(ref m_iCannonIndex))
            {
                return false;
            }
            return true;
        }
    }

    // 打中鱼
    public class OnHitFish : BaseProtocol
    {
        /// <summary>
        /// Holds the enum's zero value until it is set.
        /// </summary>
        public FishType m_type;
        public UInt16 m_score = 0;
        public byte m_iCannonIndex = 0;

        public OnHitFish()
            : base(112)
        { }

        /// <summary>
        /// The body is 4 bytes: fish type, score and cannon index. Type 3, score 200 and cannon 1
        /// pack as 03, C8 00, 01, with the score's low byte first.
        /// </summary>
        public override PackPacket Pack()
        {
            PackPacket packet = new PackPacket();
            packet.PushByte((byte)m_type);
            packet.PushUInt16(m_score);
            packet.PushByte(m_iCannonIndex);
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
            // The type byte is cast without checking that it names a FishType.
            m_type = (FishType)fishType;
            if (!packet.PopUInt16(ref m_score))
            {
                return false;
            }
            if (!packet.PopByte(ref m_iCannonIndex))
            {
                return false;
            }
            return true;
        }
    }

    // 加金币
    public class AddMoney : BaseProtocol
    {
        public UInt32 m_iCount = 0;

        public AddMoney()
            : base(113)
        { }

        public override PackPacket Pack()
        {
            PackPacket packet = new PackPacket();
            // A four-byte count, low byte first: 1000 packs as E8 03 00 00.
            packet.PushUInt32(m_iCount);
            MakePacket(packet);
            return packet;
        }

        public override bool UnPack(byte[] byte_list)
        {
            UnPackPacket packet = new UnPackPacket(byte_list);
            if (!packet.PopUInt32(ref m_iCount))
            {
                return false;
            }
            return true;
        }
    }

    // 领取奖励
    public class RequestReward : BaseProtocol
    {
        public RequestReward()
            : base(114)
        { }

        public override PackPacket Pack()
        {
            PackPacket packet = new PackPacket();
            // Head only.
            MakePacket(packet);
            return packet;
        }

        public override bool UnPack(byte[] byte_list)
        {
            return true;
        }
    }

    // 兑换礼包码
    public class RequestGift : BaseProtocol
    {
        public string code = string.Empty;

        public RequestGift()
            : base(115)
        { }

        /// <summary>
        /// Length-prefixed text: the UInt16 byte length comes first, then a buffer of exactly that
        /// length, so a code of 5 bytes packs as 05 00 followed by those five bytes, 7 in all.
        /// </summary>
        public override PackPacket Pack()
        {
            PackPacket packet = new PackPacket();
            UInt16 codeLen = (UInt16)NetFunction.GetStringBytesLength(code);
            packet.PushUInt16(codeLen);
            byte[] codeBytes = new byte[codeLen];
            NetFunction.Convert2Bytes(code, ref codeBytes);
            packet.PushByteArray(codeBytes, codeBytes.Length);
            MakePacket(packet);
            return packet;
        }

        /// <summary>
        /// The length read first sizes the buffer, so a length of zero takes no further bytes and
        /// converts an empty buffer.
        /// </summary>
        public override bool UnPack(byte[] byte_list)
        {
            UnPackPacket packet = new UnPackPacket(byte_list);
            UInt16 codeLen = 0;
            if (!packet.PopUInt16(ref codeLen))
            {
                return false;
            }
            byte[] codeBytes = new byte[codeLen];
            if (!packet.PopByteArray(ref codeBytes, codeLen))
            {
                return false;
            }
            NetFunction.Convert2String(codeBytes, ref code);
            return true;
        }
    }

    // 充值验证
    public class RequestPurchaseVerification : BaseProtocol
    {
        public RequestPurchaseVerification()
            : base(116)
        { }

        public override PackPacket Pack()
        {
            PackPacket packet = new PackPacket();
            // Head only; UnPack reads nothing.
            MakePacket(packet);
            return packet;
        }

        public override bool UnPack(byte[] byte_list)
        {
            return true;
        }
    }

    // 升级VIP
    public class RequestUpgradeVIP : BaseProtocol
    {
        public byte m_VipLv = 0;

        public RequestUpgradeVIP()
            : base(117)
        { }

        public override PackPacket Pack()
        {
            PackPacket packet = new PackPacket();
            // One byte: VIP levels 0 to 255.
            packet.PushByte(m_VipLv);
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
            return true;
        }
    }

    // 请求刷新话费鱼
    public class RefeshHuafeiFish : BaseProtocol
    {
        public UInt16 m_score = 0;

        public RefeshHuafeiFish()
            : base(118)
        { }

        public override PackPacket Pack()
        {
            PackPacket packet = new PackPacket();
            // A two-byte score, low byte first: 300 packs as 2C 01.
            packet.PushUInt16(m_score);
            MakePacket(packet);
            return packet;
        }

        public override bool UnPack(byte[] byte_list)
        {
            UnPackPacket packet = new UnPackPacket(byte_list);
            if (!packet.PopUInt16(ref m_score))
            {
                return false;
            }
            return true;
        }
    }

    // 请求刷新特殊鱼
    public class RefeshSpecialFish : BaseProtocol
    {
        public FishType m_fishType;
        public UInt16 m_score = 0;

        public RefeshSpecialFish()
            : base(119)
        { }

        /// <summary>
        /// Three bytes: fish type, then score, in the same order that OnHitFish starts with.
        /// </summary>
        public override PackPacket Pack()
        {
            PackPacket packet = new PackPacket();
            packet.PushByte((byte)m_fishType);
            packet.PushUInt16(m_score);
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
            if (!packet.PopUInt16(ref m_score))
            {
                return false;
            }
            return true;
        }
    }

    // 兑换话费
    public class RequestExchangeHuafei : BaseProtocol
    {
        public byte m_index = 0;
        public string m_ContactInfo = string.Empty;

        public RequestExchangeHuafei()
            : base(120)
        { }

        /// <summary>
        /// An index byte, then the contact text length-prefixed as in RequestGift, so the body size
        /// is 3 plus the text's byte length.
        /// </summary>
        public override PackPacket Pack()
        {
            PackPacket packet = new PackPacket();
            packet.PushByte(m_index);
            UInt16 contactInfoLen = (UInt16)NetFunction.GetStringBytesLength(m_ContactInfo);
            packet.PushUInt16(contactInfoLen);
            byte[] contactInfoBytes = new byte[contactInfoLen];
            NetFunction.Convert2Bytes(m_ContactInfo, ref contactInfoBytes);
            packet.PushByteArray(contactInfoBytes, contactInfoBytes.Length);
            MakePacket(packet);
            return packet;
        }

        public override bool UnPack(byte[] byte_list)
        {
            // Pops in the same order; the length read decides how many further bytes are taken for
            // the text.
            UnPackPacket packet = new UnPackPacket(byte_list);
            if (!packet.PopByte(ref m_index))
            {
                return false;
            }
            UInt16 contactInfoLen = 0;
            if (!packet.PopUInt16(ref contactInfoLen))
            {
                return false;
            }
            byte[] contactInfoBytes = new byte[contactInfoLen];
            if (!packet.PopByteArray(ref contactInfoBytes, contactInfoLen))
            {
                return false;
            }
            NetFunction.Convert2String(contactInfoBytes, ref m_ContactInfo);
            return true;
        }
    }

    // 领取登录奖励
    public class RequestLoginReward : BaseProtocol
    {
        public RequestLoginReward()
            : base(121)
        { }

        public override PackPacket Pack()
        {
            PackPacket packet = new PackPacket();
            // Head only.
            MakePacket(packet);
            return packet;
        }

        public override bool UnPack(byte[] byte_list)
        {
            return true;
        }
    }

    // 购买礼包
    public class RequestBuyGift : BaseProtocol
    {
        public byte m_index = 0;

        public RequestBuyGift()
            : base(122)
        { }

        public override PackPacket Pack()
        {
            PackPacket packet = new PackPacket();
            // A one-byte gift index.
            packet.PushByte(m_index);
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
            return true;
        }
    }

    // 打开邮件
    public class RequestOpenEmail : BaseProtocol
    {
        public enum Type
        {
            Read,   //读取
            GetAttachments, //领取邮件上的附件
        };

        public UInt64 m_EmailID = 0;
        public Type m_Type = Type.Read;

        public RequestOpenEmail()
            : base(123)
        { }

        /// <summary>
        /// Nine bytes: the 8-byte email id, then the action as one byte, with Read as 0 and
        /// GetAttachments as 1.
        /// </summary>
        public override PackPacket Pack()
        {
            PackPacket packet = new PackPacket();
            packet.PushUInt64(m_EmailID);
            packet.PushByte((byte)m_Type);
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
            // The byte is cast without a range check; any value other than 0 or 1 gives an unnamed
            // Type.
            m_Type = (Type)nRes;
            return true;
        }
    }

    // 修改玩家数据
    public class RequestChgUserData : BaseProtocol
    {
        public enum Type
        {
            ChgIcon, //头像
            ChgPsw, //保险箱密码
        };

        public Type m_Type = Type.ChgIcon;
        public UInt16 m_value = 0;

        public RequestChgUserData()
            : base(124)
        { }

        /// <summary>
        /// Three bytes: the kind as one byte (ChgIcon 0, ChgPsw 1), then a UInt16 whose meaning
        /// depends on it.
        /// </summary>
        public override PackPacket Pack()
        {
            PackPacket packet = new PackPacket();
            packet.PushByte((byte)m_Type);
            packet.PushUInt16(m_value);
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
            if (!packet.PopUInt16(ref m_value))
            {
                return false;
            }
            return true;
        }
    }

    // 发送活动码
    public class SendHuodongCode : BaseProtocol
    {
        public string code = string.Empty;

        public SendHuodongCode()
            : base(125)
        { }

        /// <summary>
        /// The same layout as RequestGift, differing only in the id.
        /// </summary>
        public override PackPacket Pack()
        {
            PackPacket packet = new PackPacket();
            UInt16 codeLen = (UInt16)NetFunction.GetStringBytesLength(code);
            packet.PushUInt16(codeLen);
            byte[] codeBytes = new byte[codeLen];
            NetFunction.Convert2Bytes(code, ref codeBytes);
            packet.PushByteArray(codeBytes, codeBytes.Length);
            MakePacket(packet);
            return packet;
        }

        public override bool UnPack(byte[] byte_list)
        {
            UnPackPacket packet = new UnPackPacket(byte_list);
            UInt16 codeLen = 0;
            if (!packet.PopUInt16(ref codeLen))
            {
                return false;
            }
            byte[] codeBytes = new byte[codeLen];
            if (!packet.PopByteArray(ref codeBytes, codeLen))
            {
                return false;
            }
            NetFunction.Convert2String(codeBytes, ref code);
            return true;
        }
    }

    // 回应服务器测试信息
    public class ClientResponse : BaseProtocol
    {
        public string msg = string.Empty;

        public ClientResponse()
            : base(126)
        { }

        /// <summary>
        /// The same length-prefixed layout as RequestGift and SendHuodongCode; a message of zero
        /// bytes packs as the prefix 00 00 alone.
        /// </summary>
        public override PackPacket Pack()
        {
            PackPacket packet = new PackPacket();
            UInt16 msgLen = (UInt16)NetFunction.GetStringBytesLength(msg);
            packet.PushUInt16(msgLen);
            byte[] msgBytes = new byte[msgLen];
            NetFunction.Convert2Bytes(msg, ref msgBytes);
            packet.PushByteArray(msgBytes, msgBytes.Length);
            MakePacket(packet);
            return packet;
        }

        /// <summary>
        /// A byte array holding just the prefix 00 00 unpacks with an empty buffer; a prefix larger
        /// than the bytes that follow makes the second pop fail.
        /// </summary>
        public override bool UnPack(byte[] byte_list)
        {
            UnPackPacket packet = new UnPackPacket(byte_list);
            UInt16 msgLen = 0;
            if (!packet.PopUInt16(ref msgLen))
            {
                return false;
            }
            byte[] msgBytes = new byte[msgLen];
            if (!packet.PopByteArray(ref msgBytes, msgLen))
            {
                return false;
            }
            NetFunction.Convert2String(msgBytes, ref msg);
            return true;
        }
    }
}
