using System;
using System.Text;

/// <summary>
/// Text on the wire is UTF-8: in a fixed field it is cut to the field and padded with zeros, and
/// read back up to the first zero.
/// </summary>
public class NetFunction
{
    public static void Convert2Bytes(string text, ref byte[] bytes)
    {
        Array.Clear(bytes, 0, bytes.Length);
        if (text == null)
        {
            return;
        }
        byte[] src = Encoding.UTF8.GetBytes(text);
        Array.Copy(src, bytes, Math.Min(src.Length, bytes.Length));
    }

    public static void Convert2String(byte[] bytes, ref string text)
    {
        int len = Array.IndexOf(bytes, (byte)0);
        text = Encoding.UTF8.GetString(bytes, 0, len < 0 ? bytes.Length : len);
    }

    public static int GetStringBytesLength(string text)
    {
        return text == null ? 0 : Encoding.UTF8.GetByteCount(text);
    }
}
