/*
 * Reads fields in order from a frame, with a cursor that starts after the header and moves on by
 * each field's size. Callers must pop fields in the same order and sizes as the sender pushed
 * them.
 */
using System;

/// <summary>
/// Reads the body of one whole frame, after its header. Each Pop returns false, and reads
/// nothing, when the bytes run out.
/// </summary>
public class UnPackPacket
{
    private byte[] m_buffer;
    /// <summary>
    /// Starting past the header means Pop calls read only the body.
    /// </summary>
    private int m_pos = BaseProtocol.HEAD_SIZE;

    public UnPackPacket(byte[] byte_list)
    {
        m_buffer = byte_list;
    }

    private bool Has(int len)
    {
        // Also false when the buffer is null, so every Pop on a null frame returns false instead
        // of throwing.
        return m_buffer != null && m_pos + len <= m_buffer.Length;
    }

    public bool PopByte(ref byte value)
    {
        if (!Has(1))
        {
            return false;
        }
        value = m_buffer[m_pos++];
        return true;
    }

    public bool PopUInt16(ref UInt16 value)
    {
        if (!Has(2))
        {
            return false;
        }
        value = BitConverter.ToUInt16(m_buffer, m_pos);
        m_pos += 2;
        return true;
    }

    public bool PopUInt32(ref UInt32 value)
    {
        if (!Has(4))
        {
            return false;
        }
        value = BitConverter.ToUInt32(m_buffer, m_pos);
        m_pos += 4;
        return true;
    }

    public bool PopUInt64(ref UInt64 value)
    {
        if (!Has(8))
        {
            return false;
        }
        value = BitConverter.ToUInt64(m_buffer, m_pos);
        m_pos += 8;
        return true;
    }

    public bool PopByteArray(ref byte[] bytes, int len)
    {
        if (!Has(len))
        {
            return false;
        }
        // A given array at least len long is reused and filled from index 0, and any bytes past
        // len keep their old values. Otherwise a new array of exactly len bytes is made.
        if (bytes == null || bytes.Length < len)
        {
            bytes = new byte[len];
        }
        Array.Copy(m_buffer, m_pos, bytes, 0, len);
        m_pos += len;
        return true;
    }
}
