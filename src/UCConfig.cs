/// <summary>
/// Holds UC SDK settings and runtime flags as shared static fields; only apiKey is readonly, and
/// unset ints and bools start at 0 and false.
/// </summary>
public static class UCConfig
{
	public static readonly string apiKey = "YOUR_UC_API_KEY";

	public static int cpid = 0;

	public static int gameid = 0;

	public static int serverid;

	public static string servername = "UC";

	public static int orientation = 1;

	public static bool debugMode;

	public static int logLevel;

	public static bool enableLogout;

	public static bool enablePayHistory = true;

	public static bool inited;

	public static int initRetryTimes;

	public static bool logined;

	public static int loginUISwitch = 1;
}
