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

    /// <summary>
    /// Runs frames until the server has logged a line holding the text, and a little longer so
    /// that its answers are handled.
    /// </summary>
    public bool UntilServer(string text)
    {
        bool seen = Until(delegate () { lock (Server.Log) { return Server.Log.Any(l => l.Contains(text)); } });
        Thread.Sleep(30);
        Frames(3);
        return seen;
    }

    public void Click(string obj, string method, object arg = null)
    {
        GameObject.Find(obj).SendMessage(method, arg);
    }

    public static string Text(string path)
    {
        GameObject obj = GameObject.Find(path);
        return obj == null ? null : obj.GetComponent<UILabel>().text;
    }

    public static DataCenter Data
    {
        get { return FishGameApp.Instance.DataCenter; }
    }

    public void Register(string account = "tester01", string password = "secret01")
    {
        FishGameApp.Instance.DataLogin.Account = account;
        FishGameApp.Instance.DataLogin.Password = password;
        NetLogicFunc.RequestRegisterAccount();
        Until(delegate () { return FishGameApp.Instance.DataLogin.IsLogin && Data.GetSelfGUID() != Guid.Empty; });
        UntilServer("SynPlayerPump");
    }

    public void Dispose()
    {
        UIStateManage.SetState(UI_STATE.Main);
        NetBox.ClientNetWork.Instance.DisConnected(NetSockets.NetStoppedReason.ComponentStopped);
        Server.Stop();
        File.Delete(m_prefs);
    }
}
