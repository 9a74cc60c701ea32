using UnityEngine;

/// <summary>
/// One room in a list: its name, the gold it needs and its icon.
/// </summary>
public class UIRoomItem : MonoBehaviour
{
    [SerializeField]
    private UILabel nameLabel;
    [SerializeField]
    private UILabel limitLabel;
    [SerializeField]
    private UISprite iconSprite;
    public bool isCenter;

    public void Initialize(RoomItemInfo info)
    {
        nameLabel.text = UICommon.GetString(info.name);
        limitLabel.text = UICommon.LocalizationStringFormat("UI_Room_Limit", info.limit);
        iconSprite.spriteName = info.icon;
    }
}
