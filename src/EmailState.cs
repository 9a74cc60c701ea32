using Assets.Scripts.Socket;
using Assets.Scripts.Common.Utilities;



/// <summary>
/// 邮件相关枚举
/// </summary>
public enum EmailState
{
    /// <summary>
    /// 未读
    /// </summary>
    UnRead = 0,

    /// <summary>
    /// 已读
    /// </summary>
    Read = 1,

    /// <summary>
    /// 已读并领取物品
    /// </summary>
    Get = 2,
}
