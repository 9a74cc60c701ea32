using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the program as the host does: the stand-in servers on free loopback ports, PlayerPrefs
/// in a file of its own, the host's scene, and the first frames.
/// </summary>
public class TestGame : IDisposable
{
    public GameServer Server;
    private string m_prefs;

    /// <summary>
    /// A new run, as a new process would be: with the PlayerPrefs file of an earlier run, if given.
    /// </summary>
    public TestGame(string prefs = null)
    {
        Engine.Reset();
        JavaSide.Reset();
        foreach (Type type in new Type[] { typeof(IAPCenter), typeof(ExchangeHistory) })
        {
            type.GetField("m_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }
        m_prefs = prefs ?? Path.GetTempFileName();
        if (prefs == null)
        {
            File.Delete(m_prefs);
        }
        PlayerPrefs.FilePath = m_prefs;
        Server = new GameServer(0, 0);
        Server.Start();
        FishGameApp.GameServerPort = Server.Port;
        FishGameApp.AccountServer = "http://127.0.0.1:" + Server.AccountPort + "/";
        Scene.Build();
        Frames(2);
    }

    public static DataCenter Data
    {
        get { return FishGameApp.Instance.DataCenter; }
    }

    public void Frames(int count, float deltaTime = 0.02f)
    {
        for (int i = 0; i < count; i++)
        {
            Engine.RunFrame(deltaTime);
        }
    }

    /// <summary>
    /// Runs frames until the condition holds (server answers arrive meanwhile); false after 5 s.
    /// </summary>
    public bool Until(Func<bool> condition)
    {
        DateTime end = DateTime.Now.AddSeconds(5);
        while (!condition())
        {
            if (DateTime.Now > end)
            {
                return false;
            }
            Thread.Sleep(5);
            Engine.RunFrame(0.02f);
        }
        return true;
    }

    public int CountLogged(string text)
    {
        lock (Server.Log)
        {
            return Server.Log.Count(delegate (string line) { return line.Contains(text); });
        }
    }

    /// <summary>
    /// Runs frames until the server has logged a line holding the text, and a little longer so
    /// that its answers are handled.
    /// </summary>
    public bool UntilServer(string text)
    {
        bool seen = Until(delegate () { return CountLogged(text) > 0; });
        Thread.Sleep(30);
        Frames(3);
        return seen;
    }

    public void Push(string line)
    {
        GameServer.Push(line);
        Thread.Sleep(40);
        Frames(3);
    }

    public void Click(string objectName, string method, object argument = null)
    {
        GameObject.Find(objectName).SendMessage(method, argument);
    }

    public static string Text(string path)
    {
        GameObject found = GameObject.Find(path);
        return found == null ? null : found.GetComponent<UILabel>().text;
    }

    /// <summary>
    /// Waits until the label at path shows the text, and checks it does.
    /// </summary>
    public void Sees(string path, string text)
    {
        Until(delegate () { return Text(path) == text; });
        Xunit.Assert.Equal(text, Text(path));
    }

    public void Register()
    {
        FishGameApp.Instance.DataLogin.Account = "tester01";
        FishGameApp.Instance.DataLogin.Password = "secret01";
        NetLogicFunc.RequestRegisterAccount();
        Until(delegate () { return FishGameApp.Instance.DataLogin.IsLogin && Data.GetSelfGUID() != Guid.Empty; });
        UntilServer("SynPlayerPump");
    }

    public void EnterRoom0()
    {
        NetLogicFunc.RequestEnterRoom(0, 0);
        Until(delegate () { return UIStateManage.Instance.CurState == UI_STATE.GamingWindow; });
    }

    public void Dispose()
    {
        UIStateManage.SetState(UI_STATE.Main);
        NetBox.ClientNetWork.Instance.DisConnected(NetSockets.NetStoppedReason.ComponentStopped);
        Server.Stop();
        File.Delete(m_prefs);
    }
}
