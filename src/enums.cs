/// <summary>
/// Defines integer-backed enums for board side, fifteen net hit effects, login mode, share target
/// and reward claim state; nothing here has behavior.
/// </summary>
public enum PlayerPosition
{
    kTop = 0,
    kBottom = 1,
}

public enum HitEffect
{
    /// <summary>
    /// Later members number upward implicitly, so kNet15 equals 14.
    /// </summary>
    kNet01 = 0,
    kNet02,
    kNet03,
    kNet04,
    kNet05,
    kNet06,
    kNet07,
    kNet08,
    kNet09,
    kNet10,
    kNet11,
    kNet12,
    kNet13,
    kNet14,
    kNet15,
}

public enum LoginState
{
    kFirstLogin = 0,
    kQuickLogin,
    kAccountLogin,
}

public enum ShareType
{
    Share2QQ = 0,
    Share2Qzone = 1,
    Share2Weixin = 2,
    Share2Circle = 3,
    Share2Other = 4,
}

public enum RewardState
{
    /// <summary>
    /// Implicit numbering makes UnGet 0, CanGet 1 and HaveGet 2.
    /// </summary>
    UnGet,
    CanGet,
    HaveGet,
}
