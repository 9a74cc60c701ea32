using System;

/// <summary>
/// One message of the game protocol. A frame on the wire is the UInt16 frame length (header
/// included), the UInt16 message id, the flag byte of MakePacket, then the body that Pack pushes;
/// all numbers little-endian.
/// </summary>
public abstract class BaseProtocol
{
    public const int HEAD_SIZE = 5;

    public readonly ushort m_id;

    public BaseProtocol(ushort id)
    {
        m_id = id;
    }

    public abstract PackPacket Pack();

    public abstract bool UnPack(byte[] byte_list);

    protected void MakePacket(PackPacket packet)
    {
        packet.PushHead(m_id, global::MakePacket.m_flag++);
    }
}
