/// <summary>
/// One row of [Reward]: gold amount, times and icon.
/// </summary>
public class RewardData
{
    public int index;
    public int num;
    public int fTime;
    public string icon;
}
