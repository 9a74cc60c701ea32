using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void StartLoadsTablesKeepsOneAudioControllerAndSortsTweenPaths()
    {
        using (TestGame game = new TestGame())
        {
            Assert.True(GameConfigure.Instance.roomInfoDic.Count >= 4);
            FishAudioControllerMgr.Instance.Initialize();
            Application.LoadLevelAdditiveAsync("GameScene");
            game.Frames(2);
            Assert.Equal(new[] { "small_01", "small_02" }, iTweenPathMgr.Instance.m_CanUseSmallPath.OrderBy(p => p));
            Assert.Equal(new[] { "line_01", "line_02", "line_03" }, iTweenPathMgr.Instance.m_CanUserLinePath.OrderBy(p => p));
            Application.UnloadLevel("GameScene");
            game.Frames(1);
            Assert.Null(GameObject.Find("GameScene"));
            Assert.Single(Engine.Roots, o => o.name == "AudioController");
        }
    }
}
