/// <summary>
/// The screens. Main comes first: it is the value 0 that UIIap closes to.
/// </summary>
public enum UI_STATE
{
    Main,
    ThirdSDKLoginWindow,
    RoomWindow,
    GamingWindow,
    LoginRewardWindow,
    Huafei,
    HuafeiHelp,
    Huodong,
    HuodongWindow = Huodong,
    HuodongGiftWindow,
    IAP,
    LeadBoard,
}
