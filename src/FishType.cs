/*
 * Enumerates fish and other target kinds, numbered implicitly from zero in declaration order.
 */
using UnityEngine;

public enum FishType
{
    Fish01,
    Fish02,
    Fish03,
    Fish04,
    Fish05,
    Fish06,
    Fish07,
    Fish08,
    Fish09,
    Fish10,
    Fish11,
    Fish12,
    Fish13,
    Fish14,
    Fish15,
    SilverShark16,
    GoldShark17,
    HaiTun18,
    Long19,
    BigShark20,
    GlodFrog,
    Likui,
    Wukong,
    HalfScreenFish,
    FullScreenFish,
    HuaFeiFish,  //飞机
    ThreeFish,
    FourFish,
    Boss,
    Nezha,
    /// <summary>
    /// Counting from Fish01 at 0 gives None the value 30, so default(FishType) is Fish01.
    /// </summary>
    None,
    Moon,
    Monster,
    Longwang,
    JirRiFish,   //鱼类叠加
    Ship, //船
}
