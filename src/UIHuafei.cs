/*
 * Runs the exchange screen for the HuafeiCard balance, switching between three child windows: the
 * main list of offers, the phone input window and the exchange log. Show fills the offer list from
 * GameConfigure.itemExchangeDic, shows the balance and subscribes to exchange results, which
 * refresh the balance until Hide unsubscribes. The log button loads stored records from
 * ExchangeHistory and rebuilds the log list from them. UIHuafeiItem and UIHuafeiSubmit drive the
 * exchange itself and toggle these windows.
 */
using UnityEngine;
using System;
using SC_Protocol;

/// <summary>
/// 优惠券兑换界面
/// </summary>
public class UIHuafei :UIState
{   
    public GameObject mainObj;  // 主窗口
    public GameObject inputObj;   // 输入窗口
    public GameObject exchangeLogObj;   // 已兑换的积分

    [SerializeField]
    private UIButton submitBtn;
    [SerializeField]
    private UIButton exchangeLogBtn;
    [SerializeField]
    private UIBaseItem huafei;
    [SerializeField]
    private UIItemStorageDerive exchangeLogStorage;     // 已兑换积分数据容器
    [SerializeField]
    private UIItemStorageDerive itemStorage;
    [SerializeField]
    private UIScrollView exchangeLogScrollView;
    [SerializeField]
    private UILabel chgEmptyLabel;
    private void Start()
    {
        State = UI_STATE.Huafei;
        base.Start();
    }

    
    /// <summary>
    /// State passed to UIStateManage by both close buttons; it starts as Huafei, this screen's own
    /// state.
    /// </summary>
    public static UI_STATE S_CLOSE_STATE = UI_STATE.Huafei;
    public override void Show()
    {
        base.Show();
        // Each opening starts on the main window with the other two hidden, whatever was visible
        // when the screen was last left.
        mainObj.SetActive(true);
        inputObj.SetActive(false);
        exchangeLogObj.SetActive(false);

       
        // 兑换积分显示。
        itemStorage.ReBuild(GameConfigure.Instance.itemExchangeDic.Count);
        // Offers are read by position 0 to Count-1, matching the rows ReBuild created, and each
        // row gets its offer index, needed amount as text and icon name.
        for (int i = 0; i < GameConfigure.Instance.itemExchangeDic.Count; i++)
        {
            UIHuafeiItem item = itemStorage.m_ListObj[i].GetComponent<UIHuafeiItem>();
            ItemExchange info = GameConfigure.Instance.itemExchangeDic[i];
            item.Init(info.index, info.needNum.ToString(), info.icon);
        }
        huafei.SetLabel(FishGameApp.Instance.DataCenter.HuafeiCard.ToString());// 设置优惠券数量

        chgEmptyLabel.text = string.Empty;
        // Paired with the removal in Hide; a second Show without Hide would add the handler twice.
        NetGameDelegate.OnExchangeHuafeiResult += OnExchangeHuafeiResult;
    }

    public override void Hide()
    {
        base.Hide();
        NetGameDelegate.OnExchangeHuafeiResult -= OnExchangeHuafeiResult;
    }

    private void OnExchangeHuafeiResult(ExchangeHuafeiResult param)
    {
        // Only the two success kinds re-read the balance from the data center; other results leave
        // the label as it was.
        if (param.m_Type == ExchangeHuafeiResult.Type.success || param.m_Type == ExchangeHuafeiResult.Type.GoldSuccess)
        {
            huafei.SetLabel(FishGameApp.Instance.DataCenter.HuafeiCard.ToString());
        }
    }

    private void InitExchangeLog()
    {
        int num = ExchangeHistory.Instance.m_exchangeLogList.Count;
        // An empty history shows the localized empty notice; otherwise the notice is cleared.
        if (num <= 0)
        {
            chgEmptyLabel.text = UICommon.GetString("UI_HuafeiChgEmpty");
        }
        else
        {
            chgEmptyLabel.text = string.Empty;
        }
        
        exchangeLogStorage.ReBuild(1, num, num); // 设置显示的管理列表
        exchangeLogScrollView.ResetPosition();
        for (int i = 0; i < num; i++)
        {
            var v = ExchangeHistory.Instance.m_exchangeLogList[i];
            UIHuafeiExchgItem exchgItem = exchangeLogStorage.m_ListObj[i].GetComponent<UIHuafeiExchgItem>();
            // Each record's date is formatted with the pattern yyyy-MM-dd, then passed with its
            // amount text and phone number through localized formats.
            exchgItem.Init(
                UICommon.LocalizationStringFormat("UI_Huafei_Time",v.dt.ToString("yyyy-MM-dd")),
                UICommon.LocalizationStringFormat("UI_Huafei_Num",v.huqfei.ToString()),
                UICommon.LocalizationStringFormat("UI_Huafei_PhoneNum",v.tel)
                );
        }
    }

    // 兑换时输入电话界面 关闭按钮
    public void OnClickInputClose()
    {
        huafei.SetLabel(FishGameApp.Instance.DataCenter.HuafeiCard.ToString());  
        mainObj.SetActive(true);
        inputObj.SetActive(false);
        exchangeLogObj.SetActive(false);
        UIStateManage.SetState(S_CLOSE_STATE);
        AudioController.Play("UIClick");

    }

    // 兑换界面关闭按钮。
    public void OnClickMainClose()
    {
        huafei.SetLabel(FishGameApp.Instance.DataCenter.HuafeiCard.ToString());  
        mainObj.SetActive(false);
        inputObj.SetActive(false);
        exchangeLogObj.SetActive(false);
        UIStateManage.SetState(S_CLOSE_STATE);
        AudioController.Play("UIClick");
    }

    // 兑换记录按钮点击事件
    public void OnClickExchangeLogBtn()
    {
        // Loading must come before InitExchangeLog, which reads m_exchangeLogList to size and fill
        // the list.
        ExchangeHistory.Instance.LoadExchangeData();  // 从本地获取以前兑换记录
        InitExchangeLog();    // 初始化兑换记录
        exchangeLogObj.SetActive(true);
        mainObj.SetActive(false);
        inputObj.SetActive(false);
        AudioController.Play("UIClick");
    }
}

public class UIHuafeiExchgItem : MonoBehaviour
{
    [SerializeField]
    private UILabel timeLabel;
    [SerializeField]
    private UILabel numLabel;
    [SerializeField]
    private UILabel phoneNumLabel;
    public void Init(string time, string num, string phoneNum)
    {
        timeLabel.text = time;
        numLabel.text = num;
        phoneNumLabel.text = phoneNum;
    }
}
