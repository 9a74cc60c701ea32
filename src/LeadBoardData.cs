/*
 * One leaderboard row: the account's id, its nickname and its value.
 */
using System;

public class LeadBoardData
{
    public UInt64 m_accountID;
    public string m_NickName = string.Empty;
    public UInt64 m_value;
}
