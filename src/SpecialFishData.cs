/// <summary>
/// What the server said of a special fish swimming now: whether it can die, and how likely.
/// </summary>
public class SpecialFishData
{
    public bool m_bCanDie;
    public byte m_Probability;
}
