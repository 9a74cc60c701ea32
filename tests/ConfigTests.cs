/*
 * Loads every configuration table from the shipped cfg through the GameConfigure singleton, then
 * checks each table's row count and sample values. Initialize runs twice, so the counts also prove
 * that a second call adds no duplicate rows. The FishType check requires a base info for every
 * enum value except None, in enum order.
 */
using System;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using Xunit;

public class ConfigTests
{
    [Fact]
    public void InitializeFillsEveryTableFromShippedCfg()
    {
        GameConfigure tables = GameConfigure.Instance;
        tables.Initialize();
        tables.Initialize();
        // All eleven counts sit in one tuple, so a failing run shows every table's count at once.
        Assert.Equal((4, 4, 6, 3, 3, 3, 4, 7, 5, 6, 4), (tables.roomInfoDic.Count, tables.roomCannonInfoDic.Count, tables.iapInfoList.Count, tables.iapGiftInfoList.Count,
            tables.rewardInfoDic.Count, tables.huafeiCfgDic.Count, tables.itemExchangeDic.Count, tables.loginRewardDic.Count, tables.VipCfgDic.Count, tables.icons.Count, tables.shareNumList.Count));
        Assert.Equal(Enum.GetValues<FishType>().Where(delegate (FishType fish) { return fish != FishType.None; }),
            tables.fishBaseInfo.Keys.OrderBy(delegate (FishType fish) { return fish; }));
        Assert.Equal((500000, FishType.Longwang), (tables.roomInfoDic[3].limit, tables.roomInfoDic[3].m_bossType));
        CannonInfo cannon = tables.roomCannonInfoDic[1][3];
        // Cannon 3 of room 1 has score 100, fShotTime 0.25 and both flags set, while cannon 0 of
        // the same room has no rebound, so the flags are read per cannon.
        Assert.Equal((100, 0.25f, true, true, false), (cannon.score, cannon.fShotTime, cannon.bRebound, cannon.bContinuous, tables.roomCannonInfoDic[1][0].bRebound));
        FishBaseInfo gold = tables.fishBaseInfo[FishType.GoldShark17];
        // The scores are stored as ObscuredInt, and the cast unmasks each one so it can be
        // compared with plain ints.
        Assert.Equal(new int[] { 50, 60, 70 }, Array.ConvertAll(gold.m_iScore, delegate (ObscuredInt score) { return (int)score; }));
        Assert.Equal((true, false, false, FishBaseInfo.EffentType.huafei), (tables.fishBaseInfo[FishType.Fish01].m_bSilverCoin, gold.m_bSilverCoin,
            tables.fishBaseInfo[FishType.Moon].m_bShowInHelp, tables.fishBaseInfo[FishType.HuaFeiFish].m_EffectType));
        // A row without a sale tag gives null rather than an empty string.
        Assert.Equal(("HOT", null, "sms", "gift_1"), (tables.iapInfoList[2].saleTag, tables.iapInfoList[1].saleTag, tables.iapInfoList[0].payType, tables.iapGiftInfoList[1].proudctID));
        Assert.Equal(new int[] { 0, 1 }, tables.huafeiCfgDic[1].m_typeList);
        Assert.Equal(new float[] { 0.05f, 0.02f }, tables.huafeiCfgDic[1].m_RefeshChance);
        Assert.Equal(new int[] { 0, 0, 0, 1 }, tables.itemExchangeDic.Values.Select(delegate (ItemExchange exchange) { return exchange.type; }));
        Assert.Equal((20000, 5, 10000), (tables.loginRewardDic[6].m_num, tables.icons[5].m_VIP, tables.VipCfgDic[0].m_extraGoldReward));
        // notificationInfoList is not in the count tuple; rows 0 and 2 show that bLoop is read per
        // row.
        Assert.Equal(("Welcome! Catch big fish to win lots of gold.", true, "VIP members get extra gold every day.", false),
            (tables.notificationInfoList[0].content, tables.notificationInfoList[0].bLoop, tables.notificationInfoList[2].content, tables.notificationInfoList[2].bLoop));
    }
}
