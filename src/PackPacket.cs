using System;
using System.Collections.Generic;

/// <summary>
/// Builds the bytes of one frame: Push* appends the body, BaseProtocol.MakePacket puts the header in
/// front.
/// </summary>
public class PackPacket
{
    private List<byte> m_buffer = new List<byte>();

    public void PushByte(byte value)
    {
        m_buffer.Add(value);
    }

    public void PushUInt16(UInt16 value)
    {
        m_buffer.AddRange(BitConverter.GetBytes(value));
    }

    public void PushUInt32(UInt32 value)
    {
        m_buffer.AddRange(BitConverter.GetBytes(value));
    }

    public void PushUInt64(UInt64 value)
    {
        m_buffer.AddRange(BitConverter.GetBytes(value));
    }

    /// <summary>
    /// Pushes exactly len bytes: a shorter array is padded with zeros.
    /// </summary>
    public void PushByteArray(byte[] bytes, int len)
    {
        for (int i = 0; i < len; i++)
        {
            m_buffer.Add(i < bytes.Length ? bytes[i] : (byte)0);
        }
    }

    public byte[] ByteArray()
    {
        return m_buffer.ToArray();
    }

    internal void PushHead(UInt16 id, byte flag)
    {
        List<byte> head = new List<byte>();
        head.AddRange(BitConverter.GetBytes((UInt16)(m_buffer.Count + BaseProtocol.HEAD_SIZE)));
        head.AddRange(BitConverter.GetBytes(id));
        head.Add(flag);
        m_buffer.InsertRange(0, head);
    }
}
