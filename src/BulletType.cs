/*
 * Enumerates three base bullet kinds, then three variants for each of five Vip groups.
 */
using UnityEngine;

/// <summary>
/// 子弹类型，根据不同的子弹类型来显示相关的特效和实现不同的算法
/// </summary>
public enum BulletType
{
    kBullet01,
    kBullet02,
    kBullet03,

    /// <summary>
    /// Values are implicit, so kVip1_01 is 3.
    /// </summary>
    kVip1_01,
    kVip1_02,
    kVip1_03,
    kVip2_01,
    kVip2_02,
    kVip2_03,
    kVip3_01,
    kVip3_02,
    kVip3_03,
    kVip4_01,
    kVip4_02,
    kVip4_03,
    kVip5_01,
    kVip5_02,
    kVip5_03,
}
