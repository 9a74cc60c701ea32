using UnityEngine;

/// <summary>
/// 用于定义当前对象所属相关类型
/// </summary>
public enum BelongType
{
    /// <summary>
    /// 无归属
    /// </summary>
    None,
    /// <summary>
    /// 自己当前账户所属
    /// </summary>
    Own,
    /// <summary>
    /// 属于其他账户账号
    /// </summary>
    Other,
    /// <summary>
    /// 属于Robot机器人
    /// </summary>
    Robot,
}
