public class FishRefreshTrigger
{
    /// <summary>
    /// Whether the server lets a ship appear now.
    /// </summary>
    public static bool CanRefeshShip;
}
