using UnityEngine;
using NetBox;

/// <summary>
/// The start of the game: holds the player's data and the game state, loads the tables, the
/// audio controller and the tween paths, and lets the network hand its messages on each frame.
/// </summary>
public class FishGameApp : MonoBehaviour
{
    public static FishGameApp Instance;

    /// <summary>
    /// The promotion channel, read from the package's meta-data by TgVersion.
    /// </summary>
    public static string TgCode = string.Empty;

    // Settings: where the game server and the account server are (the stand-ins on this machine
    // by default), and this build's channel and version.
    public static string GameServerHost = "127.0.0.1";
    public static int GameServerPort = 7500;
    public static string AccountServer = "http://127.0.0.1:7501/";
    public static string Channel = "360";
    public static float Version = 1.0f;

    public DataCenter DataCenter;
    public DataLogin DataLogin;
    public GameStateMgr GameState;
    public string NetSecretKey = string.Empty;

    public static string GetChannel
    {
        get { return Channel; }
    }

    public static string GetTgChannel
    {
        get { return TgCode; }
    }

    public static float GetVersion()
    {
        return Version;
    }

    private void Awake()
    {
        Instance = this;
        DataCenter = new DataCenter();
        DataLogin = new DataLogin();
        GameState = new GameStateMgr();
        DontDestroyOnLoad(gameObject);
    }

    private void Start()
    {
        GameConfigure.Instance.Initialize();
        FishAudioControllerMgr.Instance.Initialize();
        iTweenPathMgr.Instance.Initialize();
    }

    private void Update()
    {
        ClientNetWork.Instance.Update();
    }
}
