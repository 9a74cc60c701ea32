/// <summary>
/// One cannon level of a room ([Cannon] room0N).
/// </summary>
public class CannonInfo
{
    public int score;
    public int type;
    public float fShotTime;
    public bool bRebound;
    public bool bContinuous;
}
