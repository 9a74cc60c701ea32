using System.Linq;
using Xunit;

public class ConfigTests
{
    [Fact]
    public void Configure_GettersReadSectionsKeysRowsAndCells()
    {
        Configure c = new Configure();
        c.Load("# top\r\n[A]\r\nk1=1, x ,y\r\n\r\n  k2=2\r\n# k3=no\r\nk1=3,z\r\n[ B ]\r\nb=q\r\n[A]\r\nk4=4\r\n");
        Assert.Equal((3, 1, 0), (c.CountArray("A"), c.CountArray("B"), c.CountArray("C")));
        Assert.Equal(new[] { "k1", "k2", "k4" }, Enumerable.Range(0, 3).Select(i => c.GetKey("A", i)));
        Assert.Equal((" x ", "2", "q"), (c.GetArray("A", 0, 1), c.GetArray("A", 1, 0), c.GetArray("B", 0, 0)));
        Assert.Equal((2, 1, 0, 0), (c.CountArray2("A", "k1"), c.CountArray2("A", "k4"), c.CountArray2("A", "k3"), c.CountArray2("C", "k1")));
        Assert.Equal((3, 2), (c.CountArray2("A", "k1", 0), c.CountArray2("A", "k1", 1)));
        Assert.Equal(("y", "z"), (c.GetArray2("A", "k1", 0, 2), c.GetArray2("A", "k1", 1, 1)));
    }

    [Fact]
    public void J2_InitializeFillsEveryTableFromShippedCfg()
    {
        GameConfigure g = GameConfigure.Instance;
        g.Initialize();
        g.Initialize();
        Assert.Equal((4, 4, 6, 3, 3, 3, 4, 7, 5, 6, 4), (g.roomInfoDic.Count, g.roomCannonInfoDic.Count, g.iapInfoList.Count, g.iapGiftInfoList.Count,
            g.rewardInfoDic.Count, g.huafeiCfgDic.Count, g.itemExchangeDic.Count, g.loginRewardDic.Count, g.VipCfgDic.Count, g.icons.Count, g.shareNumList.Count));
        Assert.Equal(System.Enum.GetValues<FishType>().Where(f => f != FishType.None), g.fishBaseInfo.Keys.OrderBy(f => f));
        Assert.Equal((500000, FishType.Longwang), (g.roomInfoDic[3].limit, g.roomInfoDic[3].m_bossType));
        CannonInfo cannon = g.roomCannonInfoDic[1][3];
        Assert.Equal((100, 0.25f, true, true, false), (cannon.score, cannon.fShotTime, cannon.bRebound, cannon.bContinuous, g.roomCannonInfoDic[1][0].bRebound));
        FishBaseInfo gold = g.fishBaseInfo[FishType.GoldShark17];
        Assert.Equal(new[] { 50, 60, 70 }, gold.m_iScore.Select(s => (int)s));
        Assert.Equal((true, false, false, FishBaseInfo.EffentType.huafei), (g.fishBaseInfo[FishType.Fish01].m_bSilverCoin, gold.m_bSilverCoin,
            g.fishBaseInfo[FishType.Moon].m_bShowInHelp, g.fishBaseInfo[FishType.HuaFeiFish].m_EffectType));
        Assert.Equal(("HOT", null, "sms", "gift_1"), (g.iapInfoList[2].saleTag, g.iapInfoList[1].saleTag, g.iapInfoList[0].payType, g.iapGiftInfoList[1].proudctID));
        Assert.Equal(new[] { 0, 1 }, g.huafeiCfgDic[1].m_typeList);
        Assert.Equal(new[] { 0.05f, 0.02f }, g.huafeiCfgDic[1].m_RefeshChance);
        Assert.Equal(new[] { 0, 0, 0, 1 }, g.itemExchangeDic.Values.Select(e => e.type));
        Assert.Equal((20000, 5, 10000), (g.loginRewardDic[6].m_num, g.icons[5].m_VIP, g.VipCfgDic[0].m_extraGoldReward));
        Assert.Equal(new[] { ("Welcome! Catch big fish to win lots of gold.", true), ("VIP members get extra gold every day.", false) },
            new[] { 0, 2 }.Select(i => (g.notificationInfoList[i].content, g.notificationInfoList[i].bLoop)));
    }
}
