/// <summary>
/// The flag byte of the next frame made: a sequence number that counts the frames made since the
/// last connect (wrapping at 256); NetLogicFunc resets it on each connect.
/// </summary>
public class MakePacket
{
    public static byte m_flag = 0;
}
