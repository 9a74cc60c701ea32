/*
 * Checks that start-up fills the notification list and sorts the tween path lists, and that
 * entering and leaving a room keeps a single AudioController root.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void StartLoadsTablesKeepsOneAudioControllerAndSortsTweenPaths()
    {
        // These singleton lists are cleared before the game starts, so the filled contents checked
        // below come from this start.
        GameConfigure.Instance.notificationInfoList.Clear();
        iTweenPathMgr.Instance.m_CanUseSmallPath.Clear();
        iTweenPathMgr.Instance.m_CanUseLinePath.Clear();
        using (TestGame game = new TestGame())
        {
            Assert.NotEmpty(GameConfigure.Instance.notificationInfoList);
            Assert.Equal(new string[] { "small_01", "small_02" }, iTweenPathMgr.Instance.m_CanUseSmallPath);
            Assert.Equal(new string[] { "line_01", "line_02", "line_03" }, iTweenPathMgr.Instance.m_CanUseLinePath);
            game.Register();
            game.EnterRoom0();
            NetLogicFunc.RequestLeaveRoom();
            Assert.True(game.Until(delegate () { return GameObject.Find("GameScene") == null; }));
            // After a room round trip there must be exactly one AudioController among the engine
            // roots.
            Assert.Single(Engine.Roots, delegate (GameObject root) { return root.name == "AudioController"; });
        }
    }
}
