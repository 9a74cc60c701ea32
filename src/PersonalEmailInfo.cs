/*
 * One mail: its ids, start and end times, text, value, owner account and state.
 */
using System;

public class PersonalEmailInfo
{
    public UInt64 EmailID;
    public DateTime startTime;
    public DateTime endTime;
    public string content = string.Empty;
    public UInt32 value;
    public UInt64 AccountID;
    public EmailState mailState;
    public UInt64 SysEmailID;
}
