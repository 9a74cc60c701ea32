/*
 * Fills one leaderboard row from a LeadBoardData entry and its zero-based position: the top three
 * rows get a medal sprite, and every label is built through localized format strings.
 */
using UnityEngine;
using SC_Protocol;
public class LeadboardItem : MonoBehaviour
{
    [SerializeField]
    private UILabel rankLabel;
    [SerializeField]
    private UILabel nameLabel;
    [SerializeField]
    private UILabel idLabel;
    [SerializeField]
    private UILabel valueLabel;
    [SerializeField]
    private UISprite rankSprite;

    public void SetData(int index, LeadBoardData data)
    {
        // An empty or null nickname is replaced with the localized no-name text before the name
        // label is formatted below.
        if (string.IsNullOrEmpty(data.m_NickName))
        {
            data.m_NickName = UICommon.GetString("UI_LeadBoardText_NoName");
        }

        // Index is zero-based, so 0, 1 and 2 are the top three; index 1 shows sprite "ph_2".
        if (index <= 2)
        {
            rankSprite.enabled = true;
            rankSprite.spriteName = "ph_" + (index + 1);
        }
        else
        {
            rankSprite.enabled = false;
        }
        rankLabel.text = UICommon.LocalizationStringFormat("UI_LeadBoardText_Rank", index + 1);
        nameLabel.text = UICommon.LocalizationStringFormat("UI_LeadBoardText_Name", data.m_NickName);
        idLabel.text = UICommon.LocalizationStringFormat("UI_LeadBoardText_ID", data.m_accountID);
        valueLabel.text = UICommon.LocalizationStringFormat("UI_LeadBoardText_Value", data.m_value);
    }

}
