using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The scrolling notice bar: shows the notices one after another, each for a while; a looping
/// notice goes back to the end of the queue.
/// </summary>
public class UINotificationBar : MonoBehaviour
{
    private static List<NotificationInfo> s_msgList = new List<NotificationInfo>();
    [SerializeField]
    private UILabel msgLabel;
    [SerializeField]
    private float m_showTime = 5f;
    private NotificationInfo m_current;
    private float m_timeLeft;

    public static void InsertMsg(NotificationInfo info)
    {
        s_msgList.Add(info);
    }

    private void Update()
    {
        m_timeLeft -= Time.deltaTime;
        if (m_current != null && m_timeLeft > 0)
        {
            return;
        }
        if (m_current != null && m_current.bLoop)
        {
            s_msgList.Add(m_current);
        }
        m_current = null;
        msgLabel.text = string.Empty;
        if (s_msgList.Count > 0)
        {
            m_current = s_msgList[0];
            s_msgList.RemoveAt(0);
            msgLabel.text = m_current.content;
            m_timeLeft = m_showTime;
        }
    }
}
