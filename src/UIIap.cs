/*
 * Purchase screen. Show rebuilds the product list from GameConfigure.iapInfoList, shows the main
 * view, hides the exchange button in review mode and subscribes two score handlers that Hide
 * removes. Three views share the screen, main, the duanxin buy view and its dialog, and the
 * buttons switch between them, with purchases handed to IAPCenter.
 */
using SC_Protocol;
using UnityEngine;

public class UIIap : UIState
{
    /// <summary>
    /// Starts as the zero value of UI_STATE and is used as the close target.
    /// </summary>
    public static UI_STATE S_CLOSE_STATE = 0;

    [SerializeField]
    private UIItemStorageDerive itemStorage;
    [SerializeField]
    private GameObject duanxinObj;
    [SerializeField]
    private GameObject duanxinDialogObj;
    [SerializeField]
    private GameObject mainObj;
    [SerializeField]
    private GameObject repairOrderObj;

    [SerializeField]
    private UIUserInfo userInfo;
    [SerializeField]
    private UIBaseItem huafeiInfo;
    [SerializeField]
    private GameObject duihuanBtn;
    [SerializeField]
    private UILabel desLabel;

    void Start()
    {
        State = UI_STATE.IAP;
        base.Start();
    }

    public override void Show()
    {
        base.Show();

        Init();

        mainObj.SetActive(true);
        duanxinObj.SetActive(false);
        duanxinDialogObj.SetActive(false);

        duihuanBtn.SetActive(!FishGameApp.Instance.DataCenter.IsReview);

        NetGameDelegate.OnSynPlayerGoldCoinEvent += RefeshScore;
        NetGameDelegate.OnPurchaseVerificationResultEvent += RefeshScore;

        // Score and HuafeiCard labels are filled from the data center on every opening; the
        // handlers below keep the score current while shown.
        userInfo.SetScore(FishGameApp.Instance.DataCenter.GetPlayerGoldCoin());
        huafeiInfo.SetLabel(FishGameApp.Instance.DataCenter.HuafeiCard.ToString());
    }

    public override void Hide()
    {
        base.Hide();
        NetGameDelegate.OnSynPlayerGoldCoinEvent -= RefeshScore;
        NetGameDelegate.OnPurchaseVerificationResultEvent -= RefeshScore;
    }

    private void Init()
    {
        int num = GameConfigure.Instance.iapInfoList.Count;
        itemStorage.ReBuild(num);
        for (int i = 0; i < num; i++)
        {
            UIIapItem item = itemStorage.m_ListObj[i].GetComponent<UIIapItem>();
            item.Init(GameConfigure.Instance.iapInfoList[i]);
        }

        // The scroll view is found among the storage's parents and reset so the rebuilt list
        // starts from its start position.
        itemStorage.transform.GetComponentInParent<UIScrollView>().ResetPosition();
    }


    private void RefeshScore(SC_Protocol.SynPlayerGoldCoin param)
    {
        // Only a sync whose GUID matches GetSelfGUID updates the label; others are ignored.
        if (param.m_InstanceGUID == FishGameApp.Instance.DataCenter.GetSelfGUID())
        {
            userInfo.SetScore(param.m_iGoldCoin);
        }
    }

    private void RefeshScore(PurchaseVerificationResult param)
    {
        // The label is re-read from the data center rather than taken from the result.
        userInfo.SetScore(FishGameApp.Instance.DataCenter.GetPlayerGoldCoin());
    }

    public void ShowDuanxinBuyUI()
    {
        mainObj.SetActive(false);
        duanxinObj.SetActive(true);
        duanxinDialogObj.SetActive(false);
    }

    public void OnClickCloseBtn()
    {
        UIStateManage.SetState(S_CLOSE_STATE);
        AudioController.Play("UIClick");
    }

    public void OnClickDialogCloseBtn()
    {
        ShowDuanxinBuyUI();
        AudioController.Play("UIClick");
    }

    public void OnClickDialogShowBtn()
    {
        mainObj.SetActive(false);
        duanxinObj.SetActive(false);
        duanxinDialogObj.SetActive(true);
        AudioController.Play("UIClick");
    }

    public void OnClickDuanxinCloseBtn()
    {
        mainObj.SetActive(true);
        duanxinObj.SetActive(false);
        duanxinDialogObj.SetActive(false);
        // Returning to the main view re-reads the HuafeiCard label from the data center.
        huafeiInfo.SetLabel(FishGameApp.Instance.DataCenter.HuafeiCard.ToString());
        AudioController.Play("UIClick");
    }

    public void OnClickDuanxinBuyBtn()
    {
        // Both duanxin-view buttons buy product index 0 and differ only in the second argument to
        // IapBuy.
        IAPCenter.Instance.IapBuy(0, true);
        AudioController.Play("UIClick");
    }

    public void OnClickOtherBuyBtn()
    {
        IAPCenter.Instance.IapBuy(0, false);
        AudioController.Play("UIClick");
    }
}
