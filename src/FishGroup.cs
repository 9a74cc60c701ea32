public class FishGroup
{
    /// <summary>
    /// The festival fish of the day, as the server sets it.
    /// </summary>
    public static FishType JieRiFish;
}
