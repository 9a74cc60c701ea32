public class GameGoldShipFishMgr
{
    /// <summary>
    /// The gold ship swimming now; null when there is none.
    /// </summary>
    public static SpecialFishData s_GoldShipData;
}
