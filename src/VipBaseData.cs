/// <summary>
/// One VIP level of [VIPInfo].
/// </summary>
public class VipBaseData
{
    public int m_lv;
    public int m_NeedRMB;
    public int m_effectiveData;
    public string vipjlIcon;
    public string paoPrefebName;
    public int m_extraGoldReward;
    public int m_loginGoldReward;
    public string m_SkillReward;
    public string m_OtherReward;
}
