using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// The login of this device: the account typed or given by the channel SDK, and the accounts
/// that have logged in here, saved in PlayerPrefs.
/// </summary>
public class DataLogin
{
    public string Account = string.Empty;
    public string Password = string.Empty;
    public string UserName = string.Empty;
    public string AccountID = string.Empty;
    public bool IsLogin;
    public LoginState LastLoginState = LoginState.kFirstLogin;
    private Dictionary<string, string> m_allAccountDic = new Dictionary<string, string>();

    public DataLogin()
    {
        string text = PlayerPrefs.GetString("AllAccount", string.Empty);
        if (!string.IsNullOrEmpty(text))
        {
            m_allAccountDic = JsonMapper.ToObject<Dictionary<string, string>>(text);
        }
    }

    public void Add2AllAccountDic(string account, string password)
    {
        m_allAccountDic[account] = password;
    }

    public void SaveLoginData()
    {
        PlayerPrefs.SetString("LastAccount", Account);
        PlayerPrefs.SetInt("LastLoginState", (int)LastLoginState);
        PlayerPrefs.SetString("AllAccount", JsonMapper.ToJson(m_allAccountDic));
        PlayerPrefs.Save();
    }
}
