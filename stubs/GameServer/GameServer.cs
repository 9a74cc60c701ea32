// Stand-in for the game server (TCP, the project's own protocol classes) and the account server
// (HTTP, its licence check VerifyPublicKey.php), which can't be had. Plain, small and in memory.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using SC_Protocol;
using UnityEngine;

public partial class GameServer
{
    public static GameServer Instance;

    // One lock for all shared state: accounts, connections, gift codes.
    private static readonly object s_lock = new object();
    private static Dictionary<string, uint> s_giftCodes = new Dictionary<string, uint> { { "FISH888", 888 } };

    public int Port, AccountPort;
    public List<string> Log = new List<string>();

    private TcpListener m_listener;
    private HttpListener m_http;
    private volatile bool m_running;
    private List<ServerConnection> m_conns = new List<ServerConnection>();
    private Dictionary<string, ServerAccount> m_accounts = new Dictionary<string, ServerAccount>();
    private Dictionary<ushort, Type> m_requestTypes = new Dictionary<ushort, Type>();
    private Configure m_cfg = new Configure();
    private UInt64 m_nextUserId = 10001;
    private int m_robotCount;
    private bool m_paid;
    private uint m_paidGold;

    public GameServer(int port, int accountPort)
    {
        Port = port;
        AccountPort = accountPort;
    }

    public void Start()
    {
        if (GameConfigure.Instance.roomInfoDic.Count == 0)
        {
            GameConfigure.Instance.Initialize();
        }
        // The gift keys are only in the file: GameConfigure keeps the rows, not their keys.
        m_cfg.Load((Resources.Load("Cfg/FishCfg") as TextAsset).text);
        foreach (Type type in typeof(BaseProtocol).Assembly.GetTypes())
        {
            if (type.Namespace == "CS_Protocol" && type.IsSubclassOf(typeof(BaseProtocol)))
            {
                m_requestTypes[((BaseProtocol)Activator.CreateInstance(type)).m_id] = type;
            }
        }

        m_listener = new TcpListener(IPAddress.Loopback, Port);
        m_listener.Start();
        Port = ((IPEndPoint)m_listener.LocalEndpoint).Port;
        if (AccountPort == 0)
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            AccountPort = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
        }
        m_http = new HttpListener();
        m_http.Prefixes.Add("http://127.0.0.1:" + AccountPort + "/");
        m_http.Start();
        m_running = true;
        Instance = this;
        Run(AcceptLoop);
        Run(HttpLoop);
    }

    public void Stop()
    {
        m_running = false;
        m_listener.Stop();
        m_http.Close();
        lock (s_lock)
        {
            foreach (ServerConnection conn in m_conns.ToArray())
            {
                conn.m_client.Close();
            }
            m_paid = false;
        }
    }

    public void SetPurchasePaid(uint goldCoin)
    {
        lock (s_lock)
        {
            m_paid = true;
            m_paidGold = goldCoin;
        }
    }

    // Builds the named SC_Protocol message with the given fields and sends it to every connection.
    public static void Push(string line)
    {
        GameServer server = Instance;
        if (server == null)
        {
            throw new InvalidOperationException("no game server started");
        }
        lock (s_lock)
        {
            Build(line, Guid.Empty);
            server.Write("push " + line);
            foreach (ServerConnection conn in server.m_conns.ToArray())
            {
                server.Send(conn, Build(line, conn.m_account != null ? conn.m_account.m_guid : Guid.Empty));
            }
        }
    }

    private static BaseProtocol Build(string line, Guid me)
    {
        MatchCollection parts = Regex.Matches(line, "(?:[^\\s\"]+|\"[^\"]*\")+");
        Type type = parts.Count > 0 ? typeof(BaseProtocol).Assembly.GetType("SC_Protocol." + parts[0].Value) : null;
        if (type == null || !type.IsSubclassOf(typeof(BaseProtocol)))
        {
            throw new ArgumentException("unknown SC_Protocol class: " + (parts.Count > 0 ? parts[0].Value : "(none)"));
        }
        object msg = Activator.CreateInstance(type);
        for (int i = 1; i < parts.Count; i++)
        {
            string token = parts[i].Value;
            int eq = token.IndexOf('=');
            if (eq <= 0)
            {
                throw new ArgumentException("expected field=value, got: " + token);
            }
            string value = token.Substring(eq + 1);
            if (value.Length >= 2 && value.StartsWith("\"") && value.EndsWith("\""))
            {
                value = value.Substring(1, value.Length - 2);
            }
            string[] path = token.Substring(0, eq).Split('.');
            object target = msg;
            for (int k = 0; k < path.Length; k++)
            {
                FieldInfo field = target.GetType().GetField(path[k], BindingFlags.Public | BindingFlags.Instance);
                if (field == null)
                {
                    throw new ArgumentException("unknown field " + path[k] + " of " + target.GetType().Name);
                }
                if (k < path.Length - 1)
                {
                    if (field.GetValue(target) == null)
                    {
                        field.SetValue(target, Activator.CreateInstance(field.FieldType));
                    }
                    target = field.GetValue(target);
                    continue;
                }
                try
                {
                    field.SetValue(target, Parse(value, field.FieldType, me));
                }
                catch (Exception e)
                {
                    throw new ArgumentException("bad value '" + value + "' for " + field.Name + ": " + e.Message);
                }
            }
        }
        // Null class fields (members, lists, dictionaries) become new, empty ones so Pack can run.
        foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            if (field.GetValue(msg) == null && field.FieldType != typeof(string) && field.FieldType.GetConstructor(Type.EmptyTypes) != null)
            {
                field.SetValue(msg, Activator.CreateInstance(field.FieldType));
            }
        }
        return (BaseProtocol)msg;
    }

    private static object Parse(string value, Type type, Guid me)
    {
        if (type == typeof(string))
        {
            return value;
        }
        if (type.IsEnum)
        {
            return Enum.Parse(type, value);
        }
        if (type == typeof(Guid))
        {
            return value == "me" ? me : Guid.Parse(value);
        }
        if (type == typeof(DateTime))
        {
            return value == "now" ? DateTime.Now : DateTime.Parse(value, CultureInfo.InvariantCulture);
        }
        return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
    }

    private void Write(string line)
    {
        lock (Log)
        {
            Log.Add(line);
        }
        Console.WriteLine("[GameServer] " + line);
    }

    // "Name field=value ..." with the message's own plain fields, for the log.
    private static string Describe(object msg)
    {
        StringBuilder text = new StringBuilder(msg.GetType().Name);
        foreach (FieldInfo field in msg.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            object value = field.GetValue(msg);
            if (field.DeclaringType != typeof(BaseProtocol) && (value is string || value is Enum || value is Guid || (value != null && value.GetType().IsPrimitive)))
            {
                text.Append(" " + field.Name + "=" + value);
            }
        }
        return text.ToString();
    }

    private void Send(ServerConnection conn, BaseProtocol msg)
    {
        Write("-> " + Describe(msg));
        try
        {
            conn.Send(msg);
        }
        catch (Exception e)
        {
            Write("send failed: " + e.Message);
        }
    }

    private static void Run(ThreadStart work)
    {
        Thread thread = new Thread(work);
        thread.IsBackground = true;
        thread.Start();
    }

    private void AcceptLoop()
    {
        while (m_running)
        {
            ServerConnection conn = new ServerConnection();
            try
            {
                conn.m_client = m_listener.AcceptTcpClient();
            }
            catch (Exception)
            {
                return;
            }
            lock (s_lock)
            {
                m_conns.Add(conn);
                Write("connected");
                ConnectedServerResult greet = new ConnectedServerResult();
                greet.m_result = ConnectedServerResult.Result.kSuccess;
                const string chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";
                for (int i = 0; i < 16; i++)
                {
                    greet.m_key += chars[System.Random.Shared.Next(chars.Length)];
                }
                Send(conn, greet);
            }
            Run(delegate { ReadLoop(conn); });
        }
    }

    // Reads whole frames: [UInt16 length incl. header][UInt16 id][byte flag][body].
    private void ReadLoop(ServerConnection conn)
    {
        try
        {
            NetworkStream stream = conn.m_client.GetStream();
            byte[] head = new byte[2];
            while (true)
            {
                stream.ReadExactly(head, 0, 2);
                int length = BitConverter.ToUInt16(head, 0);
                if (length < BaseProtocol.HEAD_SIZE)
                {
                    Write("bad frame length " + length);
                    break;
                }
                byte[] frame = new byte[length];
                Array.Copy(head, frame, 2);
                stream.ReadExactly(frame, 2, length - 2);
                ushort id = BitConverter.ToUInt16(frame, 2);
                lock (s_lock)
                {
                    Type type;
                    if (!m_requestTypes.TryGetValue(id, out type))
                    {
                        Write("<- unknown id " + id);
                        continue;
                    }
                    BaseProtocol msg = (BaseProtocol)Activator.CreateInstance(type);
                    if (!msg.UnPack(frame))
                    {
                        Write("<- " + type.Name + " could not be unpacked, dropped");
                        continue;
                    }
                    Write("<- " + Describe(msg));
                    Handle(conn, msg);
                }
            }
        }
        catch (Exception e)
        {
            Write("connection closed: " + e.Message);
        }
        lock (s_lock)
        {
            m_conns.Remove(conn);
            if (conn.m_account != null && conn.m_account.m_conn == conn)
            {
                conn.m_account.m_conn = null;
            }
            conn.m_client.Close();
            Write("disconnected");
        }
    }

    // The account server: its licence check answers `error` whatever it is sent.
    private void HttpLoop()
    {
        while (m_running)
        {
            try
            {
                HttpListenerContext ctx = m_http.GetContext();
                string body = new StreamReader(ctx.Request.InputStream).ReadToEnd();
                string path = ctx.Request.Url.AbsolutePath;
                Write("HTTP " + ctx.Request.HttpMethod + " " + path + " " + body);
                bool found = path == "/VerifyPublicKey.php";
                byte[] answer = Encoding.UTF8.GetBytes(found ? "error" : "not found");
                ctx.Response.StatusCode = found ? 200 : 404;
                ctx.Response.ContentLength64 = answer.Length;
                ctx.Response.OutputStream.Write(answer, 0, answer.Length);
                ctx.Response.Close();
                Write("HTTP answer " + ctx.Response.StatusCode + " " + Encoding.UTF8.GetString(answer));
            }
            catch (Exception e)
            {
                // Stopped, or the asker went away.
                Write("HTTP stopped: " + e.Message);
            }
        }
    }
}
