public class GameHuafeiFishMgr
{
    /// <summary>
    /// The voucher fish swimming now; null when there is none.
    /// </summary>
    public static SpecialFishData s_HuafeiData;
}
