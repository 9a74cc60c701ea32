/// <summary>
/// Holds fixed size limits, a member cap and a timeout as public constants, which C# copies into
/// calling code at compile time.
/// </summary>
public class ConstLength
{
	public const float TIME_OUT = 15f;
	public const int MAX_NAMESIZE = 16;
	public const int MAX_ACCOUNT = 16;
	public const int MAX_PASSWORD = 16;
	public const int MAX_DEVICEID = 96;
	public const int MAX_GUID = 64;
	public const int MAX_ROOM_MEMBER_NUM = 4;
	public const int GUID_LENGTH = 16;
	public const int MAX_CHANNEL = 16;
	public const int MAX_THIRD_USER_NAME_SIZE = 96;
}
