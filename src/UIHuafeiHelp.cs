/*
 * Help screen listing rooms from GameConfigure.roomInfoDic, skipping the entry at index 0.
 */
using UnityEngine;

public class UIHuafeiHelp : UIState
{
    public static UI_STATE S_CLOSE_STATE = UI_STATE.Main;
    [SerializeField]
    private UIItemStorageDerive storage;

    void Start()
    {
        State = UI_STATE.HuafeiHelp;
        base.Start();
    }

    public override void Show()
    {
        base.Show();
        Init();
    }

    private void Init()
    {
        // One row fewer than the room count, because rows map to entries 1 onward: with 4 entries,
        // rows 0 to 2 show entries 1 to 3.
        storage.ReBuild(GameConfigure.Instance.roomInfoDic.Count - 1);
        for (int count = storage.m_ListObj.Count, index = 0; index < count; index++)
        {
            UIRoomItem item = storage.m_ListObj[index].GetComponent<UIRoomItem>();
            item.Initialize(GameConfigure.Instance.roomInfoDic[index + 1]);
            item.isCenter = true;
        }
    }

    public void OnClickClose()
    {
        UIStateManage.SetState(S_CLOSE_STATE);
        AudioController.Play("UIClick");
    }
}
