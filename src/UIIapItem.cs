/*
 * One product row: Init shows icon, optional sale tag, reward and price from an IapInfo, and a
 * click either opens the parent UIIap's duanxin view for "sms" products or buys the product
 * through IAPCenter by its index.
 */
using UnityEngine;
using SC_Protocol;
/// <summary>
/// 充值中心信息。
/// </summary>
public class UIIapItem : MonoBehaviour
{
    [SerializeField]
    private UISprite icon;
    [SerializeField]
    private UISprite saleTag;
    [SerializeField]
    private UILabel rewardLabel;
    [SerializeField]
    private UILabel rmbLabel;
    [SerializeField]
    private UILabel saleTagLabel;
    [SerializeField]
    private AutoRotation rotation;

    private IapInfo iapInfo;
    public void Init(IapInfo info)
    {
        iapInfo = info;
        icon.spriteName = info.iconName;
        if (info.saleTag == "0" || string.IsNullOrEmpty(info.saleTag))
        {
            saleTag.gameObject.SetActive(false);
        }
        else
        {
            saleTag.gameObject.SetActive(true);
            saleTagLabel.text = info.saleTag;
        }
        // The reward is cast to int and then integer-divided by 10000, so 125000 becomes 12 and
        // anything under 10000 shows 0.
        rewardLabel.text = UICommon.LocalizationStringFormat("UI_Shop0",(int)info.rewardCoin / 10000);
        rmbLabel.text = UICommon.LocalizationStringFormat("UI_Shop1",info.costRMB);
    }

    public void OnClickBuyIapBtn()
    {
        if (iapInfo.payType == "sms")
        {
            UIIap ap = NGUITools.FindInParents<UIIap>(this.gameObject);
            ap.ShowDuanxinBuyUI();
        }
        else
        {
            IAPCenter.Instance.IapBuy((int)iapInfo.index, false);
        }
        AudioController.Play("UIClick");
    }


}
